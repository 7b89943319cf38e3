using UnityEngine;
using Sy.Util;

namespace App.View.Audio
{
	/// <summary>
	/// クリックされたときにSEを鳴らす。無効の間は鳴らさない
	/// </summary>
	public class PlaySEBase : MonoBehaviour
	{
		[SerializeField]
		protected string seName = string.Empty;

		protected virtual string SEName
		{
			get { return seName; }
		}

		protected void OnClick()
		{
			// NGUI sends OnClick to disabled components too, so the flag is checked here.
			if (!enabled || string.IsNullOrEmpty(SEName)) {
				return;
			}
			SyAudio.PlaySE(SEName);
		}
	}
}
