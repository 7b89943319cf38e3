/*
 * Puts a sprite name chosen by a derived class onto a UISprite whenever the bound model is
 * updated.
 */
using UnityEngine;
using App.Model;
using App.View.Common.Bind;

namespace App.View.Common
{
	/// <summary>
	/// モデルから決めたスプライト名をアトラスのスプライトに出す。名前の決め方は派生クラス
	/// </summary>
	public abstract class AtlasSpriteView : BindSingleView
	{
		[SerializeField] protected UISprite sprite;
		protected ModelBase _model;

		protected abstract string _getSpriteName();

		public override void UpdateView()
		{
			ModelBase model = GetByPath(BindPath) as ModelBase;
			if (model != null) {
				UpdateWidget(model);
			}
		}

		public override void UpdateWidget(ModelBase model)
		{
			// The model is stored before the name is asked for, so _getSpriteName can read it;
			// with no sprite assigned or found on this object, nothing changes.
			_model = model;
			if (sprite == null) {
				sprite = GetComponent<UISprite>();
			}
			if (sprite != null && _model != null) {
				sprite.spriteName = _getSpriteName();
			}
		}
	}
}
