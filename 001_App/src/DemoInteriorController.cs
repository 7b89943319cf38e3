/*
 * Browser for Sprite Studio animations. It lists the asset database's animations with fewer than
 * 50 parts, sorted by name, as buttons in a scroll view. A click plays the chosen animation from
 * the start on the child SsSprite. A separate button pauses it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;

public class DemoInteriorController : ControllerBase
{
	private Vector2 scrollViewVector = Vector2.zero;
	protected SsSprite ssSprite;
	private List<SsAnimation> animations_;
	/// <summary>
	/// Built on first read and cached. Setting null forces a rebuild on the next read.
	/// </summary>
	private List<SsAnimation> animations
	{
		get
		{
			if (animations_ == null)
			{
				var xmlAlList = assetDatabase.animeList;
				animations_ = new List<SsAnimation>();
				for (int i = 0; i < xmlAlList.Count; ++i)
				{
					// Only animations with fewer than 50 parts are listed.
					if (xmlAlList[i].PartList.Length < 50)
					{
			       		animations_.Add(xmlAlList[i]);
					}
				}
			
				// string.Compare sorts names in a culture-sensitive, case-insensitive-first order.
				animations_.Sort(delegate(SsAnimation a, SsAnimation b) { return string.Compare(a.name, b.name); });
			}
			return animations_;
		}
		
		set
		{
			animations_ = value;
		}
	}
	
	public SsAssetDatabase assetDatabase;

	public override IEnumerator OnLoad(ControllerRequest request)
	{
        ssSprite = gameObject.GetComponentInChildren<SsSprite>();
		dispatcher.Notify();
		yield return 0;
	}
	
    private void OnGUI()
    {
		// The content height is 100 per entry, matching the button height and the temp step, so
		// every button is reachable by scrolling.
		scrollViewVector = GUI.BeginScrollView(new Rect(10, 0, 220, Screen.height), scrollViewVector, new Rect(0, 0, 100, animations.Count * 100));
		float temp = 0;
		for (int i = 0; i < animations.Count; ++i)
		{
	        if (GUI.Button(new Rect(10, temp, 180, 100), animations[i].name))
	        {
				ssSprite.Animation = animations[i];
				// The status is reset before Play, so the newly assigned animation starts from its
				// first frame.
				ssSprite.ResetAnimationStatus();
				ssSprite.Play();
	        }
			temp += 100;
		}
		GUI.EndScrollView();
		
		if (GUI.Button(new Rect(250, 0, 180, 100), "Pause"))
		{
			ssSprite.Pause();
		}
	}
}
