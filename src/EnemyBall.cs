using UnityEngine;

/// <summary>
/// Bounces upward with a random height on every non-player collision while enabled.
/// </summary>
public class EnemyBall : MonoBehaviour {

    Rigidbody2D myRb;
    private float ranVal;

    public bool stopOnInvisible = true;
    private float forceY = 3.0f;
    private bool isEnable;

	/// <summary>
	/// With stopOnInvisible the ball stays inert until first seen, even when that is reported before
	/// Start; OnBecameVisible then enables it and kicks it up.
	/// </summary>
	void Start () {
        myRb = GetComponent<Rigidbody2D>();
        if (stopOnInvisible == false) { isEnable = true; }
    }

    private void OnCollisionEnter2D(Collision2D collisionOther)
    {
        if (isEnable == true)
        {
            // Landing on a player kills vertical speed instead of bouncing.
            if (collisionOther.collider.tag == "Player")
            {
                myRb.velocity = new Vector2(myRb.velocity.x , 0);
            }
            else
            {
                // Bounce speed is between 1.5 and 3 units per second with forceY at 3.
                ranVal = Random.Range(0.5f , 1f);
                myRb.velocity = new Vector2(myRb.velocity.x , ranVal * forceY); 
            }
        }

    }

    private void OnBecameInvisible()
    {
        if (stopOnInvisible == true) { isEnable = false; }
    }

    private void OnBecameVisible()
    {
        if (isEnable != true)
        {
            isEnable = true;
            // myRb may still be null if visibility is reported before Start runs.
            if(myRb != null) { myRb.velocity = new Vector2(myRb.velocity.x, forceY); }
        }
    }

}
