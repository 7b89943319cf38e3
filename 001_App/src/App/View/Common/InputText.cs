/*
 * Checks text typed into an input field and reports the outcome in an alert dialog. OnUpdateText
 * shows the trimmed value at once and publishes it through the dispatcher with CanUpdate false. It
 * checks length, then NG words through InputService. It restores the earlier value unless the
 * check passed, sets CanUpdate back to true and opens the dialog. Alert and button texts come from
 * Localization at construction.
 */
using UnityEngine;
using System.Collections;
using App.Service;
using App.Controller;

namespace App.View.Common
{

public class InputText : ViewBase
{
	public int maxLength = 12;
	public int minLength = 4;

	[SerializeField]
	private InputService service = new InputService();
	[SerializeField]
	private TextView text;
	[SerializeField]
	private UIInputCustom input;
	[SerializeField]
	private AlertDialogController alertDialog;

	private string alertSuccess;
	private string alertEmpty;
	private string alertLength;
	private string alertNGWord;
	private string alertInvite;
	private string buttonInput;
	private string buttonClose;
	bool updateRoomTitleSuccess;

	/// <summary>
	/// alertLength is formatted with the minLength and maxLength values held at construction, 4 and
	/// 12 by default.
	/// </summary>
	public InputText()
	{
		alertSuccess = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertSuccess");
		alertEmpty = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertEmpty");
		alertLength = string.Format(Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertLength"), minLength, maxLength);
		alertNGWord = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertNGWord");
		alertInvite = Localization.instance.Get("SettingMenuScene_SettingProfileController_AlertInviteCode");
		buttonInput = Localization.instance.Get("Common_Button_Input");
		buttonClose = Localization.instance.Get("Common_Button_Close");
	}
	
	public void SetText(string text)
	{
		this.text.text = text;
	}

	public string GetText()
	{
		return this.text.text;
	}

	public IEnumerator OnUpdateText()
	{
		var oldValue = (string)this.dispatcher.Get("Text");
		var newValue = input.label.text.Trim();
		this.text.text = newValue;

		this.dispatcher.Set("Text", newValue);
		this.dispatcher.Set("CanUpdate", false);
		this.dispatcher.Notify();

		// Empty input gets both the empty and length messages. With the defaults, a 3-character
		// value gets only the length message, and a 5-character value goes on to the NG-word
		// check.
		var alertText = "";
		var buttonText = buttonInput;
		updateRoomTitleSuccess = false;
		if (newValue.Length == 0) {
			alertText = this.alertEmpty
				+ this.alertLength;
		} else if (newValue.Length < this.minLength || newValue.Length > this.maxLength) {
			alertText = this.alertLength;
		} else {
			yield return StartCoroutine(this.service.CheckString(newValue));

			// If the check led to an error scene change, the coroutine ends here: CanUpdate is
			// left false and no dialog opens.
			if (Global.SceneManager.IsErrorChangeScene) {
				yield break;
			}

			if (this.service.HasNgWord()) {
				alertText = this.alertNGWord;
			} else {
				alertText = this.alertSuccess;
				buttonText = buttonClose;
				updateRoomTitleSuccess = true;
			}
		}
		// Any failing case puts back the value read from the dispatcher at the start of the call.
		if (!updateRoomTitleSuccess)
		{
			this.text.text = oldValue;
			this.dispatcher.Set("Text", oldValue);
		}
		this.dispatcher.Set("CanUpdate", true);
		this.dispatcher.Notify();

		// Only a passing value shows the success text with the close button label; the others show
		// their alert with the input button label.
		yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(this.alertDialog.gameObject, ControllerRequest.Create(new object[] {
			"Text", alertText,
			"ButtonText",buttonText
		})));

	}

	public void CloseDialog(DialogController dialog)
	{
		Global.SceneManager.CloseDialog(dialog);
	}
}
}//end namespace
