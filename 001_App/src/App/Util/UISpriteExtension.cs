using UnityEngine;

namespace App.Util
{
	public static class UISpriteExtension
	{
		/// <summary>
		/// Replaces the number at the end of the sprite name with the given one, keeping its width
		/// ("bg_01" with 3 gives "bg_03").
		/// </summary>
		public static void ChangeSpriteSerialNumber(this UISprite sprite, int number)
		{
			string name = sprite.spriteName;
			int i = name.Length;
			while (i > 0 && char.IsDigit(name[i - 1])) i--;
			sprite.spriteName = name.Substring(0, i) + number.ToString().PadLeft(name.Length - i, '0');
		}
	}
}
