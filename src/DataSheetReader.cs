using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A readonly class that takes a standard .tsv file and reads it.
/// Assumes the use of Return as a end of row character.
/// </summary>
public class DataSheetReader {
    const int _HeaderRowsToSkip = 1;
    const int _IDColumn = 0;

    public int _LastColumn = 1;
    
    private Dictionary<string, string[]> dialogueLines = new Dictionary<string, string[]>();

    public DataSheetReader(TextAsset sheet) {
        if (sheet != null) {
            // Rows are split on newline only; a carriage return before it stays in the last cell.
            string[] rows = sheet.text.Split(new[] { '\n' }); 
            // Row 0 is the header and is skipped.
            for (int i = _HeaderRowsToSkip; i < rows.Length; i++) {
                string[] line = rows[i].Split(new[] { '\t' }); // tab delimited "TSV" file type
                // Rows with an empty ID, such as blank lines, are dropped.
                if(line[_IDColumn] != string.Empty) {
                    // On a duplicate ID the first row is kept and later ones only logged.
                    if(!dialogueLines.ContainsKey(line[_IDColumn]))
                        dialogueLines.Add(line[_IDColumn], line);
                    else
                        Debug.Log("Weird key already in dialogue database: "+line[_IDColumn]);
                }
            }
        } else {
            Debug.LogWarning("Dialogue sheet was null.");
        }
        
    }

    /// <summary>
    /// Returns null for an unknown ID, so callers must check.
    /// </summary>
    public string[] Row (string rowID) {
        if(dialogueLines.ContainsKey(rowID)){
            return dialogueLines[rowID];
        }
        else {
            Debug.Log("Unknown Row ID: "+rowID);
            return null;
        }
    }

    /// <summary>
    /// Returns null for an unknown ID or for a cell index past the end of the row.
    /// </summary>
    public string RowCell (string rowID, int cell) {
        if(dialogueLines.ContainsKey(rowID)) {
            string[] line = dialogueLines[rowID];// for num cells in row, test num cells to avoid nullReferenceException
            if(line.Length > cell) {
                return line[cell];
            }else{
                Debug.Log("Cell now found in Row, cell# " + cell);
                return null;
            }
        }else{
            Debug.Log("Unknown Row ID: "+rowID);
            return null;
        }
    }
}
