/*
 * Picks one argument at random. No arguments give the type's default and one argument is returned
 * directly; otherwise Random.Range, whose upper bound is exclusive, picks any index from 0 to
 * Length - 1.
 */
using UnityEngine;

namespace App.Util
{
	public class ListHelper
	{
		public ListHelper ()
		{
		}

		public static Type GetOnItem<Type>(params Type[] list)
		{
			if(list.Length < 1) return default(Type);
			if (list.Length == 1) return list[0]; 
			
			int listNo = Random.Range(0, list.Length);
			
			return list[listNo];
		}
	}

}
