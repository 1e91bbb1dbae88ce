using UnityEngine;

/// <summary>
/// The camps whose collection level holds a quest; each value is the camp number, compared with
/// PlayerInfo.CampSite.
/// </summary>
public enum QuestLocations {
	/// <summary>Reagan is found here (Camp2FoundReagan).</summary>
	Reagan = 2,
	/// <summary>The camp elder is found here (Camp4Located).</summary>
	Elder = 4,
	/// <summary>Three campers are found here (Camp6CampsFound).</summary>
	ZombieCampers = 6,
	/// <summary>The missing camper is found here (Camp8Located).</summary>
	CamperMissing = 8,
	/// <summary>The zombie trap is set here (Camp10ZombiePairCollected).</summary>
	Beacon = 10,
	/// <summary>The alien is met here (Camp15ContactMade).</summary>
	Alien = 15
}
