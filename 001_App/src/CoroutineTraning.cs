/*
 * Moves Mover 25 units right three times, waiting 1 s and then 1.5 s between steps. Each click
 * starts a separate run, so runs can overlap and add up.
 */
using UnityEngine;
using System.Collections;
using App.Controller;

public class CoroutineTraning : SceneController 
{
	public GameObject Mover;

	public void OnClick()
	{
		StartCoroutine("Animate");
	}

	public IEnumerator Animate()
	{
		Mover.transform.localPosition += new Vector3(1,0,0) * 25;
		yield return new WaitForSeconds(1.0f);
		Mover.transform.localPosition += new Vector3(1,0,0) * 25;
		yield return new WaitForSeconds(1.5f);
		Mover.transform.localPosition += new Vector3(1,0,0) * 25;
	}
}
