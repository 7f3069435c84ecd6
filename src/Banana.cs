/*
 * On its first collision, splits into four copies of bananaChild thrown upward and outward, then
 * disappears.
 */
using UnityEngine;

public class Banana : MonoBehaviour {
	
	private LevelAudio levelAudio;
	public GameObject bananaChild;
	bool isBomb;
	GameObject b1;
	GameObject b2;
	GameObject b3;
	GameObject b4;

	void Start () {
				levelAudio = GameObject.Find ("LevelMain").GetComponent<LevelAudio> ();
		}
	
	void OnCollisionEnter2D(Collision2D other){
		if (isBomb == false) {
						levelAudio.PlaySound ("audioIceCream");
						// The four children start at the same point with sideways velocities of ±1
						// and ±2.5 and an upward velocity of 8. Their colliders turn solid only
						// after 0.3 seconds, so they can separate first.
						b1 = Instantiate (bananaChild, transform.position, Quaternion.identity) as GameObject;
						b2 = Instantiate (bananaChild, transform.position, Quaternion.identity) as GameObject;
						b3 = Instantiate (bananaChild, transform.position, Quaternion.identity) as GameObject;
						b4 = Instantiate (bananaChild, transform.position, Quaternion.identity) as GameObject;
						b1.GetComponent<Rigidbody2D> ().velocity = new Vector2 (1, 8);
						b2.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-1, 8);
						b3.GetComponent<Rigidbody2D> ().velocity = new Vector2 (2.5f, 8);
						b4.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-2.5f, 8);
						Invoke ("SetTrigger", 0.3f);
						isBomb = true;
						// Moving far away instead of destroying at once stops further collisions
						// while keeping the object alive for the 0.3-second SetTrigger call. The
						// object is destroyed 2 seconds later.
						transform.position = new Vector2 (500, 500);
						Destroy (gameObject, 2);
				}
	
	}
	void SetTrigger(){
		if (b1 != null) {
			b1.GetComponent<CircleCollider2D>().isTrigger=false;
		}
		if (b2 != null) {
			b2.GetComponent<CircleCollider2D>().isTrigger=false;
		}
		if (b3 != null) {
			b3.GetComponent<CircleCollider2D>().isTrigger=false;
		}
		if (b4 != null) {
			b4.GetComponent<CircleCollider2D>().isTrigger=false;
		}
	}
}
