/*
 * Spawns and restores the objects of a collection scene and turns the camera as the player crosses
 * map tiles. SpawnObjects builds a roster of candidate tiles from EmptyTiles, keeping those far
 * enough from the player, and SpawnMany draws tiles from it with the shared generator rand.
 * SpawnQuestObjects then reseeds rand and places the one quest object that matches the current
 * camp site. SaveLevelObjects and LoadLevelObjects move zombie and pickup positions through
 * PlayerInfo, and spawning goes through SpawnAtLocation so pooled prefabs come from their pools.
 * Update compares LastTile with CurrentTile to pick a new camera orientation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DopplerInteractive.TidyTileMapper.Utilities;
using System;
using Object=UnityEngine.Object;

public class CollectionLevelController : MonoBehaviour {
	public bool verbose = false;
	public GameObject Reagan;
	public GameObject ReaganSS;
	public GameObject CampElder;
	public GameObject CamperA,CamperB,CamperC,Camp8_Camper;
	public GameObject ZombieTrap;
	public GameObject Alien;
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened controller.
	/// </summary>
	public static CollectionLevelController Instance;
	
	/// <summary>
	/// Candidate spawn tiles; cleared on every scene load and filtered into tileRoster before each
	/// round of spawning.
	/// </summary>
	public List<GameObject> EmptyTiles = new List<GameObject>();
	
	public GameObject CurrentTile;
	public GameObject LastTile;
	public CameraOrienter CamOrienter;
	
	UnityRandom rand;
	
	/// <summary>
	/// Working list that SpawnMany draws from and shrinks; rebuilt before each group of spawns.
	/// </summary>
	List<GameObject> tileRoster = new List<GameObject>();
	
	public bool SpawnOnStart = true;
	List<GameObject> spawnTiles = new List<GameObject>();
	
	public GameObject ZombiePrefab;
	public int ZombieSpawnCount;	
	
	public GameObject HealthPrefab;
	public int HealthSpawnCount;
	
	public GameObject FoodPrefab;	
	public int FoodSpawnCount;
	
	public GameObject PartsPrefab;	
	public int PartsSpawnCount;
	
	public GameObject GasPrefab;	
	public int GasSpawnCount;
	
	public Transform ZombiesParent;
	public Transform PickupsParent;
	
	public int SpawnSeed;
	public bool UseDebugSpawnData = false;
	
	public GameObject mazeGen;
	
	GameSkeleton skeleton;

	public bool comingFromSouth = true;
	public bool comingFromEast = true;
	public bool comingFromNorth = true;
	public bool comingFromWest = true;
	
	/// <summary>
	/// Open or closed state of the current tile's north, south, east and west neighbours, kept only
	/// for the gizmo drawing.
	/// </summary>
	bool n,s,e,w;
	
	public PrefetchPool zombiePool, medsPool, foodPool, partsPool, gasPool;
	
	 /// <summary>
	 /// Neighbour grid from the block map for the current tile; Update reads the middle of each
	 /// edge as a direction.
	 /// </summary>
	 public bool[,] state;
	 bool AllCameraOrientationsEnabled = false;
	BlockMap map;
	void Awake()
	{
		Instance=this;
	}
	
	void OnLevelWasLoaded(int level)
	{
		// Keeps tiles from the previous scene out of the next spawn roster.
		EmptyTiles.Clear();
	}
	
	/// <summary>
	/// Saves positions only. When a scene has no zombies or no pickups of a type, the PlayerInfo
	/// array for it is saved empty, so a load does not bring back what was already gone.
	/// </summary>
	public void SaveLevelObjects()
	{
		PlayerInfo.ZombieLocations = new Vector3[0];
		PlayerInfo.ZombieSeeds = new int[0];
		PlayerInfo.HealthLocations = new Vector3[0];
		PlayerInfo.FoodLocations = new Vector3[0];
		PlayerInfo.PartsLocations = new Vector3[0];
		PlayerInfo.FuelLocations = new Vector3[0];
		// Zombies are found as children of ZombiesParent and must carry a SeedRoot, whose seed is
		// saved at the same index as its position.
		int numZombies = ZombiesParent.transform.childCount;
		if(numZombies > 0) {
			List<Vector3> zLocations = new List<Vector3>();
			List<int> zSeeds = new List<int>();
			for (int i = 0; i < numZombies; i++) {
				SeedRoot zed = ZombiesParent.transform.GetChild(i).GetComponent<SeedRoot>();
				zLocations.Add(zed.transform.position);
				zSeeds.Add(zed.seed);
			}
			PlayerInfo.ZombieLocations = zLocations.ToArray();
			PlayerInfo.ZombieSeeds = zSeeds.ToArray();
		}

		// Pickups are found scene-wide by component rather than under PickupsParent, so inactive
		// ones are not included.
		Object[] listOfPickups = Object.FindObjectsOfType(typeof(Pickup));
		if(listOfPickups.Length > 0) {
			List<Vector3> hpLocations = new List<Vector3>();
			List<Vector3> foodLocations = new List<Vector3>();
			List<Vector3> partsLocations = new List<Vector3>();
			List<Vector3> fuelLocations = new List<Vector3>();
			List<Vector3> crumbLocations = new List<Vector3>();
			for (int i = 0; i < listOfPickups.Length; i++) {
				Pickup pu = (Pickup)listOfPickups[i];
				if(pu.Type == Pickup.PickupType.Health) {
					hpLocations.Add(pu.transform.position);
				}
				if(pu.Type == Pickup.PickupType.Food) {
					foodLocations.Add(pu.transform.position);
				}
				if(pu.Type == Pickup.PickupType.Parts) {
					partsLocations.Add(pu.transform.position);
				}
				if(pu.Type == Pickup.PickupType.Gas) {
					fuelLocations.Add(pu.transform.position);
				}
				if(pu.Type == Pickup.PickupType.ToolBoxBreadCrumb) {
					crumbLocations.Add(pu.transform.position);
				}
			}
			if(hpLocations.Count > 0) {
				PlayerInfo.HealthLocations = hpLocations.ToArray();
			}
			if(foodLocations.Count > 0) {
				PlayerInfo.FoodLocations = foodLocations.ToArray();
			}
			if(partsLocations.Count > 0) {
				PlayerInfo.PartsLocations = partsLocations.ToArray();
			}
			if(fuelLocations.Count > 0) {
				PlayerInfo.FuelLocations = fuelLocations.ToArray();
			}
			if(crumbLocations.Count > 0) {
				PlayerInfo.CrumbLocations = crumbLocations.ToArray();
			}
		}
		
		// Camera orientation and rail position are saved with the objects so a load restores the
		// same view.
		PlayerInfo.SavedCameraOrientation = this.CamOrienter.Orientation;
		PlayerInfo.CameraLocation = Singleton<RailFollow>.Instance.transform.position;
	}
	
	public void LoadLevelObjects()
	{
		Vector3[] ZedLocations = PlayerInfo.ZombieLocations;
		int[] ZedSeeds = PlayerInfo.ZombieSeeds;
		if(ZedLocations.Length > 0) {
			for (int i = 0; i < ZedLocations.Length; i++) {
				// Seeds are matched by index, so ZombieSeeds must be at least as long as
				// ZombieLocations.
				GameObject newZed = SpawnAtLocation(ZombiePrefab, ZedLocations[i]);
				SeedRoot sr = newZed.GetComponent<SeedRoot>();
				sr.seed = ZedSeeds[i];
			}
		}
		
		Vector3[] HPLocations = PlayerInfo.HealthLocations;
		if(HPLocations.Length > 0) {
			foreach (Vector3 vec in HPLocations) {
				SpawnAtLocation(HealthPrefab, vec);
			}
		}
		
		Vector3[] FoodLocations = PlayerInfo.FoodLocations;
		if(FoodLocations.Length > 0) {
			foreach (Vector3 vec in FoodLocations) {
				SpawnAtLocation(FoodPrefab, vec);
			}
		}
		
		Vector3[] PartsLocations = PlayerInfo.PartsLocations;
		if(PartsLocations.Length > 0) {
			foreach (Vector3 vec in PartsLocations) {
				SpawnAtLocation(PartsPrefab, vec);
			}
		}
		
		Vector3[] GasLocations = PlayerInfo.FuelLocations;
		if(GasLocations.Length > 0) {
			foreach (Vector3 vec in GasLocations) {
				SpawnAtLocation(GasPrefab, vec);
			}
		}
		
		Singleton<RailFollow>.Instance.transform.position = PlayerInfo.CameraLocation;
		this.CamOrienter.Orientation = PlayerInfo.SavedCameraOrientation;
	}
	
	void Start()
    {
		CamOrienter = (CameraOrienter)Object.FindObjectOfType(typeof(CameraOrienter));
		var mgc = Object.FindObjectOfType(typeof(LevelGenerator)) as LevelGenerator;
		// mazeGen is only overwritten when a LevelGenerator exists, keeping any value set in the
		// inspector otherwise.
		if(mgc != null) mazeGen = mgc.gameObject;
        if (SpawnOnStart)
		{
			SpawnObjects();
			// Runs after SpawnObjects; it reseeds rand itself, so its picks do not depend on how
			// many draws the regular spawning used.
			SpawnQuestObjects();
		}
	}
	
	public void SpawnObjects()
	{
		if(verbose) Debug.Log("Spawning Objects");
		skeleton = GameSkeleton.instance;
		// With UseDebugSpawnData the counts set in the inspector are kept; otherwise they come
		// from the camp site's spawn table.
		if (!UseDebugSpawnData)
		{
	        HealthSpawnCount = skeleton.GetCampMedSpawn(PlayerInfo.CampSite);
	        FoodSpawnCount = skeleton.GetCampFoodSpawn(PlayerInfo.CampSite);
	        PartsSpawnCount = skeleton.GetCampPartsSpawn(PlayerInfo.CampSite);
	        GasSpawnCount = skeleton.GetCampFuelSpawn(PlayerInfo.CampSite);
	        ZombieSpawnCount = skeleton.GetCampZombieSpawn(PlayerInfo.CampSite);
		}
		
		// Adding the scene's SpawnSeed to the game seed gives each scene its own sequence from the
		// same game seed.
		rand = new UnityRandom(GameSkeleton.CurrentSpawnSeed() + SpawnSeed);
		
		tileRoster.Clear();
		foreach (GameObject go in EmptyTiles)
		{
			// Pickup tiles must be flagged SpawnHere and lie at least 20 units from the player, or
			// 5 in the run-around scene.
			if(go != null && go.GetComponent<MapCellEntryTrigger>().SpawnHere) {
				if(Application.loadedLevelName != "CollectionLevel_RunAroundScene") {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 20)
						tileRoster.Add(go);
				} else {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 5)
						tileRoster.Add(go);
				}
			}
		}
		// The four pickup kinds share one roster, and SpawnMany removes each tile it uses, so no
		// two pickups get the same tile.
		SpawnMany(HealthPrefab, HealthSpawnCount, PickupsParent);
				
		SpawnMany(FoodPrefab, FoodSpawnCount, PickupsParent);
		
		SpawnMany(PartsPrefab, PartsSpawnCount, PickupsParent);
		
		SpawnMany(GasPrefab, GasSpawnCount, PickupsParent);

		// Zombies use a fresh roster without the SpawnHere filter, so they can land on tiles
		// already used by pickups.
		tileRoster.Clear();
		foreach (GameObject go in EmptyTiles)
		{
			if(Application.loadedLevelName != "CollectionLevel_RunAroundScene") {
				if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 20)
					tileRoster.Add(go);
			} else {
				if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 5)
					tileRoster.Add(go);
			}
		}
		SpawnMany(ZombiePrefab, ZombieSpawnCount, ZombiesParent);
	}

	public void SpawnQuestObjects()
	{
		rand = new UnityRandom(GameSkeleton.CurrentSpawnSeed() + SpawnSeed);
		// Each quest camp builds its own roster with its own minimum distance from the player: 35
		// for Reagan, 20 for the elder and the missing camper, 24 for the campers and the alien.
		if(PlayerInfo.CampSite == (int)QuestLocations.Reagan) {
			tileRoster.Clear();
			foreach (var go in EmptyTiles) {
				if(go != null) {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 35)
						tileRoster.Add(go);
				}
			}
			int rand_index = rand.Range(0,tileRoster.Count-1);

			if(verbose)	Debug.Log("Spawning Reagan");
			var reag = Instantiate(this.Reagan) as GameObject;
			reag.transform.position = tileRoster[rand_index].transform.position;

			// Four ReaganSS objects go on the diagonals around Reagan, each 1.5 units along x and
			// z, for example at +1.5 and -1.5.
			float dist = 1.5f;
			var spot = Instantiate(this.ReaganSS) as GameObject;
			spot.transform.position = reag.transform.position + new Vector3(dist,0,dist);
			spot = Instantiate(this.ReaganSS) as GameObject;
			spot.transform.position = reag.transform.position + new Vector3(dist,0,-dist);
			spot = Instantiate(this.ReaganSS) as GameObject;
			spot.transform.position = reag.transform.position + new Vector3(-dist,0,dist);
			spot = Instantiate(this.ReaganSS) as GameObject;
			spot.transform.position = reag.transform.position + new Vector3(-dist,0,-dist);
		}
		else if(PlayerInfo.CampSite == (int)QuestLocations.Elder) {
			tileRoster.Clear();
			foreach (var go in EmptyTiles) {
				if(go != null) {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 20)
						tileRoster.Add(go);
				}
			}
			var element = this.tileRoster.TakeRandom();
			var elder = Instantiate(this.CampElder) as GameObject;
			elder.transform.position = element.transform.position;
		}
		else if(PlayerInfo.CampSite == (int)QuestLocations.ZombieCampers) {
			tileRoster.Clear();
			foreach (var go in EmptyTiles) {
				if(go != null) {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 24)
						tileRoster.Add(go);
				}
			}
			// Three TakeRandom calls on the same roster place the three campers.
			var tt = tileRoster.TakeRandom();
			var camperA = Instantiate(this.CamperA) as GameObject;
			camperA.transform.position = tt.transform.position;
			tt = tileRoster.TakeRandom();
			var camperB = Instantiate(this.CamperB) as GameObject;
			camperB.transform.position = tt.transform.position;
			tt = tileRoster.TakeRandom();
			var camperC = Instantiate(this.CamperC) as GameObject;
			camperC.transform.position = tt.transform.position;
		}
		else if(PlayerInfo.CampSite == (int)QuestLocations.CamperMissing) {
			tileRoster.Clear();
			
			foreach (var go in EmptyTiles) {
				if(go != null) {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 20)
						tileRoster.Add(go);
				}
			}
			var camper = Instantiate(this.Camp8_Camper) as GameObject;
			camper.transform.position = this.tileRoster.TakeRandom().transform.position;
		}
		else if(PlayerInfo.CampSite == (int)QuestLocations.Beacon) {
			MazeGen_DesertGenerator desertGenerator = (MazeGen_DesertGenerator)Object.FindObjectOfType(typeof(MazeGen_DesertGenerator));
			// The trap does not use the roster; it is placed 8 units back along z from the desert
			// maze's start cell.
			var mazeStartCell = desertGenerator.sh.CalcBlockPos(desertGenerator.StartSB.cell)+new Vector3(0,0,-8);
			var trap = Instantiate(this.ZombieTrap) as GameObject;
			trap.transform.position = mazeStartCell;
		}
		else if(PlayerInfo.CampSite == (int)QuestLocations.Alien) {
			tileRoster.Clear();
			foreach (var go in EmptyTiles) {
				if(go != null) {
					if(Vector3.Distance(go.transform.position, Player_Selrora.Instance.transform.position) >= 24)
						tileRoster.Add(go);
				}
			}
			int rand_index = rand.Range(0,tileRoster.Count-1);
			if(verbose)	Debug.Log("Spawning Alien");
			float dist = 1.5f;
			// The alien is shifted by up to 1.5 units in x and z from its tile centre, using two
			// more draws from rand.
			var offset = new Vector3(rand.Range(-dist,dist),0,rand.Range(-dist,dist));
			var alien = Instantiate(this.Alien) as GameObject;
			alien.transform.position = tileRoster[rand_index].transform.position + offset;
		}
	}
	

	/// <summary>
	/// Picks a pool by comparing the prefab reference: zombies go under ZombiesParent, the four
	/// pickup kinds under PickupsParent, and any other prefab is instantiated with no parent.
	/// </summary>
	GameObject SpawnAtLocation(GameObject spawnPrefab, Vector3 pos)
	{
		GameObject newGO = null;

		if(spawnPrefab == ZombiePrefab) {
			newGO = zombiePool.GetMember();
			newGO.transform.parent = ZombiesParent;
		}	else if (spawnPrefab == HealthPrefab) {
			newGO = medsPool.GetMember();
			newGO.transform.parent = PickupsParent;
		}	else if (spawnPrefab == FoodPrefab) {
			newGO = foodPool.GetMember();
			newGO.transform.parent = PickupsParent;
		}	else if (spawnPrefab == PartsPrefab) {
			newGO = partsPool.GetMember();
			newGO.transform.parent = PickupsParent;
		}	else if (spawnPrefab == GasPrefab) {
			newGO = gasPool.GetMember();
			newGO.transform.parent = PickupsParent;
		} else {
			newGO = Instantiate(spawnPrefab) as GameObject;
		}
		
		newGO.transform.position = pos;
		// Activated here for pooled and new objects alike, after the position is set.
		newGO.SetActive(true);
		return newGO;
	}

	void SpawnMany(GameObject spawnPrefab, int spawnCount, Transform parentObject)
	{
		if(verbose) Debug.Log("SpawnMany called, tileRoster.Count is "+tileRoster.Count);
		
		spawnTiles.Clear();
		
		// Clamps the request to the roster size; with 3 tiles and a count of 5, only 3 objects
		// spawn.
		if(tileRoster.Count < spawnCount)
		{
			spawnCount = tileRoster.Count;
		}
		
		for(int i=0;i<spawnCount;i++)
		{
			var rand_index = rand.Range(0,tileRoster.Count-1);
			spawnTiles.Add(tileRoster[rand_index]);
			// Removing the chosen tile makes the picks without replacement, so each tile is used
			// at most once per roster.
			tileRoster.RemoveAt(rand_index);
		}
		
		for(int i=0;i<spawnTiles.Count;i++)
		{
			if(verbose) Debug.Log("SpawnTile Processed");
			if(spawnTiles[i] == null)
			{
				if(verbose) Debug.Log(this.tagString("Spawn Tile is Null!"));
			}
			else {
				if(verbose) Debug.Log("Spawning");
				// Each object is jittered up to 1.5 units in x and z and raised 0.1 above the
				// tile.
				float xOff = rand.Range(-1.5f,1.5f);
				float zOff = rand.Range(-1.5f,1.5f);
				GameObject newO = SpawnAtLocation(spawnPrefab, spawnTiles[i].transform.position+new Vector3(xOff,.1f,zOff));
				// Reparents after SpawnAtLocation has already set a parent, so a non-null
				// parentObject has the final say.
				if(parentObject != null) newO.transform.parent = parentObject;
			}
		}
	}

	void Update()
	{
		// Runs every frame in which the two tiles differ and a previous tile exists.
		if(this.LastTile != this.CurrentTile && this.LastTile != null)	{
			var ob = this.CurrentTile.GetComponent<OrientedBlock>();
			var lobs = this.LastTile.GetComponent<OrientedBlock>();
			
			// Block y is compared for north and south and block x for east and west; a diagonal
			// step can set one flag of each pair.
			comingFromSouth = (lobs.y<ob.y)?true:false;
			comingFromNorth = (lobs.y>ob.y)?true:false;
			comingFromEast  = (lobs.x>ob.x)?true:false;
			comingFromWest  = (lobs.x<ob.x)?true:false;

			state = ob.blockMap.GetBlockStateFor(ob.x, ob.y, 0, true);
			n = state[1,0]; s = state[1,2]; e = state[0,1]; w = state[2,1];
			
			if(AllCameraOrientationsEnabled)	OrientAllDirections(ob,lobs);
			else								OrientNWDirections(ob,lobs);
		}
	}
	
	public void OrientNWDirections(OrientedBlock ob, OrientedBlock lastOb)
	{
		if(this.CamOrienter.Orientation == CameraOrienter.CamOrientation.North)
		{
			// In the two-orientation mode, a change in x flips North to West and a change in y
			// flips West to North; any other orientation is left alone.
			if(lastOb.x != ob.x) { this.CamOrienter.Orientation = CameraOrienter.CamOrientation.West; return; }
		}
		else if(this.CamOrienter.Orientation == CameraOrienter.CamOrientation.West)
		{
			if(lastOb.y != ob.y) {this.CamOrienter.Orientation = CameraOrienter.CamOrientation.North; return; }
		}
	}
	
	public void OrientAllDirections(OrientedBlock ob, OrientedBlock lastOb)
	{
		if(lastOb.transform.position.x != ob.transform.position.x)
		{
			if(lastOb.transform.position.x<ob.transform.position.x)	
			{
				// A move toward +x turns the camera West unless it already faces East, so
				// reversing along an axis keeps the current view.
				if(this.CamOrienter.Orientation != CameraOrienter.CamOrientation.East)
				this.CamOrienter.Orientation = CameraOrienter.CamOrientation.West;
			}
			else 																														
			{
				if(this.CamOrienter.Orientation != CameraOrienter.CamOrientation.West)
				this.CamOrienter.Orientation = CameraOrienter.CamOrientation.East;
			}

		}
		else if (lastOb.transform.position.z != ob.transform.position.z)
		{
			// A move toward -z turns North unless facing South; a move toward +z turns South
			// unless facing North.
			if(lastOb.transform.position.z>ob.transform.position.z)
			{
				if(this.CamOrienter.Orientation != CameraOrienter.CamOrientation.South)
				this.CamOrienter.Orientation = CameraOrienter.CamOrientation.North;
			}
			else
			{
				if(this.CamOrienter.Orientation != CameraOrienter.CamOrientation.North)
				this.CamOrienter.Orientation = CameraOrienter.CamOrientation.South;
			}
		}
	}
	
	void CheckPlayerMapCell()
	{
		if(verbose) Debug.Log("Checking player map cell");
		Vector3 player_pos = Player_Selrora.Instance.transform.position;
		// The block map is looked up once and cached for later calls.
		if(map == null)
		{
			map = (BlockMap)Object.FindObjectOfType(typeof(BlockMap));
		}
		if(map != null)
		{
			// The old tile becomes LastTile before the new lookup, which is what lets Update see a
			// tile change.
			if(this.CurrentTile != null) 
				this.LastTile = this.CurrentTile;

			Vector3 mathCoord = BlockUtilities.GetMathematicalCoordinates(map, player_pos);
			
			if(verbose) Debug.Log(mathCoord.ToString());
			
			// The player's world position is turned into block coordinates and the block on layer
			// 0 is taken.
			CurrentTile = BlockUtilities.GetBlockAt(map, (int)mathCoord.x, (int)mathCoord.y, 0).gameObject;
		}
	}

	void OnDrawGizmosSelected()
	{
		if(this.CurrentTile != null) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(CurrentTile.transform.position, 1f);
			// Each neighbour sphere sits half a unit off the tile centre, green when that
			// direction's state is true and red otherwise.
			if(n)	Gizmos.color = Color.green;	else	Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(CurrentTile.transform.position+new Vector3(0,0,.5f), .25f);
			if(s)	Gizmos.color = Color.green;	else	Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(CurrentTile.transform.position+new Vector3(0,0,-.5f), .25f);
			if(e)	Gizmos.color = Color.green;	else	Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(CurrentTile.transform.position+new Vector3(.5f,0,0), .25f);
			if(w)	Gizmos.color = Color.green;	else	Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(CurrentTile.transform.position+new Vector3(-.5f,0,0), .25f);
		}
		
		if(LastTile != null) {
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(LastTile.transform.position, 1f);
			Gizmos.DrawLine(CurrentTile.transform.position,LastTile.transform.position);
		}
	}
}
