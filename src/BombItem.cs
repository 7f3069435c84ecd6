/*
 * A bomb that goes off once when it touches an object tagged Enemy or Boss that has no EnemyRacing
 * component. Enemies with EnemyHealth take one point of damage. Other qualifying objects are
 * removed through LevelMain.DestroyWithParticle. Either way the starBomb prefab is spawned and the
 * bomb destroys itself 0.1 seconds later. Solid collisions and trigger contacts run the same
 * steps. The trigger path also knocks the player back when the bomb, parented under
 * ObjectCheckAction, touches a PlatformSolid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BombItem : MonoBehaviour {
    LevelMain levelMain;
    public GameObject starBomb;
    /// <summary>
    /// Set on the first hit so that further contacts during the 0.1-second destroy delay do
    /// nothing.
    /// </summary>
    bool isBomb;
    GameObject player;
    /// <summary>
    /// Stops a second knockback from starting until 0.4 seconds after the last one began.
    /// </summary>
    bool LockCoroutine;

    /// <summary>
    /// Finds objects by the names Player and LevelMain; if LevelMain is absent, the GetComponent
    /// call throws.
    /// </summary>
    void Start() {
        player = GameObject.Find("Player");
        levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
    }

	void OnCollisionEnter2D(Collision2D other)
	{
        // Only Enemy or Boss tags count; everything else is ignored here.
        if (other.collider.tag == "Enemy" || other.collider.tag == "Boss")
        {
            if (other.gameObject.GetComponent("EnemyRacing") == null)
            {
                if (!isBomb)
                {
                    if (other.gameObject.GetComponent<EnemyHealth>() != null)
                    {
                        other.gameObject.GetComponent<EnemyHealth>().AddDamage(1);
                        Instantiate(starBomb, this.transform.position, Quaternion.identity);
                        isBomb = true;
                        Destroy(gameObject, 0.1f);
                    }
                    else if (other.gameObject.GetComponent<Rigidbody2D>() != null || other.gameObject.name.IndexOf("non") != -1 || other.gameObject.name.IndexOf("pike") != -1)
                    {
                        // When the hit object has no SpriteRenderer but has a parent, the parent
                        // is the object destroyed.
                        if (other.gameObject.GetComponent<SpriteRenderer>() == null && other.transform.parent != null)
                        {
                            levelMain.DestroyWithParticle(other.transform.parent.gameObject, "ParticleCard", true);
                        }
                        else
                        {
                            levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
                        }
                        Instantiate(starBomb, this.transform.position, Quaternion.identity);
                        isBomb = true;
                        Destroy(gameObject, 0.1f);
                    }
                }                
            }
        }
	}

	/// <summary>
	/// Same hit rules as the collision handler, plus the platform knockback case.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.tag == "Enemy" || other.tag == "Boss")
        {
            if (other.gameObject.GetComponent("EnemyRacing") == null)
            {
                if (!isBomb)
                {
                    if (other.gameObject.GetComponent<EnemyHealth>() != null)
                    {
                        other.gameObject.GetComponent<EnemyHealth>().AddDamage(1);
                        Instantiate(starBomb, this.transform.position, Quaternion.identity);
                        isBomb = true;
                        Destroy(gameObject, 0.1f);
                    }
                    else if (other.gameObject.GetComponent<Rigidbody2D>() != null || other.gameObject.name.IndexOf("non") != -1 || other.gameObject.name.IndexOf("pike") != -1)
                    {                        
                        if (other.gameObject.GetComponent<SpriteRenderer>() == null && other.transform.parent != null)
                        {
                            levelMain.DestroyWithParticle(other.transform.parent.gameObject, "ParticleCard", true);
                        }
                        else
                        {
                            levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
                        }
                        Instantiate(starBomb, this.transform.position, Quaternion.identity);
                        isBomb = true;
                        Destroy(gameObject, 0.1f);
                    }
                }                
            }
        }
        else if (other.tag == "PlatformSolid" && this.transform.parent != null && this.transform.parent.gameObject.name == "ObjectCheckAction")
        {
            StartCoroutine(MakePlayerReflex());
        }
	}

    IEnumerator MakePlayerReflex() {
        if (!LockCoroutine) {
            LockCoroutine = true;
            // Pushes the player away from the bomb: bomb at x=5 and player at x=3 gives -1, so
            // velocity becomes (-1.3, 2); equal x values give +1.
            int xReflex = this.transform.position.x > player.transform.position.x ? -1 : 1;
            player.GetComponentInParent<PlayerControl>().SetStatus("canMove", false, true);
            player.GetComponentInParent<Rigidbody2D>().velocity = new Vector2(xReflex * 1.3f, 2f);
            levelMain.GetComponent<LevelAudio>().PlaySound("audioReflex");
            // The lock stays held for 0.4 seconds, so repeated platform triggers in that window
            // start no new knockback.
            yield return new WaitForSeconds(0.4f);
            LockCoroutine = false;
		}
    }
}
