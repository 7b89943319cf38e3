/*
 * On-screen Show and Hide buttons drive a SceneLoadingAnimation created in Awake, so the loading
 * animation can be tried by hand.
 */
using UnityEngine;

using App.View.Animation;

public class SceneLoadingTest : MonoBehaviour {

	protected SceneLoadingAnimation loading;
	// Use this for initialization
	void Awake () {
		loading = new SceneLoadingAnimation();
	}
	
	void OnGUI () {
		if(GUI.Button(new Rect(10,10,100,40),"Show ")){
			loading.Show();
		}
		if(GUI.Button(new Rect(120,10,100,40),"Hide")){
			loading.Hide();
		}
	}
}
