using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MazeGen_CityGenerator : LevelGenerator
{
	public Vector3 blockSize = new Vector3(4, 4, 4);
	public bool GenerateOnStart = false;
	public Block EmptyBlock;
	public Block RoadBlock;
	public Block BlockedRoadBlock;
	public Block TreeBlock;
	public Block GateBlock;

	public int minBuildingWidth = 2;
	public int maxBuildingWidth = 5;
	public int splitIfOver = 9;
	public int minCityWidth = 25;
	public int minCityLength = 25;
	public int numberOfDesiredMerges = 10;
	public List<Block> CityBlocks;

	public int startX = 2;
	public int startY = 0;

	private BlockPool roadPool;
	public Transform StartingObjects;

	public List<BlockPool> overSizedBuildings;

	public float RoadBlockPercentage = 0.5f;
	public BlockPool roadblockPool;

	public bool iterativeUpdate = true;

	private UnityRandom rand;

	// Use this for initialization
	void Start ()
	{
		if (GenerateOnStart)
		{
			StartCoroutine(GenerateDungeon());
		}
	}



	IEnumerator CreateStartGrid()
	{
		if (verbose)
		{
			Debug.Log("Creating Starting Grid...");
		}
		List<bool> verticalSequence = new List<bool>();

		// Builds a 1D pattern of building runs (true) separated by single road cells (false). The
		// AND of this pattern with the horizontal one later gives the grid, so a cell is a road if
		// either its row or its column is a road line.
		while (verticalSequence.Count < minCityWidth)
		{
			// The run length comes from rand.Range with maxBuildingWidth - 1 as the upper bound,
			// so a run is never the full maxBuildingWidth unless Range includes its upper end.
			// With the defaults, runs are 2 to 4 cells long.
			int buildingRunLength = rand.Range(minBuildingWidth, maxBuildingWidth - 1);
			for (int i = 0; i < buildingRunLength; ++i)
			{
				verticalSequence.Add(true);
			}
			// No separator is added once the list is within one cell of its target. The last entry
			// is then always a building cell, so the grid never ends on a road line. The loop can
			// overshoot minCityWidth by up to one run.
			if (verticalSequence.Count < (minCityWidth - 1)) //Make sure we dont have a false at the end of our list
			{
				verticalSequence.Add(false);
			}
		}

		List<bool> horizontalSequence = new List<bool>();

		while (horizontalSequence.Count < minCityLength)
		{
			int buildingRunLength = rand.Range(minBuildingWidth, maxBuildingWidth - 1);
			for (int i = 0; i < buildingRunLength; ++i)
			{
				horizontalSequence.Add(true);
			}
			if (horizontalSequence.Count < minCityLength - 1) //Make sure we dont have a false at the end of our list
			{
				horizontalSequence.Add(false);
			}
		}

		// ShadowMap is built as (width, length) from (horizontal, vertical). So x indexes
		// horizontalSequence and y indexes verticalSequence, and Width/Length below follow that
		// convention.
		sh = new ShadowMap(horizontalSequence.Count, verticalSequence.Count);
		sh.Init();

		for (int x = 0; x < horizontalSequence.Count; ++x)
		{
			for (int y = 0; y < verticalSequence.Count; ++y)
			{
				if (horizontalSequence[x] && verticalSequence[y])
				{
					// Every building cell starts as CityBlocks[0]. Later stages recognise "still a
					// plain building" by comparing names with CityBlocks[0], so this must stay the
					// first entry until RandomizeBuildingBlocks runs.
					sh.SetBlock(x, y, CityBlocks[0]);
				}
				else
				{
					sh.SetBlock(x, y, RoadBlock);
				}
			}
		}
		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			// Holds the coroutine here until something outside this method clears generatorPaused.
			// That is how each stage can be inspected one at a time.
			while (generatorPaused)
				yield return false;
		}
		yield return false;
	}

	IEnumerator PadGrid()
	{
		if (verbose)
		{
			Debug.Log("Padding grid...");
		}
		// Copies the edge rows three times on each side, then turns the third row in from each
		// edge into road. That gives a ring road inside a two-cell margin. The ring has to exist
		// before BreakIntoPools so that border buildings come out as separate pools.
		sh.DuplicateRow(0);
		sh.DuplicateRow(0);
		sh.DuplicateRow(0);

		sh.DuplicateRow(sh.Length - 1);
		sh.DuplicateRow(sh.Length - 1);
		sh.DuplicateRow(sh.Length - 1);

		// This uses sh.Length after the bottom padding. Index 2 and Length - 3 are the innermost
		// copies of each duplicated edge.
		sh.SetRow(2, RoadBlock);
		sh.SetRow(sh.Length - 3, RoadBlock);

		sh.DuplicateColumn(0);
		sh.DuplicateColumn(0);
		sh.DuplicateColumn(0);

		sh.DuplicateColumn(sh.Width - 1);
		sh.DuplicateColumn(sh.Width - 1);
		sh.DuplicateColumn(sh.Width - 1);

		sh.SetColumn(2, RoadBlock);
		sh.SetColumn(sh.Width - 3, RoadBlock);

		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
		yield return false;
	}

	IEnumerator MergeBuildings()
	{
		if (verbose)
		{
			Debug.Log("Merging buildings...");
		}
		int numberOfMerges = 0;
		bool escaped = false;
		List<BlockPool> DoneBuildings = new List<BlockPool>();
		List<BlockPool> availableBuildings = new List<BlockPool>();
		List<BlockPool> borderBuildings = new List<BlockPool>();
		BlockPool[] allPools = sh.GetBlockPools();
		foreach (BlockPool bp in allPools)
		{
			// A pool touching any map edge counts as a border building. It is never picked to
			// merge and never accepted as a merge target. That keeps the padded margin intact.
			if (bp.lowerBounds.y != 0 && bp.lowerBounds.x != 0 && bp.upperBounds.y != (sh.Length - 1) && bp.upperBounds.x != (sh.Width - 1))
			{
				availableBuildings.Add(bp);
			}
			else
			{
				borderBuildings.Add(bp);
			}
		}

		while (numberOfMerges < numberOfDesiredMerges && !escaped && availableBuildings.Count > 0)
		{
			//Pick a random building
			//Try to merge with a neighbor
			//We use the bounds of the block pool to figure out what building its within
			//and merge with it
			BlockPool b = null;
			// A single index draws from 0 to Count - 1. The same pattern is used for every random
			// pick below, so whether the last element can be chosen depends on Range including its
			// upper end.
			int buildingIndex = rand.Range(0, availableBuildings.Count - 1);
			b = availableBuildings[buildingIndex];

			if (b == null || b.BlockCount == 0)
			{
				availableBuildings.Remove(b);
				// Once every available building has been used, the done list is recycled. This
				// lets merges continue past one pass, but it can also keep the loop going while
				// numberOfMerges is below the target.
				if (availableBuildings.Count <= 0 && DoneBuildings.Count > 0)
				{
					availableBuildings.AddRange(DoneBuildings);
					DoneBuildings.Clear();
					if (verbose)
					{
						Debug.Log("Recycling Buildings!");
					}
				}
				continue;
			}
			//Check Neighbors
			#region checkingneighbors
			ShadowBlock northNeighbor = sh.GetShadowBlock(b.lowerBounds.x, b.upperBounds.y + 2);
			ShadowBlock southNeighbor = sh.GetShadowBlock(b.lowerBounds.x, b.lowerBounds.y - 2);
			ShadowBlock eastNeighbor = sh.GetShadowBlock(b.upperBounds.x + 2, b.upperBounds.y);
			// The west probe uses upperBounds.y, the same as east. Because y extents must match
			// exactly for the merge, either corner row finds the same pool.
			ShadowBlock westNeighbor = sh.GetShadowBlock(b.lowerBounds.x - 2, b.upperBounds.y);
			bool northOK = false;
			bool southOK = false;
			bool eastOK = false;
			bool westOK = false;
			if (northNeighbor != null && !DoneBuildings.Contains(northNeighbor.pool) && northNeighbor.pool.lowerBounds.x == b.lowerBounds.x && northNeighbor.pool.upperBounds.x == b.upperBounds.x && !borderBuildings.Contains(northNeighbor.pool))
			{
				northOK = true;
			}
			if (southNeighbor != null && !DoneBuildings.Contains(southNeighbor.pool) && southNeighbor.pool.lowerBounds.x == b.lowerBounds.x && southNeighbor.pool.upperBounds.x == b.upperBounds.x && !borderBuildings.Contains(southNeighbor.pool))
			{
				southOK = true;
			}
			if (eastNeighbor != null && !DoneBuildings.Contains(eastNeighbor.pool) && eastNeighbor.pool.lowerBounds.y == b.lowerBounds.y && eastNeighbor.pool.upperBounds.y == b.upperBounds.y && !borderBuildings.Contains(eastNeighbor.pool))
			{
				eastOK = true;
			}
			if (westNeighbor != null && !DoneBuildings.Contains(westNeighbor.pool) && westNeighbor.pool.lowerBounds.y == b.lowerBounds.y && westNeighbor.pool.upperBounds.y == b.upperBounds.y && !borderBuildings.Contains(westNeighbor.pool))
			{
				westOK = true;
			}
			//pick one of the allowable decisions
			List<string> decisions = new List<string>();
			if (northOK)
			{
				decisions.Add("north");
			}
			if (southOK)
			{
				decisions.Add("south");
			}
			if (eastOK)
			{
				decisions.Add("east");
			}
			if (westOK)
			{
				decisions.Add("west");
			}
			#endregion
			if (decisions.Count == 0)
			{
				availableBuildings.Remove(b);
				if (availableBuildings.Count <= 0 && DoneBuildings.Count > 0)
				{
					availableBuildings.AddRange(DoneBuildings);
					DoneBuildings.Clear();
				}
				//not successful, we could not find anything we could do with this building
				yield return true;
				continue;
			}

			string decision = decisions[rand.Range(0, decisions.Count - 1)];

			numberOfMerges++;
			if (decision == "north")
			{
				//Merge with north
				int y = b.upperBounds.y + 1;
				for (int x = b.lowerBounds.x; x <= b.upperBounds.x; ++x)
				{
					b.Add(x, y);
				}
				// Fills the road line between the two blocks, then AddContiguous absorbs the
				// neighbour starting from its near corner. Example: b spans y 3..5, so road y = 6
				// is filled and the neighbour is entered at y = 7.
				b.AddContiguous(b.lowerBounds.x, (y + 1));
			}
			else if (decision == "south")
			{
				//Merge with south
				int y = b.lowerBounds.y - 1;
				for (int x = b.lowerBounds.x; x <= b.upperBounds.x; ++x)
				{
					b.Add(x, y);
				}
				b.AddContiguous(b.lowerBounds.x, y - 1);
			}
			else if (decision == "east")
			{
				int x = b.upperBounds.x + 1;
				for (int y = b.lowerBounds.y; y <= b.upperBounds.y; ++y)
				{
					b.Add(x, y);
				}
				b.AddContiguous(x + 1, b.lowerBounds.y);
			}
			else if (decision == "west")
			{
				//Merge with west
				int x = b.lowerBounds.x - 1;
				for (int y = b.lowerBounds.y; y <= b.upperBounds.y; ++y)
				{
					b.Add(x, y);
				}
				b.AddContiguous(x - 1, b.lowerBounds.y);
			}
			// Bounds must be refreshed before b is tested again, because the neighbour probes read
			// lowerBounds and upperBounds.
			b.RefreshBounds();
			DoneBuildings.Add(b);
			availableBuildings.Remove(b);
			if (availableBuildings.Count <= 0 && DoneBuildings.Count > 0)
			{
				availableBuildings.AddRange(DoneBuildings);
				DoneBuildings.Clear();
			}
			yield return true;
		}
		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
	}

	IEnumerator PlaceStartPrefab()
	{
		if (verbose)
		{
			Debug.Log("Adding start cell...");
		}
		//Start cell:
		//We want to pick a place on the outer edge that has a road connection to it, and is not a corner piece
		List<ShadowBlock> possibleStartPoints = new List<ShadowBlock>();
		//Check South-ish side
		for (int x = 1; x < (sh.Width - 2); ++x)
		{
			ShadowBlock sb = sh.GetShadowBlock(x, 0);
			// Only road cells on row 0 qualify, and the loop bounds keep the picked cell off the
			// corners. An empty list would make the index below fail.
			if (sb.block.name == RoadBlock.name)
			{
				possibleStartPoints.Add(sb);
			}
		}

		//Take a random, but useable, start point
		//Make sure that this block is not already a blockedroadblock, and if it is make it a road
		int i = rand.Range(0, possibleStartPoints.Count - 1);
		StartSB = possibleStartPoints[i];

		// If the cell inward from the gate is a roadblock, the cell beyond it is turned into road.
		// Then the cell itself is made road, so the gate always opens onto a street.
		if (sh.GetShadowBlock(StartSB.cell.N).block.name == BlockedRoadBlock.name)
			sh.GetShadowBlock(StartSB.cell.N.N).block = RoadBlock; //Roadify this

		sh.GetShadowBlock(StartSB.cell.N).block = RoadBlock;
		StartSB.block = GateBlock;
		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
		yield return false;
	}

	//Check if the numbers around input cell x are part of the "correct" cityblock
	bool CheckCellForBlock(Cell2D x, Cell2D r, Cell2D n1, Cell2D n2, Cell2D A, Cell2D B, Cell2D C, Cell2D D)
	{
		// Matches a straight road line with buildings on both sides. Cell x, the cells before and
		// after it, and one more cell ahead are all road. A, B, C and D are the building cells
		// flanking it. A roadblock here therefore cuts a road line rather than a junction.
		if (sh.GetBlock(x).name == RoadBlock.name
			&& sh.GetBlock(r).name == RoadBlock.name
			&& sh.GetBlock(n1).name == RoadBlock.name
			&& sh.GetBlock(n2).name == RoadBlock.name
			&& sh.GetBlock(A).name == CityBlocks[0].name
			&& sh.GetBlock(B).name == CityBlocks[0].name
			&& sh.GetBlock(C).name == CityBlocks[0].name
			&& sh.GetBlock(D).name == CityBlocks[0].name)
		{
			return true;
		}
		return false;
	}

	bool BlockCheckNorth(Cell2D c)
	{
		// Guards the probes so that c.S and c.N.N stay inside the map.
		if (c.y == 0 || c.y > (sh.Length - 3))
			return false;

		return CheckCellForBlock(c, c.N, c.S, c.N.N, c.N.W, c.W, c.N.E, c.E);
	}

	bool BlockCheckWest(Cell2D c)
	{
		// Guards the probes so that c.W.W and c.E stay inside the map.
		if (c.x <= 1 || c.x > (sh.Width - 2))
			return false;

		return CheckCellForBlock(c, c.W, c.E, c.W.W, c.W.S, c.S, c.W.N, c.N);
	}

	IEnumerator SplitLargeBuildings()
	{ //Fist we split all of the buildings
		if (verbose)
		{
			Debug.Log("Splitting large buildings...");
		}
		overSizedBuildings = new List<BlockPool>();
		foreach (BlockPool bp in sh.GetBlockPools())
		{
			if (bp.blockType.name != RoadBlock.name)
			{
				if (bp.dims.x > splitIfOver)
				{
					if (!overSizedBuildings.Contains(bp))
						overSizedBuildings.Add(bp);
				}
				else
				{
					if (bp.dims.y > splitIfOver)
					{
						if (!overSizedBuildings.Contains(bp))
							overSizedBuildings.Add(bp);
					}
				}
			}
		}

		roadblockPool = new BlockPool(sh, BlockedRoadBlock);

		roadPool = new BlockPool(sh, RoadBlock);
		while (overSizedBuildings.Count > 0)
		{
			if (verbose)
			{
				Debug.Log("Starting to split a big building");
			}
			//Split the first one in the list
			BlockPool bp = overSizedBuildings[0];

			if (bp.BlockCount > 0)
			{
				bp.RefreshDims();
				if (bp.dims.y > splitIfOver && !bp.unsplittableHorizontally)
				{
					if (verbose)
					{
						Debug.Log("Starting a horizontal Split");
					}
					List<int> splitHeights = new List<int>();

					// Splits are only tried from lowerBounds + 2 up to upperBounds - 2. Each half
					// therefore keeps at least two rows. Example: y 10..21 allows splits at 12 to
					// 19.
					for (int y = bp.lowerBounds.y + 2; y < (bp.upperBounds.y - 1); ++y)
					{ //Makriing sure that we dont try to split on the bottom or top lines and that we leave some space for a potential vertical split
						// A building against a map edge has no road on that side, so only the
						// opposite side is checked. Otherwise the split row has to meet road on
						// both sides so it continues an existing street.
						if (bp.lowerBounds.x == 0)
						{ //We only want to check east

							if (sh.GetBlock(bp.upperBounds.x + 1, y).name == RoadBlock.name)
							{
								splitHeights.Add(y);
							}
						}
						else if (bp.upperBounds.x == (sh.Width - 1))
						{//We only want to check west
							if (sh.GetBlock(bp.lowerBounds.x - 1, y).name == RoadBlock.name)
							{
								splitHeights.Add(y);
							}
						}
						else
						{

							if (sh.GetBlock(bp.lowerBounds.x - 1, y).name == RoadBlock.name && sh.GetBlock(bp.upperBounds.x + 1, y).name == RoadBlock.name)
							{
								splitHeights.Add(y);
							}
						}
					}

					if (verbose)
					{
						Debug.Log("Found " + splitHeights.Count + " places to split...");
					}

					if (splitHeights.Count == 0)
					{
						// The flag is set so this axis is not tried again. Without it, a building
						// with no valid split row would loop forever.
						bp.unsplittableHorizontally = true;
					}
					else
					{
						int splitHeight = splitHeights[rand.Range(0, splitHeights.Count - 1)];
						for (int x = bp.lowerBounds.x; x <= bp.upperBounds.x; ++x)
						{
							roadPool.Add(x, splitHeight);
						}

						//Potential fix to the issue of too many bbad islands!
						//after determining the split, loop back over the set and find a place or two to add a roadblock to connect things together
						float blockConnection = rand.Range(0f, 1f);
						if (blockConnection <= RoadBlockPercentage)
						{
							//Get a list of cells that we can turn into a roadblock
							List<Cell2D> goodCells = new List<Cell2D>();
							for (int x = bp.lowerBounds.x; x <= bp.upperBounds.x; ++x)
							{
								if (BlockCheckWest(new Cell2D(x, splitHeight)))
								{
									goodCells.Add(new Cell2D(x, splitHeight));
								}
							}

							//Now that we have all of the valid road gaps, pick one and make it a roadblock
							if (goodCells.Count > 0)
							{
								int cellIndex = rand.Range(0, goodCells.Count - 1);
								roadblockPool.Add(goodCells[cellIndex].x, goodCells[cellIndex].y);
								// Clears the cell just west of the roadblock, which BlockCheckWest
								// confirmed is road on the split line.
								sh.GetShadowBlock(goodCells[cellIndex].x - 1, goodCells[cellIndex].y).block = EmptyBlock;
							}
						}


						BlockPool newPool = new BlockPool(sh, CityBlocks[0]);
						// The far half is re-pooled from the top-right corner, which lies above or
						// right of the new road. The pool bp keeps its cells until RefreshBounds
						// shrinks it.
						newPool.AddContiguous(bp.upperBounds.x, bp.upperBounds.y);

						int nHeight = newPool.upperBounds.y - newPool.lowerBounds.y;
						int nWidth = newPool.upperBounds.x - newPool.lowerBounds.x;
						//Make sure the new pool is not too big
						if ((nHeight > splitIfOver) || (nWidth > splitIfOver))
						{
							overSizedBuildings.Add(newPool);
						}
					}
				}
				else if (bp.dims.x > splitIfOver && !bp.unsplittableVertically)
				{
					if (verbose)
					{
						Debug.Log("Starting a vertical Split");
					}
					List<int> splitWidths = new List<int>();
					for (int x = bp.lowerBounds.x + 2; x < (bp.upperBounds.x - 1); ++x)
					{
						//Making sure that we dont try to split on the left or right lines and that we leave some space for a potential horizontal split
						if (verbose)
						{
							Debug.Log("Checking x:" + x + ", y:" + bp.lowerBounds.y + " - " + bp.upperBounds.y);
						}
						if (bp.lowerBounds.y == 0)
						{ //We only want to check along north
							if (sh.GetBlock(x, bp.upperBounds.y + 1).name == RoadBlock.name)
							{
								splitWidths.Add(x);
							}
						}
						else if (bp.upperBounds.y == (sh.Length - 1))
						{ //We only want to check along south
							if (sh.GetBlock(x, bp.lowerBounds.y - 1).name == RoadBlock.name)
							{
								splitWidths.Add(x);
							}
						}
						else
						{ //Check both
							if (sh.GetBlock(x, bp.lowerBounds.y - 1).name == RoadBlock.name && sh.GetBlock(x, bp.upperBounds.y + 1).name == RoadBlock.name)
							{
								splitWidths.Add(x);
							}
						}
					}

					if (verbose)
					{
						Debug.Log("Found " + splitWidths.Count + " places to split...");
					}

					if (splitWidths.Count == 0)
					{
						bp.unsplittableVertically = true;
					}
					else
					{
						int splitWidth = splitWidths[rand.Range(0, splitWidths.Count - 1)];
						for (int y = bp.lowerBounds.y; y <= bp.upperBounds.y; ++y)
						{
							roadPool.Add(splitWidth, y);
						}

						//Potential fix to the issue of too many bbad islands!
						//after determining the split, loop back over the set and find a place or two to add a roadblock to connect things together
						float blockConnection = rand.Range(0, 1);
						if (blockConnection <= RoadBlockPercentage)
						{
							//Get a list of cells that we can turn into a roadblock
							List<Cell2D> goodCells = new List<Cell2D>();
							for (int y = bp.lowerBounds.y; y <= bp.upperBounds.y; ++y)
							{
								if (BlockCheckNorth(new Cell2D(splitWidth, y)))
								{
									goodCells.Add(new Cell2D(splitWidth, y));
								}
							}

							//Now that we have all of the valid road gaps, pick one and make it a roadblock
							if (goodCells.Count > 0)
							{
								int cellIndex = rand.Range(0, goodCells.Count - 1);
								roadblockPool.Add(goodCells[cellIndex].x, goodCells[cellIndex].y);
								// Clears the cell just north of the roadblock, which
								// BlockCheckNorth confirmed is road on the split column.
								sh.GetShadowBlock(goodCells[cellIndex].x, goodCells[cellIndex].y + 1).block = EmptyBlock;
							}
						}

						BlockPool newPool = new BlockPool(sh, CityBlocks[0]);
						newPool.AddContiguous(bp.upperBounds.x, bp.upperBounds.y);

						int nHeight = newPool.upperBounds.y - newPool.lowerBounds.y;
						int nWidth = newPool.upperBounds.x - newPool.lowerBounds.x;

						if ((nHeight > splitIfOver) || (nWidth > splitIfOver))
						{
							overSizedBuildings.Add(newPool);
						}
					}
				}
				else
				{
					if (bp.unsplittableVertically && bp.unsplittableHorizontally)
					{
						if (verbose)
						{
							Debug.Log("Found a pool that wasn't splittable.");
						}
					}
					else if (verbose)
					{

						Debug.Log("Found a pool in the large list that wasn't actually large!");
					}
					overSizedBuildings.Remove(bp);
					// Removes bp by reference and skips the trailing RemoveAt(0). A new pool
					// appended during a split is checked fresh on its own turn.
					continue; //Sometimes the big one splits to make a big one, so we need to double check at the beginning of each while loop
				}
			}
			else
			{
				if (verbose)
				{
					Debug.Log("Empty blockpool found! How did this happen?!");
				}
			}
			bp.RefreshBounds();
			if (bp.BlockCount > 0)
			{
				if (bp.dims.y <= splitIfOver && bp.dims.x <= splitIfOver)
				{
					if (verbose)
					{
						Debug.Log("This building isn't so large anymore");
					}
					// bp stays first in the list while it is still too big, so the next pass
					// splits it again. Every pass either splits it or sets an unsplittable flag,
					// so the loop ends.
					overSizedBuildings.RemoveAt(0);
				}
			}
			else
			{
				if (verbose)
				{
					Debug.Log("Empty blockpool found! How did this happen?!");
				}
				overSizedBuildings.RemoveAt(0);
			}
		} //End of loop for oversized

		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
	}


	IEnumerator ExpandOut()
	{
		if (verbose)
		{
			Debug.Log("Expanding Out...");
		}
		// Adds one more copy of each edge row and column. After PlaceStartPrefab this shifts the
		// gate inward by one. FenceOffPerimeter's fixed indices 1, 2 and Width - 2 assume this
		// extra ring.
		sh.DuplicateRow(0);
		sh.DuplicateRow(sh.Length - 1);

		sh.DuplicateColumn(0);
		sh.DuplicateColumn(sh.Width - 1);

		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
	}

	IEnumerator FenceOffPerimeter()
	{
		if (verbose)
		{
			Debug.Log("Fencing in perimeter...");
		}
		// Turns edge roads into roadblocks and empties the cell outside them, sealing the city. If
		// the inner cell was already a roadblock, the cell beyond it is made road, so two blocks
		// never stack and cut off a street.
		for (int x = 2; x < (sh.Width - 3); ++x)
		{
			ShadowBlock sb1 = sh.GetShadowBlock(x, 1);
			ShadowBlock sb2 = sh.GetShadowBlock(x, sh.Length - 3);
			if (sb1.block.name == RoadBlock.name)
			{
				sb1.block = BlockedRoadBlock;
				ShadowBlock sb1A = sh.GetShadowBlock(x, 2);
				if (sb1A.block.name == BlockedRoadBlock.name)
				{
					//make this a road
					sh.GetShadowBlock(sb1A.cell.N).block = RoadBlock;

				}
				sb1A.block = EmptyBlock;
			}
			if (sb2.block.name == RoadBlock.name)
			{
				sb2.block = BlockedRoadBlock;
				ShadowBlock sb2A = sh.GetShadowBlock(x, sh.Length - 2);
				sb2A.block = EmptyBlock;
			}
		}

		for (int y = 2; y < (sh.Length - 3); ++y)
		{
			ShadowBlock sb1 = sh.GetShadowBlock(2, y);
			ShadowBlock sb2 = sh.GetShadowBlock(sh.Width - 2, y);
			if (sb1.block.name == RoadBlock.name)
			{
				sb1.block = BlockedRoadBlock;
				ShadowBlock sb1A = sh.GetShadowBlock(1, y);
				sb1A.block = EmptyBlock;
			}
			if (sb2.block.name == RoadBlock.name)
			{
				sb2.block = BlockedRoadBlock;
				ShadowBlock sb2A = sh.GetShadowBlock(sh.Width - 3, y);
				if (sb2A.block.name == BlockedRoadBlock.name)
				{
					//make this a road
					sh.GetShadowBlock(sb2A.cell.W).block = RoadBlock;
				}
				sb2A.block = EmptyBlock;
			}
		}
		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
		yield return false;
	}

	IEnumerator RandomizeBuildingBlocks()
	{
		if (verbose)
		{
			Debug.Log("Randomizing what city blocktype each building uses...");
		}
		int bCount = CityBlocks.Count;
		foreach (BlockPool bp in sh.GetBlockPools())
		{
			// Roads and roadblocks are skipped. Every other pool, including empty ones and the
			// gate's pool, gets a random building type.
			if (bp.blockType.name != RoadBlock.name && bp.blockType.name != BlockedRoadBlock.name)
			{
				int i = rand.Range(0, bCount - 1);
				bp.PushBlockType(CityBlocks[i]);
			}
		}
		if (iterativeUpdate)
		{
			sh.RefreshMap();
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}

	}

	IEnumerator PlaceStartObjects()
	{
		if (verbose)
		{
			Debug.Log("Placing Player, Camera, etc...");
		}
		// This runs after the final RefreshMap. The real block at the gate's cell only exists once
		// the map has been refreshed, so this stage must stay last.
		Block startBlock = sh.GetRealBlock(StartSB.cell.x, StartSB.cell.y);
		Vector3 startPos = startBlock.transform.position;
		StartingObjects.position = startPos;

		Player_Selrora.Instance.Destination = Player_Selrora.Instance.transform.position;
		if (iterativeUpdate)
		{
			generatorPaused = true;
			while (generatorPaused)
				yield return false;
		}
	}

	IEnumerator GenerateDungeon()
	{
		//These are all broken up into teir own functions, so we test well, and can visualize what different stages of the algorithm do
		generating = true;
		float startTime = Time.realtimeSinceStartup;
		//Initialize random number generator
		rand = new UnityRandom(GameSkeleton.CurrentSpawnSeed());
		yield return StartCoroutine(CreateStartGrid());

		//Pad the grid from the beginning, so we can call SplitLargeBuildings on all of the blocks we create with the merging
		yield return StartCoroutine(PadGrid());

		//From here, the algorith is based on the ShadowMap toolI created. 
		//Primarily this leveraged the ShadowMap's ability to create "BlockPools" which are regions inside buildings that are the same type
		//Then, we break our map down into these pools, and play with those pools to generate the level
		//Most of the steps below involve shifting rows/columns or swapping blocks inside those pools
		sh.BreakIntoPools();

		yield return StartCoroutine(MergeBuildings());
		yield return StartCoroutine(SplitLargeBuildings());

		//Add a start cell
		yield return StartCoroutine(PlaceStartPrefab());

		//Setting up for the last block of functionality, which will break us up at the end
		yield return StartCoroutine(ExpandOut());

		//Add a border around the edges
		yield return StartCoroutine(FenceOffPerimeter());
		yield return StartCoroutine(RandomizeBuildingBlocks());

		// Two more edge rings around the fenced city. These add no new content; they only add
		// margin.
		yield return StartCoroutine(ExpandOut());
		yield return StartCoroutine(ExpandOut());

		sh.RefreshMap(); //Update the real map!

		yield return StartCoroutine(PlaceStartObjects());

		float endTime = Time.realtimeSinceStartup;
		float elapsed = endTime - startTime;

		if (verbose)
		{
			Debug.Log("Seconds to create dungeon: " + elapsed);
		}
		// Clears the pause so nothing external waits on a stage that has already finished.
		generatorPaused = false;
		FinishedGenerating = true;
		yield return true;
	}
}
