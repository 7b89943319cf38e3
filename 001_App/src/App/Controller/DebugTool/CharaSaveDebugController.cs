/*
 * Save dialog that names the edited avatar and either creates a new debug character or overwrites
 * the chosen one. OnLoad reads the avatar, scale and character from the request, prefills the name
 * and publishes each avatar part for the preview. OnNew and OnEdit check the name and send the
 * request, then show the done dialog. Afterwards they ask the edit panel to reload and select the
 * saved character, then close this dialog.
 */
using App.Model;
using App.Service;
using System.Collections;
using UnityEngine;

namespace App.Controller.DebugTool
{
	public class CharaSaveDebugController : DialogController
	{
		[SerializeField] protected CharaEditPanelController editPanelController;
		[SerializeField] protected DialogController doneDialog;
		[SerializeField] protected UIInput inputName;
		[SerializeField] protected UILabel errorLabel;
		protected UserAvatar avatar;
		protected Model.DebugCharacterAvatar chara;
		protected float scale;

		public override IEnumerator OnLoad(ControllerRequest request)
        {
			// The error label is hidden on each open; once ValidateName shows it, it stays visible
			// until the next open.
			SetActiveErrorLabel(false);
			// The keys and types match what CharaEditDebugController.OnSaveConfirm sends; Scale is
			// read as a float.
			avatar = request.Get<UserAvatar>("Avatar");
			scale = request.Get<float>("Scale");
			chara = request.Get<Model.DebugCharacterAvatar>("Chara");
			// Prefilled with the current character's name, so OnEdit keeps that name unless the
			// user types over it.
			inputName.value = chara.name;
			Dispatcher.Set("MyAvatar",avatar);
			Dispatcher.Set("Hair", avatar.hair);
			Dispatcher.Set("Eyebrow", avatar.eyebrow);
			Dispatcher.Set("Eye", avatar.eye);
			Dispatcher.Set("Nose", avatar.nose);
			Dispatcher.Set("Mouth", avatar.mouth);
			Dispatcher.Set("Body", avatar.body);
			Dispatcher.Set("Onepiece", avatar.onepiece);
			Dispatcher.Set("Kimono", avatar.kimono);
			Dispatcher.Set("Top", avatar.top);
			Dispatcher.Set("Bottom", avatar.bottom);
			Dispatcher.Set("Skirt", avatar.skirt);
			Dispatcher.Set("Shoes", avatar.shoes);
			Dispatcher.Set("Effect", avatar.effect);
			Dispatcher.Set("HandAccessory", avatar.hand_accessory);
			Dispatcher.Set("Belonging", avatar.belonging);
			Dispatcher.Set("HeadAccessory", avatar.head_accessory);
			Dispatcher.Set("Hat", avatar.hat);
			Dispatcher.Set("Muffler", avatar.muffler);
			Dispatcher.Set("Pierce", avatar.pierce);
			Dispatcher.Set("FaceArt", avatar.face_art);
			Dispatcher.Set("ShoulderBag", avatar.shoulder_bag);
			Dispatcher.Set("BodyAccessory", avatar.body_accessory);
			Dispatcher.Set("Tail", avatar.tail);
			Dispatcher.Set("FaceAccessory", avatar.face_accessory);
			Dispatcher.Set("Umbrella", avatar.umbrella);
			Dispatcher.Set("Scale", scale);
			Dispatcher.Notify();
			// Yields once after the synchronous setup so the method runs as a coroutine.
			yield return 0;
        }

		public IEnumerator OnNew()
		{
			string name = inputName.value;
			if (!ValidateName(name)) {
				yield break;
			}
			CharacterDebugServices service = new CharacterDebugServices();
			yield return StartCoroutine(service.RequestCharaNew(name, scale, avatar));
			// Waits for the done dialog before reloading the panel and closing.
			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(doneDialog));
			// The id of the new character is read from the service after the request, so the panel
			// can select it.
			editPanelController.SendMessage("OnReload", service.charaId);
			Global.SceneManager.CloseDialog(this);
		}

		public IEnumerator OnEdit()
		{
			string name = inputName.value;
			if (!ValidateName(name)) {
				yield break;
			}
			CharacterDebugServices service = new CharacterDebugServices();
			// Edits by the current character's id, and the same id is reloaded afterwards.
			yield return StartCoroutine(service.RequestCharaEdit(chara.id, name, scale, avatar));
			yield return StartCoroutine(Global.SceneManager.LoadDialogModel(doneDialog));
			editPanelController.SendMessage("OnReload", chara.id);
			Global.SceneManager.CloseDialog(this);
		}

		/// <summary>
		/// A null or empty name shows the error label and stops the save; a name of only whitespace
		/// passes.
		/// </summary>
		protected bool ValidateName(string name)
		{
			if (string.IsNullOrEmpty(name)) {
				SetActiveErrorLabel(true);
				return false;
			}
			return true;
		}

		protected void SetActiveErrorLabel(bool active)
		{
			errorLabel.gameObject.SetActive(active);
		}
	}
}
