/*
 * While touching an object tagged Enemy, moves away from it at 4 units per second, and stops when
 * the contact ends.
 */
using UnityEngine;

public class BicycleDuck : MonoBehaviour {

	void OnCollisionStay2D(Collision2D other){
		if (other.collider.tag == "Enemy") {
				if(transform.position.x>other.transform.position.x){
					GetComponent<Rigidbody2D>().velocity=Vector2.right*4f;
				}else{
					GetComponent<Rigidbody2D>().velocity=Vector2.left*4f;
				}
		}
	}
	void OnCollisionExit2D(Collision2D other){
		if (other.collider.tag == "Enemy") {
			GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		}
	}
}
