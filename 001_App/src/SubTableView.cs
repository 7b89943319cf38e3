/*
 * A view that runs its assigned UIPlayTween forward when Play is called.
 */
using UnityEngine;
using Sy.Util;
using App.View;
using App.View.Floor;

public class SubTableView : ViewBase
{
	[SerializeField] protected UIPlayTween playTween;

	public void Play()
	{
		playTween.Play(true);
	}
}
