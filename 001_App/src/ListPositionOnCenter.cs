/*
 * Moves this transform's local x to minus the x center of its widget bounds, each fixed update in
 * play and each update in the editor. With runOnce, the component removes itself after its first
 * pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ListPositionOnCenter : MonoBehaviour {

	public bool runOnce;
	
	void Start(){
	}
	
	void FixedUpdate(){
		this.Reposition();
	}
	
	void Update(){
		if(!Application.isPlaying){
			this.Reposition();
		}
	}
	
	public void Reposition(){
		var bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
		Vector3 localPosition;
		if(Mathf.Abs(this.transform.localPosition.x) != bounds.center.x){
			localPosition = this.transform.localPosition;
			localPosition.x = bounds.center.x * -1;
			this.transform.localPosition = localPosition;
		}
		if(this.runOnce){
			Destroy(this);
		}
	}
}
