/*
 * Keeps an editable grid of ShadowBlocks, stored as a list of columns indexed [x][y], apart from
 * the BlockMap that finally shows it. Callers set, duplicate or clear cells, rows and columns
 * here, then RefreshMap builds or rebuilds the BlockMap from the grid. BreakIntoPools splits the
 * grid into BlockPools of connected blocks with the same name. It also creates the pool list that
 * BlockPool's constructor registers into, and its flood fill needs Init to have seeded rand first.
 * RScore counts solid cells around a cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DopplerInteractive.TidyTileMapper.Utilities;

[Serializable]
public class ShadowMap
{
	internal List<List<ShadowBlock>> shadowBlocks;
	public string Name = "GeneratedMap";

	public int Width { get{ return shadowBlocks.Count; }}
	/// <summary>
	/// Reads the first column, so it throws once the grid has no columns.
	/// </summary>
	public int Length { get{ return shadowBlocks[0].Count; }}
	
	internal BlockMap map;
	
	public BlockPool blockedRoadPool;
	
	List<BlockPool> blockPools;
	
	
	Vector3 blockSize = new Vector3(4f, 4f, 4f);
	
	internal UnityRandom rand;
	
	public void Init()
	{
		rand = new UnityRandom(GameSkeleton.CurrentSpawnSeed());
	}
	
	public ShadowMap(int width, int length)
	{
		shadowBlocks = new List<List<ShadowBlock>>();
		for(int x=0; x < width; x++)
		{
			shadowBlocks.Add(new List<ShadowBlock>());
			for(int y=0; y < length; y++)
			{
				ShadowBlock bb = new ShadowBlock();
				bb.cell = new Cell2D(x,y);
				shadowBlocks[x].Add(bb);
			}
		}
	}
	
	public Vector3 CalcBlockPos(int x, int y)
	{
		return BlockUtilities.GetMathematicalPosition(this.map, x, y, 0);
	}
	
	public Vector3 CalcBlockPos(Cell2D cell)
	{
		return BlockUtilities.GetMathematicalPosition(this.map, cell.x, cell.y, 0);
	}
	
	public Vector3 CalcBlockPos(ShadowBlock block)
	{
		return CalcBlockPos(block.cell);
	}
	
	/// <summary>
	/// Counts solid cells in the (2R+1) by (2R+1) square around cell, centre included, and counts
	/// off-grid cells as solid. For example, an empty corner cell with R = 1 scores 5 from its
	/// off-grid neighbours.
	/// </summary>
	public int RScore(Cell2D cell, int R)
	{
		int value = 0;
		
		for(int xx=cell.x-R; xx <= cell.x+R; xx++)
		{
			for(int yy=cell.y-R; yy <= cell.y+R; yy++)
			{
				ShadowBlock s = GetShadowBlock(xx, yy);
				
				if(s != null)
				{
					if(!s.block.actAsEmptyBlock)
					{
						value += 1;
					}
				}
				else
				{
					value += 1;
				}
			}
		}
				
		return value;
	}
	
	public void RefreshBlock(int x, int y)
	{
		BlockUtilities.RefreshBlock(map, x,y,0);
	}
	
	public void RefreshMap()
	{
		if(map != null)
		{
			// A destroyed BlockMap compares equal to null under Unity's object equality, so the
			// next check recreates it at the grid's size.
			if(map.GetMapWidth() != Width || map.GetMapHeight() != Length)
			{
				GameObject.DestroyImmediate(map.gameObject);
			}
		}
		
		if(map == null)
		{	
			map = BlockUtilities.CreateBlockMap(this.Name, blockSize, Width, Length, BlockMap.GrowthAxis.XUp_ZUp);
		}
		
		for(int x=0; x < Width; x++)
		{
			for(int y=0; y < Length; y++)
			{
				GameObject o = null;
	
				// Each cell gets a fresh copy of its shadow block's Block, which leaves the shared
				// Block untouched.
				o = GameObject.Instantiate(GetBlock(x, y).gameObject) as GameObject;
				
				Block newBlock = o.GetComponent<Block>();
				
				BoxCollider bc = newBlock.GetComponent<BoxCollider>();
				bc.size = new Vector3(4,16,4);
				
				bool manual = false;
				int layer = 0;
				bool dupCheck = false;
				int z = 0;
				bool overwrite = true;
				bool autoResize = false;
				BlockUtilities.AddBlockToMap(map, newBlock, manual, layer, dupCheck, x, y, z, overwrite, autoResize);
			}
		}
		
		BlockUtilities.RefreshMap(map, true);
	}
	
	public BlockPool[] GetBlockPools()
	{
		if(blockPools != null)
		{
			return blockPools.ToArray();
		}
		return null;
	}
	
	/// <summary>
	/// Matches pools by block name. It returns null rather than an empty array when nothing
	/// matches, and naming one type twice in blockTypes lists its pools twice.
	/// </summary>
	public BlockPool[] GetBlockPools(params Block[] blockTypes)
	{
		List<BlockPool> foundPools = new List<BlockPool>();
		
		foreach(BlockPool bp in this.blockPools)
		{
			foreach(Block b in blockTypes)
			{
				if(bp.blockType.name == b.name)
				{
					foundPools.Add(bp);
				}
			}
		}
		
		if(foundPools.Count > 0)
		{
			return foundPools.ToArray();
		}
		
		return null;
	}
	
	public void AddBlockPool(BlockPool pool)
	{
		if(!blockPools.Contains(pool))
		{
			blockPools.Add(pool);
		}
	}
	
	public bool ContainsBlockPool(BlockPool pool)
	{
		return blockPools.Contains(pool);
	}
	
	public void RemoveBlockPool(BlockPool pool)
	{
		if(blockPools.Contains(pool))
		{
			blockPools.Remove(pool);
		}
	}
	
	/// <summary>
	/// Clearing the list first makes every old pool reference fail the Contains test, so each cell
	/// is pooled again. Cells that an earlier flood fill already reached carry a registered pool
	/// and are skipped.
	/// </summary>
	public void BreakIntoPools()
	{
		if(blockPools == null)
		{
			blockPools = new List<BlockPool>();
		}
		else
		{
			blockPools.Clear();
		}
						
		for(int x=0; x < Width; x++)
		{
			for(int y=0; y < Length; y++)
			{
				ShadowBlock sb = shadowBlocks[x][y];
				
				if(sb.pool == null || !blockPools.Contains(sb.pool))
				{
					BlockPool bp = new BlockPool(this, sb.block);
					
					// Set before the fill, so adding the start cell does not try to remove it from
					// an older pool.
					sb.pool = bp;
					
					bp.AddContiguous(x, y);
				}
			}
		}
	}

	public ShadowBlock GetShadowBlock(int x, int y) 
	{ 
		if(shadowBlocks == null) { Debug.Log("ShadowBlocks is null. =( " ); }
		
		if(0 <= x && x < shadowBlocks.Count && 0 <= y && y < shadowBlocks[x].Count) 
		{ 
			return shadowBlocks[x][y]; 
		} 
		
		return null; 
	}
	
	public ShadowBlock GetShadowBlock(Cell2D cell)
	{
		return GetShadowBlock(cell.x, cell.y);
	}
	
	public bool isBlockInBounds(int x, int y)
	{
		if(shadowBlocks.Count > x && shadowBlocks[x].Count > y)
		{
			return true;
		}
		
		return false;
	}
	
	public Block GetBlock(int x, int y)
	{
		if(isBlockInBounds(x,y))
		{
			return shadowBlocks[x][y].block;
		}
		else { throw new Exception("Error getting block at " + x + "," + y); }
	}
	
	public Block GetBlock(Cell2D cell)
	{
		if(isBlockInBounds(cell.x, cell.y))
		{
			return shadowBlocks[cell.x][cell.y].block;
		}
		else { throw new Exception("Error getting block at " + cell.x + "," + cell.y); }
	}
	
	/// <summary>
	/// Reads the built BlockMap rather than the shadow grid, so it reflects the last build of that
	/// map.
	/// </summary>
	public Block GetRealBlock(int x, int y)
	{
		return map.GetBlockAt(x, y, 0);
	}
	
	public Block GetRealBlock(Cell2D cell)
	{
		return map.GetBlockAt(cell.x, cell.y, 0);
	}
	
	/// <summary>
	/// A cell emptied to null is rebuilt with its coordinates and map back-reference before the
	/// block is set.
	/// </summary>
	public void SetBlock(int x, int y, Block b)
	{
		if(shadowBlocks[x][y] == null) 
		{ 
			shadowBlocks[x][y] = new ShadowBlock(); 
			shadowBlocks[x][y].cell = new Cell2D(x,y);
			shadowBlocks[x][y].map = this;
		}
		
		shadowBlocks[x][y].block = b;
	}
	
	public void SetColumn(int x, Block b)
	{
		for(int yy=0; yy < this.Length; yy++)
		{
			SetBlock(x, yy, b);
		}
	}
	
	/// <summary>
	/// Inserting the copy at x pushes the original column to x+1. With columns 0, 1 and 2,
	/// duplicating 1 gives 0, copy, original, old 2, whose cell.x values are then renumbered to 2
	/// and 3.
	/// </summary>
	public void DuplicateColumn(int x)
	{
		List<ShadowBlock> column = new List<ShadowBlock>();
		
		List<ShadowBlock> shadowColumn = shadowBlocks[x];
		
		for(int yy=0; yy < this.Length; yy++)
		{
			ShadowBlock sb = new ShadowBlock(shadowColumn[yy].block);
			sb.cell = new Cell2D(x,yy);
			sb.pool = shadowColumn[yy].pool;
			column.Add(sb);
		}
		
		shadowBlocks.Insert(x, column);
		
		for(int y=0; y < this.Length; y++)
		{
			if(shadowColumn[y].pool != null)
			{
				// GetShadowBlock(x,y) now returns the copy, so this call puts the copy into the
				// original's pool.
				shadowColumn[y].pool.Add(x,y);
			}
		}
		
		for(int xx=x+1; xx < this.Width; xx++)
		{
			for(int yy=0; yy < this.Length; yy++)
			{
				shadowBlocks[xx][yy].cell.x = xx;
			}
		}
	}
	
	public void DuplicateRow(int y)
	{
		// Captured before the loop because Length reads column 0, which grows on the first insert.
		int rowCt = this.Length+1; //global length plus 1 because added a row.
		
		for(int xx=0; xx < this.Width; xx++)
		{
			ShadowBlock sb = new ShadowBlock(shadowBlocks[xx][y].block);
			sb.cell = new Cell2D(xx,y);
			sb.pool = shadowBlocks[xx][y].pool;
			
			shadowBlocks[xx].Insert(y, sb);

			if(sb.pool != null)
			{
				sb.pool.Add(xx,y);
			}
			
			for(int yy=y+1; yy < rowCt; yy++)
			{
				shadowBlocks[xx][yy].cell.y = yy;
			}
		}
	}
	
	public void SetRow(int y, Block b)
	{
		for(int xx=0; xx < this.Width; xx++)
		{
			SetBlock(xx,y,b);
		}
	}
	
	/// <summary>
	/// Leaves Width at 0, and Length then throws.
	/// </summary>
	public void Clear()
	{
		for(int x=0; x < Width; x++)
		{
			for(int y=0; y < shadowBlocks[x].Count; y++)
			{
				shadowBlocks[x][y] = null;
			}
			
			shadowBlocks[x].Clear();
			shadowBlocks[x] = null;
		}
		
		shadowBlocks.Clear();
	}
}
