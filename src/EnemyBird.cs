/*
 * Moves a flying enemy along a sine wave while it drifts sideways, and turns it around on a timer
 * or when it hits anything except the player. FixedUpdate sets the transform directly from a
 * drifting base point. MakeFlip reverses direction, and SetTrigger ends the short window after
 * each flip during which the collider is a trigger.
 */
using UnityEngine;

public class EnemyBird : MonoBehaviour {

    private float yBoundNew;
    Rigidbody2D myRb;
    Vector3 startPos;
    Vector3 axis;

    public float moveForceX = 1.5f;
    public float moveForceY = 1.0f;
    public float yBound = 2.0f;
    public float flipTime = 7.0f;

    void Start()
    {
        startPos = transform.position;
        axis = transform.up;
        myRb = GetComponent<Rigidbody2D>();

        // The starting direction comes from whatever velocity the body has at Start: a negative x
        // makes moveForceX negative.
        if (myRb.velocity.x < 0) { moveForceX *= -1; }
        // The unflipped art faces left, so the sprite is flipped at spawn only to fly right.
        if (moveForceX > 0) transform.localScale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);

        Invoke("MakeFlip", flipTime);
    }

    void FixedUpdate()
    {
        // The wave's amplitude grows by 0.05 each physics step up to yBound. With the default of
        // 2.0 it reaches full height after 40 steps.
        yBoundNew += .05f;
        if (yBoundNew > yBound) { yBoundNew = yBound; }

        startPos += transform.right * Time.deltaTime * moveForceX;
        // Position is assigned outright every step, so the body's velocity does not move the bird.
        transform.position = startPos + axis * Mathf.Sin(Time.time * moveForceY) * yBoundNew;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.tag != "Player")
        {
            MakeFlip();
        }
    }

    private void MakeTrigger()
    {
        GetComponent<BoxCollider2D>().isTrigger = true;
        CancelInvoke("SetTrigger");
        Invoke("SetTrigger", 0.5f);
    }

    private void MakeFlip()
    {
        // Ignored while the collider is a trigger, so no second flip can happen in the 1 s after a
        // flip. Each flip also restarts the flipTime timer.
        if (!GetComponent<BoxCollider2D>().isTrigger)
        {
            moveForceX = moveForceX * -1;
            transform.localScale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
            GetComponent<BoxCollider2D>().isTrigger = true;
            CancelInvoke("SetTrigger");
            Invoke("SetTrigger", 1f);
            CancelInvoke("MakeFlip");
            Invoke("MakeFlip", flipTime); 
        }       
    }

    private void SetTrigger()
    {
        GetComponent<BoxCollider2D>().isTrigger = false;
    }
}
