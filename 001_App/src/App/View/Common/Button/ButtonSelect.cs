/*
 * Shows the default text on its label at Awake and, when clicked, loads the assigned dialog
 * through the scene manager.
 */
using UnityEngine;
using App.Controller;

namespace App.View.Common.Button
{
	public class ButtonSelect : MonoBehaviour
	{
		[SerializeField] protected UILabel label;
		[SerializeField] protected DialogController dialog;
		[SerializeField] protected string defaultText = "すべて";

		void Awake ()
		{
			label.text = defaultText;
		}

		void OnClick()
		{
			Global.SceneManager.LoadDialog(dialog);
		}
		
		void OnComplete(string val)
		{
		}
	}
}
