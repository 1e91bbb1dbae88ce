/*
 * On Start, picks the shadow material from the scene name: collection levels by their name, camp
 * sites by the type GameSkeleton gives for the camp number. Unmatched scenes keep the current
 * material.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour {

		public Material ForestShadowMat;
		public Material CityShadowMat;
		public Material DesertShadowMat;
	
		public GameSkeleton skel;
	
		// Use this for initialization
		void Start () {
				skel = GameSkeleton.instance;
				string lvlName = Application.loadedLevelName;
				if (lvlName.StartsWith("Collection")) {
						if (lvlName.StartsWith("CollectionLevel_Forest")||lvlName.StartsWith("CollectionLevel_TutorialScene")) {
								renderer.material = ForestShadowMat;
						} else if (lvlName.StartsWith("CollectionLevel_City")||lvlName.StartsWith("CollectionLevel_FinalLevel")) {
								renderer.material = CityShadowMat;
						} else if (lvlName.StartsWith("CollectionLevel_Desert")) {
								renderer.material = DesertShadowMat;
						}
				} else if (lvlName.StartsWith("CampSite")) {
						// The number follows the prefix, so CampSite3 gives site 3; a name with no
						// number after the prefix makes int.Parse throw.
						int site = int.Parse(lvlName.Replace("CampSite", string.Empty));
						string type = skel.GetCampType(site);
						if (type.StartsWith("Forest")) {
								renderer.material = ForestShadowMat;
						} else if  (type.StartsWith("City")) {
								renderer.material = CityShadowMat;
						} else if  (type.StartsWith("DesertAsphalt")) {
								// DesertAsphalt, tested before the plain Desert prefix it also
								// matches, uses the city material.
								renderer.material = CityShadowMat;
						} else if  (type.StartsWith("Desert")) {
								renderer.material = DesertShadowMat;
						}
					} else if (lvlName.StartsWith("DrivingLevel")) {
						renderer.material = CityShadowMat;
				} else if (lvlName.StartsWith("MainMenu")) {
						renderer.material = ForestShadowMat;
				}
			}
	}
