using System.Collections;
using App.Controller;
using UnityEngine;
using Sy.Util;

/// <summary>
/// NGUIパーツ
/// </summary>
public class NGUIPartsController : ControllerBase
{
	/// <summary>
	/// Raises the load event.
	/// </summary>
	public override IEnumerator OnLoad(ControllerRequest request)
	{
		SyAudio.GetInstance();
		// Sound effect volume 1.0 is full level.
		SyAudio.SEVolume = 1.0f;
		yield return 0;
	}
}
