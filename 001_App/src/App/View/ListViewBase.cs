/*
 * Base for list rows that receive a model through UpdateWidget. It keeps that model, spins an
 * optional loading icon every frame, and clears a dynamic image's texture on unload.
 * ShowLoadingIcon spawns the icon from its prefab only when none exists, and HideLoadingIcon
 * destroys it and clears the field, so either can be called repeatedly.
 */
using UnityEngine;
using Holoville.HOTween;

using App.Model;
using App.Controller;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View {
	public abstract class ListViewBase : ViewBase, IListView {
		public ModelBase model;
		public GameObject _pfLoadingIcon;
		[SerializeField] public UISprite _loadingIcon = null;
		[SerializeField] protected UITexture _dynamicImage;

		public override void Awake() {
			base.Awake();
		}

		public override void OnDestroy() {
			base.OnDestroy();
		}

		private void Update() {
			if (_loadingIcon != null) {
				// About 200 degrees per second, independent of frame rate.
				_loadingIcon.cachedTransform.Rotate(Vector3.back * 200 * Time.deltaTime); //UI 回転
			}
		}

		public override void UpdateWidget(ModelBase model) {
			this.model = model;
		}

		/// <summary>
		/// 表示中のデータ箇所のみ読み込みキャンセル
		/// </summary>
		public virtual void UnloadRequest() {
			if (_dynamicImage != null) {
				_dynamicImage.mainTexture = null;
			}
		}

		public virtual void ReloadRequest(BindPaginatorView view) {
		}

		public virtual void Repaint(BindPaginatorView view) {
		}

		public virtual void ShowLoadingIcon() {
			if (_pfLoadingIcon != null && _loadingIcon == null) {
				_loadingIcon = NGUITools.AddChild(this.gameObject, _pfLoadingIcon).GetComponent<UISprite>();
				_loadingIcon.MakePixelPerfect();
			}
		}

		public virtual void HideLoadingIcon() {
			if (_loadingIcon != null) {
				Destroy(_loadingIcon.gameObject);
				_loadingIcon = null;
			}
		}
	}
}
