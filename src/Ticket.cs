/*
 * Places a booth ticket at start. It can pick at random between the slot just above the SoldOut
 * sign and an alternate spot. While it sits in the booth it stays kinematic until the player
 * touches it, and it spins about x whenever it falls.
 */
using UnityEngine;
using System.Collections;

public class Ticket : MonoBehaviour {

	public bool randomTicketPos=true;
	private Rigidbody2D myRb;
	private bool isStartStat;
	private GameObject ticket;
	private GameObject soldOut;
	private Vector2 soldOutPos;
	private Vector2 alterPos;
	private Vector2 boothPos;
	private Vector2 electricboxPos;
	private float marginY=0.031f;
	private bool isLockFlip;

	void Start () {
		myRb=GetComponent<Rigidbody2D>();
		if(transform.parent!=null){
			soldOut=transform.parent.Find("SoldOut").gameObject;
			soldOutPos=(Vector2)soldOut.transform.position;
			
			if(randomTicketPos){
				// The booth slot is marginY (0.031) above SoldOut, which is inside the 0.1 y
				// tolerance used for the booth check.
				boothPos=new Vector2(soldOutPos.x, soldOutPos.y+marginY);
				// If the ticket was placed away from the booth (x differs, or y is more than 0.1
				// off), that placement becomes the alternate spot. Otherwise the alternate spot is
				// 1.4 right and 1 up from the ElectricBox under the grandparent.
				if((transform.position.x!=soldOutPos.x||
				   (transform.position.y > soldOutPos.y+0.1f || transform.position.y < soldOutPos.y-0.1f)))
				{
					alterPos=(Vector2)transform.position;
				}
				else{
					electricboxPos=transform.parent.parent.Find("ElectricBox").position;
					alterPos=new Vector2(electricboxPos.x+1.4f, electricboxPos.y+1f);
				}
				Vector2 randomPos;
				int plusMinus=0;
				// With int arguments, Random.Range excludes the upper bound, so plusMinus is 0 or
				// 1 and each spot has equal odds.
				plusMinus=Random.Range(0, 2);
				if(plusMinus==1)
					randomPos=alterPos;
				else
					randomPos=boothPos;
				transform.position=randomPos;
			}
			
			// An exact x match and y within 0.1 mark a booth ticket: it is frozen and the SoldOut
			// sign is destroyed.
			if(transform.position.x==soldOutPos.x){
				if(transform.position.y < soldOutPos.y+0.1f && transform.position.y > soldOutPos.y-0.1f){
					myRb.isKinematic=true;
					isStartStat=true;
					Destroy(soldOut);
				}
			}			
		}
	}
	
	void OnCollisionEnter2D(Collision2D other) {
		if(isStartStat){
			if(other.collider.tag=="Player"){
				isStartStat=false;
				// The first player contact releases the ticket to physics unless its parent is
				// tagged PlayerCheckAction.
				if(transform.parent.tag!="PlayerCheckAction"){
					myRb.isKinematic=false;
				}
			}
		}
	}
	
	void Update () {
		// Flip is started on every frame of falling; isLockFlip makes the extra calls return at
		// once.
		if(myRb.velocity.y<-0.1f){
			StartCoroutine(Flip());
		}
	}
	
	IEnumerator Flip(){
		if(!isLockFlip){
			isLockFlip=true;
		// Thirty-six steps of 10 degrees make one full turn. The loop stops early once the ticket
		// is kinematic, and the rotation is then reset.
		for (int i=0; i<36; i++) {
				yield return new WaitForSeconds(0.01f);
				transform.Rotate(Vector3.right, 10);
				if(myRb.isKinematic){
					break;
				}
		}
			transform.eulerAngles=Vector3.zero;
			isLockFlip=false;
		}
	}
}
