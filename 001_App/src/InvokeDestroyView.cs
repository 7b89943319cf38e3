/*
 * Runs a delayed action after a tween. OnTweenEnd restores full scale and starts a timer. Once
 * FixedUpdate has counted past intervalTime, it collapses the scale to zero, sends methodName to
 * the controller and, if isDestroyEnable is set, removes this component.
 */
using UnityEngine;
using App.View;

public class InvokeDestroyView : App.View.ViewBase
{
	public float intervalTime;   //遅延時間（秒)
	public string methodName;    //実行するメソッド名
	private float updateTime = 0f; //Updateによる加算時間
	private bool enable = false;
	public bool isDestroyEnable = true;

	public void OnTweenEnd()
	{
		enable = true;
		updateTime = 0;
		transform.localScale = new Vector3(1, 1, 1);
	}

	void FixedUpdate()
	{
		if (enable == true)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer advances
			// in fixed steps.
			updateTime += Time.deltaTime;
			if (updateTime > this.intervalTime)
			{
				transform.localScale = new Vector3(0, 0);
				Finish ();
				enable = false;
				if(isDestroyEnable == true)
				{
					// Destroy(this) removes only this component; the GameObject remains at zero
					// scale.
					Destroy (this);
				}

			}
		}
	}

	private void Finish()
	{
		// An empty method name skips the message, so only the scale collapse happens.
		if (!string.IsNullOrEmpty(this.methodName))
		{
			GetController().SendMessage(this.methodName);
		}
	}
}
