/*
 * Keeps the player's save state (camp progress flags, tutorial flags, carried and camp resource
 * counts, truck and player condition, world positions and lifetime stats) as static properties,
 * each reading or writing one FastPlayerPrefs key on every access. None of the properties caches a
 * value, so two reads can differ if something writes in between. Several setters write the key
 * first and then raise a matching static change event. Setters never call Flush; Save and the
 * three reset methods do, and each reset method deletes a different group of keys before flushing.
 */
using System;
using UnityEngine;
using PreviewLabs;

public class PlayerInfo : MonoBehaviour 
{
	private void Awake()
	{
	}
	
	public bool ResetEachTime = true;
	
	/// <summary>
	/// Each camp flag is identified in storage by its key string, not by the property name, so
	/// changing a key string leaves data saved under the old string unread. ResetGameData deletes
	/// Camp1Completed but none of the later camp flags.
	/// </summary>
	public static bool Camp1Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp1Completed"); }
		set { FastPlayerPrefs.SetBool("Camp1Completed", value); }
	}

	public static bool LearnedAboutReagan
	{
		get { return FastPlayerPrefs.GetBool("LearnedAboutReagan"); }
		set { FastPlayerPrefs.SetBool("LearnedAboutReagan", value); }
	}

	/// <summary>
	/// The stored key is "FoundReagan" and does not match the property name, so search by the key
	/// string when tracing where this value is saved.
	/// </summary>
	public static bool Camp2FoundReagan
	{
		get { return FastPlayerPrefs.GetBool("FoundReagan"); }
		set { FastPlayerPrefs.SetBool("FoundReagan", value); }
	}
	
	public static bool Camp2Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp2Completed"); }
		set { FastPlayerPrefs.SetBool("Camp2Completed", value); }
	}
	
	public static bool Camp3Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp3Learned"); }
		set { FastPlayerPrefs.SetBool("Camp3Learned", value); }
	}
	
	public static bool Camp3Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp3Completed"); }
		set { FastPlayerPrefs.SetBool("Camp3Completed", value); }
	}
	
	public static bool Camp4Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp4Learned"); }
		set { FastPlayerPrefs.SetBool("Camp4Learned", value); }
	}

	public static bool Camp4Located
	{
		get { return FastPlayerPrefs.GetBool("Camp4Located"); }
		set { FastPlayerPrefs.SetBool("Camp4Located", value); }
	}
	
	public static bool Camp4Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp4Completed"); }
		set { FastPlayerPrefs.SetBool("Camp4Completed", value); }
	}
	
	public static bool Camp5Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp5Learned"); }
		set { FastPlayerPrefs.SetBool("Camp5Learned", value); }
	}
	
	public static bool Camp5Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp5Completed"); }
		set { FastPlayerPrefs.SetBool("Camp5Completed", value); }
	}
	
	public static bool Camp6Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp6Learned"); }
		set { FastPlayerPrefs.SetBool("Camp6Learned", value); }
	}

	/// <summary>
	/// This is an int counter rather than a flag like its neighbours, and ResetGameData does not
	/// delete it.
	/// </summary>
	public static int Camp6CampsFound
	{
		get { return FastPlayerPrefs.GetInt("Camp6CampsFound"); }
		set { FastPlayerPrefs.SetInt("Camp6CampsFound", value); }
	}
	public static bool Camp6Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp6Completed"); }
		set { FastPlayerPrefs.SetBool("Camp6Completed", value); }
	}
	
	public static bool Camp7Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp7Learned"); }
		set { FastPlayerPrefs.SetBool("Camp7Learned", value); }
	}
	
	public static bool Camp7Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp7Completed"); }
		set { FastPlayerPrefs.SetBool("Camp7Completed", value); }
	}
	
	public static bool Camp8Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp8Learned"); }
		set { FastPlayerPrefs.SetBool("Camp8Learned", value); }
	}
	
	public static bool Camp8Located
	{
		get { return FastPlayerPrefs.GetBool("Camp8Located"); }
		set { FastPlayerPrefs.SetBool("Camp8Located", value); }
	}
	
	public static bool Camp8Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp8Completed"); }
		set { FastPlayerPrefs.SetBool("Camp8Completed", value); }
	}
	
	public static bool Camp9Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp9Learned"); }
		set { FastPlayerPrefs.SetBool("Camp9Learned", value); }
	}
	
	public static bool Camp9Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp9Completed"); }
		set { FastPlayerPrefs.SetBool("Camp9Completed", value); }
	}
	
	public static bool Camp10Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp10Learned"); }
		set { FastPlayerPrefs.SetBool("Camp10Learned", value); }
	}
	
	public static bool Camp10ZombiePairCollected
	{
		get { return FastPlayerPrefs.GetBool("Camp10ZombiePairCollected"); }
		set { FastPlayerPrefs.SetBool("Camp10ZombiePairCollected", value); }
	}
	
	public static bool Camp10Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp10Completed"); }
		set { FastPlayerPrefs.SetBool("Camp10Completed", value); }
	}
	
	public static bool Camp11Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp11Learned"); }
		set { FastPlayerPrefs.SetBool("Camp11Learned", value); }
	}
	
	public static bool Camp11Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp11Completed"); }
		set { FastPlayerPrefs.SetBool("Camp11Completed", value); }
	}
	
	public static bool Camp12Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp12Learned"); }
		set { FastPlayerPrefs.SetBool("Camp12Learned", value); }
	}
	
	public static bool Camp12Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp12Completed"); }
		set { FastPlayerPrefs.SetBool("Camp12Completed", value); }
	}
	
	public static bool Camp13Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp13Learned"); }
		set { FastPlayerPrefs.SetBool("Camp13Learned", value); }
	}
	
	public static bool Camp13Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp13Completed"); }
		set { FastPlayerPrefs.SetBool("Camp13Completed", value); }
	}
	
	public static bool Camp14Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp14Learned"); }
		set { FastPlayerPrefs.SetBool("Camp14Learned", value); }
	}
	
	public static bool Camp14Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp14Completed"); }
		set { FastPlayerPrefs.SetBool("Camp14Completed", value); }
	}
	
	public static bool Camp15Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp15Learned"); }
		set { FastPlayerPrefs.SetBool("Camp15Learned", value); }
	}
	
	public static bool Camp15ContactMade
	{
		get { return FastPlayerPrefs.GetBool("Camp15ContactMade"); }
		set { FastPlayerPrefs.SetBool("Camp15ContactMade", value); }
	}
	
	public static bool Camp15Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp15Completed"); }
		set { FastPlayerPrefs.SetBool("Camp15Completed", value); }
	}
	
	public static bool Camp16Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp16Learned"); }
		set { FastPlayerPrefs.SetBool("Camp16Learned", value); }
	}
	
	public static bool Camp16Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp16Completed"); }
		set { FastPlayerPrefs.SetBool("Camp16Completed", value); }
	}
	
	public static bool Camp17Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp17Learned"); }
		set { FastPlayerPrefs.SetBool("Camp17Learned", value); }
	}
	
	public static bool Camp17Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp17Completed"); }
		set { FastPlayerPrefs.SetBool("Camp17Completed", value); }
	}
	
	public static bool Camp18Learned
	{
		get { return FastPlayerPrefs.GetBool("Camp18Learned"); }
		set { FastPlayerPrefs.SetBool("Camp18Learned", value); }
	}
	
	public static bool Camp18Completed
	{
		get { return FastPlayerPrefs.GetBool("Camp18Completed"); }
		set { FastPlayerPrefs.SetBool("Camp18Completed", value); }
	}
	
	/// <summary>
	/// Falls back to "Selrora" until a name is stored, and again after ResetGameData deletes the key.
	/// </summary>
	public static string Name
	{
		get { return FastPlayerPrefs.GetString("Name", "Selrora"); }
		set { FastPlayerPrefs.SetString("Name", value); }
	}
	
	/// <summary>
	/// Score is deleted by both ResetGameData and ResetStats, so either reset returns it to the
	/// fallback of 0.
	/// </summary>
	public static int Score
	{
		get { return FastPlayerPrefs.GetInt("Score", 0); }
		set { FastPlayerPrefs.SetInt("Score", value); }
	}

	/// <summary>
	/// The First* flags pass true as their fallback. After ResetGameData deletes their keys, each
	/// one reads true again until its setter stores false.
	/// </summary>
	public static bool FirstPlayWithName
	{
		get { return FastPlayerPrefs.GetBool("FirstPlayWithName", true); }
		set { FastPlayerPrefs.SetBool("FirstPlayWithName", value); }
	}
	
	public static bool FirstGatekeeper
	{
		get { return FastPlayerPrefs.GetBool("FirstGatekeeper", true); }
		set { FastPlayerPrefs.SetBool("FirstGatekeeper", value); }
	}
	
	public static bool FirstDrive
	{
		get { return FastPlayerPrefs.GetBool("FirstDrive", true); }
		set { FastPlayerPrefs.SetBool("FirstDrive", value); }
	}
	
	public static bool FirstTruckDamage
	{
		get { return FastPlayerPrefs.GetBool("FirstTruckDamage", true); }
		set { FastPlayerPrefs.SetBool("FirstTruckDamage", value); }
	}
	
	public static bool FirstLowGasTank
	{
		get { return FastPlayerPrefs.GetBool("FirstLowGasTank", true); }
		set { FastPlayerPrefs.SetBool("FirstLowGasTank", value); }
	}
	
	public static bool FirstExit
	{
		get { return FastPlayerPrefs.GetBool("FirstExit", true); }
		set { FastPlayerPrefs.SetBool("FirstExit", value); }
	}
	
	public static bool FirstTimeExhausted
	{
		get { return FastPlayerPrefs.GetBool("FirstTimeExhausted", true); }
		set { FastPlayerPrefs.SetBool("FirstTimeExhausted", value); }
	}

	/// <summary>
	/// Unlike the First* flags, the GotTutorial* getters pass no fallback. ResetGameData deletes
	/// all three keys.
	/// </summary>
	public static bool GotTutorialMeds
	{
		get { return FastPlayerPrefs.GetBool("GotTutorialMeds"); }
		set { FastPlayerPrefs.SetBool("GotTutorialMeds", value); }
	}

	public static bool GotTutorialFuel
	{
		get { return FastPlayerPrefs.GetBool("GotTutorialFuel"); }
		set { FastPlayerPrefs.SetBool("GotTutorialFuel", value); }
	}

	public static bool GotTutorialParts
	{
		get { return FastPlayerPrefs.GetBool("GotTutorialParts"); }
		set { FastPlayerPrefs.SetBool("GotTutorialParts", value); }
	}

	/// <summary>
	/// Static events keep every subscriber referenced until it unsubscribes. The event is raised
	/// with a null sender and null args, so handlers have to read CampSite again to get the value.
	/// </summary>
	public static event EventHandler CampSiteChanged;

	/// <summary>
	/// Falls back to 1, while SavedCampSite falls back to 0. After ResetGameData deletes both keys,
	/// they read 1 and 0. Deleting a key does not raise CampSiteChanged; only this setter does.
	/// </summary>
	public static int CampSite
	{
		get { return FastPlayerPrefs.GetInt("CampSite", 1); }
		set 
		{ 
			FastPlayerPrefs.SetInt("CampSite", value);
			
			if (CampSiteChanged != null)
			{
				CampSiteChanged(null, null);
			}
		}
	}
	
	public static int SavedCampSite
	{
		get { return FastPlayerPrefs.GetInt("SavedCampSite", 0); }
		set { FastPlayerPrefs.SetInt("SavedCampSite", value); }
	}
	
	/// <summary>
	/// The whole array is stored under a single key. ResetGameData deletes this key and the other
	/// location arrays, but not CrumbLocations.
	/// </summary>
	public static Vector3[] ZombieLocations
	{
		get { return FastPlayerPrefs.GetVector3Array("ZombieLocations"); }
		set { FastPlayerPrefs.SetVector3Array("ZombieLocations", value); }
	}
	
	public static int[] ZombieSeeds
	{
		get { return FastPlayerPrefs.GetIntArray("ZombieSeeds"); }
		set { FastPlayerPrefs.SetIntArray("ZombieSeeds", value); }
	}

	public static Vector3[] HealthLocations
	{
		get { return FastPlayerPrefs.GetVector3Array("HealthLocations"); }
		set { FastPlayerPrefs.SetVector3Array("HealthLocations", value); }
	}
	
	public static Vector3[] FoodLocations
	{
		get { return FastPlayerPrefs.GetVector3Array("FoodLocations"); }
		set { FastPlayerPrefs.SetVector3Array("FoodLocations", value); }
	}
	
	public static Vector3[] PartsLocations
	{
		get { return FastPlayerPrefs.GetVector3Array("PartsLocations"); }
		set { FastPlayerPrefs.SetVector3Array("PartsLocations", value); }
	}
	
	public static Vector3[] FuelLocations
	{
		get { return FastPlayerPrefs.GetVector3Array("FuelLocations"); }
		set { FastPlayerPrefs.SetVector3Array("FuelLocations", value); }
	}
	
	public static Vector3[] CrumbLocations
	{
		get { return FastPlayerPrefs.GetVector3Array("CrumbLocations"); }
		set { FastPlayerPrefs.SetVector3Array("CrumbLocations", value); }
	}

	/// <summary>
	/// ResetGameData does not delete PlayerLocation, CameraLocation or SavedCameraOrientation. Only
	/// Reset, through DeleteAll, clears them.
	/// </summary>
	public static Vector3 PlayerLocation
	{
		get { return FastPlayerPrefs.GetVector3("PlayerLocation"); }
		set { FastPlayerPrefs.SetVector3("PlayerLocation", value); }
	}

	/// <summary>
	/// The setter stores the enum member's name and the getter parses it back with Enum.Parse. It
	/// must be set before it is read, and renaming an enum member makes a previously saved name
	/// fail to parse, which throws.
	/// </summary>
	public static CameraOrienter.CamOrientation SavedCameraOrientation
	{
		get { return (CameraOrienter.CamOrientation)Enum.Parse(typeof(CameraOrienter.CamOrientation), FastPlayerPrefs.GetString("SavedCameraOrientation")); }
		set { FastPlayerPrefs.SetString("SavedCameraOrientation", value.ToString()); }
	}

	public static Vector3 CameraLocation
	{
		get { return FastPlayerPrefs.GetVector3("CameraLocation"); }
		set { FastPlayerPrefs.SetVector3("CameraLocation", value); }
	}

	public static bool GateKeeperWalkedOff
	{
		get { return FastPlayerPrefs.GetBool("GateKeeperWalkedOff"); }
		set { FastPlayerPrefs.SetBool("GateKeeperWalkedOff", value); }
	}

	/// <summary>
	/// Falls back to the string "CampSite" once ResetGameData has deleted the key.
	/// </summary>
	public static string ContinueLevel
	{
		get { return FastPlayerPrefs.GetString("ContinueLevel", "CampSite"); }
		set { FastPlayerPrefs.SetString("ContinueLevel", value); }
	}

	/// <summary>
	/// All the change events follow the same order: the key is written before the event is raised,
	/// so a handler that reads the property sees the new value.
	/// </summary>
	public static event EventHandler PlayerHealthChanged;

	/// <summary>
	/// Falls back to 4. The setter stores any int it is given, so callers have to keep the value in
	/// range themselves, for example so that 4 minus 5 damage does not store -1.
	/// </summary>
	public static int PlayerHealth
	{
		get { return FastPlayerPrefs.GetInt("PlayerHealth", 4); }
		set 
		{ 
			FastPlayerPrefs.SetInt("PlayerHealth", value);

			if (PlayerHealthChanged != null)
			{
				PlayerHealthChanged(null, null);
			}
		}
	}

	public static event EventHandler TruckHealthChanged;

	public static int TruckHealth
	{
		get { return FastPlayerPrefs.GetInt("TruckHealth", 4); }
		set 
		{ 
			FastPlayerPrefs.SetInt("TruckHealth", value);

			if (TruckHealthChanged != null)
			{
				TruckHealthChanged(null, null);
			}
		}
	}
	
	/// <summary>
	/// A float with a fallback of 1f. Unlike the counts around it, its setter raises no event, so
	/// code watching fuel has to read it again.
	/// </summary>
	public static float TruckFuel
	{
		get { return FastPlayerPrefs.GetFloat("TruckFuel", 1f); }
		set 
		{ 
			FastPlayerPrefs.SetFloat("TruckFuel", value); 
		}
	}

	public static event EventHandler DaysElapsedChanged;

	/// <summary>
	/// Falls back to 1. Every write is logged before it is stored.
	/// </summary>
	public static int DaysElapsed
	{
		get { return FastPlayerPrefs.GetInt("DaysElapsed", 1); }
		set 
		{ 
			Debug.Log("DayElapsed changed to: " + value);
			FastPlayerPrefs.SetInt("DaysElapsed", value); 

			if (DaysElapsedChanged != null)
			{
				DaysElapsedChanged(null, null);
			}
		}
	}

	/// <summary>
	/// Carried counts and their Camp* counterparts use separate keys and separate events. Moving
	/// items from one to the other takes two writes and raises two events, one after the other.
	/// </summary>
	public static event EventHandler MedsHeldChanged;

	public static int MedsHeld
	{
		get { return FastPlayerPrefs.GetInt("MedsHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("MedsHeld", value); 

			if (MedsHeldChanged != null)
			{
				MedsHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler CampMedsHeldChanged;

	public static int CampMedsHeld
	{
		get { return FastPlayerPrefs.GetInt("CampMedsHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("CampMedsHeld", value); 

			if (CampMedsHeldChanged != null)
			{
				CampMedsHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler GasHeldChanged;

	public static int GasHeld
	{
		get { return FastPlayerPrefs.GetInt("GasHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("GasHeld", value); 

			if (GasHeldChanged != null)
			{
				GasHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler CampGasHeldChanged;

	public static int CampGasHeld
	{
		get { return FastPlayerPrefs.GetInt("CampGasHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("CampGasHeld", value); 

			if (CampGasHeldChanged != null)
			{
				CampGasHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler FoodHeldChanged;

	public static int FoodHeld
	{
		get { return FastPlayerPrefs.GetInt("FoodHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("FoodHeld", value); 

			if (FoodHeldChanged != null)
			{
				FoodHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler CampFoodHeldChanged;

	public static int CampFoodHeld
	{
		get { return FastPlayerPrefs.GetInt("CampFoodHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("CampFoodHeld", value); 

			if (CampFoodHeldChanged != null)
			{
				CampFoodHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler PartsHeldChanged;

	public static int PartsHeld
	{
		get { return FastPlayerPrefs.GetInt("PartsHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("PartsHeld", value); 

			if (PartsHeldChanged != null)
			{
				PartsHeldChanged(null, null);
			}
		}
	}

	public static event EventHandler CampPartsHeldChanged;

	public static int CampPartsHeld
	{
		get { return FastPlayerPrefs.GetInt("CampPartsHeld", 0); }
		set 
		{ 
			FastPlayerPrefs.SetInt("CampPartsHeld", value); 

			if (CampPartsHeldChanged != null)
			{
				CampPartsHeldChanged(null, null);
			}
		}
	}

	/// <summary>
	/// The lifetime statistics from here to TotalFuelDonated are cleared only by ResetStats and
	/// Reset; ResetGameData leaves them in place.
	/// </summary>
	public static int ZombiesRanOver
	{
		get { return FastPlayerPrefs.GetInt("ZombiesRanOver", 0); }
		set { FastPlayerPrefs.SetInt("ZombiesRanOver", value); }
	}

	public static int ZombiesBlownUp
	{
		get { return FastPlayerPrefs.GetInt("ZombiesBlownUp", 0); }
		set { FastPlayerPrefs.SetInt("ZombiesBlownUp", value); }
	}

	public static int CarsRanInto
	{
		get { return FastPlayerPrefs.GetInt("CarsRanInto", 0); }
		set { FastPlayerPrefs.SetInt("CarsRanInto", value); }
	}

	public static int TotalMedsCollected
	{
		get { return FastPlayerPrefs.GetInt("TotalMedsCollected", 0); }
		set { FastPlayerPrefs.SetInt("TotalMedsCollected", value); }
	}

	public static int TotalPartsCollected
	{
		get { return FastPlayerPrefs.GetInt("TotalPartsCollected", 0); }
		set { FastPlayerPrefs.SetInt("TotalPartsCollected", value); }
	}

	public static int TotalFoodCollected
	{
		get { return FastPlayerPrefs.GetInt("TotalFoodCollected", 0); }
		set { FastPlayerPrefs.SetInt("TotalFoodCollected", value); }
	}

	public static int TotalFuelCollected
	{
		get { return FastPlayerPrefs.GetInt("TotalFuelCollected", 0); }
		set { FastPlayerPrefs.SetInt("TotalFuelCollected", value); }
	}

	public static int TotalMedsDonated
	{
		get { return FastPlayerPrefs.GetInt("TotalMedsDonated", 0); }
		set { FastPlayerPrefs.SetInt("TotalMedsDonated", value); }
	}

	public static int TotalPartsDonated
	{
		get { return FastPlayerPrefs.GetInt("TotalPartsDonated", 0); }
		set { FastPlayerPrefs.SetInt("TotalPartsDonated", value); }
	}

	public static int TotalFoodDonated
	{
		get { return FastPlayerPrefs.GetInt("TotalFoodDonated", 0); }
		set { FastPlayerPrefs.SetInt("TotalFoodDonated", value); }
	}

	public static int TotalFuelDonated
	{
		get { return FastPlayerPrefs.GetInt("TotalFuelDonated", 0); }
		set { FastPlayerPrefs.SetInt("TotalFuelDonated", value); }
	}

	/// <summary>
	/// Read-only, with no event. It adds the four carried counts on each read and ignores the Camp*
	/// counts. For example, MedsHeld 2, GasHeld 1, FoodHeld 3 and PartsHeld 0 give 6.
	/// </summary>
	public static int TotalItemsHeld
	{
		get { return MedsHeld + GasHeld + FoodHeld + PartsHeld; }
	}

	/// <summary>
	/// Flush is called only here and at the end of each reset method; none of the property setters
	/// calls it.
	/// </summary>
	public static void Save()
	{
		FastPlayerPrefs.Flush();
	}

	/// <summary>
	/// LastName is deleted through Unity's PlayerPrefs directly rather than through
	/// FastPlayerPrefs. DeleteAll then clears every FastPlayerPrefs key, including the stats and
	/// later camp flags that ResetGameData keeps. No change events are raised.
	/// </summary>
	public static void Reset()
	{		
		PlayerPrefs.DeleteKey("LastName");
		FastPlayerPrefs.DeleteAll();
		FastPlayerPrefs.Flush();
	}
	
	/// <summary>
	/// Deletes the keys for the current run, so each property reads its fallback again. No change
	/// events are raised, so listeners keep showing old values until the next write through a
	/// setter. Camp flags after Camp1Completed, LearnedAboutReagan, CrumbLocations, the positions,
	/// the camera orientation and the stats other than Score are left as they are.
	/// </summary>
	public static void ResetGameData()
	{
		FastPlayerPrefs.DeleteKey("Name");
		FastPlayerPrefs.DeleteKey("Score");
		FastPlayerPrefs.DeleteKey("FirstPlayWithName");
		FastPlayerPrefs.DeleteKey("FirstGatekeeper");
		FastPlayerPrefs.DeleteKey("FirstDrive");
		FastPlayerPrefs.DeleteKey("FirstTruckDamage");
		FastPlayerPrefs.DeleteKey("FirstLowGasTank");
		FastPlayerPrefs.DeleteKey("FirstTimeExhausted");
		FastPlayerPrefs.DeleteKey("FirstExit");
		FastPlayerPrefs.DeleteKey("GotTutorialMeds");
		FastPlayerPrefs.DeleteKey("GotTutorialFuel");
		FastPlayerPrefs.DeleteKey("GotTutorialParts");
		FastPlayerPrefs.DeleteKey("TalkedWithAsh");
		FastPlayerPrefs.DeleteKey("Camp1Completed");
		FastPlayerPrefs.DeleteKey("CampSite");
		FastPlayerPrefs.DeleteKey("HealthLocations");
		FastPlayerPrefs.DeleteKey("FoodLocations");
		FastPlayerPrefs.DeleteKey("PartsLocations");
		FastPlayerPrefs.DeleteKey("FuelLocations");
		FastPlayerPrefs.DeleteKey("ZombieLocations");
		FastPlayerPrefs.DeleteKey("ZombieSeeds");
		FastPlayerPrefs.DeleteKey("SavedCampSite");
		FastPlayerPrefs.DeleteKey("GateKeeperWalkedOff");
		FastPlayerPrefs.DeleteKey("ContinueLevel");
		FastPlayerPrefs.DeleteKey("PlayerHealth");
		FastPlayerPrefs.DeleteKey("TruckHealth");
		FastPlayerPrefs.DeleteKey("TruckFuel");
		FastPlayerPrefs.DeleteKey("DaysElapsed");
		FastPlayerPrefs.DeleteKey("MedsHeld");
		FastPlayerPrefs.DeleteKey("GasHeld");
		FastPlayerPrefs.DeleteKey("FoodHeld");
		FastPlayerPrefs.DeleteKey("PartsHeld");
		FastPlayerPrefs.DeleteKey("CampMedsHeld");
		FastPlayerPrefs.DeleteKey("CampGasHeld");
		FastPlayerPrefs.DeleteKey("CampFoodHeld");
		FastPlayerPrefs.DeleteKey("CampPartsHeld");
		
		// A single Flush after all the deletes.
		FastPlayerPrefs.Flush();
	}

	/// <summary>
	/// Clears Score and the lifetime counters and nothing else, so camp progress and resources
	/// survive.
	/// </summary>
	public static void ResetStats()
	{
		FastPlayerPrefs.DeleteKey("Score");
		FastPlayerPrefs.DeleteKey("ZombiesRanOver");
		FastPlayerPrefs.DeleteKey("ZombiesBlownUp");
		FastPlayerPrefs.DeleteKey("CarsRanInto");
		FastPlayerPrefs.DeleteKey("TotalMedsCollected");
		FastPlayerPrefs.DeleteKey("TotalPartsCollected");
		FastPlayerPrefs.DeleteKey("TotalFoodCollected");
		FastPlayerPrefs.DeleteKey("TotalFuelCollected");
		FastPlayerPrefs.DeleteKey("TotalMedsDonated");
		FastPlayerPrefs.DeleteKey("TotalPartsDonated");
		FastPlayerPrefs.DeleteKey("TotalFoodDonated");
		FastPlayerPrefs.DeleteKey("TotalFuelDonated");
		
		FastPlayerPrefs.Flush();
	}
}
