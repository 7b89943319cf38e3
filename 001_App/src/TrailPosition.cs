/*
 * Snaps this object to Target's world position on every fixed step, also in edit mode, and then
 * adds Offset, unless isTrailEnable is false.
 */
using UnityEngine;

/// <summary>
/// 追従する。描画・アニメーションに使うとおもしろいかもしれない。
/// </summary>
[ExecuteInEditMode]
public class TrailPosition : MonoBehaviour {

	public GameObject	Target;
	public Vector3		Offset;
	public bool			isTrailEnable = true;

	void FixedUpdate () {
		if (Target != null) 
		{
			Trail ();
		}
	}
	
	public void Trail()
	{
		if (isTrailEnable && Target != null) 
		{
			//可能なら位置を揃える
			transform.position		= Target.transform.position;
			// Offset is added to the local position, so it is measured in the parent's space, not
			// world space.
			transform.localPosition += Offset;
		}
	}

	private void SetEnable(bool enable)
	{
		isTrailEnable = enable;
	}
	
	void OnDestroy()
	{
		if (Target != null)
		{
			Target 			= null;
		}
	}
}
