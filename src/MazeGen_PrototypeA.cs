/*
 * A prototype grid generator driven by IMGUI buttons; each button starts a coroutine that does its
 * whole pass in one frame. GenerateMap creates the shared BlockMap, or rebuilds it when mapWidth
 * or mapLength has changed, and fills it with grass. RandomizeMap and MutateMap return at once
 * until that map exists. RandomizeMap scatters trees inside a fixed tree border, and MutateMap
 * runs one cellular-automaton step over the result, so repeated presses smooth the noise into
 * regions. Each pass ends with BlockUtilities.RefreshMap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using DopplerInteractive.TidyTileMapper.Utilities;

public class MazeGen_PrototypeA : MonoBehaviour 
{
	
	public Block GrassBlock;
	public Block TreeBlock;
	
	public Vector3 blockSize = new Vector3(4f, 4f, 4f);
	
	public int mapWidth = 4;
	public int mapLength = 4;
	
	/// <summary>
	/// Chance that an interior cell becomes a tree in RandomizeMap.
	/// </summary>
	public float RandomizeThresh = 0.45f;
	/// <summary>
	/// MutateMap makes a cell solid when its score is at or above MutateOnScoreThresh, and empty
	/// when it is at or below MutateOffScoreThresh. With 5 and 2, scores of 3 and 4 keep the cell's
	/// current state.
	/// </summary>
	public int MutateOnScoreThresh = 5;
	public int MutateOffScoreThresh = 2;
	
	BlockMap map;
	
	public int Seed = 1;
	/// <summary>
	/// Counts RandomizeMap presses and is used as the random seed, so the n-th press gives the same
	/// layout on every run.
	/// </summary>
	int mapNumber = 0;
	
	// Use this for initialization
	void Start () 
	{
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(10,10,150,20), "Generate Map"))
		{
			Debug.Log("Generating Map at " + Time.timeSinceLevelLoad);
			StartCoroutine(GenerateMap());
		}
		
		if(GUI.Button(new Rect(10,40,150,20), "Randomize Map"))
		{
			Debug.Log("Randomizing Map at " + Time.timeSinceLevelLoad);
			StartCoroutine(RandomizeMap());
		}
		
		if(GUI.Button(new Rect(10,70,150,20), "Mutate Map"))
		{
			Debug.Log("Mutating Map at " + Time.timeSinceLevelLoad);
			StartCoroutine(MutateMap());
		}
		
		if(GUI.Button(new Rect(10,100,150,20), "Debug Button"))
		{
			Debug.Log("Debugging at " + Time.timeSinceLevelLoad);
		}
		
	}
	
	IEnumerator MutateMap()
	{
		// Without Generate Map first there is no map to change.
		if(map == null)
		{
			yield break;
		}
		
		// Next states for the whole grid are gathered before any block is replaced, so every cell
		// is scored against the same old map. 1 marks solid and 0 marks empty.
		int[,] NextState = new int[mapWidth,mapLength];
		
		for(int x=0; x < mapWidth; x++)
		{
			for(int y=0; y < mapLength; y++)
			{
				Block b = BlockUtilities.GetBlockAt(map, x, y, 0);
				
				if(b.actAsEmptyBlock)
				{
					NextState[x,y] = 0;
				}
				else
				{
					NextState[x,y] = 1;
				}
				
				// Border cells are forced solid, which keeps the edge closed whatever their score.
				if(x==0 || x == mapWidth - 1 || y == 0 || y == mapLength -1)
				{
					NextState[x,y] = 1;
				}
				else
				{
					int value = maze.RScore(b, 1);
					
					if(value >= MutateOnScoreThresh)
					{
						NextState[x,y] = 1;
					}
					if(value <= MutateOffScoreThresh)
					{
						NextState[x,y] = 0;
					}
				}
			}
		}
		
		for(int x=0; x < mapWidth; x++)
		{
			for(int y=0; y < mapLength; y++)
			{
				Block b = BlockUtilities.GetBlockAt(map, x, y, 0);
				
				// Blocks are swapped only when the state changes, so unchanged cells keep their
				// objects.
				if(NextState[x,y] == 0)
				{
					if(!b.actAsEmptyBlock)
					{
						Debug.Log(" Arr! " + x + " " + y);
						
						GameObject go = AssetPool.Instantiate(GrassBlock.gameObject);
						
						Block newBlock = go.GetComponent<Block>();
						
						if(go == null)
						{
							Debug.Log("GameObject is null!");
						}
						if(newBlock == null)
						{
							Debug.Log("newBlock is null! ");
						}
						
						BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0);
					}
				}
				else
				{
					if(b.actAsEmptyBlock)
					{
						Block newBlock = AssetPool.Instantiate(TreeBlock.gameObject).GetComponent<Block>();
						BoxCollider bc = newBlock.GetComponent<BoxCollider>();
						// Sizes the collider to match the map's cell size.
						bc.size = blockSize;
						
						
						BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0);
					}
				}
			}
		}
		
		BlockUtilities.RefreshMap(map);
		
		yield return true;
	}
	
	IEnumerator RandomizeMap()
	{
		// Without Generate Map first there is no map to change.
		if(map == null)
		{
			yield break;
		}
		
		mapNumber++;
		
		// Seeding from mapNumber rather than Seed makes each press differ while staying
		// repeatable.
		UnityEngine.Random.seed = mapNumber;
		for(int x=0; x < mapWidth; x++)
		{
			for(int y=0; y < mapLength; y++)
			{
				Block b = BlockUtilities.GetBlockAt(map, x, y, 0);

				// The border always becomes trees. Interior cells become trees with probability
				// RandomizeThresh (0.45 by default) and grass otherwise, and are replaced only if
				// their current state differs.
				if(x==0 || x == mapWidth - 1 || y == 0 || y == mapLength -1)
				{
					if(b.actAsEmptyBlock)
					{
						Block newBlock = AssetPool.Instantiate(TreeBlock.gameObject).GetComponent<Block>();
						BoxCollider bc = newBlock.GetComponent<BoxCollider>();
						bc.size = blockSize;
						
						BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0);
					}
				}
				else if(UnityEngine.Random.value <= RandomizeThresh)
				{
					if(b.actAsEmptyBlock)
					{
						Block newBlock = AssetPool.Instantiate(TreeBlock.gameObject).GetComponent<Block>();
						BoxCollider bc = newBlock.GetComponent<BoxCollider>();
						bc.size = blockSize;
						
						BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0);
					}
				}
				else										
				{
					if(!b.actAsEmptyBlock)
					{
						Block newBlock = ((GameObject)Instantiate(GrassBlock.gameObject)).GetComponent<Block>();
						BoxCollider bc = newBlock.GetComponent<BoxCollider>();
						bc.size = blockSize;
						
						

						BlockUtilities.AddBlockToMap(map, newBlock, false, 0, false, x, y, 0);
					}
				}
			}
		}
		
		BlockUtilities.RefreshMap(map);
		
		yield return true;
	}
	
	IEnumerator GenerateMap()
	{
		// A size mismatch destroys the old map, so a change to mapWidth or mapLength in the
		// inspector takes effect on the next press.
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
		
		// Every cell gets a new grass instance, whatever it held before.
		for(int x=0; x < mapWidth; x++)
		{
			for(int y=0; y < mapLength; y++)
			{
				GameObject o = AssetPool.Instantiate(GrassBlock.gameObject);
				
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
