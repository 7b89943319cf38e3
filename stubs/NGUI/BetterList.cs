// Stand-in for NGUI's BetterList<T>: a growable buffer, used by the game only as OnFill's parameter type.
using System;

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public void Add(T item)
	{
		if (size == buffer.Length)
		{
			Array.Resize(ref buffer, Math.Max(8, size * 2));
		}
		buffer[size++] = item;
	}

	public void Clear()
	{
		size = 0;
	}
}
