/*
 * Groups shadow-map cells that hold the same block type into a pool and keeps the pool's bounding
 * box current. A pool registers itself with its ShadowMap when it is built, and unregisters when
 * its last block is removed. Add takes a ShadowBlock out of any earlier pool, stamps it with the
 * pool's block type, and recomputes bounds and dims. AddContiguous grows a pool by flood fill from
 * one cell, taking pending cells in an order set by the map's random generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DopplerInteractive.TidyTileMapper.Utilities;

[Serializable]
public class BlockPool
{	
	public Block blockType;
	/// <summary>
	/// Member ShadowBlocks; Add sets each one's pool field to point back to this pool.
	/// </summary>
	List<ShadowBlock> blocks = new List<ShadowBlock>();
	
	public Cell2D dims; //inclusive dims, so this accounts for lowerbounds to upperbounds in Width and Length.
	
	ShadowMap sh;
	
	/// <summary>
	/// Inclusive minimum and maximum cell coordinates of the members, rebuilt by RefreshBounds.
	/// </summary>
	internal Cell2D upperBounds;
	internal Cell2D lowerBounds; 
	
	internal bool unsplittableHorizontally;
	internal bool unsplittableVertically;
	
	/// <summary>
	/// The map's pool list must already exist, because registration happens here;
	/// ShadowMap.BreakIntoPools creates that list.
	/// </summary>
	public BlockPool(ShadowMap shadowMap, Block _blockType)
	{
		this.blockType = _blockType;
		sh = shadowMap;
		sh.AddBlockPool(this);
	}
	
	public ShadowBlock[] GetBlocks() { return blocks.ToArray(); }
	
	public int BlockCount
	{
		get
		{
			if(blocks == null)
			{
				throw new Exception();
			}
			return this.blocks.Count;
		}
	}
	
	/// <summary>
	/// Seeds both corners from the first block, then widens them for each block. For example, cells
	/// (2,3) and (5,4) give lower (2,3), upper (5,4) and dims 4 by 2. With no blocks it only logs,
	/// so RefreshDims reuses the previous bounds.
	/// </summary>
	public void RefreshBounds()
	{
		if(blocks.Count <= 0)
		{
			Debug.LogError("there should be blocks in this blockpool.");
		}
		else
		{		
			// Two separate Cell2D objects are needed because the loop changes each corner in
			// place.
			lowerBounds = new Cell2D(blocks[0].cell.x, blocks[0].cell.y);
			upperBounds = new Cell2D(blocks[0].cell.x, blocks[0].cell.y);
			
			for(int i=0; i < blocks.Count; i++)
			{
				if(upperBounds.x < blocks[i].cell.x)
				{
					upperBounds.x = blocks[i].cell.x;
				}
				if(upperBounds.y < blocks[i].cell.y)
				{
					upperBounds.y = blocks[i].cell.y;
				}
				
				if(lowerBounds.x > blocks[i].cell.x)
				{
					lowerBounds.x = blocks[i].cell.x;
				}
				if(lowerBounds.y > blocks[i].cell.y)
				{
					lowerBounds.y = blocks[i].cell.y;
				}
			}
		}
		
		RefreshDims();
	}
	
	public void RefreshDims()
	{
		if(dims == null) { dims = new Cell2D(0,0); }
		dims.x = upperBounds.x - lowerBounds.x + 1; //inclusive, add x/y
		dims.y = upperBounds.y - lowerBounds.y + 1; //inclusive, add x/y
	}
	
	
	//updates the blocks with the blockType.
	public void PushBlockType(Block b)
	{
		this.blockType = b;
		
		foreach(var sb in this.blocks)
		{
			sb.block = b;
		}
	}
	
	public void Add(Cell2D cell)
	{
		Add(cell.x, cell.y);
	}
	
	public void Add(int x, int y)
	{
		if(sh != null)
		{
			ShadowBlock sb = sh.GetShadowBlock(x, y);
			if(sb != null)
			{
				Add(sb);
			}
		}
		else
		{
			Debug.Log("SH was null - how the fuck?!");
		}
	}
	
	public void Remove(ShadowBlock b)
	{
		if(blocks.Contains(b))
		{
			blocks.Remove(b);
			
			if(blocks.Count == 0)
			{
				if(sh.ContainsBlockPool(this))
				{
					sh.RemoveBlockPool(this);
				}
				else
				{
					Debug.Log("This shadowBlock had an initialized blockPool that wasn't registered with the shadowMap - why??");
				}
			}
			else
			{
				RefreshBounds();
			}
		}
	}
	
	public void Add(ShadowBlock b)
	{
		// Leaving the old pool first can unregister that pool from the map if this was its last
		// block.
		if(b.pool != null && b.pool != this)
		{
			b.pool.Remove(b);
		}
		
		b.pool = this;
		
		if(!blocks.Contains(b))
		{
			blocks.Add(b);
		}
		
		b.block = blockType;
		
		RefreshBounds();
	}
	
	public void AddContiguous(int x, int y)
	{
		//take the block at x,y and make it the base block for this pool.
		ShadowBlock centerBlock = sh.GetShadowBlock(x,y);
		
		// A cell joins only when its block name equals the starting cell's, so membership goes by
		// name and not by Block instance.
		string testBlockName = centerBlock.block.name;
		
		// tested keeps a cell reached from several neighbours from being handled twice; off-grid
		// neighbours come back null and are dropped.
		List<Cell2D> tested = new List<Cell2D>();
		List<Cell2D> toTest = new List<Cell2D>();
		
		toTest.Add(new Cell2D(x,y));
		
		
		while(toTest.Count > 0)
		{
			// The index comes from the map's rand, so ShadowMap.Init must have run before any
			// fill.
			float rand = sh.rand.Range(0, toTest.Count-1);
			
			int index = (int)rand;
			
			Cell2D testCell = toTest[index];
			toTest.RemoveAt(index);
			
			if(!tested.Contains(testCell))
			{
				tested.Add(testCell);
				
				ShadowBlock tb = sh.GetShadowBlock(testCell.x, testCell.y);
				
				if(tb != null && tb.block.name == testBlockName)
				{
					this.Add(testCell.x, testCell.y);
					
					toTest.Add(new Cell2D(testCell.x-1, testCell.y));
					toTest.Add(new Cell2D(testCell.x+1, testCell.y));
					toTest.Add(new Cell2D(testCell.x, testCell.y-1));
					toTest.Add(new Cell2D(testCell.x,testCell.y+1));
				}
			}
		}
	}
}
