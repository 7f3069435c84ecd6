/*
 * Keeps this object at its starting offset from the main camera, reapplied every physics step. The
 * cam field is replaced by Camera.main in Start.
 */
using UnityEngine;

public class PinWithCamera : MonoBehaviour {

    public Transform cam;
    private Vector3 offset;

    void Start()
    {
        cam = Camera.main.transform;
        offset = cam.position - transform.position;
    }

    void FixedUpdate()
    {
        transform.position = cam.position  - offset;
    }
}
