/*
 * On load, finds the "AnimationTarget" object and loads the FLOOR_SERVICE animation onto it at
 * zero position and unit scale.
 */
using System.Collections;
using UnityEngine;

using App.Controller;
using App.Util;

public class DemoAnimationController : ControllerBase
{
    public override IEnumerator OnLoad(ControllerRequest request)
    {
		GameObject target = GameObject.Find("AnimationTarget");
		SSAnimationLoader.LoadAnimation(SSAnimationLoader.AnimationType.FLOOR_SERVICE, target, Vector3.zero, Vector3.one, null, 1);
		yield return 0;
    }
}
