/*
 * Tiles a background sprite sideways. Start enlarges the object, measures its sprite bounds and
 * adds numberClone child copies of its sprite, each placed one width further right. When a
 * cut-scene camera is assigned or found by name, the first numForCutScene copies are also
 * duplicated under a holder parented to that camera, positioned relative to the camera and drawn
 * behind. The vertical shift for those copies is read from the Parallax component on the same
 * object.
 */
using UnityEngine;

public class CloneBackground : MonoBehaviour {
	public int numberClone = 10;
	public int numForCutScene = 2;
	public Camera camCutScene;
	private float scaleMultiply = 1.48f;
	private float shiftPosY;
	private Vector3 mySize;
	private bool haveCutScene = true;
	private GameObject objectNewBackgroundForCutScene;
	void Start () {
		// Falls back to an object named "CameraCutScene". With neither, haveCutScene stays false
		// and no cut-scene copies are made.
		if(camCutScene == null) {
			if(GameObject.Find("CameraCutScene") != null) {
				camCutScene = GameObject.Find("CameraCutScene").GetComponent<Camera>();
			} else {
				haveCutScene = false;
			}
		}
		if(haveCutScene) {
			objectNewBackgroundForCutScene = new GameObject("ObjectNewBackgroundForCutScene");
			objectNewBackgroundForCutScene.transform.parent = camCutScene.transform;
		}
		transform.localScale *= scaleMultiply;
		// The size is measured after the scale-up. Copy i sits (i + 1) widths to the right, so
		// copy 0 starts right where the original ends.
		mySize = GetComponent<SpriteRenderer>().bounds.max - GetComponent<SpriteRenderer>().bounds.min;
		shiftPosY = GetComponent<Parallax>().shiftPosY;
		for(int i=0; i < numberClone; i++) {
			GameObject objectNewBackground = new GameObject("ObjectNewBackground");
			objectNewBackground.transform.localScale *= scaleMultiply;
			objectNewBackground.transform.parent = gameObject.transform;
			objectNewBackground.transform.position = new Vector3(transform.position.x + (mySize.x) * (i + 1),transform.position.y,transform.position.z);
			SpriteRenderer objectNewBackgroundSR = objectNewBackground.AddComponent<SpriteRenderer>();
			objectNewBackgroundSR.sprite = GetComponent<SpriteRenderer>().sprite;
			objectNewBackgroundSR.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
			// ถ้ามีค่า (ทดลอง) กำหนดสีพื้นหลังไว้ ให้เอาสีนี้ด้วย (เพราะไม่อยากสร้าง Prefab ใหม่)
			objectNewBackgroundSR.color = GetComponent<SpriteRenderer>().color;
			objectNewBackgroundSR.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
			if(haveCutScene && i < numForCutScene) {				
				// Each cut-scene copy is cloned from the tile just made, placed 8 units left of
				// the camera plus i widths, and raised by shiftPosY + 0.5. It is scaled again
				// after cloning.
				GameObject objectNewBackgroundForCutScene2 = Instantiate(objectNewBackground, new Vector3(camCutScene.transform.position.x + (mySize.x * i) - 8.0f,camCutScene.transform.position.y + shiftPosY + 0.5f,transform.position.z),Quaternion.identity) as GameObject;
				objectNewBackgroundForCutScene2.transform.localScale *= scaleMultiply;
				objectNewBackgroundForCutScene2.transform.parent = objectNewBackgroundForCutScene.transform;
				// ลดเลเยอร์เพื่อให้ออกท้าย
				objectNewBackgroundForCutScene2.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder - 10 + i;
			}
		}
	}
}
