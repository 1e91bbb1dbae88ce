/*
 * Grows a cave-like dungeon out of a solid grid of trees. InitializeMap builds the shared BlockMap
 * filled with TreeBlock copies and resets CurrentFloorCount, and it must run before
 * GenerateDungeon. GenerateDungeon digs a central chamber, then repeatedly draws a wall from
 * store, the list of solid blocks bordering dug floor. It digs that wall out when its neighbour
 * score lies between NGBmin and NGBmax. Each dig adds the new cell's solid neighbours to store, so
 * the floor spreads outward until WantedFloorCount is reached or store runs dry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using DopplerInteractive.TidyTileMapper.Utilities;

public class MazeGen_PrototypeB : MonoBehaviour 
{
	public Block GrassBlock;
	public Block TreeBlock;
	
	/// <summary>
	/// Floor cells dug since InitializeMap. GenerateDungeon does not reset it, so a second run
	/// continues from the earlier total.
	/// </summary>
	public int CurrentFloorCount;
	
	///// SETTINGS
	
	public Vector3 blockSize = new Vector3(4f, 4f, 4f);
	
	public int mapWidth = 4;
	public int mapLength = 4;
	
	public int CentralChamberSize = 3;
	
	public int WantedFloorCount = 50;
	
	public int NGBmin = 1;
	public int NGBmax = 6;
	public bool RandomizeCenterChamber = true;
	public float RandomThresh = 0.3f;
	
	/// <summary>
	/// When true, each dig queues only the four orthogonal neighbours instead of all eight.
	/// </summary>
	public bool OnlyNSEW = false;
	
	BlockMap map;
	
	public int Seed = 0;
	int mapNumber = 0;
				
	public List<Block> store;
	
	// Use this for initialization
	void Start () 
	{
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(10,10,150,20), "Initialize Map"))
		{
			Debug.Log("Initializing Map at " + Time.timeSinceLevelLoad);
			StartCoroutine(InitializeMap());
		}
		
		if(GUI.Button(new Rect(10,40,150,20), "Generate Dungeon"))
		{
			Debug.Log("Generating Dungeon at " + Time.timeSinceLevelLoad);
			StartCoroutine(GenerateDungeon());
		}
		
		if(GUI.Button(new Rect(10,100,150,20), "Debug Test"))
		{
			Debug.Log("Debugging at " + Time.timeSinceLevelLoad);
		}
		
	}
	
	void AddBlockToStore(Block b)
	{
		if(!store.Contains(b))
		{
			store.Add(b);
		}
	}
	
	/// <summary>
	/// Removes a random entry and returns it through targetBlock; returns false only when store is
	/// empty.
	/// </summary>
	bool DrawBlockFromStore(ref Block targetBlock)
	{
		if(store.Count < 125)
		{
			if(store.Count == 0)
			{
				return false;
			}
			
			if(store.Count == 1)
			{
				targetBlock = store[0];
				store.RemoveAt(0);
				return true;
			}
			
			// The int overload of Random.Range excludes its upper bound, so Count lets every
			// entry be drawn.
			int drawIndex = UnityEngine.Random.Range(0, store.Count);
			
			targetBlock = store[drawIndex];
			store.RemoveAt(drawIndex);
			// Moves the last entry into the freed slot, which keeps the list dense without
			// shifting. When drawIndex was the old last index, the appended copy is simply removed
			// again.
			store.Insert(drawIndex, store[store.Count-1]);
			store.RemoveAt(store.Count-1);
			return true;
		}
		else
		{
			// At 125 or more entries, only a tail window of about 25 times the cube root of the
			// count can be drawn. For example, 1000 entries give a window of about 250, so draws
			// come from the end of the list, where AddBlockToStore appends new walls.
			float cubeRoot = Mathf.Pow(store.Count, 0.33333334f);
			int window = (int)(25 * cubeRoot);
			
			Debug.Log(cubeRoot + " -- " + window);
			
			int drawIndex = UnityEngine.Random.Range(store.Count-window, store.Count);
			
			targetBlock = store[drawIndex];
			store.RemoveAt(drawIndex);
			store.Insert(drawIndex, store[store.Count-1]);
			store.RemoveAt(store.Count-1);
			return true;
		}
	}
	
	void RemoveBlockFromStore(Block b)
	{
		if(store.Contains(b))
		{
			store.Remove(b);
		}
	}

	void InitializeStore()
	{
		if(store == null)
		{
			store = new List<Block>();
		}
		else
		{
			store.Clear();
		}
	}
	
	/// <summary>
	/// Queues solid neighbours as future dig candidates. It skips the outer ring of rows and
	/// columns, so the border walls never enter store and are never dug.
	/// </summary>
	void DigOutBlock(int x, int y)
	{
		Block block = BlockUtilities.GetBlockAt(map, x, y, 0);
		
		if(OnlyNSEW)
		{
			//west
			if((x-1) != 0)
			{
				Block w = BlockUtilities.GetBlockAt(map, x-1, y, 0);
				if(w != null && !w.actAsEmptyBlock)
				{
					AddBlockToStore(w);
				}
			}
			
			//north
			if((y-1) != 0)
			{
				Block n = BlockUtilities.GetBlockAt(map, x, y-1, 0);
				if(n != null && !n.actAsEmptyBlock)
				{
					AddBlockToStore(n);
				}
			}
			
			//east
			if((x+1) != (map.GetMapWidth()-1))
			{
				Block e = BlockUtilities.GetBlockAt(map, x+1, y, 0);
				if(e != null && !e.actAsEmptyBlock)
				{
					AddBlockToStore(e);
				}
			}
			
			//south
			if((y+1) != (map.GetMapHeight()-1))
			{
				Block s = BlockUtilities.GetBlockAt(map, x, y+1, 0);
				if(s != null && !s.actAsEmptyBlock)
				{
					AddBlockToStore(s);
				}
			}
		}
		else
		{
			for(int xx=x-1; xx <= x+1; xx++)
			{
				for(int yy=y-1; yy <= y+1; yy++)
				{
					if(xx != 0 && xx != (map.GetMapWidth()-1) && yy != 0 && yy != (map.GetMapHeight()-1))
					{
						Block b = BlockUtilities.GetBlockAt(map, xx, yy, 0);
						
						if(b != null && !b.actAsEmptyBlock)
						{
							AddBlockToStore(b);
						}
					}
				}
			}
		}
		
		// Runs after the neighbour scan, because the 3x3 scan includes the cell itself.
		RemoveBlockFromStore(block);
		
		BlockUtilities.AddBlockToMap(map, GrassBlock, true, 0, false, x, y, 0, true, false);
		CurrentFloorCount++;
	}
	
	IEnumerator GenerateDungeon()
	{
		mapNumber++;
		UnityEngine.Random.seed = mapNumber;
		InitializeStore();
		
		int centerX = mapWidth/2;
		int centerY = mapLength/2;
		// The chamber spans 2*half cells per side, from center-half up to but not including
		// center+half. The defaults (size 3 on a 4 by 4 map) dig cells 1 and 2 on each axis.
		int halfChamberSize = CentralChamberSize/2;
		
		for(int x=(centerX - halfChamberSize); x < (centerX+halfChamberSize); x++)
		{
			for(int y=(centerY - halfChamberSize); y < (centerY+halfChamberSize); y++)
			{
				DigOutBlock(x,y);
			}
		}
		
		Block targetBlock = null;
		
		// Stops when the floor target is met or store is empty, and handles one candidate per
		// frame.
		while(CurrentFloorCount < WantedFloorCount && DrawBlockFromStore(ref targetBlock))
		{
			Debug.Log("generating... " + Time.timeSinceLevelLoad);
			
			if(!targetBlock.actAsEmptyBlock)
			{
				// A candidate outside NGBmin to NGBmax is discarded rather than put back, because
				// the draw already removed it from store.
				int value = maze.RScore(targetBlock, 1) - 1;
				
				if(value >= NGBmin && value <= NGBmax)
				{
					DigOutBlock(targetBlock.x, targetBlock.y);	
				}
			}			

			yield return true;
		}
		
		BlockUtilities.RefreshMap(map);
		
		yield return true;
	}
	
	IEnumerator InitializeMap()
	{
		CurrentFloorCount = 0;
		
		// A size mismatch destroys the old map so the grid matches the current settings.
		if(map == null)
		{
			map = BlockUtilities.CreateBlockMap("Map_ptA",blockSize, 
				mapWidth, mapLength, BlockMap.GrowthAxis.XUp_ZUp);
		}
		else if(map.GetMapWidth() != mapWidth || map.GetMapHeight() != mapLength)
		{
			Destroy(map.gameObject);
			map = BlockUtilities.CreateBlockMap("Map_ptA",blockSize, 
				mapWidth, mapLength, BlockMap.GrowthAxis.XUp_ZUp);
		}
		
		for(int x=0; x < mapWidth; x++)
		{
			for(int y=0; y < mapLength; y++)
			{
				GameObject o = null;
				
				if(x == 0 || x == mapWidth-1 || y== 0 || y == mapLength-1)
				{
					o = AssetPool.Instantiate(TreeBlock.gameObject);
				}
				else
				{
					o = AssetPool.Instantiate(TreeBlock.gameObject);
				}
								
				Block newBlock = o.GetComponent<Block>();
				
				BoxCollider bc = newBlock.GetComponent<BoxCollider>();
				bc.size = blockSize;
				
				BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0, false, false);
			}
		}
		
		BlockUtilities.RefreshMap(map);
		
		yield return true;
	}
}
