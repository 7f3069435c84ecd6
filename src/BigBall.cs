/*
 * When the player hits it from below while rising, within 0.5 units of its centre horizontally,
 * sets the ball's upward speed to 10 and keeps its sideways speed.
 */
using UnityEngine;

public class BigBall : MonoBehaviour {
	Rigidbody2D myRb;
	void Start () {
		myRb=GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter2D(Collision2D other){
		if (other.collider.tag == "Player") {
			Rigidbody2D anOtherRB=other.gameObject.GetComponent<Rigidbody2D>();
			if(transform.position.y>other.transform.position.y){
				if(transform.position.x-0.5f<other.transform.position.x){
					if(transform.position.x+0.5f>other.transform.position.x){
						
						if(anOtherRB.velocity.y>0){
							myRb.velocity=new Vector2(myRb.velocity.x,10f);
						}
					}
				}
			}
		}
	}
}
