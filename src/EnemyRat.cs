/*
 * Patrols a ground enemy left and right, turning at ledges and walls. FixedUpdate probes ahead; on
 * a hit it reverses iDirect, flips the sprite, clears isEnable and starts LeftRight. LeftRight
 * stops the body, shakes the sprite and turns movement back on 1.2 s later. With stopOnInvisible
 * the enemy starts idle, freezes 5 s after leaving view and resumes when seen again.
 */
using UnityEngine;
using System.Collections;

public class EnemyRat : MonoBehaviour
{
    public bool facingRightOnStart;
    public bool stopOnInvisible = true;
    public float moveForceX = 130.0f;
    private bool facingRight;
    private int facingRightOnStartValue;
    private int iDirect;
    private bool isGrounded;
    private bool isBlocked;
    private bool isEnable = true;
    private bool isStartWithKinematic;
    private float myHalfWidth, myHalfHeight;
    private bool LockCoroutine;
    private Rigidbody2D enemyRb;
    
    private void Start()
    {
        facingRightOnStartValue = (facingRightOnStart) ? 1 : -1;
        iDirect = facingRightOnStartValue;
        facingRight = (iDirect > 0) ? true : false;

        // Flipping only when starting rightwards means the unflipped art is the left-facing pose.
        if (facingRightOnStart)
            transform.localScale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);

        enemyRb = GetComponent<Rigidbody2D>();
        // Stored so that the off-screen freeze changes isKinematic only on bodies that started out
        // non-kinematic.
        isStartWithKinematic = enemyRb.isKinematic;
        SpriteRenderer spriteMine = GetComponent<SpriteRenderer>();
        myHalfWidth = spriteMine.bounds.extents.x;
        myHalfHeight = spriteMine.bounds.extents.y;

        if (stopOnInvisible)
            isEnable = false;

    }

    void FixedUpdate()
    {
        if (isEnable)
        {

            CheckGroundedBlocked();

            // Direction reverses at once, so the next probes already look the other way.
            if (!isGrounded || isBlocked)
            {
                if ((iDirect > 0) && facingRight || (iDirect < 0) && !facingRight)
                {
                    iDirect = iDirect * -1;
                    facingRight = (iDirect > 0) ? true : false;
                    transform.localScale = new Vector3(-1.0f * transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    isEnable = false;
                    StartCoroutine(LeftRight());
                }
            }

            // Checked again because LeftRight runs immediately up to its first yield, and while it
            // runs isEnable is false, so no run speed is set in the turning step. At a 0.02 s
            // fixed step the speed is 130 × 0.02 = 2.6 units/s.
            if (isEnable)
                enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * iDirect, enemyRb.velocity.y);
        }
    }

    private IEnumerator LeftRight()
    {
        if (!isEnable && !LockCoroutine)
        {
            LockCoroutine = true;

            // isBlocked still describes the old front. Against a wall, nothing sets the velocity
            // for 0.3 s before it is zeroed.
            if (isBlocked)
                yield return new WaitForSeconds(0.3f);

            enemyRb.velocity = new Vector2(0, enemyRb.velocity.y);

            // Six flips 0.2 s apart give 1.2 s of shaking; because the count is even, the sprite
            // ends facing the new way.
            for (int i = 0; i < 6; i++)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                yield return new WaitForSeconds(0.2f);
            }

            LockCoroutine = false;
            isEnable = true;
        }
    }
    
    private void MakeDisable()
    {
        isEnable = false;
        enemyRb.velocity = Vector2.zero;

        // Making the body kinematic keeps an off-screen enemy from falling or drifting;
        // OnBecameVisible undoes this.
        if (!isStartWithKinematic)
            enemyRb.isKinematic = true;
    }

    private void OnBecameInvisible()
    {
        if (stopOnInvisible)
            Invoke("MakeDisable", 5f);
    }

    private void OnBecameVisible()
    {
        CancelInvoke("MakeDisable");
        // A turn pause in progress ends by enabling movement itself.
        if (!LockCoroutine) isEnable = true;

        if (!isStartWithKinematic)
            enemyRb.isKinematic = false;
    }

    private void CheckGroundedBlocked()
    {
        Vector2 lineCastPos1 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y - myHalfHeight - 0.1f);
        Vector2 lineCastPos2 = new Vector2(transform.position.x + myHalfWidth * iDirect, transform.position.y - myHalfHeight - 0.1f);
        isGrounded = Physics2D.Linecast(lineCastPos1, lineCastPos2);

        lineCastPos1 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y - myHalfHeight * 0.5f);
        lineCastPos2 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y + myHalfHeight);
        isBlocked = Physics2D.Linecast(lineCastPos1, lineCastPos2);
    }
}
