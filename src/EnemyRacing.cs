/*
 * Drives a racing opponent that runs at a fixed speed in one direction and probes ahead with
 * linecasts each physics step. When the floor ends or a wall appears ahead, control passes to the
 * MakeJump coroutine, which keeps making higher jumps until the body is a unit past the obstacle.
 * A hit from the player's attack trigger bounces the player and starts a blinking knockback, and
 * MakeWin freezes the racer. The shared isEnable flag decides whether FixedUpdate steers, and both
 * coroutines hold it false while they run. Off screen it warps toward the player after 3 s and,
 * with stopOnInvisible, halts after 5 s.
 */
using UnityEngine;
using System.Collections;

public class EnemyRacing : MonoBehaviour
{
    public bool facingRightOnStart = true;
    public bool stopOnInvisible;
    private int iDirect;
    private float moveForceX = 240.0f;
    private float moveForceY = 10.0f;
    private bool isGrounded;
    private bool isCurrentOnGrounded;
    private bool isBlocked;
    private bool isEnable = true;
    private bool isDamaged;
    private bool isWin;
    private float myHalfWidth, myHalfHeight;
    private int numTry;
    private float maxXPos = 0f;
    private float ranVal;
    private GameObject player;
    private PlayerControl playerControl;
    private Rigidbody2D playerRb;
    private PlayerHealth playerHealth;
    public float waitAfterGrounded = 0.5f;
    private bool LockCoroutine;
    public bool canWarp = true;
    private Animator enemyAnimator;
    private Rigidbody2D enemyRb;
    private LevelAudio levelMainAudio;
    private bool lockReflex;

    // Use this for initialization
    private void Start()
    {
        // Race direction as a sign, +1 right or -1 left; it multiplies every horizontal velocity
        // and probe offset, and it is assigned nowhere else in this class.
        iDirect = (facingRightOnStart) ? 1 : -1;
        player = GameObject.Find("Player");
        playerControl = player.GetComponent<PlayerControl>();
        playerHealth = player.GetComponent<PlayerHealth>();
        playerRb = player.GetComponent<Rigidbody2D>();

        enemyRb = GetComponent<Rigidbody2D>();
        enemyAnimator = GetComponent<Animator>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
        SpriteRenderer spriteMine = GetComponent<SpriteRenderer>();
        // Bounds extents are world-space half sizes, so the probes in CheckGroundedBlocked follow
        // the sprite's scaled size.
        myHalfWidth = spriteMine.bounds.extents.x;
        myHalfHeight = spriteMine.bounds.extents.y;

        // Must come after the extents are read, since the feet trigger is offset by myHalfHeight.
        MakeJumpThrough();

        // With stopOnInvisible the racer stays idle until OnBecameVisible enables it.
        if (stopOnInvisible)
            isEnable = false;
    }

    private void FixedUpdate()
    {
        if (isEnable && !isWin)
        {
            // A ±0.1 dead zone keeps small vertical jitter on flat ground from toggling the jump
            // and fall animations.
            if (enemyRb.velocity.y > 0.1f)
            {
                enemyAnimator.SetBool("toJump", true);
                enemyAnimator.SetBool("toFall", false);
            }
            else if (enemyRb.velocity.y < -0.1f)
            {
                enemyAnimator.SetBool("toJump", false);
                enemyAnimator.SetBool("toFall", true);
            }
            else
            {
                enemyAnimator.SetBool("toJump", false);
                enemyAnimator.SetBool("toFall", false);
            }

            CheckGroundedBlocked();

            // No floor just past the front edge, or a wall in front, starts the jump routine; if
            // one is already running, the LockCoroutine check makes the new start return at once.
            if (!isGrounded || isBlocked)
                StartCoroutine(MakeJump());

            // Checked again because StartCoroutine runs MakeJump up to its first yield
            // immediately, and MakeJump clears isEnable before that, so the run speed is not
            // reapplied in that step. Time.deltaTime here is the fixed step: at 0.02 s the speed
            // is 240 × 0.02 = 4.8 units/s, and vertical velocity is kept.
            if (isEnable)
                enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * iDirect, enemyRb.velocity.y);                
        }
    }

    private IEnumerator MakeJump()
    {
        if (!LockCoroutine)
        {
            LockCoroutine = true;
            isEnable = false;           
            // This is the x reached at the obstacle. The retry loop below ends only once x is more
            // than 1 unit past it in the race direction, or on a win.
            maxXPos = transform.position.x;

            // isGrounded still holds the probe that started the jump, so a floor ahead means a
            // wall caused it: the racer eases back at half speed (2.4 units/s at a 0.02 s step) in
            // the fall pose.
            if (isGrounded)
            {
                enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * 0.5f * -iDirect, enemyRb.velocity.y);
                enemyAnimator.SetBool("toJump", false);
                enemyAnimator.SetBool("toFall", true);
            }

            int i = 0;
            CheckGroundedBlocked();
            // Polls every 0.2 s for a floor under the body's middle, at most 20 polls (4 s), so a
            // racer that never lands still goes on.
            while (!isCurrentOnGrounded && i < 20)
            {
                i++;
                yield return new WaitForSeconds(0.2f);
                CheckGroundedBlocked();
            }

            enemyAnimator.SetBool("toJump", false);
            enemyAnimator.SetBool("toFall", false);
            numTry = 0;
            // Drawn once per obstacle: above 0.5, which is about half the time, every retry below
            // turns the sprite around before the jump and back 0.2 s later.
            ranVal = UnityEngine.Random.value;

            // Progress is measured along the race direction: with iDirect = -1, maxXPos = 10 and x
            // = 8.5, (8.5 - 10) × -1 = 1.5, which ends the loop.
            while ((transform.position.x - maxXPos) * iDirect < 1 && !isWin)
            {
                numTry++;

                if (ranVal > 0.5f)
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);

                yield return new WaitForSeconds(waitAfterGrounded);

                i = 0;
                CheckGroundedBlocked();
                while (!isCurrentOnGrounded && i < 20)
                {
                    i++;
                    yield return new WaitForSeconds(0.2f);
                    CheckGroundedBlocked();
                }

                // Each try jumps higher with a slight backward drift: y = 10 × (1 + 0.3 × numTry)
                // gives 13, 16 and 19 units/s for tries 1 to 3, with no upper bound while tries go
                // on.
                enemyRb.velocity = new Vector2(-2 * iDirect, moveForceY + 0.3f * moveForceY * numTry);
                enemyAnimator.SetBool("toJump", true);
                enemyAnimator.SetBool("toFall", false);
                yield return new WaitForSeconds(0.2f);

                if (ranVal > 0.5f)
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);

                enemyAnimator.SetBool("toJump", false);
                enemyAnimator.SetBool("toFall", false);
                // Five forward pushes 0.1 s apart, at 1.5 × run speed (7.2 units/s at a 0.02 s
                // step), carry the racer over the obstacle while FixedUpdate is not steering.
                for (i = 0; i < 5; i++)
                {
                    enemyRb.velocity = new Vector2(Time.deltaTime * moveForceX * 1.5f * iDirect, enemyRb.velocity.y);
                    yield return new WaitForSeconds(0.1f);
                }

            }

            // After a win the loop exits early; isEnable comes back true, but FixedUpdate's isWin
            // check still keeps steering off.
            LockCoroutine = false;
            isEnable = true;
        }

    }

    private void MakeJumpThrough()
    {
        // Builds a thin trigger box, 0.5 wide and 0.03 tall, as a child so it moves with the
        // racer. It starts at the racer's centre, and the offset moves it down by the half height
        // to the sprite's bottom. A BossPlatformJumpThrough component is then added to it.
        GameObject newObj = new GameObject("ObjectCheckGroundedJumpThrough");
        newObj.transform.parent = this.gameObject.transform;
        newObj.transform.position = this.gameObject.transform.position;

        BoxCollider2D newCollider = newObj.AddComponent<BoxCollider2D>();
        newCollider.isTrigger = true;
        newCollider.offset = new Vector2(0, -myHalfHeight);
        newCollider.size = new Vector2(0.5f, 0.03f);

        newObj.AddComponent<BossPlatformJumpThrough>();
    }

    private void OnCollisionEnter2D(Collision2D collisionOther)
    {
        if (collisionOther.collider.tag == "Enemy")
        {
            // Pushes the other enemy horizontally away from this one. If this racer is to its
            // right the sign is -1, so it is sent left at 7 units/s with its vertical velocity
            // zeroed.
            int iiDirect = (transform.position.x > collisionOther.transform.position.x) ? -1 : 1;

            if (collisionOther.gameObject.GetComponent<Rigidbody2D>() != null)
                collisionOther.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(7 * iiDirect, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // lockReflex lets one attack contact through at a time; AnimDamage clears it after 0.3 s.
        if (other.tag == "PlayerCheckAttack" && !lockReflex)
        {
            lockReflex = true;
            playerHealth.SetStatus("canDamage", false);
            // Zeroing the player's vertical speed before the jumpForce impulse makes the bounce
            // the same whatever speed the player fell at. The player's canDamage status stays
            // false until AnimDamage sets it back.
            playerRb.velocity = new Vector2(playerRb.velocity.x, 0f);
            playerRb.AddForce(new Vector2(0, playerControl.jumpForce), ForceMode2D.Impulse); //Reflex
            playerControl.SetAnimator("toFall", false);
            playerControl.SetAnimator("toJump", true);

            StartCoroutine(AnimDamage());
        }
    }

    private IEnumerator AnimDamage()
    {
        // Clearing isEnable stops FixedUpdate from overwriting the knockback velocity, and
        // isDamaged keeps OnBecameVisible from re-enabling it early.
        isEnable = false;
        isDamaged = true;
        levelMainAudio.PlaySound("audioMiniDamage");
        // Knocked back against the race direction.
        enemyRb.velocity = new Vector2(-5 * iDirect, -2);
        yield return new WaitForSeconds(0.3f);
        playerHealth.SetStatus("canDamage", true);
        lockReflex = false;

        SpriteRenderer sprites = GetComponent<SpriteRenderer>();
        // Five blinks of 0.4 s change only alpha and keep the colour, so the racer runs again
        // about 2.3 s after the hit.
        for (int loop = 0; loop < 5; loop++)
        {
            sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 0.5f);
            yield return new WaitForSeconds(0.2f);
            sprites.color = new Color(sprites.color.r, sprites.color.g, sprites.color.b, 1.0f);
            yield return new WaitForSeconds(0.2f);
        }

        isDamaged = false;
        isEnable = true;
    }

    /// <summary>
    /// Only the first call acts. It stops horizontal motion, halves vertical speed and turns the
    /// sprite around once. FixedUpdate then no longer drives or animates the racer, and any jump
    /// retry loop ends.
    /// </summary>
    public void MakeWin()
    {
        if (!isWin)
        {
            isWin = true;
            enemyRb.velocity = new Vector2(0, enemyRb.velocity.y * 0.5f);
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            enemyAnimator.SetBool("toJump", false);
            enemyAnimator.SetBool("toFall", false);
        }
    }

    /// <summary>
    /// Invoked 5 s after leaving view when stopOnInvisible is set.
    /// </summary>
    private void MakeDisable()
    {
        isEnable = false;
        enemyRb.velocity = Vector2.zero;
    }

    private void Warp()
    {
        // Runs 3 s after the racer leaves view. A racer behind the player in its race direction is
        // placed 10 units behind the player and 4 units above its own height; one that is ahead
        // stays put. Example: racing right at x = 20 with the player at 50 puts it at x = 40.
        if (canWarp && player != null)
        {
            if (facingRightOnStart)
            {
                if (transform.position.x < player.transform.position.x)
                    transform.position = new Vector2(player.transform.position.x - 10, transform.position.y + 4);
            }
            else
            {
                if (transform.position.x > player.transform.position.x)
                    transform.position = new Vector2(player.transform.position.x + 10, transform.position.y + 4);
            }
        }
    }

    private void OnBecameInvisible()
    {
        // Cancelling first leaves only one warp pending after repeated invisibility events.
        CancelInvoke("Warp");
        Invoke("Warp", 3f);

        if (stopOnInvisible)
            Invoke("MakeDisable", 5f);
    }

    private void OnBecameVisible()
    {
        CancelInvoke("Warp");
        CancelInvoke("MakeDisable");
        // A jump or knockback in progress ends by enabling the run itself.
        if (!LockCoroutine && !isDamaged) isEnable = true;
    }

    private void CheckGroundedBlocked()
    {
        Vector2 lineCastPos1 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y - myHalfHeight - 0.1f);
        Vector2 lineCastPos2 = new Vector2(transform.position.x + myHalfWidth * iDirect, transform.position.y - myHalfHeight - 0.1f);
        isGrounded = Physics2D.Linecast(lineCastPos1, lineCastPos2);

        lineCastPos1 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y - myHalfHeight * 0.8f);
        lineCastPos2 = new Vector2(transform.position.x + (myHalfWidth + 0.1f) * iDirect, transform.position.y + myHalfHeight);
        isBlocked = Physics2D.Linecast(lineCastPos1, lineCastPos2);

        lineCastPos1 = new Vector2(transform.position.x - 0.2f, transform.position.y - myHalfHeight - 0.1f);
        lineCastPos2 = new Vector2(transform.position.x + 0.2f, transform.position.y - myHalfHeight - 0.1f);
        isCurrentOnGrounded = Physics2D.Linecast(lineCastPos1, lineCastPos2);
    }
}
