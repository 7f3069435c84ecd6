/*
 * Drives a bouncing enemy: Start tosses it up and to the right. Each collision while enabled sets
 * a spin, reverses the horizontal direction and relaunches the body at a random fraction of full
 * speed.
 */
using UnityEngine;

/// <summary>
/// 基本水果，小怪
/// </summary>
public class EnemyPumpkin : MonoBehaviour
{
    public bool stopOnInvisible = true;
    private float moveForceX = 3f;
    private float moveForceY = 7f;
    private float ranVal = 1f;
    private bool isEnable = true;
    private int iDirectX = 1;
    private Rigidbody2D enemyRb;

    void Start()
    {
        enemyRb = GetComponent<Rigidbody2D>();
        enemyRb.velocity = new Vector2(moveForceX, moveForceY);
        if (stopOnInvisible) { isEnable = false; }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Drawn in 0.5–1 even while disabled. Example: 0.6 on the first bounce gives a spin of 180
        // and a velocity of (-1.8, 4.2).
        ranVal = Random.Range(0.5f, 1f);
        if (isEnable)
        {
            enemyRb.angularVelocity = 180 * iDirectX;
            iDirectX *= -1;
            enemyRb.velocity = new Vector2(iDirectX * ranVal * moveForceX, ranVal * moveForceY);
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
        // ranVal is 1 until the first collision, so a resume before any bounce repeats the
        // initial toss.
        enemyRb.velocity = new Vector2(iDirectX * ranVal * moveForceX, ranVal * moveForceY);
    }
}
