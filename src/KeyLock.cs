/*
 * Lock that opens when a GameObject named keyName enters its trigger. A coroutine takes the key
 * from the player if it is held and slides it toward the lock. Then it awards itemPoint if that is
 * positive and destroys both lock and key with particles. isDone makes the sequence run only once.
 */
using UnityEngine;
using System.Collections;

public class KeyLock : MonoBehaviour {
	public string keyName;
	public int itemPoint;
	private bool isAddPoint;
	private bool isDone;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	
	void Start () {
		levelMainScript = GameObject.Find ("LevelMain").GetComponent<LevelMain> ();
		levelMainAudio = GameObject.Find ("LevelMain").GetComponent<LevelAudio> ();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.name == keyName && !isDone) {
			isDone = true;
			StartCoroutine(DestroyAllObject(other.gameObject));
		}
	}
	
	void MakeDestroy (GameObject keyForUnlock) {
		if (itemPoint > 0 && !isAddPoint) {
			isAddPoint = true;
			levelMainScript.MakeItemPoint (itemPoint);
			levelMainAudio.PlaySound ("audioItem");
		}
		levelMainScript.DestroyWithParticle (gameObject,"ParticleCard",true);
		levelMainScript.DestroyWithParticle (keyForUnlock,"ParticleShiny",true);
	}
	
	IEnumerator DestroyAllObject(GameObject keyForUnlock) {
		// A parent named ObjectCheckAction means the player holds the key, so the key is released
		// through PlayerAction and reparented to the lock.
		if (keyForUnlock.transform.parent.name == "ObjectCheckAction") {
			keyForUnlock.transform.GetComponentInParent<PlayerAction> ().MakeUnhold (keyForUnlock);
			keyForUnlock.transform.parent = gameObject.transform;
		}
		float xDirection = keyForUnlock.transform.position.x < gameObject.transform.position.x ? -0.4f : 0.4f;
		// Each of 15 steps moves the key 10% of the way to a point 0.4 units to its side of the
		// lock and 0.25 up, leaving about 21% (0.9^15) of the gap. Its collider becomes a trigger.
		for(int i = 0; i < 15; i++) {
			keyForUnlock.transform.position = Vector3.Lerp (new Vector3(keyForUnlock.transform.position.x,keyForUnlock.transform.position.y ,keyForUnlock.transform.position.z),new Vector3(transform.position.x + xDirection,transform.position.y + 0.25f ,transform.position.z),0.1f);
			keyForUnlock.GetComponent<BoxCollider2D>().isTrigger = true;
			yield return new WaitForSeconds (0.01f);
		}
		MakeDestroy (keyForUnlock);
	}
}
