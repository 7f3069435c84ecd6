/*
 * Traps its parent object in a bubble. On start, the parent is made kinematic, moved to the
 * "Ghost" layer and offset from its start position. Each physics step then rotates that offset at
 * 70 degrees per second around the start position. When the player touches the bubble, unless the
 * parent is tagged "PlayerCheckAction", the parent's kinematic flag and layer are restored, a pop
 * sound plays and the bubble destroys itself.
 */
using UnityEngine;

public class BubbleNest : MonoBehaviour
{
    private float degreeSpeed = 70f;

    private GameObject myParent;
    private bool originalParentKinetic;
    private int originalLayerId;
    private Rigidbody2D myParentRb;

    private float radiusY = 0.06f;
    private float radiusX;
    private Vector3 v;
    private Vector3 centerPosition;
    private LevelAudio levelMainAudio;

    void Start()
    {
        if (transform.parent!=null)
        {
            myParent = transform.parent.gameObject;
            myParentRb = myParent.GetComponent<Rigidbody2D>();
            if (myParentRb != null)
            {
                originalParentKinetic = myParentRb.isKinematic;
                myParentRb.isKinematic = true;
            }
            originalLayerId = myParent.layer;
            myParent.layer = LayerMask.NameToLayer("Ghost");
            centerPosition = myParent.transform.position;
            // The parent is offset by (radiusX, radiusY) from the recorded centre. radiusX is
            // never assigned, so the offset is (0, 0.06) and FixedUpdate swings the parent on a
            // circle of radius 0.06.
            myParent.transform.position = new Vector3(centerPosition.x + radiusX, centerPosition.y + radiusY, centerPosition.z);
            v = myParent.transform.position - centerPosition;

            levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
        }
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (transform.parent != null)
            {
                if (transform.parent.tag != "PlayerCheckAction")
                {
                    if (myParentRb != null)
                    {
                        myParentRb.isKinematic = originalParentKinetic;
                    }
                    myParent.layer = originalLayerId;
                    levelMainAudio.PlaySound("audioBubblePop");
                    Destroy(gameObject);
                }
            }

        }
    }

    void FixedUpdate()
    {
        if (transform.parent != null)
        {
           v = Quaternion.AngleAxis(degreeSpeed * Time.deltaTime, Vector3.forward) * v;
        myParent.transform.position = centerPosition + v;
        }        
    }
}
