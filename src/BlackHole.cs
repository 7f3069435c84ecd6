/*
 * Destroys any object whose collider enters this trigger, regardless of tag.
 */
using UnityEngine;

public class BlackHole : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D colliderOther){
		Destroy(colliderOther.gameObject);
	}
}
