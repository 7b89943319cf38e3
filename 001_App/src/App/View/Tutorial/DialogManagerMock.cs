/*
 * Drives a DialogMock according to the operation type. For Show or Both, Play enables the
 * component, activates its object and shows it; for Hide, it runs the dialog's reverse.
 * PlayReverse acts only for Both, so Show and Hide work in one direction only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Tutorial
{
	public class DialogManagerMock : MockAnimation
	{
		[SerializeField]
		protected OperationType	operationType;
		[SerializeField]
		protected DialogMock	dialogMock;

		public override System.Collections.IEnumerator	Play()
		{
			if (dialogMock == null)
			{
				yield break;
			}
			if (!dialogMock.enabled)
			{
				dialogMock.enabled = true;
			}
			if (operationType == OperationType.Show || operationType == OperationType.Both)
			{
				dialogMock.gameObject.SetActive(true);
				yield return StartCoroutine(dialogMock.Play());
			}
			else
			{
				yield return StartCoroutine(dialogMock.PlayReverse());
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			if (operationType == OperationType.Both)
			{
				yield return StartCoroutine(dialogMock.PlayReverse());
			}
		}

		public enum OperationType
		{
			Show,
			Hide,
			Both,
		}
	}
}
