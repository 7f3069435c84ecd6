/*
 * A background layer that starts aligned to the camera's left edge and then follows the camera
 * with a lag. Each frame, camera movement scaled by xAmount and yAmount adds to xDiff and yDiff,
 * which are taken off the starting offset.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public float shiftPosX = -5, shiftPosY = 0;
    public Camera mainCam;
    /// <summary>
    /// An amount of 1 keeps the layer fixed in the world on that axis, and 0 moves it with the
    /// camera. With yAmount 0.2, a 10-unit camera rise moves the layer up 8.
    /// </summary>
    public float xAmount = 1;
    public float yAmount = 0.2f;

    private Transform camTrans;
    private float offsetX0, offsetY0, xDiff, yDiff;
    private Vector2 offset, lastCamPos;

    void Start()
    {
        if (mainCam == null) {
            mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        }
        camTrans = mainCam.transform;
        lastCamPos = camTrans.position;
        // orthographicSize times aspect is half the view width. Adding the sprite's half width
        // lines its left edge up with the view's left edge, before shiftPosX is applied.
        transform.position = new Vector2(camTrans.position.x - (camTrans.GetComponent<Camera>().orthographicSize * camTrans.GetComponent<Camera>().aspect) + GetComponent<SpriteRenderer>().bounds.extents.x + shiftPosX, camTrans.position.y + shiftPosY);
        offset = camTrans.position - transform.position;
        offsetX0 = offset.x;
        offsetY0 = offset.y;
    }


    /// <summary>
    /// LateUpdate runs after the Update methods, so any camera movement made in Update is already
    /// applied.
    /// </summary>
    void LateUpdate()
    {
        xDiff = xDiff + ((camTrans.position.x - lastCamPos.x) * xAmount);
        yDiff = yDiff + ((camTrans.position.y - lastCamPos.y) * yAmount);
        transform.position = new Vector2(camTrans.position.x - xDiff - offsetX0, camTrans.position.y - yDiff - offsetY0);
        lastCamPos = camTrans.position;
    }
}
