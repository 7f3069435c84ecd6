/*
 * While its parent is named Player, limits the parent rigidbody every physics step. Vertical speed
 * is kept between -1 and 5, and horizontal speed within plus or minus slowMoveX times the step (3
 * units per second at 0.02).
 */
using UnityEngine;

public class PlayerFloat : MonoBehaviour {
	private Rigidbody2D myParentRb;

	private bool isEnable;

	private float slowMoveX = 150;
	// Use this for initialization
	void Start () {

		// Under any other parent, isEnable stays false and FixedUpdate does nothing.
		if(transform.parent.name=="Player")
		{
			myParentRb = transform.parent.gameObject.GetComponent<Rigidbody2D>();
			isEnable = true;
		}

	}

	void FixedUpdate () {


		if(isEnable)
		{
			if(myParentRb.velocity.y< -1)
				myParentRb.velocity = new Vector2 (myParentRb.velocity.x, -1);

			if(myParentRb.velocity.y>5)
				myParentRb.velocity = new Vector2 (myParentRb.velocity.x, 5);

			if(myParentRb.velocity.x>slowMoveX*Time.deltaTime)
				myParentRb.velocity = new Vector2 (slowMoveX*Time.deltaTime, myParentRb.velocity.y);
			if(myParentRb.velocity.x<-slowMoveX*Time.deltaTime)
				myParentRb.velocity = new Vector2 (-slowMoveX*Time.deltaTime, myParentRb.velocity.y);
		}
	}
}
