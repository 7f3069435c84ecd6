/*
 * Moves its parent along the parent's right axis while spinning about Y, swapping front and back
 * sprites each half turn. On a non-player hit or a timer, it reverses and briefly turns into a
 * trigger.
 */
using UnityEngine;

public class EnemyCard : MonoBehaviour {

	public float moveForceX = 1.5f;
	public float flipTime = 7;

	Rigidbody2D myParentRb;
	Vector3 startPos;
	SpriteRenderer mySp;
	SpriteRenderer myChildSp;
	int countRotate;
	/// <summary>
	/// At 5 degrees per step, the first swap comes after 18 steps (90°, edge-on) and later ones
	/// every 36 (180°).
	/// </summary>
	int nextFlip = 18;

	void Start () {
		startPos = transform.position;
		myParentRb = transform.parent.gameObject.GetComponent<Rigidbody2D> ();
		if (myParentRb.velocity.x < 0) moveForceX *= -1;
		Invoke ("MakeFlip", flipTime/2);
		mySp = GetComponent<SpriteRenderer> ();
		myChildSp = transform.GetChild (0).GetComponent<SpriteRenderer> ();
	}

	void FixedUpdate () {
		transform.Rotate (Vector3.up,5);
		countRotate++;
		if (countRotate >= nextFlip) {
			myChildSp.enabled = !myChildSp.enabled;
			mySp.enabled = !mySp.enabled;
			nextFlip = 36;
			countRotate = 0;
		}
		// Moves the parent through startPos, so physics velocity does not build up on it.
		startPos += transform.parent.right * Time.deltaTime * moveForceX;
		transform.parent.position = startPos;
	}

	void OnCollisionEnter2D(Collision2D other){
		if (other.collider.tag != "Player") {
			MakeFlip ();		
		}
	}

	void MakeTrigger(){
		GetComponent<BoxCollider2D>().isTrigger = true;
		CancelInvoke ("SetTrigger");
		Invoke ("SetTrigger", 0.5f);
	}

	/// <summary>
	/// Skipped while already a trigger. A reversal makes it pass through things for 1 second and
	/// restarts the flipTime timer.
	/// </summary>
	void MakeFlip(){		
		if (GetComponent<BoxCollider2D> ().isTrigger == false) {
			moveForceX = moveForceX * -1;
			GetComponent<BoxCollider2D> ().isTrigger = true;
			CancelInvoke ("SetTrigger");
			Invoke ("SetTrigger", 1);
			CancelInvoke ("MakeFlip");
			Invoke ("MakeFlip", flipTime);
		}
	}

	void SetTrigger(){
		GetComponent<BoxCollider2D>().isTrigger = false;
	}
}
