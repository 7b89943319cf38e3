/*
 * Sends OnFlick to target when a press is released within flickEnableSecond seconds after a total
 * drag of at least flickSleshold. A release in that time with no drag at all sends OnFlickPress
 * instead.
 */
using UnityEngine;

public class FlickButton : MonoBehaviour
{	
	[SerializeField] protected GameObject target;
	public float flickSleshold = 20;
	public float flickEnableSecond = 1;
	
	protected float lastTime;
	protected Vector2 delta;

	public void OnPress (bool isDown)
	{
		if (isDown)
		{
			delta = Vector2.zero;
			lastTime = Time.time;
		}
		else
		{
			if (Time.time > lastTime + flickEnableSecond)
			{
				return;
			}

			// With a threshold of 20, a summed drag of 25 is a flick, exactly zero is a press, and
			// 10 sends nothing.
			if(delta.magnitude >= flickSleshold)
			{
				target.SendMessage("OnFlick", delta);
			}
			else if(delta.magnitude == 0.0f)
			{
				target.SendMessage("OnFlickPress", true);
			}
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		this.delta += delta;
	}
}
