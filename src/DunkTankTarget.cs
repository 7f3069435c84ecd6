/*
 * Destroys an object named KeyName when it hits this collider from the side the parent faces,
 * awards itemPoint and deactivates the parent. Colliders tagged "CanHold" trigger a short yellow
 * flash with a sound instead. isDone blocks further key matches while the destroy coroutine is
 * running.
 */
using UnityEngine;
using System.Collections;

public class DunkTankTarget : MonoBehaviour {

    public string KeyName;
    public int itemPoint = 1;

    private bool facingRight;
    private bool isAddPoint;
    private bool isDone;

    private LevelMain levelMainScript;
    private LevelAudio levelMainAudio;

    private SpriteRenderer mySR;
    private bool isFlashed;

    private void Start() {

        levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
        levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();

        mySR = gameObject.GetComponentInParent<SpriteRenderer>();
        // A negative parent x-scale counts as facing right; this is read once here, so later flips
        // are not seen.
        facingRight = transform.parent.localScale.x >= 0 ? false : true;
    }

    private void OnCollisionEnter2D(Collision2D other) {

        if (other.gameObject.name == KeyName) {
            if (!isDone) {
                // The key must come from the facing side: when facing right, its x must be greater
                // than this object's x.
                if (facingRight && other.transform.position.x > transform.position.x ||
                    !facingRight && other.transform.position.x < transform.position.x) {
                    // Vertical window of ±0.7 units; a target at y = 2 accepts keys from y = 1.3
                    // to 2.7.
                    if (other.transform.position.y >= transform.position.y - 0.7f) {
                        if (other.transform.position.y <= transform.position.y + 0.7f) {
                            isDone = true;
                            StartCoroutine(DestroyObject(other.gameObject));
                        }
                    }
                }
            }
        } else if (other.collider.tag == "CanHold") {
            StartCoroutine(MakeFlash());
        }
    }

    private IEnumerator MakeFlash() {
        // isFlashed keeps hits that arrive mid-flash from starting an overlapping flash; the
        // sequence takes three 0.1 s waits.
        if (!isFlashed) {
            levelMainAudio.PlaySound("audioReflex");
            isFlashed = true;
            mySR.color = new Color(1, 1, 0, 1);
            yield return new WaitForSeconds(0.1f);
            mySR.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(0.1f);
            mySR.color = new Color(1, 1, 0, 1);
            yield return new WaitForSeconds(0.1f);
            mySR.color = new Color(1, 1, 1, 1);
            isFlashed = false;
        }
    }

    private IEnumerator DestroyObject(GameObject keyForUnlock) {
        levelMainScript.DestroyWithParticle(keyForUnlock, "ParticleShiny", true);
        yield return new WaitForSeconds(0.1f);

        // Points are awarded only for a positive itemPoint, and isAddPoint ensures only one award
        // per pass.
        if ( itemPoint > 0 && !isAddPoint) {
            isAddPoint = true;
            GameObject.Find("LevelMain").GetComponent<LevelMain>().MakeItemPoint(itemPoint);
            GameObject.Find("LevelMain").GetComponent<LevelAudio>().PlaySound("audioItem");
        }

        // Flags are reset before the parent is deactivated, so a reactivated target can accept a
        // key again.
        isDone = false;
        isAddPoint = false;
        levelMainScript.SpawnParticle(this.transform.parent.gameObject, "ParticleCard", true);
        this.transform.parent.gameObject.SetActive(false);
    }
}
