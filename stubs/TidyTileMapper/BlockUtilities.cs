// Stand-in for the TidyTileMapper asset's static helpers (BlockUtilities): make a map, put blocks
// into it, look them up, convert between cells and world positions, and refresh blocks. The work
// is done by BlockMap.
using UnityEngine;

namespace DopplerInteractive.TidyTileMapper.Utilities
{
	public static class BlockUtilities
	{
		/// <summary>A new map object at the world origin, width by height cells of blockSize.</summary>
		public static BlockMap CreateBlockMap(string name, Vector3 blockSize, int width, int height, BlockMap.GrowthAxis growthAxis)
		{
			BlockMap map = new GameObject(name).AddComponent<BlockMap>();
			map.blockSize = blockSize;
			map.width = width;
			map.height = height;
			return map;
		}

		/// <summary>
		/// Puts the block in cell (x, y, depth), replacing and destroying the one there. The manual,
		/// layer and dupCheck flags do not change what this plain map does (one block a cell).
		/// </summary>
		public static void AddBlockToMap(BlockMap map, Block block, bool manual, int layer, bool dupCheck, int x, int y, int depth)
		{
			map.Place(block, x, y, depth, true, false);
		}

		/// <summary>As above; overwrite destroys the block that was in the cell, autoResize lets the map grow to the cell.</summary>
		public static void AddBlockToMap(BlockMap map, Block block, bool manual, int layer, bool dupCheck, int x, int y, int depth, bool overwrite, bool autoResize)
		{
			map.Place(block, x, y, depth, overwrite, autoResize);
		}

		public static Block GetBlockAt(BlockMap map, int x, int y, int depth) { return map.GetBlockAt(x, y, depth); }

		/// <summary>The world position of a cell's block.</summary>
		public static Vector3 GetMathematicalPosition(BlockMap map, int x, int y, int depth) { return map.PositionOf(x, y, depth); }

		/// <summary>The cell (x, y, depth) under a world position.</summary>
		public static Vector3 GetMathematicalCoordinates(BlockMap map, Vector3 worldPosition) { return map.CellOf(worldPosition); }

		/// <summary>Refreshes the blocks added or changed since the last refresh.</summary>
		public static void RefreshMap(BlockMap map) { map.Refresh(false); }

		/// <summary>Refreshes every block of the map when all is set, else only the changed ones.</summary>
		public static void RefreshMap(BlockMap map, bool all) { map.Refresh(all); }

		public static void RefreshBlock(BlockMap map, int x, int y, int depth) { map.RefreshCell(x, y, depth); }
	}
}
