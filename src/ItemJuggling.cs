/*
 * Pickup for the juggling power that drifts sideways and up. After a half-second grace period, the
 * player touching it spawns the juggling prefab at the item's position and destroys the item with
 * a particle effect. Its first wall, stone or pullable contact after the grace period reverses its
 * sideways drift.
 */
using UnityEngine;

public class ItemJuggling : MonoBehaviour {
	public GameObject juggling;
	private float xPosDirection;
	private float xPosStart;
	private bool addAlready;
	private LevelMain levelMainScript;
	private bool isSlowMove;
	private float timeReady = 0.5f;

	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		
		timeReady += Time.time;
		
		// random direction
		ApplicationData.itemDirectionX *= -1;
		xPosDirection = ApplicationData.itemDirectionX;
		// Initial sideways nudge of up to 30 times the current frame time in the chosen direction;
		// with a 0.02 s frame that is at most 0.6 units.
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart ,transform.position.y);
	}
	
	void OnTriggerStay2D(Collider2D colliderOther) {
		if(colliderOther.tag == "Player") {
			if(Time.time > timeReady && !addAlready) {
				addAlready = true;
				Instantiate(juggling,transform.position,Quaternion.identity);
				levelMainScript.DestroyWithParticle(gameObject,"ParticleShiny",true);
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
