/*
 * Drives an enemy that hops forward and turns back at ledges and walls. Horizontal speed is
 * written only while the body has vertical speed, so it moves during hops and stands still on the
 * ground; ToggleJump starts the hops. CheckGroundedBlocked probes at the height of the last
 * resting position and skips its probes while the player is within 1 unit. A turn clears isEnable,
 * and DelayLeftRight restores it after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyRabbit : MonoBehaviour
{
    public bool stopOnInvisible = true;
    private float moveForceX = 150f;
    private float moveForceY = 8f;
    private float ranVal = 1f;
    public bool facingRightOnStart = false;
    private bool isEnable = true;
    private bool facingRight = false;
    private int facingRightOnStartValue = 0;
    private int iDirect = 0;
    private bool isJumping;
    private bool isGrounded;
    private bool isGroundedOnFoot;
    private bool isBlocked;
    private bool LockCoroutine;
    private float myHalfWidth;
    private float myHalfHeight;
    /// <summary>
    /// The position from the last step with zero vertical speed; the ledge and wall probes use its
    /// height, so being mid-jump does not count as walking off a ledge.
    /// </summary>
    private Vector2 lastGroundedPos;
    private Rigidbody2D enemyRb;
    private GameObject target;

    void Start()
    {
        facingRightOnStartValue = facingRightOnStart ? 1 : -1;
        iDirect = facingRightOnStartValue;
        facingRight = (iDirect > 0) ? true : false;

        enemyRb = GetComponent<Rigidbody2D>();
        lastGroundedPos = transform.position;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        myHalfWidth = spriteRenderer.bounds.extents.x;
        myHalfHeight = spriteRenderer.bounds.extents.y;
        if (target == null)
        { target = GameObject.FindGameObjectWithTag("Player"); }
        if (stopOnInvisible) { isEnable = false; }
    }

    void FixedUpdate()
    {
        // Rolled every step in 0.7–1; at a 0.02 s step the airborne speed is 150 × 0.02 × ranVal,
        // which gives 2.1 to 3 units per second.
        ranVal = Random.Range(0.7f, 1f);
        if (isEnable)
        {
            CheckGroundedBlocked();

            if (!isGrounded || isBlocked)
            {
                if ((iDirect > 0 && facingRight) || (iDirect < 0 && !facingRight))
                {
                    iDirect *= -1;
                    facingRight = (iDirect > 0) ? true : false;
                    transform.localScale = new Vector3(iDirect * facingRightOnStartValue * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                    isEnable = false;
                    StartCoroutine(DelayLeftRight());

                }
            }

            if (enemyRb.velocity.y != 0)
            { enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * ranVal * iDirect, enemyRb.velocity.y); }
        }
    }

    IEnumerator DelayLeftRight()
    {
        if (!isEnable && !LockCoroutine)
        {
            LockCoroutine = true;
            // Sideways motion stops at once, and walking resumes after 0.5 s.
            enemyRb.velocity = new Vector2(0f, enemyRb.velocity.y);
            yield return new WaitForSeconds(0.5f);
            LockCoroutine = false;
            isEnable = true;
        }

    }

    void MakeDisable()
    {
        isEnable = false;
    }

    void OnBecameInvisible()
    {
        if (stopOnInvisible)
            Invoke("MakeDisable", 5);
    }

    void OnBecameVisible()
    {
        CancelInvoke("MakeDisable");
        // A turn pause in progress ends by enabling movement itself.
        if (!LockCoroutine) isEnable = true;
    }

    void CheckGroundedBlocked()
    {
        //Grounded, Blocked
        if (Mathf.Abs(target.transform.position.x - transform.position.x) < 1f)
        {
            // When the player is under 1 unit away horizontally, the probes are skipped, so the
            // rabbit does not turn away while next to it.
            isGrounded = true;
            isBlocked = false;
            return;
        }
        
        //By rigidbody2D to check if falling decided by rigidbody2D's status
        if (enemyRb.velocity.y == 0f){ lastGroundedPos = transform.position; }
        // Ledge probe: a short horizontal segment from 0.1 to 0.15 inside the leading edge, 0.15
        // below the feet at the last grounded height.
        Vector2 v2fromA1 = new Vector2(transform.position.x + (myHalfWidth - 0.1f) * iDirect, lastGroundedPos.y - myHalfHeight - 0.15f);
        Vector2 v2toA1 = new Vector2(transform.position.x + (myHalfWidth - 0.15f) * iDirect, lastGroundedPos.y - myHalfHeight - 0.15f);
        isGrounded = Physics2D.Linecast(v2fromA1, v2toA1);

        // The same segment at the current height, so it reports whether there is ground under the
        // feet right now, as when landing.
        Vector2 v2fromA2 = new Vector2(transform.position.x + (myHalfWidth - 0.1f) * iDirect, transform.position.y - myHalfHeight - 0.15f);
        Vector2 v2toA2 = new Vector2(transform.position.x + (myHalfWidth - 0.15f) * iDirect, transform.position.y - myHalfHeight - 0.15f);
        isGroundedOnFoot = Physics2D.Linecast(v2fromA2, v2toA2);//Grounded when falling

        // Wall probe: a segment 0.05 ahead, from 0.1 to 0.2 above the top of the sprite at the
        // last grounded height, so only obstacles taller than the rabbit block it.
        Vector2 v2fromB2 = new Vector2(transform.position.x + (myHalfWidth + 0.05f) * iDirect, lastGroundedPos.y + (myHalfHeight + 0.1f));
        Vector2 v2toB2 = new Vector2(transform.position.x + (myHalfWidth + 0.05f) * iDirect, lastGroundedPos.y + (myHalfHeight + 0.2f));
        isBlocked = Physics2D.Linecast(v2fromB2, v2toB2);
    }

    void ToggleJump()
    {
        // Each call flips isJumping. Only a call that sets it true while there is ground under the
        // feet launches the body, upward at 8 × ranVal, which is 5.6 to 8.
        isJumping = !isJumping;
        if (isJumping && isGroundedOnFoot)
        { enemyRb.velocity = new Vector2(enemyRb.velocity.x, ranVal * moveForceY); }

    }
}
