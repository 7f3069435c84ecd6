/*
 * Drives a walking enemy that patrols a platform and turns back at ledges and walls. Each physics
 * step it probes the ground and the wall ahead. On a hit it mirrors the sprite, clears isEnable
 * and starts LeftRight, a short look-around pause that re-enables walking when it ends. Off
 * screen, MakeDisable stops the body and makes it kinematic unless it began kinematic, and
 * OnBecameVisible undoes that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPenguin : MonoBehaviour
{
    public bool stopOnInvisible = true;
    public float moveForceX = 150f;
    public bool facingRightOnStart = false;
    private bool isEnable = true;
    private bool facingRight = false;
    private int facingRightOnStartValue = 0;
    private int iDirect = 0;
    private bool isGrounded;
    private bool isBlocked;
    /// <summary>
    /// Remembers the inspector setting, so hiding and showing never change a body that was
    /// kinematic from the start.
    /// </summary>
    private bool isStartWithKinematic;
    private float myHalfWidth;
    private float myHalfHeight;
    private bool LockCoroutine;
    private Rigidbody2D enemyRb;

    void Start()
    {
        facingRightOnStartValue = facingRightOnStart ? 1 : -1;
        iDirect = facingRightOnStartValue;
        facingRight = (iDirect > 0) ? true : false;
        enemyRb = gameObject.GetComponent<Rigidbody2D>();
        isStartWithKinematic = enemyRb.isKinematic;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        myHalfWidth = spriteRenderer.bounds.extents.x;
        myHalfHeight = spriteRenderer.bounds.extents.y;
        if (stopOnInvisible) { isEnable = false; }
    }

    void FixedUpdate()
    {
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
                    StartCoroutine(LeftRight());
                }
            }

            // Checked again because a turn in this step has just cleared isEnable; without this,
            // the walk velocity would be written during the pause.
            if (isEnable)
            {
                // At a 0.02 s fixed step, 150 × 0.02 gives 3 units per second.
                enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * iDirect, enemyRb.velocity.y);
            }
        }
    }

    IEnumerator LeftRight()
    {
        if (!isEnable && !LockCoroutine)
        {
            LockCoroutine = true;
            // Against a wall the pause first waits 0.3 s; at a ledge it stops at once.
            if (isBlocked)
            {
                yield return new WaitForSeconds(.3f);
            }
            enemyRb.velocity = new Vector2(0f, enemyRb.velocity.y);

            // Two mirror flips 0.2 s apart make the sprite glance back and end facing the new
            // direction; the pause totals 0.4 s, or 0.7 s at a wall.
            for (int i = 0; i < 2; i++)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                yield return new WaitForSeconds(.2f);
            }
            LockCoroutine = false;
            isEnable = true;
        }
    }

    void MakeDisable()
    {
        isEnable = false;
        enemyRb.velocity = Vector2.zero;

        if (!isStartWithKinematic) { enemyRb.isKinematic = true; }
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
        if (!isStartWithKinematic) { enemyRb.isKinematic = false; }
    }

    void CheckGroundedBlocked()
    {//Grounded, Blocked
        // Ground probe: a horizontal segment 0.2 below the feet, from 0.1 past the leading edge
        // back to the centre, so ground under any part of that span counts.
        Vector2 v2fromA1 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y - myHalfHeight - 0.2f);
        Vector2 v2toA1 = new Vector2(transform.position.x, transform.position.y - myHalfHeight - 0.2f);
        isGrounded = Physics2D.Linecast(v2fromA1, v2toA1);

        // Wall probe: a vertical segment 0.3 ahead, from a quarter of the height below the centre
        // up to the top of the sprite.
        Vector2 v2fromB2 = new Vector2(transform.position.x + (myHalfWidth + 0.3f) * iDirect, transform.position.y - myHalfHeight*0.5f);
        Vector2 v2toB2 = new Vector2(transform.position.x + (myHalfWidth + 0.3f) * iDirect, transform.position.y + myHalfHeight);
        isBlocked = Physics2D.Linecast(v2fromB2, v2toB2);
    }
}
