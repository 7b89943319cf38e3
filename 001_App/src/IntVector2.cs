/*
 * A value type for integer grid positions and counts, with component-wise Max, Min, Abs, addition,
 * subtraction and division, and equality by value.
 */
using UnityEngine;

/// <summary>
/// 整数の2次元ベクトル（グリッドのセル位置・セル数）
/// </summary>
public struct IntVector2
{
	public int x;
	public int y;

	public static readonly IntVector2 zero = new IntVector2(0, 0);
	public static readonly IntVector2 one = new IntVector2(1, 1);

	public IntVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static IntVector2 Max(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
	}

	public static IntVector2 Min(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
	}

	public static IntVector2 Abs(IntVector2 a)
	{
		return new IntVector2(Mathf.Abs(a.x), Mathf.Abs(a.y));
	}

	public static IntVector2 operator +(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(a.x + b.x, a.y + b.y);
	}

	public static IntVector2 operator -(IntVector2 a, IntVector2 b)
	{
		return new IntVector2(a.x - b.x, a.y - b.y);
	}

	public static IntVector2 operator /(IntVector2 a, int d)
	{
		// Integer division truncates toward zero in each component: (-3,5)/2 gives (-1,2), and a d
		// of 0 throws DivideByZeroException.
		return new IntVector2(a.x / d, a.y / d);
	}

	public static bool operator ==(IntVector2 a, IntVector2 b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(IntVector2 a, IntVector2 b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		// A boxed IntVector2 compares by value; any other type, or null, gives false.
		return obj is IntVector2 && this == (IntVector2)obj;
	}

	public override int GetHashCode()
	{
		// Equal vectors always hash alike, but different ones can collide: (1,0) and (0,31) both
		// give 31.
		return x * 31 + y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
