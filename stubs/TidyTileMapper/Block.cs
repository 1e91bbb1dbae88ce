// Stand-in for the TidyTileMapper asset's tiles (Block, OrientedBlock): a Block is the component on
// a tile object; a BlockMap places it at a cell and tells it where it is. A block may have
// variations (child objects): SetVariant picks one, and the map's refresh shows it and hides the
// others.
using UnityEngine;

public class Block : MonoBehaviour
{
	/// <summary>Set on tiles one can walk over (grass, road): the map treats them as open cells.</summary>
	public bool actAsEmptyBlock;
	/// <summary>The tile's looks; the chosen one is shown when the map refreshes the block.</summary>
	public GameObject[] variations = new GameObject[0];

	int variant;

	/// <summary>The cell the block sits in, set when it is added to a map.</summary>
	public int x { get; internal set; }
	public int y { get; internal set; }
	public BlockMap blockMap { get; internal set; }

	/// <summary>Chooses the variation shown from the next refresh of this block on.</summary>
	public void SetVariant(int index) { variant = index; }

	/// <summary>Shows the chosen variation and hides the others.</summary>
	internal void Refresh()
	{
		for (int i = 0; i < variations.Length; i++)
			if (variations[i] != null)
				variations[i].SetActive(i == variant);
	}
}

/// <summary>A block whose looks depend on how it sits among its neighbours, such as a road tile.</summary>
public class OrientedBlock : Block
{
}
