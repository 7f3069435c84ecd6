/*
 * Holds a stone at its settled spot while enemies push against it, until the player first touches
 * it. It also destroys a rigidbody enemy when it falls onto that enemy fast enough.
 */
using UnityEngine;

public class StonePullPush : MonoBehaviour {

	private LevelMain levelMainScript;
	private Rigidbody2D myRb;
	private Vector2 startPos;
	private bool isFixPos=true;
	
	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		myRb=GetComponent<Rigidbody2D>();
		// startPos is recorded 2 s after Start so the stone can settle first; until then startPos
		// is the zero vector.
		Invoke("GetStartPos", 2f);
	}

	void GetStartPos(){
		startPos=(Vector2)transform.position;
	}
	
	void OnCollisionStay2D(Collision2D collisionOther) {
		if(isFixPos){
			if(collisionOther.collider.tag=="Enemy" || collisionOther.collider.tag=="EnemyRace"){
				// The stone snaps back only when it is within 0.5 units of startPos on both axes,
				// so a stone already moved further away stays where it is.
				if(Mathf.Abs(transform.position.x - startPos.x) < 0.5f){
					if(Mathf.Abs(transform.position.y - startPos.y) < 0.5f){
						transform.position=startPos;
					}
				}
			}
			else if(collisionOther.collider.tag=="Player"){
				// After the first player contact, the pinning stops for good.
				isFixPos=false;
			}
		}
		if(collisionOther.collider.tag=="Enemy" && collisionOther.gameObject.GetComponent<Rigidbody2D>()!=null){
			// A contact counts as landing on the enemy only when the stone falls faster than 2
			// units/s and is above the enemy.
			if(myRb.velocity.y < -2f){
				if(transform.position.y > collisionOther.gameObject.transform.position.y){
					levelMainScript.DestroyWithParticle(collisionOther.gameObject, "ParticleCard", true);
				}
			}
		}
	}
}
