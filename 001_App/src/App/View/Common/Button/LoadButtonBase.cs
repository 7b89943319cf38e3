/*
 * Abstract base shared by the buttons that load or instantiate dialogs.
 */
using UnityEngine;
using App.Controller;

namespace App.View.Common.Button
{
	public abstract class LoadButtonBase : TriggerButton 
	{
	}
}
