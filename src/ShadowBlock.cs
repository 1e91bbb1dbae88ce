/*
 * Holds one grid cell's coordinates, its Block type, the BlockPool grouping it and its owning
 * ShadowMap.
 */
using System;
using UnityEngine;

using DopplerInteractive.TidyTileMapper.Utilities;

[Serializable]
public class ShadowBlock
{
	public Cell2D cell;
	public Block block;
	public BlockPool pool;
	
	public ShadowMap map;
	
	public bool ActAsEmpty { get{ return block.actAsEmptyBlock;}}
	
	public ShadowBlock() { }
	
	public ShadowBlock(Block blockType)
	{
		this.block = blockType;
	}
}
