using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A readonly class that takes a standard .tsv file and reads it.
/// Assumes the use of Return as a end of row character.
/// </summary>
public class DialogueSheetReader {
    const int _HeaderRowsToSkip = 1;
    const int _IDColumn = 0;
    const int _DialogueColumn = 1;

    private Dictionary<string, string> dialogueLines = new Dictionary<string, string>();

    public DialogueSheetReader(TextAsset sheet) {
        if (sheet != null) {
            string[] rows = sheet.text.Split(new[] { '\n' }); 
            for (int i = _HeaderRowsToSkip; i < rows.Length; i++) {
                string[] line = rows[i].Split(new[] { '\t' }); // tab delimited "TSV" file type
                // Rows with fewer than two cells or an empty ID or text are skipped; a repeated ID
                // takes the later row's text.
                if (line.Length >= 2 && line[_IDColumn] != string.Empty && line[_DialogueColumn] != string.Empty)
                    dialogueLines[line[_IDColumn]] = line[_DialogueColumn];
            }
        } else {
            Debug.LogWarning("Dialogue sheet was null.");
        }
        
    }

    public string Line(string lineID) {
        if (dialogueLines.ContainsKey(lineID)) {
            return dialogueLines[lineID];
        } else {
            // Unknown IDs give visible placeholder text instead of null.
            return "Bad ID: " + lineID;
        }
    }

}
