/// <summary>
/// Jagged arrays made in one call: y rows of x slots each, every slot default(T).
/// </summary>
public static class JagAry
{
	static public T[][] New<T>(int y, int x)
	{
		T[][] dst = new T[y][];
		for (int i = 0; i < y; i++) { dst[i] = new T[x]; }
		return dst;
	}
}
