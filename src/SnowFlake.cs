using UnityEngine;

public class SnowFlake : MonoBehaviour {

    private Camera camMain;
    private Transform camTrans;
    private Vector3 offset;
    private float maxCamSize;

    private void Start() {
        camMain = Camera.main;
        maxCamSize = camMain.GetComponent<CameraFollow>().zoomOut;
        camTrans = camMain.transform;
        // Offset works out to (0, zoomOut, 1); the snow falls from the top edge of the widest view
        // and sits 1 unit behind the camera.
        offset = camTrans.position - new Vector3(camTrans.position.x, camTrans.position.y - maxCamSize, camTrans.position.z - 1);
    }

    private void FixedUpdate() {
        transform.position = camTrans.position + offset;
    }
}
