/*
 * A cup that scores when the object named targetObjectName falls into it from above. It stops that
 * object, adds itemPoint through LevelMain, plays a sound and destroys the falling object with a
 * particle effect, while the cup stays. isAddPoint blocks scoring for half a second, after which
 * the cup can score again.
 */
using UnityEngine;

public class Cup : MonoBehaviour {
	public  string targetObjectName = "IceCream";
	public int itemPoint = 1;
	private bool isAddPoint;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	void Start () {
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
	}
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.name == targetObjectName) {
			if(other.GetComponent<Rigidbody2D>().velocity.y < 0) {
				// An itemPoint of zero or less turns the cup off.
				if(itemPoint > 0) {
					if(!isAddPoint) {
						// Falling and being above the cup's centre together mean entry through the
						// top, not from the side or below.
						if(transform.position.y < other.transform.position.y) {
							other.GetComponent<Rigidbody2D>().velocity =Vector2.zero;
							isAddPoint = true;
							levelMainScript.MakeItemPoint(itemPoint);
							levelMainAudio.PlaySound("audioItem");
							Invoke("DelayResetAddPoint",0.5f);
							levelMainScript.DestroyWithParticle(other.gameObject,"ParticleShiny",true);
						}
					}
				}
			}
		}
	}
	void DelayResetAddPoint() {
		isAddPoint = false;
	}
}
