/*
 * A PanelController subclass that adds no members of its own.
 */
using Sy;
using UnityEngine;
using App.Model;
using App.View;
using App.Util;
using App.View.Common;

namespace App.Controller
{
	public class CommonPanelController : PanelController
	{
	}

}
