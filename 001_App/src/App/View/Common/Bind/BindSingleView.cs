/*
 * Base for views that bind one value, named by BindPath.
 */
using UnityEngine;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;

namespace App.View.Common.Bind
{
	public class BindSingleView : ViewBase
	{
		public string BindPath;
	}
}
