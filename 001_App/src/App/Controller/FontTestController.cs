/*
 * Debug screen for tuning an NGUI font and label scale at runtime. OnLoad collects every UILabel
 * under this object. OnGUI then draws text fields each frame for font size, horizontal spacing,
 * and X/Y scale. A changed value is written to the font or to every collected label. A button
 * loads the "My" scene.
 */
using UnityEngine;
using System.Collections;
using App.Controller;
using static App.Global;

namespace App.Controller
{
	public class FontTestController : SceneController 
	{
		[SerializeField]
		protected UIFont font;
		private UILabel[] labels;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// Waits one frame before collecting the labels, so labels is null until then.
			yield return 0;

			labels = GetComponentsInChildren<UILabel>();
		}

		private string space = "";
		private string size = "";

		private string x = "32";
		private string y = "32";
		
	    private void OnGUI()
	    {
			if(GUI.Button( new Rect(0, 0, 180, 100), "Back MyRestaurant"))
			{
				SceneManager.LoadScene("My", null);
			}
	        
	        GUI.Box(new Rect(0, Screen.height - 300, 320, 320), "メインメニュー");
			
			// FontSize
            GUI.Label(new Rect(20, Screen.height - 250, 80, 40), "FontSize");
	        // The field is refilled from the font every frame, so it holds the applied value and
	        // not the user's earlier text.
	        size = GUI.TextField(new Rect(120, Screen.height - 250, 150, 40), font.size.ToString());
			if(!string.IsNullOrEmpty(size))
			{
				if(size != font.size.ToString())
				{
					// int.Parse throws on text that is not an integer, such as "1a".
					font.dynamicFontSize = int.Parse(size);
					
				}
			}

			// Space
            GUI.Label(new Rect(20, Screen.height - 200, 80, 40), "Space");
	        space = GUI.TextField(new Rect(120, Screen.height - 200, 150, 40), font.horizontalSpacing.ToString());

			if(!string.IsNullOrEmpty(space))
			{
				if(space != font.horizontalSpacing.ToString())
				{
					font.horizontalSpacing = int.Parse(space);
				}
			}

			// X
			GUI.Label(new Rect(20, Screen.height - 150, 80, 40), "X");
			// x holds the last applied text. The labels are only rescaled when the typed text
			// differs from it, not on every frame.
			string tempX = GUI.TextField(new Rect(120, Screen.height - 150, 150, 40), x);
			if(!string.IsNullOrEmpty(tempX))
			{
				if (tempX != x)
				{
					x = tempX;
					for (int i = 0; i < labels.Length; ++i)
					{
						// Only the X scale changes. Y is kept and Z is forced to 1. For example,
						// typing "2" on a label scaled (1, 3, 1) gives (2, 3, 1).
						labels[i].transform.localScale = new Vector3(float.Parse(tempX), labels[i].transform.localScale.y, 1);
					}
				}
			}

			// Y
			GUI.Label(new Rect(20, Screen.height - 100, 80, 40), "Y");
			string tempY = GUI.TextField(new Rect(120, Screen.height - 100, 150, 40), y);
			if(!string.IsNullOrEmpty(tempY))
			{
				if (tempY != y)
				{
					y = tempY;
					for (int i = 0; i < labels.Length; ++i)
					{
						labels[i].transform.localScale = new Vector3(labels[i].transform.localScale.x, float.Parse(tempY), 1);
					}
				}
			}
	    }
	}
}
