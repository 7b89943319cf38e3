/*
 * Debug variant of the web view dialog that takes its page path from the request's "Path" entry
 * after base loading. It overlays OnGUI buttons that move the bottom or right margin by one and
 * reapply it, with readouts of the margins, screen width and camera pixel width.
 */
using System.Collections;
using App.Service;
using UnityEngine;

namespace App.Controller {
	public class DebugWebViewDialogController : WebViewDialogController {

		public override IEnumerator OnLoad (ControllerRequest request) {
			yield return StartCoroutine (base.OnLoad (request));
			// Read after base.OnLoad finishes.
			path = request.Get<string> ("Path");
		}

/*マージン調整用デバッグ処理*/
		private void OnGUI() {
			float[] cameraWidthHeight = cameraRect.GetPixcelDimensions();
			int[]	editedMargins	  = GetModifiedMargins();
	//コンソール表示用
			GUI.TextField( new Rect( 10, 0, 100, 60), "Btm:"+editedMargins[2]+"\n"
												    +"W :"+Screen.width+"\n"
													+"CW:"+cameraWidthHeight[0]);


	//ボタン表示用
			if( GUI.Button( new Rect( 120, 0, 100, 50) , "Bottom+" ) ) {
				// Each click changes the margin by exactly 1 and reapplies all margins at once
				// through SetMargins.
				marginBottom += 1;
			    SetMargins();
			}
			if( GUI.Button( new Rect( 230, 0, 100, 50), "Bottom-" ) ) {
				marginBottom -= 1;
			    SetMargins();
			}
			if( GUI.Button( new Rect( 340, 0, 100, 50), "Right+" ) ) {
				marginRight += 1;
			    SetMargins();
			}
			if( GUI.Button( new Rect( 450, 0, 100, 50), "Right-" ) ) {
				marginRight -= 1;
			    SetMargins();
			}

			GUI.TextField( new Rect( 560, 0, 100, 20), "Right:"+editedMargins[3]);
		}
	}
}
