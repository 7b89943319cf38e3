/// <summary>
/// A cell position of a sheet in 32-bit integers: x the column, y the row.
/// </summary>
public struct XYs32
{
	public int x;
	public int y;

	public XYs32(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
