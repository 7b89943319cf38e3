/*
 * Test scene whose OnLoad does nothing and whose on-screen column of buttons fires MultiTransition
 * requests. There are two scene paths, two alert dialog paths that use the dialogs list, and one
 * web view and one external browser target. Each button sits 50 pixels below the previous one.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using App;
using App.Controller;

public class TestBannerController : SceneController
{
	
	public List<DialogController> dialogs;
	
	public override IEnumerator OnLoad (ControllerRequest request){
		yield break;
	}

	private void OnGUI(){
		int y = 10;
		int k = 50;
		
		if(GUI.Button(new Rect(10,y,100,50),"Scene1")){
			// Scene, web view and browser targets pass null for the dialog list; only the Dialog
			// kind is given dialogs.
			new MultiTransition("Scene","Scene/My",null).Load();
		}

		y += k;
		if(GUI.Button(new Rect(10,y,100,50),"Scene2")){
			new MultiTransition("Scene","Scene/MyOther/Uid/2772",null).Load();
		}
		
		y += k;
        if (GUI.Button(new Rect(10, y, 100, 50), "Dialog1"))
        {
            new MultiTransition("Dialog", "Dialog/AlertDialogTemplate", dialogs).Load();
        }

        y += k;
        if (GUI.Button(new Rect(10, y, 100, 50), "Dialog2"))
        {
            new MultiTransition("Dialog", "Dialog/AlertDialogTemplate/Text/Hoge/ButtonText/Fuga", dialogs).Load();
        }

        y += k;
        if (GUI.Button(new Rect(10, y, 100, 50), "WebView"))
        {
            new MultiTransition("WebView", "http://www.company.example", null).Load();
        }
        
        y += k;
        if (GUI.Button(new Rect(10, y, 100, 50), "Browser"))
        {
            new MultiTransition("Browser", "http://www.company.example", null).Load();
        }
    }
}
