using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A variant of the forest maze generator in which each accepted step carves two cells: the drawn
/// cell and one neighbour picked by a direction.
/// </summary>
public class MazeGen_ForestGeneratorAnts : LevelGenerator{
	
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
	
	enum Direction{
		North=0,
		South=1,
		East=2,
		West=3
	}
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
		
		
		Block startBlock=sh.GetRealBlock(StartSB.cell.x, StartSB.cell.y);
		Vector3 startPos=startBlock.transform.position;
		
		StartingObjects.position=startPos;
		
		
		// Waits until generatorPaused is cleared from outside before returning.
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
	/// Queues the neighbours that are neither on the border nor already empty, removes the cell
	/// from the store, sets its block and counts it as floor.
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
					// The outer ring is never queued, which keeps carving inside the edge.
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
		int startX=rand.Range(1,mapWidth-2);
		StartSB=sh.GetShadowBlock(startX,0);
		
		
		// The direction carries over between iterations and is only changed when one of the
		// neighbour flags is 0.
		Direction dir=Direction.North;
		
		// The entrance is WalledBlock, so it stays out of the grass pool that dead-end filling
		// scans.
		DigOutBlock(startX,0,WalledBlock);
		
		if (iterativeUpdate){
			sh.RefreshMap();
			
			generatorPaused=true;
			while (generatorPaused){
				yield return false;	
			}
		}

		
		
		// Carving stops on reaching WantedFloorCount or when no candidates remain. Because each
		// step adds two cells, the count can overshoot by one.
		while (CurrentFloorCount<WantedFloorCount && DrawBlockFromStore()){
			
			//Make sure we're not out of bounds.
			bool isBorder=false;
			
			if (targetBlock.cell.x==0 || targetBlock.cell.x==(mapWidth-1)){
				isBorder=true;
			}
			
			if (targetBlock.cell.y==0 || targetBlock.cell.y==(mapLength-1)){
				isBorder=true;
			}
			
			// The flags start at 1. A missing neighbour, where GetShadowBlock returns null, leaves
			// its flag at 1.
			int n=1;
			int s=1;
			int e=1;
			int w=1;
			
			ShadowBlock tmpBlock=sh.GetShadowBlock(targetBlock.cell.N);
			
			if (tmpBlock!=null){
				if (tmpBlock.ActAsEmpty){
					n=0;
				}
			}
			
			tmpBlock=sh.GetShadowBlock(targetBlock.cell.S);
			if (tmpBlock!=null){
				if (!tmpBlock.ActAsEmpty){
					s=0;
				}
			}
			
			tmpBlock=sh.GetShadowBlock(targetBlock.cell.E);
			if (tmpBlock!=null){
				if (!tmpBlock.ActAsEmpty){
					w=0;
				}
			}
			
			tmpBlock=sh.GetShadowBlock(targetBlock.cell.W);
			if (tmpBlock!=null){
				if (!tmpBlock.ActAsEmpty){
					e=0;
				}
			}
			
			//Next to a building?  find the other direction
			if (n==0){
				dir=Direction.South;
			}
			else if (s==0){
				dir=Direction.North;	
			}
			else if (e==0){
				dir=Direction.West;	
			}
			else if (w==0){
				dir=Direction.East;		
			}
			
			//Don't carve out any interior rooms.	
			if (!targetBlock.block.actAsEmptyBlock && !isBorder){
				
				ShadowBlock nextTarget=null;
				
				if (dir==Direction.North){
					nextTarget=sh.GetShadowBlock(targetBlock.cell.N);
				}
				
				if (dir==Direction.South){
					nextTarget=sh.GetShadowBlock(targetBlock.cell.S);
				}
				
				if (dir==Direction.East){
					nextTarget=sh.GetShadowBlock(targetBlock.cell.E);
				}
				
				if (dir==Direction.West){
					nextTarget=sh.GetShadowBlock(targetBlock.cell.W);
				}
				
				
				// The second cell gets the same border test as the drawn cell, so a step never
				// carves into the outer ring.
				bool isNTBorder=false;
				if (nextTarget.cell.x==0 || nextTarget.cell.x==(mapWidth-1)){
					isNTBorder=true;
				}
				
				if (nextTarget.cell.y==0 || nextTarget.cell.y==(mapLength-1)){
					isNTBorder=true;
				}
				
				// nextTarget is dereferenced without a null check. This relies on the drawn cell
				// being off the border, so every neighbour exists.
				if (!nextTarget.block.actAsEmptyBlock && !isNTBorder){
				
					//Look at the blocks surrounding this one.
					int r=sh.RScore(targetBlock.cell, 1);
					int qr=sh.RScore(nextTarget.cell,1);
					// The drawn cell must score within NGBmin..NGBmax. The next cell must score
					// above 3. Both cells are dug only if both tests pass.
					if (r>=NGBmin && r<=NGBmax && qr>3){
						DigOutBlock(targetBlock.cell.x,targetBlock.cell.y);
						DigOutBlock(nextTarget.cell.x,nextTarget.cell.y);
					}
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
						// A grass cell with exactly three non-empty neighbours counts as a dead
						// end. Only one pass is made.
						if ((n+s+e+w)==3){
							deadEnds.Add(b);
						}
					}
				}	
				foreach(ShadowBlock b in deadEnds){
					b.block=TreeBlock;	
				}
				
				// Only the first grass pool is handled.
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
	/// Returns false only when the store is empty. Otherwise the drawn entry goes to targetBlock
	/// and the last entry fills its slot.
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

		// Duplicates each edge three times, growing width and length by 6 and giving a thicker
		// tree border.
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
		
		// Needed even without iterativeUpdate, so that GetRealBlock finds a built block at the
		// start cell.
		sh.RefreshMap();
		
		//Place our starting objects.
		yield return StartCoroutine(PlaceStartObjects());
	
		collectionLevelController.SetActive(true);

		// Block size is 4 units. A 15x15 map gives a collider of 60 by 76.
		floorCollision.size=new Vector3(mapWidth*4,0.05f,mapLength*4+16);
		floorTouchable.size=new Vector3(mapWidth*4, 0.05f,mapLength*4+16);
		
		yield return true;
		
		FinishedGenerating=true;
		Debug.Log("GenerateDungon End");
	}
	
}
