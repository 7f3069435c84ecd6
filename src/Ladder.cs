/*
 * Ladder collider that turns solid while a pullable object is inside it. When that object leaves,
 * the collider goes back to being a trigger only if it started as one.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	private bool isTriggerStart;
	
	void Start () {
		isTriggerStart = GetComponent<BoxCollider2D>().isTrigger;
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "CanPull") {
			GetComponent<BoxCollider2D>().isTrigger = false;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "CanPull" && isTriggerStart) {
			GetComponent<BoxCollider2D>().isTrigger = true;
		}
	}
}
