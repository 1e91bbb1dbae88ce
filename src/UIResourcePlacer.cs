/*
 * On Start, lays out the four resource icons by scene: collection levels and camp sites put each
 * on its own mount, driving levels show only parts and fuel, and any other scene hides all four.
 */
using UnityEngine;

public class UIResourcePlacer : MonoBehaviour {
		public GameObject Health;
		public GameObject Food;
		public GameObject Parts;
		public GameObject Fuel;
	
		public GameObject MountA;
		public GameObject MountB;
		public GameObject MountC;
		public GameObject MountD;
		
		public GameObject ResourceCountA;
		public GameObject ResourceCountB;
		public GameObject ResourceCountC;
		public GameObject ResourceCountD;
	
		// Use this for initialization
		void Start () {
				if (Application.loadedLevelName.StartsWith("CollectionLevel")||Application.loadedLevelName.StartsWith("CampSite")) {
						Health.transform.position = MountA.transform.position;
						Food.transform.position = MountB.transform.position;
						Parts.transform.position = MountC.transform.position;
						Fuel.transform.position = MountD.transform.position;
						} else if (Application.loadedLevelName.StartsWith("DrivingLevel")){
						Health.SetActive(false);
						Food.SetActive(false);
						// Parts takes the first mount so the two shown icons sit at mounts A and
						// D.
						Parts.transform.position = MountA.transform.position;
						Fuel.transform.position = MountD.transform.position;
						
						// Count C takes count A's position, matching parts moving to mount A;
						// counts A and B are switched off.
						ResourceCountC.transform.position = ResourceCountA.transform.position;
						ResourceCountA.SetActive(false);
						ResourceCountB.SetActive(false);
						} else {
						// If it's not a hard-coded listed scene name, hide everything so that we don't have to make them manually
						Health.SetActive(false);
						Food.SetActive(false);
						Parts.SetActive(false);
						Fuel.SetActive(false);						
						}
				}
		}
