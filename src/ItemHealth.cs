/*
 * Health pickup that drifts sideways and upward after it spawns. Once its half-second grace period
 * has passed, the player touching it gets healthPoint through PlayerHealth, and the item is
 * destroyed with a particle effect. The first solid platform, stone or pullable object it touches
 * reverses its sideways drift; later contacts do not.
 */
using UnityEngine;

public class ItemHealth : MonoBehaviour {
	public bool plusFullHealth = false;
	public int healthPoint = 1;
	private float xPosDirection;
	private float xPosStart;
	private bool addAlready;
	private LevelMain levelMainScript;
	private bool isSlowMove;
	private float timeReady = 0.5f;
	
	void OnTriggerStay2D(Collider2D colliderOther) {
		if(colliderOther.tag == "Player") {
			if(Time.time > timeReady) {
				AddHealth(colliderOther);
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
	
	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		timeReady += Time.time;
		
		// random direction
		ApplicationData.itemDirectionX *= -1;
		xPosDirection = ApplicationData.itemDirectionX;
		xPosStart = Random.value * 30 * Time.deltaTime * xPosDirection;
		transform.position = new Vector2(transform.position.x + xPosStart ,transform.position.y);
	}
	
	void FixedUpdate () {
		// Each physics step the item rises 0.6 units per second and moves sideways in
		// xPosDirection at a random 0 to 3 units per second, which gives a jittery path.
		transform.position = new Vector2(transform.position.x + (xPosDirection * 3 * Random.value * Time.deltaTime),transform.position.y +(0.6f * Time.deltaTime));
	}
	
	void AddHealth(Collider2D colliderOther) {
		if(!addAlready) {
			addAlready = true;
			// With plusFullHealth set, AddFullHealth runs first, and AddHealth still runs after it
			// with the same healthPoint.
			if(plusFullHealth){
				colliderOther.gameObject.GetComponent<PlayerHealth>().AddFullHealth(healthPoint);
			}
			colliderOther.gameObject.GetComponent<PlayerHealth>().AddHealth(healthPoint);
			levelMainScript.DestroyWithParticle(gameObject,"ParticleShiny",true);
		}
	}
}
