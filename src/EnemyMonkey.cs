/*
 * Drives a walking enemy that patrols left and right, turns back at ledges and walls, and chases
 * the player while the player is inside a box around it. Each physics step, FixedUpdate sets
 * animator flags from the velocity, probes ground and wall with CheckGroundedBlocked, asks
 * CheckIsInSeeArea whether to face the player, and then writes the scale and horizontal velocity.
 * Turning, or getting within 5 units of the player, clears isMotionEnable and starts
 * DelayLeftRight, which hops and pauses the walk before restoring it. The visibility callbacks
 * switch isEnable so the enemy stops 5 seconds after leaving view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 基本水果，小怪
/// 小怪現在無理限寬，限寬為9
/// </summary>
public class EnemyMonkey : MonoBehaviour
{
    /// <summary>
    /// When true, Start leaves the enemy disabled until it is first seen, and leaving view disables
    /// it again after 5 seconds.
    /// </summary>
    public bool stopOnInvisible = true;
    private Animator enemyAnimator;
    private float moveForceX = 200f;
    private float moveForceY = 12f;
    public float seeingLengthX = 9f;//最遠繼續直線追的距離
    public float seeingLengthY = 3f;
    public bool facingRightOnStart = false;
    private float ranVal;
    private bool facingRight = false;
    /// <summary>
    /// Holds +1 or -1 for the start facing; it is multiplied into the x scale so the scale is
    /// positive while the enemy moves in its start direction.
    /// </summary>
    private int facingRightOnStartValue = 0;
    private int iDirect = 0;
    private bool isEnable = true;
    private bool isGrounded;
    private bool isBlocked;
    private bool isSeeing;
    private bool isPlayerOnRight;
    private bool isMotionEnable = true;
    /// <summary>
    /// Set while DelayLeftRight runs, so starts from later steps exit at once instead of stacking
    /// pauses.
    /// </summary>
    private bool LockCoroutine;
    private float myHalfWidth;
    private float myHalfHeight;
    private GameObject target;
    private Rigidbody2D enemyRb;

    void Start()
    {
        enemyAnimator = GetComponent<Animator>();
        facingRightOnStartValue = facingRightOnStart ? 1 : -1;
        iDirect = facingRightOnStartValue;
        facingRight = (iDirect > 0) ? true : false;
        // The player is found by object name; CheckIsInSeeArea reads its position every step, so a
        // scene object with that name must exist.
        if (target == null)
        { target = GameObject.Find("Player"); }
        enemyRb = gameObject.GetComponent<Rigidbody2D>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Half sizes from the sprite's world bounds place the probe points just past the body's
        // edges.
        myHalfWidth = spriteRenderer.bounds.extents.x;
        myHalfHeight = spriteRenderer.bounds.extents.y;
        if (stopOnInvisible) { isEnable = false; }
    }


    void FixedUpdate()
    {
        if (isEnable)
        {
            // Re-rolled every step in 0.8–1, so walking speed jitters slightly; DelayLeftRight's
            // hop uses whichever value is current when it fires.
            ranVal = Random.Range(0.8f, 1f);
            if (enemyRb.velocity.y > 0.1f)
            {
                enemyAnimator.SetBool("toJump", true); 
            }
            else
            {
                enemyAnimator.SetBool("toJump", false); 
                if (enemyRb.velocity.x == 0)
                {  enemyAnimator.SetBool("toWalk",false); }
                else
                {  enemyAnimator.SetBool("toWalk",true); }
            }

            CheckGroundedBlocked();

            if (isMotionEnable)
            {  
                CheckIsInSeeArea();

                if (isSeeing)
                {
                    iDirect = ((isPlayerOnRight) ? 1 : -1);
                    facingRight = (iDirect > 0) ? true : false;
                }
                else if (!isGrounded || isBlocked)
                {
                    if ((iDirect > 0 && facingRight) || (iDirect < 0 && !facingRight))
                    {
                        iDirect *= -1;
                        facingRight = (iDirect > 0) ? true : false;
                        isMotionEnable = false;
                        // When turning at a ledge the sideways speed is zeroed; against a wall it
                        // is left as it is.
                        if (!isBlocked) { enemyRb.velocity = new Vector2(0f, enemyRb.velocity.y); }
                        StartCoroutine(DelayLeftRight());
                    }
                }

                // Example: with facingRightOnStart false the start value is -1, so walking left
                // (iDirect -1) gives +|x| and walking right gives -|x|.
                transform.localScale = new Vector3(iDirect * facingRightOnStartValue * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                // Time.deltaTime is the fixed step here; at 0.02 s and ranVal 0.9 the speed is 200
                // × 0.02 × 0.9 = 3.6 units per second.
                enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * ranVal * iDirect, enemyRb.velocity.y);
               
            }
        }
    }

    /// <summary>
    /// The body runs only while motion is paused and no other run holds the lock. After 0.1 s it
    /// hops if grounded, with vertical speed 12 × ranVal. After one more second it unlocks and
    /// resumes walking, so each pause lasts about 1.1 s.
    /// </summary>
    IEnumerator DelayLeftRight()
    {
        if (!isMotionEnable && !LockCoroutine)
        {
            LockCoroutine = true;
            yield return new WaitForSeconds(.1f);
            if (isGrounded)
            { enemyRb.velocity = new Vector2(enemyRb.velocity.x, ranVal * moveForceY); }
            yield return new WaitForSeconds(1f); //make flip slower
            LockCoroutine = false;
            isMotionEnable = true;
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
        isEnable = true;
    }

    void CheckGroundedBlocked()
    {//Grounded, Blocked
        // Ground probe: start and end are the same point, 0.2 past the leading edge and 0.2 below
        // the feet.
        Vector2 v2fromA1 = new Vector2(transform.position.x + (myHalfWidth + 0.2f) * iDirect, transform.position.y - myHalfHeight - 0.2f);
        Vector2 v2toA1 = new Vector2(transform.position.x + (myHalfWidth + 0.2f) * iDirect, transform.position.y - myHalfHeight - 0.2f);
        isGrounded = Physics2D.Linecast(v2fromA1, v2toA1);

        // Wall probe: a vertical segment 0.2 ahead that runs from 1 unit below the top of the
        // sprite up to the top.
        Vector2 v2fromB2 = new Vector2(transform.position.x + (myHalfWidth + 0.2f) * iDirect, transform.position.y + (myHalfHeight-1f));
        Vector2 v2toB2 = new Vector2(transform.position.x + (myHalfWidth + 0.2f) * iDirect, transform.position.y + myHalfHeight);
        isBlocked = Physics2D.Linecast(v2fromB2, v2toB2);
    }

    /// <summary>
    /// The sight box is 2 × seeingLengthX wide and 2 × seeingLengthY tall, centred on the enemy,
    /// with strict bounds. At the defaults of 9 and 3, a player 7 units across and 2 up is seen;
    /// one exactly 9 units across is not.
    /// </summary>
    void CheckIsInSeeArea()
    {
            float Xmin = transform.position.x - seeingLengthX;
            float Xmax = transform.position.x + seeingLengthX;
            float Ymin = transform.position.y - seeingLengthY*1;
            float Ymax = transform.position.y + seeingLengthY*1;
            if (target.transform.position.x > Xmin && target.transform.position.x < Xmax &&
                target.transform.position.y > Ymin && target.transform.position.y < Ymax)
            {
                isSeeing = true;
                // A player at exactly the same x counts as being on the right.
                isPlayerOnRight = (transform.position.x > target.transform.position.x) ? false : true;
                // Within 5 units horizontally the walk pauses and DelayLeftRight hops; FixedUpdate
                // still writes this step's velocity afterwards.
                if (Mathf.Abs(transform.position.x - target.transform.position.x) < 5f){
                    isMotionEnable = false;
                    StartCoroutine(DelayLeftRight());
                }
            }
            else
            {  isSeeing = false; }
    }
}
