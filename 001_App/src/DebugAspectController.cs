/*
 * Debug scene showing screen, camera and UI root measurements in a text field, refreshed about
 * every two seconds. TextUpdate rebuilds the text from GetText and restarts the countdown that
 * Update runs down.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using App.Controller;
using App.Service;
using static App.Global;

public class DebugAspectController : SceneController
{
	public Text text;
	public Camera cam;
	public UIRoot root;

    protected float waitTime;

	public override IEnumerator OnLoad(ControllerRequest request)
	{
		yield return StartCoroutine (base.OnLoad (request));
		TextUpdate();
	}

	void Update ()
	{
		// Refreshes once the countdown falls below zero; TextUpdate then sets it back to 2
		// seconds.
		if (waitTime < 0.0f)
		{
			TextUpdate();
		}
		else
		{
			waitTime -= Time.deltaTime;
		}
	}

    //テキスト更新
	public void TextUpdate()
	{
        string str = string.Empty;
		foreach (var string_buf in GetText ())
		{
            // Each yielded line gets a trailing newline.
            str += string_buf + "\n";
		}

		text.text = str;
		// Cursor visibility is set again on each refresh.
		Screen.showCursor = true;
		waitTime = 2.0f;
	}
    /// <summary>
    /// 表示するテキストのリスト
    /// </summary>
    /// <returns></returns>
	public IEnumerable<string> GetText()
	{
        yield return "画面 Width:" + Screen.width;
        yield return "画面 Height:" + Screen.height;
        yield return "アスペクト比:" + App.Util.Util.GetAspect().ToString("0.00");
        yield return "dpi:" + Screen.dpi;
        yield return "カメラのサイズ比:" + cam.rect.width + "*" + cam.rect.height;
        // The camera rect is a viewport fraction, so pixels equal the fraction times the screen
        // size; for example, a width of 0.5 on a 1920-pixel screen gives 960.
        yield return "カメラのサイズ:" + cam.rect.width * Screen.width + "*" + cam.rect.height * Screen.height;
        yield return "カメラ位置 :x " + cam.rect.xMin.ToString("0.00") + "  y " + cam.rect.yMin.ToString("0.00");
        yield return "カメラサイズ:" + cam.orthographicSize;
        yield return "ResolutionType:" + App.Device.GetResolutionType();
        yield return "UIRoot ManualHeight:" + root.minimumHeight;
        yield return "UIRoot scale:" + root.transform.localScale.x.ToString("0.0000");
	}

	public void BackToDebugtool()
	{
		SceneManager.LoadScene ("DebugTool");
	}
}
