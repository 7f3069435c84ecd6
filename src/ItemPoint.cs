/*
 * Collectible that, when the player enters its trigger, plays the item sound, passes itemPoint to
 * LevelMain.MakeItemPoint and destroys itself with a particle effect.
 */
using UnityEngine;

public class ItemPoint : MonoBehaviour {
	public int itemPoint = 1;
	private bool isAddPoint;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	
	void Start () { 
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
	}
	
	void OnTriggerEnter2D(Collider2D colliderOther) {
		// isAddPoint lets only the first player contact count, even if another trigger event
		// arrives before the object is gone.
		if (colliderOther.tag == "Player" && !isAddPoint) {
			isAddPoint = true;
			levelMainAudio.PlaySound("audioItem");
			levelMainScript.MakeItemPoint(itemPoint);
			levelMainScript.DestroyWithParticle(gameObject,"ParticleShiny",true);
		}
	}
}
