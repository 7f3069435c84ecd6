/*
 * A pickup that resets a time bomb when the player touches it. It restarts the "Timer" animation
 * from its first frame, stops the bomb's sound, scores itemPoint through LevelMain and removes
 * itself with a particle effect. If no timer is assigned or found by the name "Timer", touching it
 * does nothing, and isAddPoint keeps it from scoring twice.
 */
using UnityEngine;

public class Counter : MonoBehaviour {
	public GameObject timer;
	public int itemPoint = 1;
	private bool isAddPoint;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;

	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		if(timer == null) {
			timer = GameObject.Find("Timer");
		}
	}
	void OnTriggerEnter2D(Collider2D colliderOther) {
		if(colliderOther.tag == "Player") {
			if(!isAddPoint) {
				if(timer != null) {
					timer.GetComponent<Animator>().Play("Timer",-1,0.0f);
					timer.GetComponent<EnemyTimeBomb>().StopSound();
					isAddPoint = true;
					levelMainAudio.PlaySound("audioItem");
					levelMainScript.MakeItemPoint(itemPoint);
					levelMainScript.DestroyWithParticle(this.gameObject,"ParticleShiny",true);
				}
			}
		}
	}
}
