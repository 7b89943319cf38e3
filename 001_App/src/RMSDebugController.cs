/*
 * Scene controller whose load finishes at once. Its OnGUI draws nothing and returns early outside
 * debug builds.
 */
using System.Collections;
using UnityEngine;
using App.Controller;
using App.Controller.Common.Rms;
using App.Util;


public class RMSDebugController : SceneController
{
	public GameObject RmsClientPrefub;
	private RmsController rmsController;


	/// <summary>
	/// このコントローラーに初期化命令が来た際の挙動.
	/// </summary>
	public override IEnumerator OnLoad(ControllerRequest request)
	{
		yield break;
	}


	private void OnGUI()
	{
		if(!Debug.isDebugBuild)return;
		
	}
}
