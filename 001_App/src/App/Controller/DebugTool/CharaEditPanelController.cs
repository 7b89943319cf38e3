/*
 * Side panel that lists characters, lets one be picked and steps its display scale. Both the pick
 * and the scale are forwarded to the parent controller by SendMessage. The panel toggles between a
 * button showing the chosen character and a grid of all characters. OnReload refetches the list
 * and reselects a character by id.
 */
using App.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.DebugTool
{
	public class CharaEditPanelController : PanelController
	{
		[SerializeField] protected GameObject button;
		[SerializeField] protected GameObject grid;
		[SerializeField] protected UILabel scaleLabel;
		protected CharacterDebugServices service = new CharacterDebugServices();
		/// <summary>
		/// Scale is a decimal so 0.1 steps stay exact; from 1.0, ten OnUpScale calls reach exactly
		/// 2.0.
		/// </summary>
		protected const decimal MIN_SCALE = 0.3M;
		protected const decimal MAX_SCALE = 2.0M;
		protected decimal scale = 1.0M;

		public override IEnumerator OnLoad(ControllerRequest request)
        {
        	yield return StartCoroutine(Init());
			ExButtonAndGrid(true);
        }

        public void OnActiveGrid()
        {
        	ExButtonAndGrid(false);
        }

        public void OnCharaSelect(Model.DebugCharacterAvatar chara)
        {
        	// The button label becomes the id and name joined by a colon.
        	button.transform.FindChild("Text").GetComponent<UILabel>().text = chara.id + ":" + chara.name;
        	ExButtonAndGrid(true);
			// Sent by method name, so the parent must have an OnChangeChara method taking the
			// character.
			this.GetParentController().SendMessage("OnChangeChara", chara);
			scale = (decimal)chara.scale;
			ChangeScale();
        }

		public void OnUpScale()
		{
			// Refuses any step that would pass 2.0; for example, at 1.95 the next step would give
			// 2.05 and is rejected.
			if (scale + 0.1M > MAX_SCALE) {
				return;
			}
			scale += 0.1M;
			ChangeScale();
		}

		public void OnDownScale()
		{
			// Refuses any step that would drop below 0.3; for example, at 0.35 the step would give
			// 0.25 and is rejected.
			if (scale - 0.1M < MIN_SCALE) {
				return;
			}
			scale -= 0.1M;
			ChangeScale();
		}

		/// <summary>
		/// Hides the button, refetches the list and reselects the character with charaId; if none
		/// matches, the grid stays shown.
		/// </summary>
		public IEnumerator OnReload(int charaId)
		{
			ExButtonAndGrid(false);
			yield return StartCoroutine(Init());
			foreach (Model.DebugCharacterAvatar chara in service.Items) {
				if (chara.id == charaId) {
					OnCharaSelect(chara);
					break;
				}
			}
		}

		protected void ChangeScale()
		{
			scaleLabel.text = scale.ToString();
			// The decimal is converted to float and sent by method name to the parent's
			// OnChangeScale.
			this.GetParentController().SendMessage("OnChangeScale", (float)scale);
		}

		protected void ExButtonAndGrid(bool toggle)
		{
			button.SetActive(toggle);
			grid.SetActive(!toggle);
		}

		protected IEnumerator Init()
		{
			yield return StartCoroutine(service.RequestCharaList());
			List<Model.DebugCharacterAvatar> characters = new List<Model.DebugCharacterAvatar>(service.Items);
			dispatcher.Set("Characters", characters);
			dispatcher.Notify();
        }
	}
}
