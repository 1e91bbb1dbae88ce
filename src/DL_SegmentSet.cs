/*
 * Asset that holds lists of driving-level segments for the left side, road and right side, plus
 * single segments for the exit, bridge and city start and end.
 */
using UnityEngine;
using System.Collections.Generic;

public class DL_SegmentSet : ScriptableObject {

	public List<DrivingLevelSegment> LeftSegments;
	public List<DrivingLevelSegment> RoadSegments;
	public List<DrivingLevelSegment> RightSegments;

	public DrivingLevelSegment ExitSegment;
	public DrivingLevelSegment BridgeSegment;
	public DrivingLevelSegment CityStartSegment;
	public DrivingLevelSegment CityEndSegment;

}//DL_SegmentSet
