/*
 * Timer that keeps the linked ButtonManagerView disabled while it runs and enables it when it
 * finishes; the parameterless Initialize starts it with settingTime, 30 unless changed in the
 * inspector.
 */
using UnityEngine;
using App.View;
using App.Util;

namespace App.View.Common
{
	/// <summary>
	/// ボタンの活性状態を管理するバー
	/// </summary>
	public class ActiveButtonTimer : TimerBase 
	{
		[SerializeField]
		private ButtonManagerView buttonManager = null;

		[SerializeField]
		public int settingTime = 30;

		public void Initialize()
		{
			Initialize( settingTime );
		}

		protected override void UpdateTimer( Timer timer )
		{
			if( buttonManager == null )
			{
				return;
			}
			if( buttonManager.IsEnable() )
			{
				buttonManager.Disable();
			}
		}

		protected override void FinishTimer()
		{
			if( buttonManager == null )
			{
				return;
			}
			buttonManager.Enable();
		}
	}
}
