/*
 * A pin that bowling balls knock over. Ball hits push it away at speed 3, and hits from other
 * enemies stop them. Any trigger contact while it is tipped over destroys it once and drops up to
 * two items.
 */
using UnityEngine;

public class EnemyBowlingPin : MonoBehaviour {

	public bool stopOnInvisible = true;
	public GameObject giveItem;
	public GameObject giveItem2;
	bool isEnable = true;
	bool isDestroyed;
	Rigidbody2D myRb;
	LevelMain levelMainScript;

	void Start () {
		myRb = GetComponent<Rigidbody2D> ();
		levelMainScript = GameObject.Find ("LevelMain").GetComponent<LevelMain> ();
	}

	void OnBecameInvisible() {
		if (stopOnInvisible == true) isEnable = false;
	}

	void OnCollisionEnter2D (Collision2D collisionOther) {
		if (isEnable == true) {
			if (collisionOther.collider.tag == "Enemy") {
				// Objects whose names contain "owling" are not stopped.
				if (collisionOther.gameObject.name.IndexOf ("owling") == -1 && collisionOther.gameObject.GetComponent<Rigidbody2D>() != null)
					collisionOther.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			} else if (collisionOther.gameObject.name == "BowlingBall") {
				// Pushes away from the ball: a ball on the left sends the pin right.
				int iDirect = (collisionOther.transform.position.x < transform.position.x ? 1 : -1);
				myRb.velocity = new Vector2 (iDirect * 3, myRb.velocity.y);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D colliderOther) {
		// Counts as tipped when tilted more than 60 degrees either way from upright.
		if (transform.eulerAngles.z > 60 && transform.eulerAngles.z < 300) 
			if (isDestroyed == false) {
				// Stops repeated trigger hits from dropping items again.
				isDestroyed = true;
				if (giveItem) 
					Instantiate (giveItem, transform.position, Quaternion.identity);
				if (giveItem2 != null) 
					Instantiate (giveItem2, transform.position, Quaternion.identity);
				levelMainScript.DestroyWithParticle (this.gameObject, "ParticleCard",true);
			}
	}
}
