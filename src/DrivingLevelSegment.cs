/*
 * Data asset grouping the start, middle and end pieces a segment draws from.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrivingLevelSegment : ScriptableObject
{
	public float Length = 0;
	public List<DrivingLevelPiece> StartPieces;
	public List<DrivingLevelPiece> Pieces;
	public List<DrivingLevelPiece> EndPieces;
}
