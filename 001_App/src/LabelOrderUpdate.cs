using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class LabelOrderUpdate : MonoBehaviour
{
	public int state;
	
	private string text;
	private UILabel label;
	private int cursol;
	
	public float messageWaitSecond = 0.05f;

	void Start ()
	{
		state = (int)STATE.START;
		label = GetComponent<UILabel>();
	}

	void Update ()
	{
		// Playback starts on the frame after Start or Play sets START; Initialize changes the
		// state so it starts only once.
		if (state == (int)STATE.START) {
			Initialize();
			
			StartCoroutine(OrderUpdate());
			
		}	
	}
	
	IEnumerator OrderUpdate()
	{
		while(cursol < text.Length)
		{		
			state = (int)STATE.ANIMATE;
			// Appends one character per wait; rich-text tags are revealed character by character
			// too.
			label.text += text[cursol++];
			yield return new WaitForSeconds(messageWaitSecond);
		}
		
		state = (int)STATE.END;
		yield return 0;
	}
	
	/// <summary>
	/// 再生時にアニメーションを再生させる
	/// </summary>
	public void Play()
	{
		// Calling this while animating stops the running reveal and restores the full label text
		// before restarting, unless a new text was set meanwhile.
		if (state == (int)STATE.ANIMATE) {
			StopAllCoroutines();
			if (label.text == text.Substring(0, cursol)) label.text = text;
		}
		state = (int)STATE.START;
	}
	
	void Initialize()
	{
		state = (int)STATE.INIT;
		text = label.text;
		label.text = string.Empty;
		cursol = 0;
	}
	
	enum STATE
	{
		START,
		INIT,
		ANIMATE,
		END,
	}
}
