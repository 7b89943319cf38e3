/*
 * Resizes an NGUI UISprite to fit around a UILabel. The label size is its localSize scaled by the
 * label object's x scale and truncated to int, and the caller's padding is added on top.
 */
using UnityEngine;

namespace App.Util
{
	public class SpriteUtil
	{
		public static int CalcLabelWidth(GameObject label,UILabel text)
		{
			return (int)(label.transform.localScale.x * text.localSize.x);
		}

		public static int CalcLabelHeight(GameObject label,UILabel text)
		{
			return (int)(label.transform.localScale.x * text.localSize.y);
		}

		/// <summary>
		/// Example: x scale 2, localSize (50, 10) and padding 20, 10 give a width of 120 and a
		/// height of 30.
		/// </summary>
		public static void ResizeSpriteFitLabel(GameObject target, GameObject label,UILabel label_text, int padding_width, int padding_height)
		{
			int label_width = CalcLabelWidth(label,label_text);
			int label_height = CalcLabelHeight(label,label_text);

			int new_width = label_width + padding_width;
			int new_height = label_height + padding_height;

			_setHeight(target,new_height);
			_setWidth(target,new_width);
		}

		/// <summary>
		/// The target must have a UISprite component; both setters read it from the target on every
		/// call.
		/// </summary>
		private static void _setWidth(GameObject target,int width)
		{
			UISprite sprite = target.GetComponent<UISprite>();
			sprite.width = width;
		}

		private static void _setHeight(GameObject target,int height)
		{
			UISprite sprite = target.GetComponent<UISprite>();
			sprite.height = height;
		}

		
		public static void ResizeHeightSpriteFitLabel(GameObject target, GameObject label,UILabel label_text, int padding)
		{
			int label_height = CalcLabelHeight(label,label_text);

			int new_height = label_height + padding;

			_setHeight(target,new_height);
		}

		public static void ResizeWidthSpriteFitLabel(GameObject target, GameObject label,UILabel label_text, int padding)
		{
			int label_width = CalcLabelWidth(label,label_text);

			int new_width = label_width + padding;

			_setWidth(target,new_width);
		}
	}
}
