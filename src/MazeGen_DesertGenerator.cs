/*
 * Generates a desert level by laying a grid of canyon blocks separated by one-cell roads, then
 * reshaping it in a fixed order of stages on the shared ShadowMap sh. The stages are: pad the
 * borders, split the grid into pools, cut up oversized canyon pools, merge neighbouring pools,
 * place a gate on the top edge row, expand, wall the cell below the gate, and fence off the
 * perimeter. Every random choice draws from one UnityRandom seeded per run, and StartSB links the
 * gate stage to the later stages that read its cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds a desert overworld as a coroutine pipeline over the ShadowMap: grid, padding, pools,
/// splits, merges, gate, expansion, walls, then player placement. With iterativeUpdate and verbose
/// on, each stage pauses until the Continue button clears generatorPaused.
/// </summary>
public class MazeGen_DesertGenerator : LevelGenerator {
	
	public bool GenerateOnStart;
	/// <summary>
	/// Blocks are compared by name throughout, not by reference, so any block whose name matches
	/// RoadBlock's counts as road.
	/// </summary>
	public Block RoadBlock;
	public Block CanyonBlock;
	public Block WalledRoadBlock;
	public Block GateBlock;
	private Gatekeeper GateKeeper;
	
	public int startY = 0;
	private BlockPool roadPool;
	
	public Transform StartingObjects;
	
	
	private UnityRandom rand;
	
	
	public int minBuildingWidth = 2;
	public int maxBuildingWidth = 5;
	public List<BlockPool> overSizedBuildings;
	public BlockPool roadblockPool;
	/// <summary>
	/// A canyon pool counts as oversized when either dimension exceeds this value;
	/// SplitLargeBuildings keeps cutting it until both fit.
	/// </summary>
	public int splitIfOver = 9;
	/// <summary>
	/// Lower bound on the y cell count that CreateStartGrid builds; the grid can come out a few
	/// cells longer because the last building run is always added in full.
	/// </summary>
	public int minCityWidth = 25;
	public int minCityLength = 25;
	
	/// <summary>
	/// Upper limit on successful merges; MergeBuildings can also stop earlier when it runs out of
	/// candidate pools.
	/// </summary>
	public int numberOfDesiredMerges= 10;
	
	public int startX= 2;
	
	
	public float RoadBlockPercentage = .5f;
	/// <summary>
	/// Takes effect only together with verbose; then each stage redraws the map and waits for the
	/// Continue button.
	/// </summary>
	public bool iterativeUpdate= true;

	
	/// <summary>
	/// With verbose on, shows Generate when idle and Continue while a stage is paused; the
	/// generating flag keeps the two buttons apart.
	/// </summary>
	private void OnGUI(){
		if(verbose){
			if(!generatorPaused && !generating){
				if(GUI.Button(new Rect(10f, 200f, 150f, 20f), "Generate Dungeon")) {
					StartCoroutine(GenerateDungeon());
				} 
			} else if(generatorPaused && generating){
				if(GUI.Button(new Rect(10f, 200f, 150f, 20f), "Continue Generation")) {
					generatorPaused = false;
				} 
			}
		}
	}
	
	
	void Start () {
		if(GenerateOnStart){
			StartCoroutine(GenerateDungeon());
		}
	}
	
	
	#region SubRoutines
	
	/// <summary>
	/// True only when the four cells x, r, n1 and n2 are road and the four cells A to D are canyon,
	/// checked by block name.
	/// </summary>
	bool CheckCellForBlock(Cell2D x, Cell2D r, Cell2D n1, Cell2D n2, Cell2D A, Cell2D B, Cell2D C, Cell2D D){
		if( sh.GetBlock(x).name == RoadBlock.name &&
			sh.GetBlock(r).name == RoadBlock.name &&
			sh.GetBlock(n1).name == RoadBlock.name &&
			sh.GetBlock(n2).name == RoadBlock.name &&
			
			sh.GetBlock(A).name == CanyonBlock.name &&
			sh.GetBlock(B).name == CanyonBlock.name &&
			sh.GetBlock(C).name == CanyonBlock.name &&
			sh.GetBlock(D).name == CanyonBlock.name
		){
			return(true);
		} else {
			return(false);
		}
	}
	
	/// <summary>
	/// Tests for a straight north-south road one cell wide: c, the cell north of it, the cell south
	/// of it and the cell two north must be road, with canyon on both sides of c and of c.N. The
	/// guard keeps c.S (y-1) and c.N.N (y+2) inside the map.
	/// </summary>
	bool BlockCheckNorth(Cell2D c){
		if(c.y == 0 || c.y > sh.Length-3) return(false);
		return(CheckCellForBlock(c, c.N, c.S, c.N.N, c.N.W, c.W, c.N.E, c.E));
	}	
	
	/// <summary>
	/// Same test turned east-west; x above 1 keeps c.W.W at x-2 in range and x no more than Width-2
	/// keeps c.E in range.
	/// </summary>
	bool BlockCheckWest(Cell2D c){
		if(c.x <= 1 || c.x > sh.Width-2) return(false);
		return(CheckCellForBlock(c, c.W, c.E, c.W.W, c.W.S, c.S, c.W.N, c.N));
	}

	
	IEnumerator CreateStartGrid(){
		
		if(verbose) Debug.Log("Creating Starting Grid...");
		
		// Each pass appends a run of true (building) cells and, while there is still room, a
		// single false (road) cell. With minCityWidth 25 and runs of 3, a false lands every fourth
		// entry up to 24; the next pass adds three more trues, giving 27 entries that end in a
		// building run.
		List<bool> verticalSequence = new List<bool>();
		
		while(verticalSequence.Count < minCityWidth){
			int count = rand.Range(minBuildingWidth, maxBuildingWidth-1);
			for(int i=0; i<count; i++){
				verticalSequence.Add(true);
			}
			// The separator is skipped when only one slot would be left, so the sequence never
			// ends with a road entry.
			if(verticalSequence.Count < minCityWidth-1){
				verticalSequence.Add(false);
			}
		}
		
		List<bool> horizontalSequence = new List<bool>();
		while(horizontalSequence.Count < minCityLength){
			int count = rand.Range(minBuildingWidth, maxBuildingWidth-1);
			for(int i=0; i<count; i++){
				horizontalSequence.Add(true);
			}	
			if(horizontalSequence.Count < minCityLength-1){
				horizontalSequence.Add(false);
			}
		}
		
		sh = new ShadowMap(horizontalSequence.Count, verticalSequence.Count);
		sh.Init();
		
		for(int x = 0; x < horizontalSequence.Count; x++){
			for(int y = 0; y < verticalSequence.Count; y++){
			
				// A cell is canyon only where both its column and its row are building entries, so
				// every false entry becomes a full road line across the map.
				if(horizontalSequence[x] && verticalSequence[y]){
					sh.SetBlock(x, y, CanyonBlock);
				} else {
					sh.SetBlock(x, y, RoadBlock);
				}
			}
		}
		
		if(iterativeUpdate && verbose){
			sh.RefreshMap();
			generatorPaused = true;
			// Holds the coroutine until the GUI button clears generatorPaused; the button is
			// drawn only with verbose on, so only then does a stage pause.
			while(generatorPaused){yield return false;}
		}
	}
	
	IEnumerator PadGrid(){
		
		if(verbose) Debug.Log("Padding grid...");
		
		// The edge rows are copied three times on each side, then row 2 and row Length-3 are
		// forced to road, giving a road ring just inside a border band.
		sh.DuplicateRow(0);
		sh.DuplicateRow(0);
		sh.DuplicateRow(0);
		sh.DuplicateRow(sh.Length-1);
		sh.DuplicateRow(sh.Length-1);
		sh.DuplicateRow(sh.Length-1);

		sh.SetRow(2, RoadBlock);
		sh.SetRow(sh.Length-3, RoadBlock);
		
		// Columns get the same padding, which completes the inner road ring at column 2 and column
		// Width-3.
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(sh.Width-1);
		sh.DuplicateColumn(sh.Width-1);
		sh.DuplicateColumn(sh.Width-1);
		
		sh.SetColumn(2, RoadBlock);
		sh.SetColumn(sh.Width-3, RoadBlock);
		
		if(iterativeUpdate && verbose){
			sh.RefreshMap();
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
		
	}
	
	IEnumerator MergeBuildings(){
		
		if(verbose) Debug.Log("Merging buildings...");
		
		// escaped is never set inside the loop, so the loop ends only on the merge count or on an
		// empty candidate list.
		int numberOfMerges = 0;
		bool escaped = false;
		// Pools merged in the current round go here and can't be picked, or used as a neighbour,
		// until every available pool has been used; then the two lists swap back.
		List<BlockPool> DoneBuildings = new List<BlockPool>();
		List<BlockPool> availableBuildings = new List<BlockPool>();
		availableBuildings.AddRange(sh.GetBlockPools(CanyonBlock));
		
		while(numberOfMerges < numberOfDesiredMerges && !escaped && availableBuildings.Count > 0){
		
			BlockPool pool = null;
			
			int buildingIndex = rand.Range(0, availableBuildings.Count-1);
			pool = availableBuildings[buildingIndex];
			
			// An empty pool (for example one absorbed by an earlier merge) is dropped. When that
			// empties the candidate list, the finished pools are recycled for another round.
			if(pool == null || pool.BlockCount == 0){
				availableBuildings.Remove(pool);
				
				if(availableBuildings.Count <= 0 && DoneBuildings.Count > 0){
					availableBuildings.AddRange(DoneBuildings);
					DoneBuildings.Clear();
					if(verbose) Debug.Log("Recycling Buildings!");
				}
				
			} else {
				
				// Each probe goes two cells past the pool's edge, across the one-cell road, into
				// whatever lies beyond. North and south probes use the pool's lowest x; east and
				// west probes use its highest y.
				ShadowBlock northNeighbor = sh.GetShadowBlock(pool.lowerBounds.x, pool.upperBounds.y+2);
				ShadowBlock southNeighbor = sh.GetShadowBlock(pool.lowerBounds.x, pool.lowerBounds.y-2);
				ShadowBlock eastNeighbor = sh.GetShadowBlock(pool.upperBounds.x+2, pool.upperBounds.y);
				ShadowBlock westNeighbor = sh.GetShadowBlock(pool.lowerBounds.x-2, pool.upperBounds.y);
				
				bool northOK = false;
				bool southOK = false;
				bool eastOK = false;
				bool westOK = false;
				
				// A neighbour qualifies only if its span along the shared side covers the pool's
				// span, so the strip of road filled in between stays within both buildings'
				// extent.
				if(northNeighbor != null 
				&& !DoneBuildings.Contains(northNeighbor.pool)
				&& northNeighbor.pool.blockType.name != RoadBlock.name
				&& northNeighbor.pool.lowerBounds.x <= pool.lowerBounds.x 
				&& northNeighbor.pool.upperBounds.x >= pool.upperBounds.x
				){
					
					northOK = true;
				}
				
				if(southNeighbor != null
				&& !DoneBuildings.Contains(southNeighbor.pool)
				&& southNeighbor.pool.blockType.name != RoadBlock.name
				&& southNeighbor.pool.lowerBounds.x <= pool.lowerBounds.x 
				&& southNeighbor.pool.upperBounds.x >= pool.upperBounds.x
				){
					
					southOK = true;
				}
				
				if(eastNeighbor != null
				&& !DoneBuildings.Contains(eastNeighbor.pool)
				&& eastNeighbor.pool.blockType.name != RoadBlock.name
				&& eastNeighbor.pool.lowerBounds.y <= pool.lowerBounds.y 
				&& eastNeighbor.pool.upperBounds.y >= pool.upperBounds.y
				){
					
					eastOK = true;
				}
				
				if(westNeighbor != null
				&& !DoneBuildings.Contains(westNeighbor.pool)
				&& westNeighbor.pool.blockType.name != RoadBlock.name
				&& westNeighbor.pool.lowerBounds.y <= pool.lowerBounds.y 
				&& westNeighbor.pool.upperBounds.y >= pool.upperBounds.y
				){
					
					westOK = true;
				}
				
				List<string> decisions = new List<string>();
				
				if(northOK) decisions.Add("north");
				if(southOK) decisions.Add("south");
				if(eastOK) decisions.Add("east");
				if(westOK) decisions.Add("west");
				
				// A pool with no valid neighbour is removed without going into DoneBuildings, so
				// recycling never brings it back during this call.
				if(decisions.Count == 0){
			
					availableBuildings.Remove(pool);
					if(availableBuildings.Count <= 0 && DoneBuildings.Count > 0){
						availableBuildings.AddRange(DoneBuildings);
						DoneBuildings.Clear();
					}
					
				} else {
				
					string decision = decisions[rand.Range(0, decisions.Count-1)];
					
					numberOfMerges++;
					
					// Fills the road strip next to the pool's side with pool cells, then
					// AddContiguous pulls in the connected neighbour building from the cell just
					// beyond the strip.
					if (decision == "north"){
						int y = pool.upperBounds.y+1;
						for(int x = pool.lowerBounds.x; x<=pool.upperBounds.x; x++){
							pool.Add(x, y);
						}
						pool.AddContiguous(pool.lowerBounds.x, y+1);
						
					} else if (decision == "south"){
						int y = pool.lowerBounds.y-1;
						for(int x = pool.lowerBounds.x; x<=pool.upperBounds.x; x++){
							pool.Add(x, y);
						}
						pool.AddContiguous(pool.lowerBounds.x, y-1);
						
					} else if (decision == "east"){
						int x = pool.upperBounds.x+1;
						for(int y = pool.lowerBounds.y; y<=pool.upperBounds.y; y++){
							pool.Add(x, y);
						}
						pool.AddContiguous(x+1, pool.lowerBounds.y);
						
					} else if (decision == "west"){
						int x = pool.lowerBounds.x-1;
						for(int y = pool.lowerBounds.y; y<=pool.upperBounds.y; y++){
							pool.Add(x, y);
						}
						pool.AddContiguous(x-1, pool.lowerBounds.y);
					}
					
					// Bounds must be refreshed after the pool grows, because later probes for this
					// pool read them.
					pool.RefreshBounds();
					
					DoneBuildings.Add(pool);
					availableBuildings.Remove(pool);
					if(availableBuildings.Count <= 0 && DoneBuildings.Count > 0){
						availableBuildings.AddRange(DoneBuildings);
						DoneBuildings.Clear();
					}
				}
				
				if(iterativeUpdate && verbose){
					sh.RefreshMap();
					generatorPaused = true;
					while(generatorPaused){yield return false;}
				}
			}
		}
		
		if(iterativeUpdate && verbose){
			sh.RefreshMap();
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
	}
	
	
	IEnumerator SplitLargeBuildings(){
		
		if(verbose) Debug.Log("Splitting large buildings...");
		
		overSizedBuildings = new List<BlockPool>();
		
		// Collects every non-road pool larger than splitIfOver in either dimension; the Contains
		// checks keep each pool listed once.
		foreach(BlockPool bp in sh.GetBlockPools()){
			if(bp.blockType.name != RoadBlock.name){
				if(bp.dims.x > splitIfOver) {
					if(!overSizedBuildings.Contains(bp)) overSizedBuildings.Add(bp);
				} else if (bp.dims.y > splitIfOver){
					if(!overSizedBuildings.Contains(bp)) overSizedBuildings.Add(bp);
				}
			}
		}
		
		
		// The pool that receives the road cells carved out by the splits.
		roadPool = new BlockPool(sh, RoadBlock);
		
		// Always works on the head of the list. The head stays there until it is small enough or
		// marked as unsplittable in both directions, and new pieces that are still too large are
		// appended to the end.
		while(overSizedBuildings.Count > 0){
			if(verbose) Debug.Log("Starting to split a big building");
			BlockPool bp = overSizedBuildings[0];
			if(bp.BlockCount > 0){
				bp.RefreshDims();
				// Horizontal cuts are tried first whenever the pool is too tall and not yet marked
				// as unsplittable horizontally.
				if(bp.dims.y > splitIfOver == true && bp.unsplittableHorizontally == false){
				
				//If we split horizontally
					if(verbose) Debug.Log("Starting a horizontal Split");
					
					//Start generation of splitHeights
					List<int> splitHeights = new List<int>();
					
					// Candidate rows keep at least two building rows on each side of the cut; for
					// bounds 0 to 12 the rows tried are 2 to 10.
					for(int y = (bp.lowerBounds.y)+2; y < (bp.upperBounds.y)-1; y++){
					
					
						// A cut row must meet road on both sides so that the new road joins the
						// network; a pool touching a map edge only needs road on its inner side.
						if(bp.lowerBounds.x == 0){
							
							if(sh.GetBlock(bp.upperBounds.x+1, y).name == RoadBlock.name) {
								splitHeights.Add(y);
							}
							
						} else if (bp.upperBounds.x == sh.Width-1){
							if(sh.GetBlock(bp.lowerBounds.x-1, y).name == RoadBlock.name) {
								splitHeights.Add(y);
							}
							
						} else {
							if(sh.GetBlock(bp.lowerBounds.x-1, y).name == RoadBlock.name 
							&& sh.GetBlock(bp.upperBounds.x+1, y).name == RoadBlock.name) {
								splitHeights.Add(y);
							}
						}
					}
					// Done Generating Split Heights
					
					if(verbose) Debug.Log("Found " + splitHeights.Count + " places to split...");
					
					if(splitHeights.Count == 0){
						
						bp.unsplittableHorizontally = true;
						
					} else {
					
						int splitHeight = splitHeights[rand.Range(0, splitHeights.Count-1)];
						
						for(int x = (bp.lowerBounds.x); x <= (bp.upperBounds.x) ; x++){
							roadPool.Add(x, splitHeight);
						}
						
						// The part of the pool on the upper-bound side of the cut is collected
						// into a new pool, starting from the old upper corner. If that part is
						// still too large, it is queued.
						BlockPool newPool = new BlockPool(sh, CanyonBlock);
						newPool.AddContiguous(bp.upperBounds.x, bp.upperBounds.y);
						int nHeight = newPool.upperBounds.y - newPool.lowerBounds.y;
						int nWidth = newPool.upperBounds.x - newPool.lowerBounds.x;
						
						if(nHeight > splitIfOver || nWidth > splitIfOver){
							overSizedBuildings.Add(newPool);
						}
						
					}
					
				} else if(bp.dims.x > splitIfOver && bp.unsplittableVertically == false){
				
				//Else if we split vertically
				
					if(verbose) Debug.Log("Starting a vertical Split");
					
					//Start generation of splitWidths
					List<int> splitWidths = new List<int>();
					
					// The vertical case mirrors the horizontal one: candidate columns keep two
					// building columns on each side, and a cut column must meet road above and
					// below unless the pool touches an edge.
					for(int x = (bp.lowerBounds.x)+2; x < (bp.upperBounds.x)-1; x++){
						
						if(bp.lowerBounds.y == 0){
							
							if(sh.GetBlock(x, bp.upperBounds.y+1).name == RoadBlock.name) {
								splitWidths.Add(x);
							}
							
						} else if (bp.upperBounds.y == sh.Length-1){
							if(sh.GetBlock(x, bp.lowerBounds.y-1).name == RoadBlock.name) {
								splitWidths.Add(x);
							}
							
						} else {
							if(sh.GetBlock(x, bp.lowerBounds.y-1).name == RoadBlock.name 
							&& sh.GetBlock(x, bp.upperBounds.y+1).name == RoadBlock.name) {
								splitWidths.Add(x);
							}
						}
					}
					// Done Generating Split Widths
					
					if(verbose) Debug.Log("Found " + splitWidths.Count + " places to split...");
					
					if(splitWidths.Count == 0){
						
						bp.unsplittableVertically = true;
						
					} else {
					
						int splitWidth = splitWidths[rand.Range(0, splitWidths.Count-1)];
						
						for(int y = (bp.lowerBounds.y); y <= (bp.upperBounds.y) ; y++){
							roadPool.Add(splitWidth, y);
						}
						
						BlockPool newPool = new BlockPool(sh, CanyonBlock);
						newPool.AddContiguous(bp.upperBounds.x, bp.upperBounds.y);
						int nHeight = newPool.upperBounds.y - newPool.lowerBounds.y;
						int nWidth = newPool.upperBounds.x - newPool.lowerBounds.x;
						
						if(nHeight > splitIfOver || nWidth > splitIfOver){
							overSizedBuildings.Add(newPool);
						}
						
					}
				} else {
					
					if(bp.unsplittableVertically == true && bp.unsplittableHorizontally == true){
						if(verbose) Debug.Log("Found a pool that wasn't splittable.");
					} else {
						if(verbose) Debug.Log("Found a pool in the large list that wasn't actually large!");
					}
					
					// Removing the pool and continuing skips the refresh and the pause below. The
					// flags set above are what let a pool that can't be cut reach this branch
					// instead of looping forever.
					overSizedBuildings.Remove(bp);
					
					continue;
					
				}
				
			} else {
				if(verbose) Debug.Log("Empty blockpool found! How did this happen?!");
			}
			
			
			// After a cut the head is removed only once both dimensions fit; otherwise the next
			// iteration cuts it again.
			bp.RefreshBounds();
			if(bp.BlockCount > 0){
				if(bp.dims.y <= splitIfOver && bp.dims.x <= splitIfOver){
					
					if(verbose) Debug.Log("This building isn't so large anymore");
					
					overSizedBuildings.RemoveAt(0);
				}
			} else {
				if(verbose) Debug.Log("Empty blockpool found! How did this happen?!");
				overSizedBuildings.RemoveAt(0);
			}
			
			if(iterativeUpdate && verbose){
				sh.RefreshMap();
				generatorPaused = true;
				while(generatorPaused){yield return false;}
			}
		}
		
		if(iterativeUpdate && verbose){
			sh.RefreshMap();
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
	}
	
	
	IEnumerator FenceOffPerimeter(){
		
		if(verbose) Debug.Log("Fencing in perimeter...");
		
		//North & South
		for(int x =2; x < sh.Width-3; x++){
			ShadowBlock sb1 = sh.GetShadowBlock(x, 1);
			ShadowBlock sb2 = sh.GetShadowBlock(x, sh.Length-2);
			if(sb1.block.name == RoadBlock.name){
				sb1.block = CanyonBlock;
				sh.GetShadowBlock(x, 0).block = CanyonBlock;
			}
			if(sb2.block.name == RoadBlock.name){
				sb2.block = CanyonBlock;
				sh.GetShadowBlock(x, sh.Length-1).block = CanyonBlock;
			}
		}
		
		//East & West
		for(int y =2; y < sh.Length-3; y++){
			ShadowBlock sb1 = sh.GetShadowBlock(1, y);
			ShadowBlock sb2 = sh.GetShadowBlock(sh.Width-2, y);
			if(sb1.block.name == RoadBlock.name){
				sb1.block = CanyonBlock;
				sh.GetShadowBlock(0, y).block = CanyonBlock;
			}
			if(sb2.block.name == RoadBlock.name){
				sb2.block = CanyonBlock;
				sh.GetShadowBlock(sh.Width-1, y).block = CanyonBlock;
			}
		}
		
		if(iterativeUpdate && verbose){
			sh.RefreshMap();
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
		
	}
	
	
	IEnumerator PlaceStartPrefab(){
		
		if(verbose) Debug.Log("Adding start cell...");
	
		// The gate is chosen from road cells on edge row 0, between x=1 and Width-3.
		List<ShadowBlock> possibleStartPoints = new List<ShadowBlock>();
		
		for(int x =1; x < sh.Width-2; x++){
			ShadowBlock sb = sh.GetShadowBlock(x, 0);
			if(sb.block.name == RoadBlock.name){
				possibleStartPoints.Add(sb);
			}
		}
		
		int i = rand.Range(0, possibleStartPoints.Count-1);
		
		// StartSB is read later by SetWalledBlocks, FenceOffPerimeter's caller, GenerateDungeon
		// and PlaceStartObjects, so this stage must run before all of them.
		StartSB = possibleStartPoints[i];
		
		StartSB.block = GateBlock;
		
		// This pause does not refresh the map first, so the gate change is not shown until a later
		// refresh.
		if(iterativeUpdate && verbose){
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
	
	}

	IEnumerator ExpandOut(){
		
		if(verbose) Debug.Log("Expanding Out...");
		
		// Adds one more copy of each edge row and edge column around the map.
		sh.DuplicateRow(0);
		sh.DuplicateRow(sh.Length-1);
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(sh.Width-1);
		
		if(iterativeUpdate && verbose){
			sh.RefreshMap();
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
	}


	IEnumerator PlaceStartObjects(){
		
		if(verbose) Debug.Log("Placing Player, Camera, etc...");
		
		// Moves the starting objects to the world position of the gate cell.
		StartingObjects.position = sh.CalcBlockPos(StartSB.cell);
		
		// Sets the player's movement target to where the player already stands.
		Player_Selrora.Instance.Destination = Player_Selrora.Instance.transform.position;
		
		if(iterativeUpdate && verbose){
			generatorPaused = true;
			while(generatorPaused){yield return false;}
		}
	}
	
	#endregion
	
	
	
	IEnumerator SetWalledBlocks(){
		
		// The cell one row below the gate's recorded cell becomes walled road.
		ShadowBlock sb = sh.GetShadowBlock(StartSB.cell.x, StartSB.cell.y-1);
		
		sb.block = WalledRoadBlock;
		
		yield return false;
	}
	
	
	
	
	IEnumerator GenerateDungeon () {
		
		Debug.Log("GenerateDungon Begin");
		
		generating = true;
		
		// The seed comes from GameSkeleton, so every random choice in the stages below is drawn
		// from this one generator.
		rand = new UnityRandom(GameSkeleton.CurrentSpawnSeed());
		
		
		//MAP GENERATION
		yield return StartCoroutine(CreateStartGrid());
		yield return StartCoroutine(PadGrid());
		
		if(verbose)Debug.Log("Breaking into Pools...");
		
		// Pools must exist before the split and merge stages, because both read sh's block pools.
		sh.BreakIntoPools();
		
		yield return StartCoroutine(SplitLargeBuildings());
		
		
		yield return StartCoroutine(MergeBuildings());
		
		yield return StartCoroutine(PlaceStartPrefab());
		
		yield return StartCoroutine(ExpandOut());
		
		yield return StartCoroutine(SetWalledBlocks());
		
		yield return StartCoroutine(FenceOffPerimeter());
				
				
		sh.RefreshMap();
		
		if(verbose) Debug.Log("Setting desert sand variant");
		// The gate's real block gets variant 1, and the cell is refreshed so the variant is shown.
		sh.GetRealBlock(StartSB.cell).SetVariant(1);
		sh.RefreshBlock(StartSB.cell.x, StartSB.cell.y);
		
		
		yield return StartCoroutine(PlaceStartObjects());
		
		
		
		// Clearing these flags brings back the Generate button in OnGUI, and FinishedGenerating
		// marks the level as ready.
		generatorPaused = false;
		generating = false;
		FinishedGenerating = true;
		
	}
	
}
