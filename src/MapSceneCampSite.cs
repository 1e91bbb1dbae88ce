/*
 * A map-scene marker for one campsite. At Start it finds the child named journalOffset and shows
 * it only when the camp matching CampNumber is completed. A CampNumber outside 1..18 leaves that
 * child as it was placed in the scene. UpdateCampsiteVis, called for every site by the map
 * controller, turns off the campfire effect on each site except the player's current one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSceneCampSite : MonoBehaviour 
{
	public GameObject CampTent;
	public GameObject CampFire;
	public GameObject CampFireFX;

	public List<GameObject> CampObjects;
	private  GameObject journalOffset;
	
	public int CampNumber;


	public void Start()
	{

		// If the site has no child of that name, .gameObject throws and the rest of Start is
		// skipped.
		journalOffset=transform.FindChild("journalOffset").gameObject;
	
		if(CampNumber == 1) {
			journalOffset.SetActive(PlayerInfo.Camp1Completed);
			
			}
		
		if(CampNumber == 2) {
			journalOffset.SetActive(PlayerInfo.Camp2Completed);}
		
		if(CampNumber == 3) {
			journalOffset.SetActive(PlayerInfo.Camp3Completed); }
		
		if(CampNumber == 4) {
			journalOffset.SetActive(PlayerInfo.Camp4Completed);}
		
		if(CampNumber == 5) {
			journalOffset.SetActive(PlayerInfo.Camp5Completed);}
		
		if(CampNumber == 6) {
			journalOffset.SetActive(PlayerInfo.Camp6Completed);}
		
		if(CampNumber == 7) {
			journalOffset.SetActive(PlayerInfo.Camp7Completed);}
		
		if(CampNumber == 8) {
			journalOffset.SetActive(PlayerInfo.Camp8Completed);}
		
		if(CampNumber == 9) {
			journalOffset.SetActive(PlayerInfo.Camp9Completed);}
		
		if(CampNumber == 10) {
			journalOffset.SetActive(PlayerInfo.Camp10Completed);}
		
		if(CampNumber == 11) {
			journalOffset.SetActive(PlayerInfo.Camp11Completed);}
		
		if(CampNumber == 12) {
			journalOffset.SetActive(PlayerInfo.Camp12Completed);}
		
		if(CampNumber == 13) {
			journalOffset.SetActive(PlayerInfo.Camp13Completed);}
		
		if(CampNumber == 14) {
			journalOffset.SetActive(PlayerInfo.Camp14Completed);}
		
		if(CampNumber == 15) {
			journalOffset.SetActive(PlayerInfo.Camp15Completed);}
		
		if(CampNumber == 16) {
			journalOffset.SetActive(PlayerInfo.Camp16Completed);}
		
		if(CampNumber == 17) {
			journalOffset.SetActive(PlayerInfo.Camp17Completed);}
		
		if(CampNumber == 18) {
			journalOffset.SetActive(PlayerInfo.Camp18Completed);}
		
	}

	public void UpdateCampsiteVis()
	{
		// This only turns effects off; the current site's fire is switched on later by the map
		// controller's truck sequence.
		if(PlayerInfo.CampSite != CampNumber)
		{
			//make sure the campfire is off
			CampFireFX.SetActive(false);
		}
	}
}
