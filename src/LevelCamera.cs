/*
 * Starts a level on the cut-scene camera when one is assigned, falling back to the first enabled
 * camera as the main camera. SwitchToMainCamera hands the display back to the main camera.
 */
using UnityEngine;

public class LevelCamera : MonoBehaviour {
	public Camera MainCamera;
	public Camera CameraCutScene;
	
	void Start() {
		if(CameraCutScene != null) {
			if(MainCamera == null) {
				MainCamera = Camera.allCameras[0];
			}
			MainCamera.enabled=false;
			CameraCutScene.enabled=true;
		}
	}
	
	public void SwitchToMainCamera() {
		MainCamera.enabled= true;
		if(CameraCutScene != null) {
			CameraCutScene.enabled=false;
		}
	}
}
