/*
 * A caged bird. Until makeFree is called, it stays in place and flips to face the other way once a
 * second. After release it detaches, straightens up and flies diagonally upward at 5 units per
 * second, toward a side chosen at random in Start. It is destroyed after 4 s.
 */
using UnityEngine;

public class Pigeon : MonoBehaviour
{

    private float xSpeed = 5;
    private float ySpeed = 5;
    private int iDirect = 1;
    private int facingRightOnStartValue = 1;
    private bool canMove;
    private float turnFaceTime;

    // Use this for initialization
    void Start()
    {
        iDirect = (Random.value > .5f) ? 1 : -1;
    }

    void Update()
    {
        if (canMove) {
            transform.position = new Vector2(transform.position.x + iDirect * xSpeed * Time.deltaTime, transform.position.y + ySpeed * Time.deltaTime);
            // The sign of the x scale comes from iDirect, so the sprite faces its flight
            // direction; Abs keeps the size unchanged.
            transform.localScale = new Vector3(iDirect * facingRightOnStartValue * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        } else {
            if (Time.time > turnFaceTime) {
                // turnFaceTime starts at 0, so the first flip happens on the first frame and one
                // flip follows each second.
                turnFaceTime = Time.time + 1;
                transform.localScale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    public void makeFree()
    {
        canMove = true;
        // Detaching from the cage lets the bird outlive the cage, which is destroyed right after.
        transform.parent = null;
        Vector3 tmp = transform.eulerAngles;
        tmp.z = 0;
        transform.eulerAngles = tmp;
        Destroy(gameObject, 4);
    }
}
