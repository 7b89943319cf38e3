/*
 * Draw-call test. Create spawns animationPrefab copies into a grid under "Panel", and Delete
 * removes them last first. x and y move a cursor 50 units per step. z drops by 1 per created
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;

public class DemoDrawcallController : MonoBehaviour 
{
	[SerializeField]
	protected GameObject animationPrefab;

	private List<GameObject> objects;

	private int x = -200;
	private int y = 300;
	private int z = 0;

	private GameObject parent;

	// Use this for initialization
	public IEnumerator Start () 
	{
		parent = GameObject.Find("Panel");
		objects = new List<GameObject>();

		yield return 0;
	}
	
	private void OnGUI()
	{
		if (GUI.Button(new Rect(100, 0, 100, 70), "Create"))
		{
			GameObject obj = Instantiate(animationPrefab) as GameObject;
			obj.transform.parent = parent.transform;
			obj.layer = parent.layer;
			obj.transform.localPosition = new Vector3(x, y, z);
			obj.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
			objects.Add(obj);
			// The cursor moves right. Once x passes 200, it wraps to -200 and moves one row down.
			x += 50;
			z--;
			if (x > 200)
			{
				x = -200;
				y -= 50;
			}

		}

		if (GUI.Button(new Rect(200, 0, 100, 70), "Delete"))
		{
			// Expects at least one created object; the newest is destroyed, then the cursor steps
			// back.
			Destroy(objects[objects.Count - 1]);
			objects.RemoveAt(objects.Count - 1);
			x -= 50;
			z++;
			if (x < -200)
			{
				x = 150;
				y += 50;
			}
		}
	}
}
