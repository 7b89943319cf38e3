/*
 * Ties pan sensitivity and the size of the camera move area to the orthographic camera size,
 * recomputing them only on frames where that size has changed.
 */
using UnityEngine;

public class ZoomPanControll : MonoBehaviour {
	public GameObject CameraMoveArea;

	private TBPan tbPan;
	private float cameraOrthographicSize;
	private float cameraOrthographicSizeOrigin;
	
	void Awake () {
		tbPan = GetComponent<TBPan>();
		if(tbPan == null)
			return;
	}

	void FixedUpdate () {
		if(camera.orthographicSize == cameraOrthographicSize) return;
		cameraOrthographicSize = camera.orthographicSize;
		
		// Sensitivity scales linearly with size, so a size of 260 gives 0.6.
		tbPan.sensitivity = cameraOrthographicSize / 260 * 0.6f;

		if(cameraOrthographicSize == App.Util.CameraRect.MaxZoomOutSize) {
			CameraMoveArea.transform.localScale = Vector3.zero;
			// The origin is set only here, at maximum zoom-out; until then it stays 0.
			cameraOrthographicSizeOrigin = camera.orthographicSize;
		}
		else {
			if(App.Global.SceneManager.CurrentSceneName == "My") {
				// In scene My the area grows as the camera zooms in from the origin. It is twice
				// the zoom difference tall and that height divided by BaseAspect wide.
				float tmp = (cameraOrthographicSizeOrigin - camera.orthographicSize) * 2;
				CameraMoveArea.transform.localScale = new Vector3(tmp / App.Util.CameraRect.BaseAspect, tmp, 1);
			}
			else {
				float tmp = camera.orthographicSize - 360;
				CameraMoveArea.transform.localScale = new Vector3(tmp, tmp, 1);
			}
		}
	}
}
