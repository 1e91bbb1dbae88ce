/*
 * Keeps one persistent object that reads camp data, moves the player between scenes and scores the
 * game. A scene change starts in LoadScene, which stores the target in nextSceneName.
 * FadeThenActuallyLoad then runs on the instance and fades the HUD to black. Finally
 * ActuallyLoadScene maps the requested name to the real scene from the camp type and LastScene.
 * OnLevelWasLoaded banks carried supplies when a campsite loads and fades the HUD up on the map
 * and new-game scenes.
 */
using UnityEngine;
using System.Collections;

public class GameSkeleton : MonoBehaviour {

	public bool verbose = false;
	public bool IsFreeVersion = true;
	
	public static string LastScene = string.Empty;
	public static string NextScene = string.Empty;
		
	public static GameSkeleton _instance;
	
	/// <summary>
	/// The instance is looked up in the scene first; if none exists, one is built from the
	/// "GameSkeleton" resource, initialized and placed under a new "LoadedResources" object.
	/// </summary>
	public static GameSkeleton instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(GameSkeleton)) as GameSkeleton;
 
				// if still null, we can never find it, so create one and initialize (it'll do itself as it's awake)
				if (_instance == null) {
					
					GameObject g = new GameObject("LoadedResources");	
					_instance = ((GameObject) Instantiate(Resources.Load("GameSkeleton"))).GetComponent<GameSkeleton>();
					_instance.Init();
					_instance.transform.parent = g.transform;
					// The skeleton is now a child, so its parent must persist too or a scene load
					// destroys both.
					DontDestroyOnLoad(g);
				}	
			}
			return _instance;
		}
	}
	
	//Data files
	public TextAsset ExitSignsData;
	public DataSheetReader LevelData;
	
	/// <summary>
	/// Whichever skeleton was enabled most recently becomes the instance.
	/// </summary>
	void OnEnable() { _instance = this; }
	
	private bool initialized = false;
	private void Init()
	{
		// The flag makes Init safe to call from Start, the instance getter and LoadScene, and
		// builds LevelData only once.
		if(!initialized)
		{
			if(verbose)
				Debug.Log("Initialized here", this.gameObject);
			
			initialized = true;
			DontDestroyOnLoad(this.gameObject);
			
			LevelData = new DataSheetReader(ExitSignsData);
			
			
		}
	}
	
	void Start () {		
		if(verbose)
			Debug.Log("Skeleton Start");
		
		Init();
		
		//If we are starting from this scene, this is debug, go back main menu and original order loading
		if(Application.loadedLevelName == "SkeletonScene")
		{
			LoadScene("MainMenuScene");
		}
	}
	
	void OnDestroy()
	{		
		if(verbose)
			Debug.Log("Why has the Game Skeleton been destroyed?");
	}
	
	public string GetCampType(int campNumber)
	{
		// Each getter reads the row keyed by the camp number as text; column 1 holds the camp
		// type, column 2 the name, and columns 3 to 12 hold numbers.
		return LevelData.RowCell(campNumber.ToString(), 1);
	}
	
	public string GetCampName(int campNumber)
	{
		return LevelData.RowCell(campNumber.ToString(), 2);
	}
	
	public int GetCampMedSpawn(int campNumber)
	{
		// int.Parse and float.Parse throw if the cell is empty or not a number; for example,
		// GetCampZombieSpawn(3) parses row "3", column 7.
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 3));
	}
	
	public int GetCampFoodSpawn(int campNumber)
	{
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 4));
	}
	
	public int GetCampPartsSpawn(int campNumber)
	{
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 5));
	}
	
	public int GetCampFuelSpawn(int campNumber)
	{
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 6));
	}
	
	public int GetCampZombieSpawn(int campNumber)
	{
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 7));
	}
	
	public float GetDrivingObstacleSpawn(int campNumber)
	{
		return float.Parse(LevelData.RowCell(campNumber.ToString(), 8));
	}
	
	public float GetDrivingObstacleZombieChance(int campNumber)
	{
		return float.Parse(LevelData.RowCell(campNumber.ToString(), 9));
	}
	
	public float GetDrivingHalfwaySpawnReduction(int campNumber)
	{
		return float.Parse(LevelData.RowCell(campNumber.ToString(), 10));
	}
	
	public int GetDrivingMaxSpawnersPerTile(int campNumber)
	{
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 11));
	}
	
	public int GetDrivingMaxZombiesPerObstacle(int campNumber)
	{
		return int.Parse(LevelData.RowCell(campNumber.ToString(), 12));
	}
		
	private static string nextSceneName;
	public static void LoadScene(string sceneName)
	{
		instance.Init();//Prevents issues if skeleton isn't initialized yet
		
		Debug.Log("instance is wheeere?", GameSkeleton.instance);
		// nextSceneName is static and read only by ActuallyLoadScene, so a second call before the
		// fade ends replaces the target.
		nextSceneName = sceneName;
		Debug.Log("****** Starting LoadScene - waiting to ActuallyLoadScene...");
		
		if(solriniaTouch.instance != null)
			solriniaTouch.instance.enable = false;
		
		instance.FadeThenLoad();
		
	}
	
	public static int CurrentSpawnSeed()
	{
		// The same name and camp always give the same seed, so a camp's spawns repeat; the
		// characters are hashed here because string.GetHashCode changes from run to run.
		int newSpawnSeed = 0;
		// Example: name "A" at camp 2 gives 65 * 31 + 50 = 2065; long names overflow and wrap in
		// the default unchecked context.
		foreach(char c in PlayerInfo.Name + PlayerInfo.CampSite.ToString())
			newSpawnSeed = newSpawnSeed * 31 + c;
		return newSpawnSeed;
	}
	
	void OnLevelWasLoaded(int levelNumber)
	{
		// Only positive carried amounts move into the camp stock, and each moved amount is then
		// reset to zero.
		if(Application.loadedLevelName.StartsWith("CampSite"))
		{
			if(PlayerInfo.MedsHeld > 0)
			{
				PlayerInfo.CampMedsHeld += PlayerInfo.MedsHeld;
				PlayerInfo.MedsHeld = 0;
			}
			
			if(PlayerInfo.GasHeld > 0)
			{
				PlayerInfo.CampGasHeld += PlayerInfo.GasHeld;
				PlayerInfo.GasHeld = 0;
			}
			
			if(PlayerInfo.FoodHeld > 0)
			{
				PlayerInfo.CampFoodHeld += PlayerInfo.FoodHeld;
				PlayerInfo.FoodHeld = 0;
			}
			
			if(PlayerInfo.PartsHeld > 0)
			{
				PlayerInfo.CampPartsHeld += PlayerInfo.PartsHeld;
				PlayerInfo.PartsHeld = 0;
			}
		
		}
		
	
		
		if(Application.loadedLevelName == "NewGameScene" || Application.loadedLevelName == "MapScene")
		{
			StartCoroutine(FadeUp());
		}		
	}
	
	private IEnumerator FadeUp()
	{
		// Without a HUD the coroutine ends at once; otherwise the overlay is set to opaque black
		// and faded to clear over two seconds.
		Object hudObj = FindObjectOfType(typeof(HUD2DOverlay));
		if(hudObj != null)
		{
			HUD2DOverlay hud = (HUD2DOverlay) hudObj;
			float duration = 2.0f;
			
			hud.label.text = string.Empty;
			hud.SetTextureColorTo(new Color(0,0,0,1), true);
			hud.FadeTextureColorTo(new Color(0,0,0,0), duration, true, null, null);
			yield return new WaitForSeconds(duration);
		}
		yield return false;
	}	
	
	private void FadeThenLoad()
	{
		StartCoroutine(FadeThenActuallyLoad());
	}
	
	public IEnumerator FadeThenActuallyLoad()
	{
		Debug.Log("****** FadeThenActuallyLoad got called!");
		// The final collection level skips the fade; DrivingLevel_EndGame keeps its current
		// overlay colour as the fade start instead of resetting it to clear.
		if(Application.loadedLevelName != "CollectionLevel_FinalLevel")
		{
			Object hudObj = FindObjectOfType(typeof(HUD2DOverlay));
			if(hudObj != null)
			{
				HUD2DOverlay hud = (HUD2DOverlay) hudObj;
				float duration = 2.0f;
				
				hud.SetTextTo(string.Empty);
				Debug.Log ("StartingFade");
				if(Application.loadedLevelName != "DrivingLevel_EndGame")
				{
					hud.SetTextureColorTo(new Color(0,0,0,0), true);
				}
				hud.FadeTextureColorTo(new Color(0,0,0,1), duration, false, null, null);
				Debug.Log ("Before Wait");
				yield return new WaitForSeconds(duration);
				Debug.Log ("After Wait");
				
			}
			Debug.Log ("After Fade, About to load");
		}
		ActuallyLoadScene();
		
		yield return false;
	}

	
	private static void ActuallyLoadScene()
	{
		Debug.Log("****** ActuallyLoadScene got called!");
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		string name = nextSceneName;
	
		// LastScene records the scene being left before any load, and the branches below use it to
		// choose between routes.
		LastScene = Application.loadedLevelName;
		Application.LoadLevel("ClearScene");
		Application.LoadLevelAdditive("ClearScene");
		
		// "CollectionLevel" counts a day and picks the scene from the camp type's prefix, Forest,
		// City or Desert; a type starting with none of these loads no further scene here. Camp 18
		// always goes to the final level.
		if(name == "CollectionLevel")
		{
			string campType = instance.LevelData.RowCell(PlayerInfo.CampSite.ToString(), 1);
		
			PlayerInfo.DaysElapsed++;
			
			if(PlayerInfo.CampSite != 18)
			{
				if(campType.StartsWith("Forest"))
				{
					Application.LoadLevel("CollectionLevel_Forest");
				}
				else if(campType.StartsWith("City"))
				{
					Application.LoadLevel("CollectionLevel_City");
				}
				else if(campType.StartsWith("Desert"))
				{
					Application.LoadLevel("CollectionLevel_Desert");
				}
			}
			else
			{
				PlayerInfo.ContinueLevel = "CollectionLevel";
				Application.LoadLevel("CollectionLevel_FinalLevel");
			}
		}
		else if(name == "DrivingLevel")
		{
			// Leaving a campsite shows the map first, with NextScene set to DrivingLevel; any
			// other start counts a day and loads the driving level at once.
			if(LastScene.StartsWith("CampSite"))
			{
				NextScene = "DrivingLevel";
				PlayerInfo.ContinueLevel = "DrivingLevel";
				Application.LoadLevel("MapScene");
			}
			else
			{
				PlayerInfo.DaysElapsed++;
				Application.LoadLevel("DrivingLevel");				
			}
			
		}
		else if(name == "MapScene")
		{
			Application.LoadLevel("ClearScene");
			// Only arrival from DrivingLevel sets NextScene, to the campsite scene for the current
			// camp; any other LastScene is logged as an error and the map still loads.
			if(LastScene == "DrivingLevel")
			{
				NextScene = "CampSite" + PlayerInfo.CampSite.ToString();
			}
			else
			{
				Debug.LogError("Campsite Scene Loader - I don't know how to handle the last scene here: " + LastScene);
			}	
			
			Application.LoadLevel("MapScene");
		}
		else if(name.StartsWith("CampSite"))
		{
			// The game is saved before every campsite load. Coming from driving routes through the
			// map; otherwise the scene name is rebuilt from PlayerInfo.CampSite rather than taken
			// from the requested name.
			PlayerInfo.Save();
			NextScene = name;
			PlayerInfo.ContinueLevel = "CampSite";
			if(LastScene == "DrivingLevel")
				Application.LoadLevel("MapScene");
			else
				Application.LoadLevel("CampSite" + PlayerInfo.CampSite.ToString());
			
		}
		else
		{
			Application.LoadLevel(name);
		}
	}
	
	public static void SubmitHighScore()
	{
		HighScores scoreManager = FindObjectOfType<HighScores>();
		
		//Score is campsite/days
		float score = (float)PlayerInfo.CampSite / (float)PlayerInfo.DaysElapsed;
		
		
		
		
		int campClears = 0;
		if(PlayerInfo.Camp1Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp2Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp3Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp4Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp5Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp6Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp7Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp8Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp9Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp10Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp11Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp12Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp13Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp14Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp15Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp16Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp17Completed) 
		{
			campClears++;	
		}
		if(PlayerInfo.Camp18Completed) 
		{
			campClears++;	
		}
		
		// Example: camp 6 reached in 12 days with 5 camps cleared and 30 zombies blown up or run
		// over gives 0.5 * 5 * 1000 + 30 = 2530.
		score *= campClears;
		score *= 1000;
		score += (PlayerInfo.ZombiesBlownUp + PlayerInfo.ZombiesRanOver);
		
		// The score is computed either way but only submitted when a HighScores object exists; the
		// cast to int drops any fraction.
		if(scoreManager != null)
		{
			Highscores_struct newScore = new Highscores_struct();
			newScore.UserName = PlayerInfo.Name;
			newScore.Score = (int)score;
			scoreManager.AddHighScore(newScore);				
		}
	}
	
}
