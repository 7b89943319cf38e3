/*
 * Wraps the child named "Map" plus the index under a given root object and looks up that map's
 * children named "Transform" plus a number, exposing their local scale and position. The two
 * subclasses add nothing to the base class. Each access repeats the name lookup instead of keeping
 * the result.
 */
using System;
using UnityEngine;

namespace App.View
{
	public class TransformMap
	{
		protected GameObject map;

		protected int index;

		public TransformMap(GameObject transformMap, int index)
		{
			this.index = index;

			// For index 2 this resolves the child "Map2". Transform.FindChild returns null when no
			// child has that name, so the .gameObject access then throws a NullReferenceException.
			this.map = transformMap.transform.FindChild("Map" + index).gameObject;
		}

		/// <summary>
		/// マップ番号の取得
		/// </summary>
		public int Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// Transformの取得
		/// </summary>
		/// <param name="index">Transform番号</param>
		public Transform this[int index]
		{
			get
			{ 
				// The indexer's parameter shadows the map-number field, so this[3] searches for
				// "Transform3" inside this map. A missing child fails the same way as in the
				// constructor.
				return this.map.transform.FindChild("Transform" + index).transform;
			}
		}

		/// <summary>
		/// サイズの取得
		/// </summary>
		/// <returns>サイズ</returns>
		/// <param name="index">Transform番号</param>
		public Vector3 LocalScale(int index)
		{
			return this[index].localScale;
		}

		/// <summary>
		/// 座標の取得
		/// </summary>
		/// <returns>座標</returns>
		/// <param name="index">Transform番号</param>
		public Vector3 LocalPosition(int index)
		{
			return this[index].localPosition;
		}
	}

	public class TransformMapStove : TransformMap
	{
		/// <summary>
		/// TransformStoveのコンストラクタ
		/// </summary>
		public TransformMapStove(GameObject transformMap, int index) : base(transformMap, index)
		{
		}
	}

	public class TransformMapTable : TransformMap
	{
		/// <summary>
		/// TransformTableのコンストラクタ
		/// </summary>
		public TransformMapTable(GameObject transformMap, int index) : base(transformMap, index)
		{
		}
	}
}
