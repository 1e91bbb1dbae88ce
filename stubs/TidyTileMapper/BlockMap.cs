// Stand-in for the TidyTileMapper asset's map (BlockMap): a grid of blocks by (x, y, depth) held
// by a component on the map object. Cell x runs along world +X, y along world +Z and depth up
// along +Y, one block size a step from the map object's position; the blocks are its children.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockMap : MonoBehaviour
{
	public enum GrowthAxis { XUp_ZUp }

	public Vector3 blockSize = Vector3.one;
	public int width, height;

	[NonSerialized] Dictionary<(int, int, int), Block> blocks = new Dictionary<(int, int, int), Block>();
	[NonSerialized] HashSet<(int, int, int)> changed = new HashSet<(int, int, int)>();

	public int GetMapWidth() { return width; }
	public int GetMapHeight() { return height; }

	/// <summary>The block in a cell, or null for an empty cell or one outside the map.</summary>
	public Block GetBlockAt(int x, int y, int depth)
	{
		Block b;
		return blocks.TryGetValue((x, y, depth), out b) && b != null ? b : null;
	}

	/// <summary>
	/// The 3x3 neighbourhood of a cell, [dx+1, dy+1] for the cell (x+dx, y+dy): true where a block
	/// is. With sameKind, only a block that is open or solid as the middle one is counts.
	/// </summary>
	public bool[,] GetBlockStateFor(int x, int y, int depth, bool sameKind)
	{
		bool[,] state = new bool[3, 3];
		Block middle = GetBlockAt(x, y, depth);
		for (int dx = -1; dx <= 1; dx++)
			for (int dy = -1; dy <= 1; dy++)
			{
				Block b = GetBlockAt(x + dx, y + dy, depth);
				state[dx + 1, dy + 1] = b != null && (!sameKind || middle == null || b.actAsEmptyBlock == middle.actAsEmptyBlock);
			}
		return state;
	}

	internal Vector3 PositionOf(int x, int y, int depth)
	{
		return transform.position + new Vector3(x * blockSize.x, depth * blockSize.y, y * blockSize.z);
	}

	/// <summary>The cell under a world point, as whole numbers (x, y, depth).</summary>
	internal Vector3 CellOf(Vector3 world)
	{
		Vector3 local = world - transform.position;
		return new Vector3(Mathf.Round(local.x / blockSize.x), Mathf.Round(local.z / blockSize.z), Mathf.Round(local.y / blockSize.y));
	}

	/// <summary>
	/// Puts a block in a cell: a prefab is copied first; the block moves to the cell's position
	/// under the map. The block that was there is destroyed when overwrite is set, else it stays in
	/// the scene, out of the map. A cell past the width or height grows the map when autoResize is
	/// set and is refused otherwise.
	/// </summary>
	internal Block Place(Block block, int x, int y, int depth, bool overwrite, bool autoResize)
	{
		if (x < 0 || y < 0 || depth < 0 || (!autoResize && (x >= width || y >= height)))
		{
			Debug.LogError("Block " + block.name + " is outside map " + name + " at " + x + "," + y + "," + depth);
			return null;
		}
		width = Math.Max(width, x + 1);
		height = Math.Max(height, y + 1);
		if (block.gameObject.isAsset)
			block = ((GameObject)Instantiate(block.gameObject)).GetComponent<Block>();
		Block old = GetBlockAt(x, y, depth);
		if (old != null && old != block)
		{
			old.blockMap = null;
			if (overwrite)
				Destroy(old.gameObject);
		}
		block.transform.parent = transform;
		block.transform.position = PositionOf(x, y, depth);
		block.x = x;
		block.y = y;
		block.blockMap = this;
		blocks[(x, y, depth)] = block;
		changed.Add((x, y, depth));
		return block;
	}

	/// <summary>Refreshes the blocks changed since the last refresh, or every block.</summary>
	internal void Refresh(bool all)
	{
		foreach (KeyValuePair<(int, int, int), Block> cell in blocks)
			if (cell.Value != null && (all || changed.Contains(cell.Key)))
				cell.Value.Refresh();
		changed.Clear();
	}

	internal void RefreshCell(int x, int y, int depth)
	{
		Block b = GetBlockAt(x, y, depth);
		if (b != null)
			b.Refresh();
		changed.Remove((x, y, depth));
	}
}
