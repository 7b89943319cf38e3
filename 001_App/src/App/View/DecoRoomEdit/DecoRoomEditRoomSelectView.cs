/*
 * A room cell in the room editor's room list. It shows the room's name and thumbnail, a cursor
 * when this room is the one being edited, and a marker in place of the set button when it is the
 * room already set. UpdateWidget binds a Room, gets DecoRoomEditController, and wires the set
 * button once. Clicking the cell asks the controller to switch to this room, and the set button
 * asks it to set this room.
 */
#region

using System;
using System.Collections.Generic;
using App.Controller.DecoRoomEdit;
using App.Model;
using App.Model.Interior;
using App.View.Common;
using App.View.Common.Bind;
using UnityEngine;

#endregion

namespace App.View.DecoRoomEdit
{
	public class DecoRoomEditRoomSelectView : ListViewBase {
		private const string PREFAB_DIR = "Interior_Thumb_128";


		protected DecoRoomEditController decoRoomEditController;
		protected bool isSelected;
		protected bool isProgress;

		public delegate void QueueDoneDelegate();

		public QueueDoneDelegate _queueDone;

		[SerializeField]
		public TextView name;

		[SerializeField]
		public BindZippedTextureView thumbnail;

		[SerializeField]
		public GameObject onSetSelect;

		[SerializeField]
		public TargetControllerEventButton buttonMySetRoom;

		[SerializeField]
		public GameObject showCursor;

		protected Room room;

		protected UISprite selectFrame;

		// Public -----------------------------------------------------------------------------
		private bool _isDestroyed = false;

		private string _abKey;

		private GameObject _go;

		public override void Awake() {
			base.Awake();
		}

		public override void OnDestroy()
		{
			_isDestroyed = true;
			_queueDone = null;

			base.OnDestroy();
		}

		public override void UpdateWidget(ModelBase model) {
			base.UpdateWidget(model);
			// A null model leaves the cell unchanged and skips fetching the controller, so the
			// later handlers need an earlier successful bind.
			if (this.model == null) {
				return;
			}

			room = model as Room;

			// 初回表示時（またはキャッシュ無し時）は nullになっているので再取得
			if (decoRoomEditController == null)
				decoRoomEditController = GetController() as DecoRoomEditController;

			UpdateView();

			// The button is wired only while it reports it cannot act, so rebinding a reused cell
			// does not add more click handlers.
			if (buttonMySetRoom.CanAction() == false)
			{
				buttonMySetRoom.SetTargetController(decoRoomEditController);
				List<Action> actions = new List<Action>
			    {
			        () => StartCoroutine(decoRoomEditController.OnClickMySetRoom(room.id))
			    };
				buttonMySetRoom.SetClickEvent(actions);
			}
		}

		public override void UpdateView() {
			if (room == null) {
				return;
			}
			UpdateName();
			UpdateSelect();
			UpdateThumbnail(this.room.GetThumbnail());
		}

		public void UpdateName() {
			name.text = room.name;
		}

		public void UpdateSelect() {
			// The cursor marks the room being edited; the set marker and the button depend on the
			// rooms' selected_id, and one of the two is always hidden.
			showCursor.SetActive(decoRoomEditController.GetSelectedId() == room.id);
			bool isSetted = decoRoomEditController.GetRooms().selected_id == room.id;
			onSetSelect.SetActive(isSetted);
			buttonMySetRoom.gameObject.SetActive(!isSetted);
		}

		public void UpdateThumbnail(Texture2D texture2D) {
			// A room with no thumbnail yet keeps whatever texture the cell showed before.
			if (texture2D == null) {
				return;
			}
			thumbnail.UpdateView(texture2D);
		}

		public override void Repaint(BindPaginatorView view) {
			UpdateThumbnail(this.room.GetThumbnail());
			HideLoadingIcon();
		}

		private void OnClick() {
			StartCoroutine(decoRoomEditController.OnClickRoomChange(room.id));
		}

		public bool IsDestroyed() {
			return _isDestroyed;
		}
	}
}
