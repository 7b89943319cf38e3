using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own (services, static helpers), on
/// the shared SySingleton object, which lives across scene loads.
/// </summary>
public class SyGlobal : SySingleton<SyGlobal>
{
	// Every routine runs on the one global runner whatever the flag says; callers pass true for
	// routines started from inside another global routine.
	public static Coroutine BeginCoroutine(IEnumerator routine, bool nested = false)
	{
		return GetInstance().StartCoroutine(routine);
	}

	/// <summary>
	/// Waits until every one of the already running routines has ended.
	/// </summary>
	public static YieldInstruction MultiCoroutine(params YieldInstruction[] routines)
	{
		return BeginCoroutine(WaitAll(routines));
	}

	private static IEnumerator WaitAll(YieldInstruction[] routines)
	{
		foreach (var routine in routines) {
			if (routine != null) {
				yield return routine;
			}
		}
	}

	public static IEnumerator WaitSconds(float seconds, Action onComplete)
	{
		yield return new WaitForSeconds(seconds);
		if (onComplete != null) {
			onComplete();
		}
	}
}
