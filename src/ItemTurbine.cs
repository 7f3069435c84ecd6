/*
 * Pickup for the turbine power that drifts sideways and up after it spawns. After a half-second
 * grace period, the player touching it spawns the turbine prefab at the item's own position and
 * destroys the item with a particle effect.
 */
using UnityEngine;

public class ItemTurbine : MonoBehaviour {
	public GameObject turbine;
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
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart ,transform.position.y);
	}
	
	void OnTriggerStay2D(Collider2D colliderOther) {
		if(colliderOther.tag == "Player") {
			// addAlready keeps repeated Stay events from spawning a second turbine before
			// destruction completes.
			if(Time.time > timeReady && !addAlready) {
				addAlready = true;
				Instantiate(turbine,transform.position,Quaternion.identity);
				levelMainScript.DestroyWithParticle(gameObject,"ParticleShiny",true);
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D colliderOther) {
		if(colliderOther.tag == "PlatformSolid" || colliderOther.tag == "Stone" || colliderOther.tag == "CanPull") {
			// isSlowMove makes this a one-time bounce: after the first reversal, further wall
			// contacts leave the drift direction unchanged.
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
