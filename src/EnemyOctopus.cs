/*
 * Drives a hopping enemy that idles or jumps in response to trigger contacts, and freezes its
 * rigidbody while off screen. Trigger entries alternate: the first sets the idle animation, and
 * the second reverses direction and calls MakeJump. FixedUpdate only clears the jump animation
 * once the body starts falling.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 基本水果，小怪
/// </summary>
public class EnemyOctopus : MonoBehaviour
{
    public bool stopOnInvisible = true;
    private Animator myAnimator;
    private float moveForceX = 1f;
    private float moveForceY = 8f;
    private float ranVal = 1f;
    private bool isEnable = true;
    private int iDirect;
    private bool isJumping = false;
    private int reflectTime;
    private Rigidbody2D enemyRb;

    void Start()
    {
        // The starting direction is random, +1 or -1.
        iDirect = Random.value > 0.5 ? 1:-1;
        myAnimator = GetComponent<Animator>();
        enemyRb = gameObject.GetComponent<Rigidbody2D>();
        if (stopOnInvisible) { isEnable = false; }
    }

    void FixedUpdate()
    {
        if (isEnable)
        {
            if (enemyRb.velocity.y <= -0.05f && isJumping)
            {
                isJumping = false;
                myAnimator.SetBool("toJump", false);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Example: contacts 1 and 2 give idle and then a reversed jump, and contact 3 idles again.
        // This runs even while isEnable is false.
        if (reflectTime == 1)
        {
            iDirect *= -1;
            reflectTime = 0;
            MakeJump();
        }
        else
        {
            myAnimator.SetBool("toIdle", true);
            reflectTime = 1;
        }
    }

    void MakeDisable()
    {
        // Kinematic with zero velocity holds the body in place until OnBecameVisible restores
        // physics.
        enemyRb.isKinematic = true;
        enemyRb.velocity = Vector2.zero;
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
        enemyRb.isKinematic = false;
    }

    void MakeJump()
    {
        ranVal = Random.Range(0.8f, 1f);
        isJumping = true;
        myAnimator.SetBool("toJump", true);
        // The launch velocity is (ranVal × iDirect, 8 × ranVal), with ranVal in 0.8–1.
        enemyRb.velocity = new Vector2(moveForceX * ranVal * iDirect, moveForceY * ranVal);
    }
}
