/*
 * Keeps this object at a fixed offset from the main camera, set once in Start from
 * CameraFollow.zoomOut.
 */
using UnityEngine;

public class Dusty : MonoBehaviour {

    private Camera camMain;
    private Transform camTrans;
    private Vector3 offset;
    private float maxCamSize;

    private void Start() {
        camMain = Camera.main;
        maxCamSize = camMain.GetComponent<CameraFollow>().zoomOut;
        camTrans = camMain.transform;
        // The offset works out to (0, 1 - zoomOut, 1), so zoomOut 5 gives (0, -4, 1).
        offset = camTrans.position - new Vector3(camTrans.position.x, camTrans.position.y + maxCamSize - 1, camTrans.position.z - 1);
    }

    private void FixedUpdate() {
        transform.position = camTrans.position + offset;
    }
}
