/*
 * Moves a flying enemy along a sine wave around a base point that travels sideways. It turns
 * around when it hits anything other than the player, or a while after leaving view. MakeFlip
 * reverses speed and sprite and makes the box collider a trigger for one second so the plane can
 * pull away. SetTrigger then makes the collider solid again, earlier if the player touches it.
 */
using UnityEngine;

public class EnemyPlane : MonoBehaviour
{
    public bool stopOnInvisible = true;
    public float moveForceX = 5f;
    public float moveForceY = 2f;
    public float yBound = 2f;
    public float flipTime = 1f;
    public bool facingRightOnStart = false;
    private Vector3 startPos;
    private Vector3 axis;
    private bool isEnable = true;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        axis = transform.up;
        if(facingRightOnStart)
        {
            transform.localScale = new Vector3(-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
        } else {
            // Facing left is done by negating the speed, since movement follows transform.right.
            moveForceX *= -1f;  
        }
        if (stopOnInvisible) { isEnable = false; }
    }

    void FixedUpdate()
    {
        if (isEnable)
        {
            startPos += transform.right * Time.deltaTime * moveForceX;
            // moveForceY is the wave's angular speed in radians per second; at 2, one cycle takes
            // π ≈ 3.14 s, swinging yBound units to either side.
            transform.position = startPos + axis * Mathf.Sin(Time.time * moveForceY) * yBound;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag != "Player")
            MakeFlip();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            CancelInvoke("SetTrigger");
            SetTrigger();
        }
    }
    void MakeDisable()
    {
        isEnable = false;
    }

    void MakeFlip()
    {
        // The trigger state also acts as a flip lock, so further contacts within that second do
        // not flip again.
        if (!GetComponent<BoxCollider2D>().isTrigger)
        {
            moveForceX = moveForceX * -1f;
            transform.localScale = new Vector3(-1f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            GetComponent<BoxCollider2D>().isTrigger = true;
            CancelInvoke("SetTrigger");
            Invoke("SetTrigger", 1f);
        }
    }

    void SetTrigger()
    {
        GetComponent<BoxCollider2D>().isTrigger = false;
    }

    void OnBecameInvisible()
    {
        // An off-screen plane turns back after flipTime seconds.
        Invoke("MakeFlip", flipTime);
        if (stopOnInvisible)
            Invoke("MakeDisable", 5);
    }

    void OnBecameVisible()
    {
        CancelInvoke("MakeDisable");
        CancelInvoke("MakeFlip");
        isEnable = true;
    }
}
