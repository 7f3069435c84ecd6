/*
 * Ball that destroys an enemy it touches, and itself. A half-second cooldown shared through
 * ApplicationData.nextTimeItemArmy limits kills to one per half-second across all balls.
 */
using UnityEngine;

public class JugglingBall : MonoBehaviour {
	private LevelMain levelMain;

	void Start () {
		levelMain = GameObject.Find ("LevelMain").GetComponent<LevelMain> ();
	}

	void OnTriggerEnter2D(Collider2D other) {
		// For enemy
		if(other.tag == "Enemy" && Time.time > ApplicationData.nextTimeItemArmy) {
			// For enemy army has health
			if (other.gameObject.GetComponent<EnemyHealth> () != null) {
					// An enemy with EnemyHealth is only killed when fullHealth is 1; a tougher one
					// leaves both objects untouched.
					if (other.gameObject.GetComponent<EnemyHealth> ().fullHealth == 1) { // 1 hit
							ApplicationData.nextTimeItemArmy = Time.time + 0.5f;
							levelMain.DestroyWithParticle (other.gameObject, "ParticleCard", true);
							Destroy (gameObject);
					}
			}
			// For enemy
			else if (other.gameObject.GetComponent<EnemyBowlingPin> () != null || other.gameObject.GetComponent<EnemyTrap> () != null) {
				ApplicationData.nextTimeItemArmy = Time.time + 0.5f;
				levelMain.DestroyWithParticle (other.gameObject, "ParticleCard", true);
				Destroy (gameObject);
			} 
		}
	}
}
