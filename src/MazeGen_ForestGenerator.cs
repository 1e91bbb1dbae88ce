using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Carves a forest maze into a tree-filled grid, starting from one entrance cell on row 0. It then
/// fills dead ends, widens the border, places a gate and moves the starting objects. Each stage can
/// pause until generatorPaused is cleared from outside.
/// </summary>
public class MazeGen_ForestGenerator : LevelGenerator{
	
	public Gatekeeper GateKeeper;
	public bool GenerateOnStart=false;

	public Block GrassBlock;
	public Block TreeBlock;
	public Block GateBlock;
	public Block WalledBlock;
	
	public int CurrentFloorCount=0;
	
	public bool OnlyNSEW =false;
	
	public UnityEngine.Transform StartingObjects;
	
	private BlockMap map;
	
	//This is our player object.
	public GameObject player;
	
	//These are just for logistics.
	public GameObject railNode;
	
	//This is the collection level controller which sits on the objects
	public GameObject collectionLevelController;

	//Prefabs
	public BoxCollider floorCollision;
	public BoxCollider floorTouchable;
	
	//This is our highlander.
	private UnityRandom rand;

	//This is our content storehouse.
	public List<ShadowBlock> store;


	//Let the builder know how big our rooms should be.  The blockSize is how big our blocks are in units.
	public Vector3 blockSize=new Vector3(4f,4f,4f);
	
	//In blocks.
	public int mapWidth=15;
	public int mapLength=15;
	

	//The central chamber is this many blocks wide and this many blocks long. 
	public int CentralChamberSize=3;
	
	//This is ant count
	public int WantedFloorCount=100;

	//This is how many spaces we'd like to have next to us.
	public int NGBmin = 7;
	public int NGBmax = 9;
	
	//This shadowblock is the one we've drawn from the store.
	public ShadowBlock targetBlock;
	
	public bool iterativeUpdate=true;
	
	// Use this for initialization
	void Start () {
		if (GenerateOnStart){
			StartCoroutine(GenerateDungeon());	
		}

		
	}
	
	IEnumerator InitializeMap(){
		
		if (verbose){
			Debug.Log("Initializing Map...");
		}
		
		CurrentFloorCount=0;
		
		sh=new ShadowMap(mapWidth,mapLength);
		sh.Init();
		
		for (int x=0; x<mapWidth; x++){
			for (int y=0; y<mapLength; y++){
				sh.SetBlock(x,y,TreeBlock);	
			}
		}
		
		
		if (iterativeUpdate){
			sh.RefreshMap();
			
			// The coroutine waits here until something else sets generatorPaused back to false.
			// This lets each stage be inspected one at a time.
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}
	}
	
	IEnumerator PlaceStartObjects(){
		if (verbose){
			Debug.Log("Placing Player, Camera, etc...");
		}
		
		
		// StartSB must already have been set by GenerateMaze, and the map must have been
		// refreshed, for a real block to exist at this cell.
		Block startBlock=sh.GetRealBlock(StartSB.cell.x, StartSB.cell.y);
		Vector3 startPos=startBlock.transform.position;
		
		StartingObjects.position=startPos;
		
		
		if (iterativeUpdate){
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}
	}
	
	
	IEnumerator PlaceGate(){
		if (verbose){
			Debug.Log("Placing Gate.");
		}
		
		sh.SetBlock(StartSB.cell.x, StartSB.cell.y, GateBlock);
		
		
		if (iterativeUpdate){
			
			sh.RefreshMap();
			
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}
	}
	
	void DigOutBlock(int x, int y){
		DigOutBlock(x,y,GrassBlock);
	}

	/// <summary>
	/// Queues the cell's neighbours as candidates before the cell itself is changed. Border cells
	/// are never queued. Each call adds one to CurrentFloorCount.
	/// </summary>
	void DigOutBlock(int x, int y, Block block){

		Cell2D cell=new Cell2D(x,y);
		ShadowBlock sb=sh.GetShadowBlock(cell);
		
		//Add the surrounding blocks to the pool.
		if (OnlyNSEW){
			if (x-1>0){
				ShadowBlock bsb=sh.GetShadowBlock(cell.W);
				if (bsb!=null){
					if (!bsb.block.actAsEmptyBlock){
						AddBlockToStore(bsb);
					}
				}
			}
			
			
			if (y-1>0){
				ShadowBlock bsb=sh.GetShadowBlock(cell.S);
				if (bsb!=null){
					if (!bsb.block.actAsEmptyBlock){
						AddBlockToStore(bsb);
					}
				}			
			}
			
			if (x+1<sh.Width-1){
				ShadowBlock bsb=sh.GetShadowBlock(cell.E);
				if (bsb!=null){
					if (!bsb.block.actAsEmptyBlock){
						AddBlockToStore(bsb);
					}
				}			
			}
			
			if (y+1<sh.Length-1){
				ShadowBlock bsb=sh.GetShadowBlock(cell.N);
				if (bsb!=null){
					if (!bsb.block.actAsEmptyBlock){
						AddBlockToStore(bsb);
					}
				}			
			}		
		}
		else{
			for (int xx=x-1; xx<=x+1; xx++){
				for (int yy=y-1; yy<=y+1; yy++){
					// Cells in the outer ring are skipped, so the carved area never reaches the
					// map edge through this path.
					if (xx!=0 && xx!=sh.Width-1 && yy!=0 && yy!=sh.Length-1){
						ShadowBlock bsb=sh.GetShadowBlock(xx,yy);
						if (bsb!=null){
							if (!bsb.block.actAsEmptyBlock){
								AddBlockToStore(bsb);
							}
						}
					}
				}
			}	
			

		}
		
		//Remove the central block.
		RemoveBlockFromStore(sb);
		
		//Dig it out
		sh.SetBlock(x,y,block);
		
		
		//Increment the floor count
		CurrentFloorCount++;
	}

	IEnumerator GenerateMaze(){
		// The entrance lies on the bottom row, kept off the corner columns.
		int startX=rand.Range(1,mapWidth-2);
		StartSB=sh.GetShadowBlock(startX,0);
		
		// The entrance uses WalledBlock rather than grass. As a result it is not part of the grass
		// pool that FillInDeadEnds scans.
		DigOutBlock(startX,0,WalledBlock);
		
		if (iterativeUpdate){
			sh.RefreshMap();
			
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}

		
		
		// The loop stops at the wanted floor count or when the store is empty, whichever comes
		// first. The result can therefore be smaller than WantedFloorCount.
		while (CurrentFloorCount<WantedFloorCount && DrawBlockFromStore()){
			
			//Make sure we're not out of bounds.
			bool isBorder=false;
			
			if (targetBlock.cell.x==0 || targetBlock.cell.x==(mapWidth-1)){
				isBorder=true;
			}
			
			if (targetBlock.cell.y==0 || targetBlock.cell.y==(mapLength-1)){
				isBorder=true;
			}
			
			
			//Don't carve out any interior rooms.
			if (!targetBlock.block.actAsEmptyBlock && !isBorder){
				//Look at the blocks surrounding this one.
				int n=sh.RScore(targetBlock.cell, 1);
				// A cell is carved only when its RScore at radius 1 falls within NGBmin..NGBmax.
				// This keeps new path cells surrounded by enough trees.
				if (n>=NGBmin && n<=NGBmax){
					DigOutBlock(targetBlock.cell.x,targetBlock.cell.y);
				}
			}
			
			
		}
		
		if (iterativeUpdate){
			sh.RefreshMap();
			
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}


	}
	
	IEnumerator FillInDeadEnds(){

		//Now break into pools.  Also, we want to make sure we don't put a wall in our starting position.
		sh.BreakIntoPools();
		// BreakIntoPools must run first, because GetBlockPools reads the pools it builds.
		BlockPool[] pools=sh.GetBlockPools();

		foreach (BlockPool pool in pools){
			if (pool.blockType==GrassBlock){
				//Now go through this pool
				ShadowBlock[] poolBlocks=pool.GetBlocks();
				List<ShadowBlock> deadEnds=new List<ShadowBlock>();
				foreach(ShadowBlock b in poolBlocks){
					//This excludes our starter block for graphical reasons.
					if (StartSB.cell!=b.cell){
						//Anything that is closed in on three sides is a dead end.
						int n=((sh.GetShadowBlock(b.cell.N).block.actAsEmptyBlock)?0:1);
						int s=((sh.GetShadowBlock(b.cell.S).block.actAsEmptyBlock)?0:1);
						int e=((sh.GetShadowBlock(b.cell.E).block.actAsEmptyBlock)?0:1);
						int w=((sh.GetShadowBlock(b.cell.W).block.actAsEmptyBlock)?0:1);
						// A grass cell with exactly three non-empty neighbours is a dead end. This
						// is a single pass, so cells that become dead ends after filling stay
						// open.
						if ((n+s+e+w)==3){
							deadEnds.Add(b);
						}
					}
				}	
				foreach(ShadowBlock b in deadEnds){
					b.block=TreeBlock;	
				}
				
				// Only the first grass pool found is processed.
				break;
			}
		}
		
		
		if (iterativeUpdate){
			sh.RefreshMap();
			
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}
		
		yield return false;	
	}
	
	void AddBlockToStore(ShadowBlock b){
		if (!store.Contains(b)){
			store.Add(b);	
		}
		
	}
	
	/// <summary>
	/// Removes a random candidate into targetBlock. It returns false only when the store is empty.
	/// The gap is filled with the last entry, so the list order is not kept.
	/// </summary>
	bool DrawBlockFromStore(){
		
		if (store.Count<125){
			//now draw a block out
			if (store.Count==0){
				targetBlock=null;
				return false;
			}
			if (store.Count==1){
				targetBlock=store[0];
				store.RemoveAt(0);
				return true;
			}
			else{
				int rand_n=rand.Range(0,store.Count-1);
				targetBlock=store[rand_n];
				store.RemoveAt(rand_n);
				
				store.Insert(rand_n,store[store.Count-1]);
				store.RemoveAt(store.Count-1);
				return true;
			}
		}
		else{
			//just pick a random block between the last n where n=25 times the cube root of store count.
			float cubeRoot=Mathf.Pow(store.Count,0.33333334f);
			int window=(int)(25f*cubeRoot);
			Debug.Log(cubeRoot+" -- "+window);
			int rand_n=rand.Range(store.Count-window,store.Count-1);
			targetBlock=store[rand_n];
			store.RemoveAt(rand_n);
				
			store.Insert(rand_n,store[store.Count-1]);
			store.RemoveAt(store.Count-1);			
			return true;
		
		}
		
	}

	void RemoveBlockFromStore(ShadowBlock b){
		if (store.Contains(b)){
			store.Remove(b);	
		}
	}
		
	void InitializeStore(){
		if (store==null){
			store=new List<ShadowBlock>();	
		}
		else{
			store.Clear();
		}
		
	}
	
	IEnumerator ExpandOut(){
		if (verbose){
			Debug.Log("Expanding Out.");
		}

		// Copies each edge row and column three times. This adds three tree rings on every side,
		// so width and length each grow by 6 cells.
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(0);
		
		sh.DuplicateRow(0);
		sh.DuplicateRow(0);
		sh.DuplicateRow(0);
		
		sh.DuplicateColumn(sh.Width-1);
		sh.DuplicateColumn(sh.Width-1);
		sh.DuplicateColumn(sh.Width-1);
		
		sh.DuplicateRow(sh.Length-1);
		sh.DuplicateRow(sh.Length-1);
		sh.DuplicateRow(sh.Length-1);
		
		 if (iterativeUpdate){
			sh.RefreshMap();
			
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}
	}
	
	
	public IEnumerator GenerateDungeon(){
		
		Debug.Log("GenerateDungon Begin");
		//New random
		rand=new UnityRandom(GameSkeleton.CurrentSpawnSeed());
		generating=true;

		
		CurrentFloorCount=0;
		
		yield return StartCoroutine(InitializeMap());
		
		InitializeStore();
		
		//Generate a path of some sort.
		yield return StartCoroutine(GenerateMaze());
		
		
		yield return StartCoroutine(FillInDeadEnds());
		
		yield return StartCoroutine(ExpandOut());
		
		yield return StartCoroutine(PlaceGate());
		
		// Refreshes even when iterativeUpdate is off, so that real blocks exist before
		// PlaceStartObjects reads one.
		sh.RefreshMap();
		
		//Place our starting objects.
		yield return StartCoroutine(PlaceStartObjects());
	
		collectionLevelController.SetActive(true);

		// The 4 matches the block size in units. For example, 15x15 blocks gives 60 by 76.
		floorCollision.size=new Vector3(mapWidth*4,0.05f,mapLength*4+16);
		floorTouchable.size=new Vector3(mapWidth*4, 0.05f,mapLength*4+16);
		
		yield return true;
		
		FinishedGenerating=true;
		Debug.Log("GenerateDungon End");
	}
	
}
