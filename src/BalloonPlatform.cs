/*
 * Makes a platform bob on a tiny circle and sink while the object named ObjectCheckGrounded
 * overlaps it, then rise back and resume bobbing. Collisions with non-Player objects decide
 * whether the platform is resting on something below and must stop sinking.
 */
using UnityEngine;

public class BalloonPlatform : MonoBehaviour {
	private float radiusX;
	private float degreeSpeed=70;
	private float radiusY=0.06f;
	Vector3 v;
	Vector3 centerPosition;
	bool isEnable=true;
	bool isUp;
	bool isCollision;
	float failSpeed=0.04f;
	float startXPos;
	float startYPos;
	GameObject currentCollisionObj;
	void Start () {
		centerPosition=transform.position;
		transform.position=new Vector3(centerPosition.x+radiusX,centerPosition.y+radiusY,centerPosition.z);
		v=transform.position-centerPosition;
		startXPos=transform.position.x;
		startYPos=transform.position.y;
	}
	void OnCollisionEnter2D(Collision2D collision){
		if (collision.collider.tag != "Player") {
						currentCollisionObj=collision.gameObject;
						// Only an object whose centre is lower than the platform's counts as
						// support that halts sinking.
						if (transform.position.y>collision.transform.position.y){
								isCollision=true;
						}
				}
	}
	void OnCollisionExit2D(Collision2D collision){
		if (collision.collider.tag != "Player") {
			currentCollisionObj=null;
			isCollision=false;
		}
	}
	void OnTriggerStay2D(Collider2D other){
		if (other.name=="ObjectCheckGrounded") {
						isEnable = false;
			if(isCollision==false){
				// OnTriggerStay2D runs each physics step, so the platform sinks 0.04 units per
				// step while held at its start X.
				transform.position=new Vector2(startXPos,transform.position.y-failSpeed);
			}
				}
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.name=="ObjectCheckGrounded") {
			// With no recorded contact, any stale support flag is cleared when the overlap begins.
			if(currentCollisionObj==null){
				isCollision=false;
			}
			isUp=false;
		}

	}
	void OnTriggerExit2D(Collider2D other){
		if (other.name=="ObjectCheckGrounded") {
			// Tells FixedUpdate to lift the platform, and the orbit stays off until the start
			// height is reached.
			isUp=true;
		}
	}
	void FixedUpdate() {
		if (isEnable) {
			v = Quaternion.AngleAxis(degreeSpeed * Time.deltaTime, Vector3.forward) * v;
			transform.position = centerPosition + v;
		} else if(isUp){
			// Rises at twice the sinking speed until it reaches its start height, then restarts
			// the orbit from its start point around the original centre.
			if(transform.position.y<startYPos){
				transform.position=new Vector2(startXPos,transform.position.y+(failSpeed*2));
			}else{
				isUp=false;
				isEnable=true;
				centerPosition=new Vector3(startXPos-radiusX,startYPos-radiusY,transform.position.z);
				transform.position=new Vector3(centerPosition.x+radiusX,centerPosition.y+radiusY,centerPosition.z);
				v=transform.position-centerPosition;
			}
		}
	}
}
