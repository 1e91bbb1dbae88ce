/*
 * Builds an endless road ahead of the truck in three parallel rails (left, road and right) and
 * places exits at a distance derived from the truck's speed. Biome behaviour runs as coroutines
 * named after the State enum: NextState starts the one matching the current state by reflection,
 * and each coroutine calls NextState again once it changes state. The biome coroutines call
 * SpawnNextPiece every frame, but it only appends a row while the road's next position is at or
 * before ForwardMarker, so generation stays a fixed distance ahead. Update measures the truck's
 * distance past the last exit, and that shared DistSinceLastExit drives both the halfway
 * look-ahead and exit spawning.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrivingLevelGenerator : LevelGenerator 
{
	/// <summary>
	/// Set in Awake; pieces read it to find GeneratedPieces and RearMarker.
	/// </summary>
	public static DrivingLevelGenerator instance;
	
    /// <summary>
    /// Segment sets per biome. The biome states copy these segment lists into the rails and take
    /// ExitSegment and BridgeSegment from them.
    /// </summary>
    public DL_SegmentSet ForestSet;
	public DL_SegmentSet DesertSet;
	public DL_SegmentSet DesertCitySet;
	public DL_SegmentSet ForestCitySet;
	
	/// <summary>
	/// A piece destroys itself once its far end is behind RearMarker. New rows are added while the
	/// road's next position is at or before ForwardMarker.
	/// </summary>
	public GameObject RearMarker;
	public GameObject ForwardMarker;
	
	public TruckLocomotion TruckLoco;

	/// <summary>
	/// Replaced by the active set's exit segment whenever a biome state starts. SpawnExit draws
	/// from its start, middle and end pieces.
	/// </summary>
	public DrivingLevelSegment ExitSegment;
	public DrivingLevelSegment BridgeSegment;
	public DrivingLevelSegment CityEndSegment;
	public DrivingLevelSegment CityStartSegment;

	/// <summary>
	/// Obstacle prefabs. When SpawnObstacles is set, one is placed on each new road piece.
	/// </summary>
	public List<GameObject> Spawners8m;
	
	private GUIText distanceText;
	
	/// <summary>
	/// Parent transform for every spawned piece, created in Start.
	/// </summary>
	internal Transform GeneratedPieces;
	
	/// <summary>
	/// Time.timeSinceLevelLoad of the last distance refresh, which throttles Update to every 0.1 s.
	/// </summary>
	private float lastDistanceUpdate;
	
	/// <summary>
	/// Truck z minus lastExitPosition z, recomputed by Update. It is negative while the truck is
	/// still behind the last exit piece.
	/// </summary>
	private float DistSinceLastExit;
	
	/// <summary>
	/// Distance past the last exit after which the next exit is spawned; set once in Start.
	/// </summary>
	private float exitDist;
	
	/// <summary>
	/// Number of exits spawned so far. It is added to PlayerInfo.CampSite to look up the camp an
	/// exit leads to.
	/// </summary>
	internal int exitCount;
	
	 private DrivingCameraBackgroundColor camColor;
	
	private GameSkeleton skeleton;

    /// <summary>
    /// One lane of generation. It keeps the segment it is drawing from and whether that segment is
    /// Open, so segments that have start pieces are bracketed by a start and an end piece.
    /// </summary>
    [Serializable]
    public class SegmentRail
    {
        public List<DrivingLevelSegment> AvailableSegments;

        private DrivingLevelSegment _currentSegment;

        /// <summary>
        /// Falls back to the first available segment when unset, which is how ClearRails' null
        /// reset picks up a newly loaded set. If AvailableSegments is empty, the getter throws.
        /// </summary>
        internal DrivingLevelSegment CurrentSegment 
		{
            get 
			{
                if (_currentSegment == null)
	            {
                    _currentSegment = AvailableSegments[0];
	            }
                return _currentSegment;
            }
            set
            {
                _currentSegment = value;
            }
        }
		
        /// <summary>
        /// Every piece this rail has spawned, in order. Only the last one is read, to find where
        /// the next piece goes.
        /// </summary>
        internal List<DrivingLevelPiece> WorldPieces;

        public Vector3 NextSegmentPosition
        {
            get
            {
                // An empty rail has no last piece, so its first piece goes at the origin.
                DrivingLevelPiece prev = WorldPieces.LastOrDefault();
                if (prev != null)
                {
                    // The next piece starts where the last one ends along +z. For example, a piece
                    // at z=16 with RoadLength 8 puts the next piece at z=24.
                    return prev.transform.position + new Vector3(0, 0, (float)prev.RoadLength);
                }
                return Vector3.zero;
            }

        }

        /// <summary>
        /// Open means a start piece has been placed and its end piece has not. CloseASAP makes
        /// GetNextPiece end an open segment now and stops new ones from opening.
        /// </summary>
        internal bool Open = false;
        internal bool CloseASAP = false;
		
		/// <summary>
		/// Chance per call that an open segment gets its end piece.
		/// </summary>
		public float ChanceToCloseIfOpen = 0.5f;

        /// <summary>
        /// Must run before SpawnPiece or NextSegmentPosition, because it creates WorldPieces. It
        /// also seeds this rail's own random generator.
        /// </summary>
        public void Init()
        {
            r = new UnityRandom(GameSkeleton.CurrentSpawnSeed());
            WorldPieces = new List<DrivingLevelPiece>();
        }

        public DrivingLevelPiece SpawnPiece(DrivingLevelPiece piece, Vector3 position)
        {
            // Pieces are turned 180 degrees about Y. NextSegmentPosition adds RoadLength along +z,
            // which matches the far end that the piece's gizmo marks.
            DrivingLevelPiece d = UnityEngine.Object.Instantiate(piece, position, Quaternion.Euler(0, 180, 0)) as DrivingLevelPiece;
			d.enabled = true;
            // Recording the piece advances NextSegmentPosition for the next call.
            WorldPieces.Add(d);
            return d;
        }

        private UnityRandom r;
        /// <summary>
        /// Returns the next piece, or null to tell the caller to choose another segment. When open:
        /// under CloseASAP it returns an end piece and closes; otherwise ChanceToCloseIfOpen
        /// decides between an end piece and a middle piece. When closed with start pieces: 50% of
        /// draws (0% under CloseASAP) open with a start piece, the rest return null. When closed
        /// without start pieces: under CloseASAP it always returns a middle piece; otherwise half
        /// the draws return null and half a middle piece.
        /// </summary>
        public DrivingLevelPiece GetNextPiece()
        {
            if (Open)
            {
                if (CloseASAP)
                {
                    Open = false;
                    return CurrentSegment.EndPieces.Random<DrivingLevelPiece>();
                }
                if (r.Range(0f, 1f) < ChanceToCloseIfOpen)
                {
                    Open = false;
                    return CurrentSegment.EndPieces.Random<DrivingLevelPiece>();
                }
                else
                {
                    return CurrentSegment.Pieces.Random<DrivingLevelPiece>();
                }
            }
            else
            {
                if (CurrentSegment.StartPieces.Count > 0)
                {
					float chanceToOpen = 0.5f;
					if(CloseASAP)
					{
						chanceToOpen = 0.0f;
					}
					
					if (r.Range(0f,1f) < chanceToOpen)
                    {
                        Open = true;
                        return CurrentSegment.StartPieces.Random<DrivingLevelPiece>();
                    }

                    return null;
                }
                else
                {
                    if (CloseASAP)
                    {
                        return CurrentSegment.Pieces.Random<DrivingLevelPiece>();
                    }

					float chanceToSpawnPiece = 0.5f;
					
					if(r.Range(0f,1f) < chanceToSpawnPiece)
					{
						return null;
					}
					
                    return CurrentSegment.Pieces.Random<DrivingLevelPiece>();
                }
            }
        }
    }

    public int Seed = 1;

    public float EasyFactor = 0.9333f;

    public float IdealLevelTime = 60f;

    public bool SpawnObstacles = true;

    /// <summary>
    /// Set once the halfway look-ahead has run for the current exit. Only SpawnExit resets it, so a
    /// state entered after halfway goes straight to the exit check.
    /// </summary>
    private bool halfwayThere;

    /// <summary>
    /// Start of the most recent exit piece. Update measures the truck's distance from its z.
    /// </summary>
    private Vector3 lastExitPosition = Vector3.zero;

    public SegmentRail LeftRail;

    public SegmentRail RoadRail;

    public SegmentRail RightRail;

    /// <summary>
    /// Each name plus "State" must match a coroutine method in this class, because NextState finds
    /// the coroutine by reflection.
    /// </summary>
    public enum State { Forest, City, CityToDesert, Desert, DesertToCity, ForestToCity, CityToForest }

    public State state;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        skeleton = GameSkeleton.instance;

		camColor = Camera.main.GetComponent<DrivingCameraBackgroundColor>();
		
        // The rails must be initialised before NextState starts spawning.
        LeftRail.Init();
        RoadRail.Init();
        RightRail.Init();
		
        // Until the first exit, distance is counted from the truck's start position.
        lastExitPosition = TruckLoco.transform.position;
		
		distanceText = gameObject.AddComponent<GUIText>();
		distanceText.alignment = TextAlignment.Left;
		// Anchors the text at the top-left of the screen.
		distanceText.pixelOffset = new Vector2(0,Screen.height);
		distanceText.fontSize = 18;
		
		GeneratedPieces = new GameObject("GeneratedPieces").transform;

        // Worked example: with gameplay speeds 10 and 20, the midpoint is 15, the ideal distance
        // is 60 × 15 = 900, and exitDist is 900 × 0.9333 ≈ 840.
        float averageSpeed = TruckLoco.MinGameplaySpeed + (TruckLoco.MaxGameplaySpeed - TruckLoco.MinGameplaySpeed)*0.5f;

		float idealDist = IdealLevelTime * averageSpeed;

		exitDist = idealDist * EasyFactor;

		if (verbose)
		{
			Debug.Log ("You have to make it at least " + exitDist + " meters to the next exit!");
		}

		// Maps the current camp's type to the starting biome. DesertAsphalt also starts in desert,
		// and any other type keeps state's existing value. The end-game level always starts in
		// forest.
		string campType = skeleton.GetCampType(PlayerInfo.CampSite);
		if (Application.loadedLevelName != "DrivingLevel_EndGame")
		{
			if (campType == "Forest")
			{
				this.state = State.Forest;
			}
			else if (campType == "City")
			{
				this.state = State.City;
			}
			else if (campType == "Desert")
			{
				this.state = State.Desert;
			}
			else if (campType == "DesertAsphalt")
			{
				this.state = State.Desert;
			}
		}
		else
		{
			this.state = State.Forest;
		}
		// Starts the coroutine for the chosen state.
		NextState();
		this.FinishedGenerating = true;
    }
	
	/// <summary>
	/// Empties all three rails' segment lists and nulls their current segments, so the next
	/// CurrentSegment read takes the first segment of whichever set is loaded next. Open and
	/// CloseASAP are left as they were.
	/// </summary>
	private void ClearRails()
	{
		LeftRail.AvailableSegments.Clear();
		RightRail.AvailableSegments.Clear();
		RoadRail.AvailableSegments.Clear();
		
		LeftRail.CurrentSegment = null;
		RightRail.CurrentSegment = null;
		RoadRail.CurrentSegment = null;
	}

	//pick a random piece from each of the rails
	//refresh segment type if needed.

	private void SpawnNextPiece()
	{
		// Adds at most one row per call, and only while the road's next slot is at or before
		// ForwardMarker, so the coroutines can call this every frame without running ahead.
		if (RoadRail.NextSegmentPosition.z <= ForwardMarker.transform.position.z)
        {
            DrivingLevelPiece leftPiece = null;
            DrivingLevelPiece roadPiece = null;
            DrivingLevelPiece rightPiece = null;

            // Side pieces go at the road's next position, which keeps the three rails lined up row
            // by row.
            Vector3 nextPosition = RoadRail.NextSegmentPosition;
            //spawn left
			
			if(state != State.City)
			{
	            // A null from GetNextPiece means the rail's segment did not start, so another
	            // segment is picked at random and the draw is retried.
	            while (leftPiece == null)
	            {
	                leftPiece = LeftRail.GetNextPiece();
	                if (leftPiece == null)
	                {
	                    LeftRail.CurrentSegment = LeftRail.AvailableSegments.Random();
	                }
	            }
	            LeftRail.SpawnPiece(leftPiece, nextPosition);
	
	            while (rightPiece == null)
	            {
	                rightPiece = RightRail.GetNextPiece();
	                if (rightPiece == null)
	                {
	                    RightRail.CurrentSegment = RightRail.AvailableSegments.Random();
	                }
	            }
	            RightRail.SpawnPiece(rightPiece, nextPosition);
			}
			
            // The road changes segment only while closed, so an open road segment runs on until
            // its end piece.
            while (roadPiece == null)
            {
				//try and spawn something on the road
				if(RoadRail.Open == false)
				{
					//if the road is closed, let's change up the segment choice.
					RoadRail.CurrentSegment = RoadRail.AvailableSegments.Random();
				}
                roadPiece = RoadRail.GetNextPiece();
            }
            DrivingLevelPiece p = RoadRail.SpawnPiece(roadPiece, nextPosition);
		    
			if(SpawnObstacles)
            	if(Spawners8m.Count > 0)
				{
					// Parented to the road piece, so it is destroyed along with that piece.
					GameObject randomObstacle = (GameObject)MonoBehaviour.Instantiate(Spawners8m.Random<GameObject>(), nextPosition, Quaternion.Euler(0,180,0));
					randomObstacle.transform.parent = p.transform;
				}
        }
	}

	/// <summary>
	/// Lays an exit as four consecutive road pieces: a start piece, two middle pieces and an end
	/// piece, each at the road's next position. Outside the city, each gets a left-rail piece from
	/// the first available left segment; the right rail gets none.
	/// </summary>
	private void SpawnExit()
	{
		if (verbose)
		{
			Debug.Log ("Spawning an exit!");
		}
		exitCount++;
		
		// lastExitPosition moves with each piece, so after the last step it holds the end piece's
		// start, which Update measures from.
		lastExitPosition = RoadRail.NextSegmentPosition;
		
		DrivingLevelPiece prePiece = ExitSegment.StartPieces.Random<DrivingLevelPiece>();
		
		DrivingLevelPiece exitStartPiece = RoadRail.SpawnPiece(prePiece, lastExitPosition);
		if(state != State.City)
		{
	        DrivingLevelPiece railPiece2 = LeftRail.AvailableSegments[0].Pieces.Random<DrivingLevelPiece>();
	        LeftRail.SpawnPiece(railPiece2, lastExitPosition);
		}
		
		RightColliderDetection rcd = exitStartPiece.GetComponentInChildren<RightColliderDetection>();
		// exitCount has already been incremented, so the first exit gets CampSite + 1.
		rcd.CampNumber = PlayerInfo.CampSite + exitCount;


        lastExitPosition = RoadRail.NextSegmentPosition;
        DrivingLevelPiece ep = ExitSegment.Pieces.Random<DrivingLevelPiece>();
        RoadRail.SpawnPiece(ep, lastExitPosition);
		
        if(state != State.City)
		{
	        DrivingLevelPiece railPiece = LeftRail.AvailableSegments[0].Pieces.Random<DrivingLevelPiece>();
	        LeftRail.SpawnPiece(railPiece, lastExitPosition);
		}
        lastExitPosition = RoadRail.NextSegmentPosition;
        ep = ExitSegment.Pieces.Random<DrivingLevelPiece>();
        RoadRail.SpawnPiece(ep, lastExitPosition);
		
		if(state != State.City)
		{
	        DrivingLevelPiece railPiece2 = LeftRail.AvailableSegments[0].Pieces.Random<DrivingLevelPiece>();
	        LeftRail.SpawnPiece(railPiece2, lastExitPosition);
		}

        lastExitPosition = RoadRail.NextSegmentPosition;
        DrivingLevelPiece lastPiece = ExitSegment.EndPieces.Random<DrivingLevelPiece>();
        RoadRail.SpawnPiece(lastPiece, lastExitPosition);
		
		if(state != State.City)
		{
	        DrivingLevelPiece railPiece3 = LeftRail.AvailableSegments[0].Pieces.Random<DrivingLevelPiece>();
	        LeftRail.SpawnPiece(railPiece3, lastExitPosition);
		}
		
		// Resets the halfway look-ahead and the distance for the next exit. Update overwrites the
		// distance from lastExitPosition on its next refresh.
		halfwayThere = false;
		
		DistSinceLastExit = 0f;
	}
	
	void Update()
	{
		// Refreshes at most every 0.1 s of level time.
		if(Time.timeSinceLevelLoad - lastDistanceUpdate >= 0.1f)
		{
			if (TruckLoco != null)
			{
				DistSinceLastExit = TruckLoco.transform.position.z - lastExitPosition.z;
				distanceText.text = string.Format("Distance: {0:0.0}m", DistSinceLastExit);
				lastDistanceUpdate = Time.timeSinceLevelLoad;
			}
		}
	}
	
	public float GetProgressToNextExit()
	{
		// InverseLerp clamps to 0–1. For example, 420 past an exit with exitDist 840 gives 0.5,
		// and any negative distance gives 0.
		return Mathf.InverseLerp(0f, exitDist, DistSinceLastExit);
	}

    /// <summary>
    /// Forest loop, one step per frame. At halfway it checks the camp after the upcoming exit; if
    /// that camp is a city, it closes all rails and switches to ForestToCity. Past exitDist it
    /// keeps closing rails until none is open, then spawns the exit. If the camp index is still
    /// below 18, it switches to ForestToCity when the next camp is a city. The end-game level only
    /// spawns pieces and never spawns exits.
    /// </summary>
    IEnumerator ForestState()
    {
        camColor.CurrentColor = camColor.ForestColor;
        camColor.UpdateColor();

        ClearRails();


        LeftRail.AvailableSegments.AddRange(ForestSet.LeftSegments);
        RightRail.AvailableSegments.AddRange(ForestSet.RightSegments);
        RoadRail.AvailableSegments.AddRange(ForestSet.RoadSegments);
		
		ExitSegment = ForestSet.ExitSegment;
		BridgeSegment = ForestSet.BridgeSegment;
        while (state == State.Forest)
        {
			
			//must do before distance == exitdist so we don't start a segment after the spawn distance
			if(Application.loadedLevelName != "DrivingLevel_EndGame")
	        {
				
				// The halfway check comes before the exit check, so on a frame where both hold
				// only the halfway branch runs.
				if(DistSinceLastExit > exitDist*0.5f && halfwayThere == false)
				{
					if(verbose)
					{
						Debug.Log("HALFWAY THERE!");
					}
					halfwayThere = true;
	
			
					string nextCampType = skeleton.GetCampType(PlayerInfo.CampSite+exitCount+1);
	
					if (nextCampType.StartsWith("City"))
					{
						LeftRail.CloseASAP = true;
						RoadRail.CloseASAP = true;
						RightRail.CloseASAP = true;
		
						if(verbose)
						{				
							Debug.Log ("Trying To Close");
						}
						// Keeps spawning a row each frame until every rail has placed its end
						// piece.
						while (RoadRail.Open || LeftRail.Open || RightRail.Open)
						{
							SpawnNextPiece();
							yield return true;
						}
						if(verbose)
						{
							Debug.Log ("After Close");
						}
	
						state = State.ForestToCity;
		
					}
				}
				
				else if (DistSinceLastExit > exitDist)
	            {
					//close up shop
					if(RoadRail.Open || LeftRail.Open || RightRail.Open)
					{
						LeftRail.CloseASAP = true;
						RoadRail.CloseASAP = true;
						RightRail.CloseASAP = true;
						SpawnNextPiece();
						
					}				
					else 
					{
						SpawnExit();
						// Cleared after the exit so the next stretch can open segments again.
						LeftRail.CloseASAP = false;
						RoadRail.CloseASAP = false;
						RightRail.CloseASAP = false;
		
						//only if this is not the last one
						if(PlayerInfo.CampSite + exitCount < 18)
						{
							string nextCampType = skeleton.GetCampType(PlayerInfo.CampSite+exitCount);
					
							if(nextCampType.StartsWith("City"))
							{
								state = State.ForestToCity;
							}
						}
					}
				}
				else 
				{
					SpawnNextPiece();
				}
			}
			else 
			{
				SpawnNextPiece();
			}
            yield return true;
        }
        NextState();
    }
	
	/// <summary>
	/// Switches to road-only generation with the forest-city set, places one city start piece, and
	/// after one frame starts CityState.
	/// </summary>
	IEnumerator ForestToCityState()
	{
        ClearRails();

        RoadRail.AvailableSegments.AddRange(ForestCitySet.RoadSegments);
		
		ExitSegment = ForestCitySet.ExitSegment;
		BridgeSegment = ForestCitySet.BridgeSegment;
		
		Vector3 newSpawnPosition = RoadRail.NextSegmentPosition;
		RoadRail.SpawnPiece(ForestCitySet.CityStartSegment.Pieces.Random<DrivingLevelPiece>(), newSpawnPosition);
		
		state = State.City;
		
        yield return 0;
        NextState();
		
	}

    /// <summary>
    /// City loop with road pieces only. At halfway it switches straight to CityToDesert or
    /// CityToForest, based on the camp type at CampSite + exitCount + 1; any other type stays in
    /// the city. Past exitDist it spawns the exit and keeps spawning until the truck is 10% of
    /// exitDist past it. If the camp index is still below 18, it then chooses the transition by the
    /// same lookup.
    /// </summary>
    IEnumerator CityState()
    {
		camColor.CurrentColor = camColor.CityColor;
        camColor.UpdateColor();
        ClearRails();

		RoadRail.AvailableSegments.AddRange(ForestCitySet.RoadSegments);
		ExitSegment = ForestCitySet.ExitSegment;
		BridgeSegment = ForestCitySet.BridgeSegment;
		

		while(state == State.City)
        {
			
			if(DistSinceLastExit > exitDist*0.5f && halfwayThere == false)
			{
				halfwayThere = true;
				Debug.Log("HALFWAY THERE!");
		
		
				string nextCampType = skeleton.GetCampType(PlayerInfo.CampSite+exitCount+1);
				
				if (nextCampType.StartsWith("Desert"))
				{
					state = State.CityToDesert;				
				}
				else if (nextCampType.StartsWith("Forest"))
				{	
					state = State.CityToForest;					
				}
			}
			else if (DistSinceLastExit > exitDist)
            {
                SpawnExit();
                yield return false;
                // DistSinceLastExit is negative until the truck passes the exit, so this loop runs
                // until the truck is 10% of exitDist beyond it.
                while (DistSinceLastExit < exitDist * 0.1f)
                {
                    SpawnNextPiece();
                    yield return false;
                }
				if(PlayerInfo.CampSite + exitCount < 18)
				{
					string nextCampType = skeleton.GetCampType(PlayerInfo.CampSite+exitCount+1);
					
					if (nextCampType.StartsWith("Desert"))
					{
						state = State.CityToDesert;
					}
					else 
					{	
						state = State.CityToForest;
					}
				}
            }
			else 
			{
				SpawnNextPiece();
			}

            yield return true;
		}
        NextState();
    }
	
	/// <summary>
	/// Spawns nothing until the truck is 10% of exitDist past the last exit. It then loads the
	/// desert sets and places the desert-city set's city-end piece before handing over to
	/// DesertState.
	/// </summary>
	IEnumerator CityToDesertState()
	{
		//finish up!
		while(DistSinceLastExit < exitDist * 0.10f)
		{
			yield return false;
		}

		
		ClearRails();

		//important to call this here, because it's only gonna get spawned at the start of state functions
		LeftRail.AvailableSegments.AddRange(DesertSet.LeftSegments);
        RoadRail.AvailableSegments.AddRange(DesertSet.RoadSegments);
		RightRail.AvailableSegments.AddRange(DesertSet.RightSegments);
		ExitSegment = DesertSet.ExitSegment;
		BridgeSegment = DesertSet.BridgeSegment;
		
		
		Vector3 newSpawnPosition = RoadRail.NextSegmentPosition;
		RoadRail.SpawnPiece(DesertCitySet.CityEndSegment.Pieces.Random<DrivingLevelPiece>(), newSpawnPosition);
		
		state = State.Desert;
		
		yield return 0;
        NextState();
	}



    /// <summary>
    /// Desert loop, like the forest one except that at halfway it switches to DesertToCity at once
    /// when the next camp is a city, without closing the rails first.
    /// </summary>
    IEnumerator DesertState()
    {
        camColor.CurrentColor = camColor.DesertColor;
        camColor.UpdateColor();

        ClearRails();

        LeftRail.AvailableSegments.AddRange(DesertSet.LeftSegments);
        RightRail.AvailableSegments.AddRange(DesertSet.RightSegments);
        RoadRail.AvailableSegments.AddRange(DesertSet.RoadSegments);
		
		ExitSegment = DesertSet.ExitSegment;
		BridgeSegment = DesertSet.BridgeSegment;

        while (state == State.Desert)
        {
			if(DistSinceLastExit > exitDist*0.5f && halfwayThere == false)
			{
				string nextCampType = skeleton.GetCampType(PlayerInfo.CampSite+exitCount+1);	
				halfwayThere = true;
				Debug.Log("HALFWAY THERE!");
				
				if (nextCampType.StartsWith("City"))
				{
					state = State.DesertToCity;
				}
			}
			else if (DistSinceLastExit > exitDist)
            {
				// The exit waits until every rail has closed its segment.
				if(RoadRail.Open || LeftRail.Open || RightRail.Open)
				{
					LeftRail.CloseASAP = true;
					RoadRail.CloseASAP = true;
					RightRail.CloseASAP = true;
					SpawnNextPiece();
					
				}
				else 
				{
					SpawnExit();
					LeftRail.CloseASAP = false;
					RoadRail.CloseASAP = false;
					RightRail.CloseASAP = false;
	
					if(PlayerInfo.CampSite + exitCount < 18)
					{
						string nextCampType = skeleton.GetCampType(PlayerInfo.CampSite+exitCount);
	
						if (nextCampType.StartsWith("City"))
						{
							state = State.DesertToCity;
						}
					}
				}
            }
			else 
			{
				SpawnNextPiece();
			}
            yield return true;
        }
        NextState();
    }

    /// <summary>
    /// Loads the desert-city road set, places its city start piece, then hands over to CityState.
    /// </summary>
    IEnumerator DesertToCityState()
    {
        ClearRails();
        RoadRail.AvailableSegments.AddRange(DesertCitySet.RoadSegments);
		ExitSegment = DesertCitySet.ExitSegment;
		BridgeSegment = DesertCitySet.BridgeSegment;

        Vector3 newSpawnPosition = RoadRail.NextSegmentPosition;
        RoadRail.SpawnPiece(DesertCitySet.CityStartSegment.Pieces.Random<DrivingLevelPiece>(), newSpawnPosition);

        state = State.City;
        yield return 0;
        NextState();
    }
	
	/// <summary>
	/// Loads the forest sets and places the forest set's city-end piece at once, with no wait,
	/// before handing over to ForestState.
	/// </summary>
	IEnumerator CityToForestState()
	{
        ClearRails();
        LeftRail.AvailableSegments.AddRange(ForestSet.LeftSegments);
        RoadRail.AvailableSegments.AddRange(ForestSet.RoadSegments);
        RightRail.AvailableSegments.AddRange(ForestSet.RightSegments);
		
		ExitSegment = ForestSet.ExitSegment;
		BridgeSegment = ForestSet.BridgeSegment;

        Vector3 newSpawnPosition = RoadRail.NextSegmentPosition;
        RoadRail.SpawnPiece(ForestSet.CityEndSegment.Pieces.Random<DrivingLevelPiece>(), newSpawnPosition);

        state = State.Forest;
        yield return 0;
        NextState();
	}

    /// <summary>
    /// Starts the private instance coroutine named after the current state plus "State", e.g. City
    /// gives CityState. Renaming a state without renaming its method, or the reverse, breaks this
    /// lookup.
    /// </summary>
    private void NextState()
    {
        string stateName = state.ToString()+"State";
        MethodInfo methodInfo = this.GetType().GetMethod(stateName, BindingFlags.NonPublic | BindingFlags.Instance);
        StartCoroutine((IEnumerator)methodInfo.Invoke(this, null));
    }
}
