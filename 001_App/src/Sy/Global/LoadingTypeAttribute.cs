using System;
using System.Collections.Generic;

namespace Sy.Global
{
	/// <summary>
	/// The scene transitions, by the loading caption they show, to the transition type name that
	/// SceneAnimation.SetTransitionType takes.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class LoadingTypeAttribute : Attribute
	{
		public Dictionary<string, string> _dic = new Dictionary<string, string>() {
			{ "読み込み中...", "Loading" },
			{ "Jonny", "Jonny" },
		};
	}
}
