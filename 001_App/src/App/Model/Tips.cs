/*
 * Picks a random tip for display. Initialize runs once, taking Global.TipsService's cached list
 * when non-empty, else loading one by config. GetTipsOne initializes on demand, returns empty when
 * there are none, and picks an index from 0 up to but not including the length; GetTipsById turns
 * literal backslash-n into newlines.
 */
namespace App.Model
{
	using System;
	using LitJson;

	public class Tips : ModelBase
	{
		public Tips() : base()
		{
		}

		// Tipsリスト
		public string[] tipsList { get; protected set; }
		private bool isInitialized = false;

		// 初期化
		public void Initialize()
		{
			if(isInitialized){
				return;
			}
			if (Global.TipsService.tipsList == null || Global.TipsService.tipsList.Length <= 0)
			{
				this.tipsList = Global.TipsService.LoadTipsByConfig();
			}
			else
			{
				this.tipsList = Global.TipsService.tipsList;
			}
			this.isInitialized = true;
		}

		// ランダムで取得
		public string GetTipsOne()
		{
			if (!this.isInitialized)
			{
				this.Initialize();
			}
			if (this.tipsList == null || this.tipsList.Length == 0)
			{
				return string.Empty;
			}
			int index = UnityEngine.Random.Range(0, this.tipsList.Length);
			return this.GetTipsById(index);
		}

		// 指定のTipsを取得
		public string GetTipsById(int id)
		{
			string str = (this.tipsList.GetValue(id)) as string;
			return str.Replace("\\n", "\n");
		}
	}
}
