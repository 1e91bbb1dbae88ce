using System;

/// <summary>
/// A cell's coordinates on the level grid. Two cells with the same x and y are equal, so a list
/// finds a freshly made copy of a cell it holds. N is y+1, S is y-1, E is x+1 and W is x-1.
/// </summary>
[Serializable]
public class Cell2D
{
	public int x;
	public int y;
	
	public Cell2D(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	/// <summary>
	/// Each neighbour is a new cell, so they chain (c.N.N) and changing one leaves this cell as it is.
	/// </summary>
	public Cell2D N { get { return new Cell2D(x, y+1); } }
	public Cell2D S { get { return new Cell2D(x, y-1); } }
	public Cell2D E { get { return new Cell2D(x+1, y); } }
	public Cell2D W { get { return new Cell2D(x-1, y); } }
	
	public override bool Equals(object obj)
	{
		Cell2D other = obj as Cell2D;
		return (object)other != null && other.x == x && other.y == y;
	}
	
	public override int GetHashCode()
	{
		return (x * 397) ^ y;
	}
	
	public static bool operator ==(Cell2D a, Cell2D b)
	{
		if((object)a == null) { return (object)b == null; }
		return a.Equals(b);
	}
	
	public static bool operator !=(Cell2D a, Cell2D b)
	{
		return !(a == b);
	}
}
