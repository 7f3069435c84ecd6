using UnityEngine;

/// <summary>
/// Ground sensor for objects other than the player (Hourse reads it from its first child): touching
/// any non-trigger collider counts as ground, and other triggers are ignored.
/// </summary>
public class SimpleCheckGround : MonoBehaviour {
	public bool isGrounded;

	void OnTriggerStay2D(Collider2D other) {
		if(other.isTrigger==false)
			isGrounded = true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.isTrigger==false)
			isGrounded = true;
	}

	void OnTriggerExit2D(Collider2D other) {
		// Cleared on any solid exit, even while another collider still touches; OnTriggerStay2D
		// sets it again on the next physics step.
		if(other.isTrigger==false)
			isGrounded = false;
	}
}
