/*
 * A physics can under a table parent: it pushes itself away from the ball, flashes when hit by the
 * player or by tagged objects, and nudges lightened neighbour cans. When it has tipped far enough
 * and enters a trigger, it reports a point to its CanTable, spawns a particle and removes itself.
 * Start caches the level services and sets a heavy mass of 100, and collisions are ignored for the
 * first three seconds. The parent table can lower every child's mass to 10 for a moment, which is
 * what the neighbour-nudging branch checks for.
 */
using System.Collections;
using UnityEngine;

public class Can : MonoBehaviour {
    /// <summary>
    /// Stops one tip from reporting a point twice within 0.5 s; DelayResetAddPoint clears it.
    /// </summary>
    private bool        isAddPoint;
    public string        ballName = "BaseBall";
    /// <summary>
    /// Set once the can has tipped and scored, and never cleared, so each can scores at most once.
    /// </summary>
    private bool        isDestroyed;
    private int            itemPoint = 1;
    private LevelMain    levelMainScript;
    private LevelAudio    levelMainAudio;
    
    private bool        LockCoroutine;
    private CanTable    canTable;
    /// <summary>
    /// The last object named ballName that hit this can; it is passed to the table, which destroys
    /// it when the table completes.
    /// </summary>
    private GameObject    currentBall;
    private SpriteRenderer    mySR;
    private Rigidbody2D    myRb;
    /// <summary>
    /// Collisions before this time are ignored, giving the scene three seconds to settle after
    /// Start.
    /// </summary>
    private float        startTime;

    void Start() {
        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
        mySR = GetComponent<SpriteRenderer>();
        myRb = GetComponent<Rigidbody2D>();
        // A mass of 100 keeps ordinary contacts from shoving the can; CanTable.MakeCanReflex drops
        // it to 10 for one second.
        myRb.mass = 100;
        canTable = GetComponentInParent<CanTable>();
        startTime = Time.time + 3;
    }

    private bool isFlashed;
    IEnumerator MakeFlash() {
        if (isFlashed == false) {
            // While kinematic, contacts do not move the can for the roughly 0.3 s
            // yellow-white-yellow flash; isFlashed stops overlapping flashes.
            myRb.isKinematic = true;
            isFlashed = true;
            mySR.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            yield return new WaitForSeconds(0.1f);
            mySR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            yield return new WaitForSeconds(0.1f);
            mySR.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            yield return new WaitForSeconds(0.1f);
            mySR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            myRb.isKinematic = false;
            isFlashed = false;
        }
    }

    /// <summary>
    /// Knocks the player back 1.5 horizontally and 4 upward and disables movement; LockCoroutine
    /// blocks a second run for 0.4 s.
    /// </summary>
    IEnumerator MakePlayerReflex(GameObject player) {
        if (LockCoroutine == false) {
            LockCoroutine = true;
            // The result is -1 when the can is right of the player, so the push points away from
            // the can. For example, a can at x=5 and a player at x=3 give -1, and the player goes
            // left.
            int xReflex = ((transform.position.x > player.transform.position.x)?-1:1);
            player.GetComponentInParent<PlayerControl>().SetStatus("canMove", false, true);
            player.GetComponentInParent<Rigidbody2D>().velocity = new Vector2(xReflex * 1.5f, 4);
            yield return new WaitForSeconds(0.4f);
            LockCoroutine = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collisionOther) {
        if (Time.time > startTime) {
            levelMainAudio.PlaySound("audioBubblePop");
            // For a ball coming from the left, xReflex is -1, so the can gets x velocity +4 and
            // flies right, away from the ball, spinning at -120.
            int xReflex = ((transform.position.x > collisionOther.transform.position.x)?-1:1);
            if (collisionOther.collider.name == ballName){
                currentBall = collisionOther.gameObject;
                myRb.velocity = new Vector2(xReflex * -4, 3);
                myRb.angularVelocity = (120 * xReflex);
            } else if (collisionOther.collider.tag == "Player") {
                StartCoroutine(MakeFlash());
            } else if (collisionOther.gameObject.GetComponent<Rigidbody2D>() != null && collisionOther.gameObject.name.Substring(0, 3) == "Can" && collisionOther.gameObject.GetComponent<Rigidbody2D>().mass <= 10) {
                collisionOther.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(xReflex * 2, 3);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D colliderOther) {
        // eulerAngles.z lies in [0, 360), so 60 < z < 300 means tilted more than 60° either way.
        // For example, 45 or 330 still counts as upright.
        if (transform.eulerAngles.z > 60) {
            if (transform.eulerAngles.z < 300 && isDestroyed == false) {
                isDestroyed = true;
                if (itemPoint > 0 && isAddPoint == false) {
                    isAddPoint = true;
                    canTable.AddTablePoint(itemPoint, currentBall);
                    Invoke("DelayResetAddPoint", 0.5f);
                }
                levelMainScript.SpawnParticle(gameObject, "ParticleGarbage", true);
                // Moves the can away from where it touched the trigger for the two seconds before
                // Destroy runs.
                transform.position = Vector2.zero;
                Destroy(gameObject, 2.0f);
            }
        }
        // A tagged object that is the ball makes the table lighten all cans; any other tagged
        // object is bounced away and the can flashes.
        if (colliderOther.tag == "Enemy" || colliderOther.tag == "CanHold" || colliderOther.tag == "CanPull") {
            if (colliderOther.name == ballName) {
                canTable.ChangeCanMass();
            } else {
                int xReflex = ((transform.position.x > colliderOther.transform.position.x)?-1:1);
                if (colliderOther.gameObject.GetComponent<Rigidbody2D>() != null) {
                    colliderOther.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(xReflex * 2, 3);
                }
                StartCoroutine(MakeFlash());
            }
        }
    }

    private void DelayResetAddPoint() {
        isAddPoint = false;
    }
}
