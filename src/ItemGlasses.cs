/*
 * Pickup that drifts sideways and upward after it spawns. Once its half-second grace period has
 * passed, the player touching it spawns the bigGlasses prefab two units above the player, sets the
 * shared ApplicationData.isShowItemInGiftBox flag, and removes the item with a large particle
 * effect. The first solid platform, stone or pullable object it touches reverses its sideways
 * drift.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGlasses : MonoBehaviour {
	public GameObject bigGlasses;
	private float xPosDirection;
	private float xPosStart;
	private bool addAlready;
	private LevelMain levelMainScript;
	private bool isSlowMove;
	/// <summary>
	/// Grace delay in seconds. Start adds Time.time to it, so it becomes the absolute time before
	/// which pickup and bouncing are ignored.
	/// </summary>
	private float timeReady = 0.5f;
	
	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		timeReady += Time.time;
		
		// random direction
		ApplicationData.itemDirectionX *= -1;
		xPosDirection = ApplicationData.itemDirectionX;
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart ,transform.position.y);
	}
	
	void OnTriggerStay2D(Collider2D colliderOther) {
		if(colliderOther.tag == "Player") {
			// Using Stay rather than Enter lets a player who already overlaps when the grace
			// period ends still collect the item. addAlready stops repeat spawns on later physics
			// steps before the item is destroyed.
			if(Time.time > timeReady && !addAlready) {
				addAlready = true;
				ApplicationData.isShowItemInGiftBox = true;
				Vector2 stmp = new Vector2(colliderOther.transform.position.x, colliderOther.transform.position.y + 2);
				Instantiate(bigGlasses, stmp, Quaternion.identity);
				levelMainScript.DestroyWithParticle(gameObject,"ParticleShinyBig",true);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D colliderOther) {
		if(colliderOther.tag == "PlatformSolid" || colliderOther.tag == "Stone" || colliderOther.tag == "CanPull") {
			if(!isSlowMove && Time.time > timeReady) {
				isSlowMove = true;
				xPosDirection *= -1;
			}
		}
	} 
	
	void FixedUpdate () {
		transform.position = new Vector2(transform.position.x + (xPosDirection * 3 * Random.value * Time.deltaTime),transform.position.y +(0.6f * Time.deltaTime));
	}
}
