/*
 * Returns the first element whose selector value equals the sequence's minimum or maximum, so ties
 * go to the earliest element; an empty sequence throws from First.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class IEnumerableExtensions
{
	public static TSource FindMin<TSource,TResult> (this IEnumerable<TSource> self,
	                                                Func<TSource,TResult> selector)
	{
		return self.First(c => selector(c).Equals(self.Min(selector)));
	}
	
	public static TSource FindMax<TSource,TResult> (this IEnumerable<TSource> self,
	                                                Func<TSource,TResult> selector)
	{
		return self.First(c => selector(c).Equals(self.Max(selector)));
	}
}
