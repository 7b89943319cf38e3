/*
 * Swaps the sprite of a UISprite by button type: Cancel uses cancelSpriteName, and every other
 * type uses defaultSpriteName.
 */
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// ボタンの種類に合わせて背景のスプライトを替える
	/// </summary>
	public class ButtonBackground : MonoBehaviour
	{
		public enum Type
		{
			Default,
			Cancel,
		}

		[SerializeField]
		protected UISprite background;

		[SerializeField]
		protected string defaultSpriteName = string.Empty;

		[SerializeField]
		protected string cancelSpriteName = string.Empty;

		public void ChangeBackground(Type type)
		{
			if (background == null) {
				background = GetComponent<UISprite>();
			}
			if (background == null) {
				return;
			}
			string name = (type == Type.Cancel) ? cancelSpriteName : defaultSpriteName;
			// An empty name for the chosen type leaves the current sprite as it is, and no
			// UISprite at all makes the call a no-op.
			if (!string.IsNullOrEmpty(name)) {
				background.spriteName = name;
			}
		}
	}
}
