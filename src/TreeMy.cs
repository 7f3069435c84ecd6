/*
 * Makes rope segments sag under the player. Each PolygonCollider2D on this object slides down
 * while the player stays on the rope. A segment that sags past a set length drops away, and
 * segments return to their original offsets after the player leaves.
 */
using UnityEngine;
using System.Collections;

public class TreeMy : MonoBehaviour {
	
	private bool isOnRope;
	private float fallStep=0.03f;
	private PolygonCollider2D[] RopeCollider2D;
	private Vector2[] originalColliderPos;
	/// <summary>
	/// Each collider has its own lock, so only one FallRope coroutine runs per segment.
	/// </summary>
	private bool[] LockCoroutine;
	
	void Start () {
		RopeCollider2D=GetComponents<PolygonCollider2D>();
		originalColliderPos=new Vector2[RopeCollider2D.Length];
		LockCoroutine=new bool[RopeCollider2D.Length];
		int i=0;
		foreach (PolygonCollider2D Collider2D in RopeCollider2D) {
			originalColliderPos[i]=Collider2D.offset;
			i++;
		}	
	}
	
	void OnCollisionStay2D(Collision2D other) {
		if(other.collider.tag=="Player"){
			if(!isOnRope){
				// isOnRope makes sagging start once per landing instead of on every
				// OnCollisionStay2D frame.
				isOnRope=true;
				int i=0;
				foreach (PolygonCollider2D Collider2D in RopeCollider2D) {
					// Offsets are restored before sagging restarts, so each landing starts from
					// the original height.
					Collider2D.offset=originalColliderPos[i];
					StartCoroutine(FallRope(other.gameObject, i));		
					i++;
				}
			}			
		}
	}
	void OnCollisionExit2D(Collision2D other) {
		if(other.collider.tag=="Player"){
			isOnRope=false;
		}
	}
	
	IEnumerator FallRope(GameObject other, int colliderIndex) {
		
		if(!LockCoroutine[colliderIndex]){
			LockCoroutine[colliderIndex]=true;
			
			while (isOnRope) {
				// The segment moves down 0.03 units every 0.05 s, about 0.6 units per second.
				RopeCollider2D[colliderIndex].offset=new Vector2(RopeCollider2D[colliderIndex].offset.x, RopeCollider2D[colliderIndex].offset.y-fallStep);
				yield return new WaitForSeconds(0.05f);
				// Once a segment is more than walkOnRopeLenght below its original offset, it is
				// shifted down 100 units and isOnRope is cleared, which ends every loop.
				if((originalColliderPos[colliderIndex].y - RopeCollider2D[colliderIndex].offset.y) > ApplicationData.walkOnRopeLenght){
					RopeCollider2D[colliderIndex].offset=new Vector2(RopeCollider2D[colliderIndex].offset.x, RopeCollider2D[colliderIndex].offset.y-100);
					isOnRope=false;
				}
			}
			// The segment unlocks at once, so landing again sags it afresh; after a 0.3 s pause it
			// returns to its original offset unless the player is back on the rope.
			LockCoroutine[colliderIndex]=false;
			yield return new WaitForSeconds(0.3f);
			if(!isOnRope){
				RopeCollider2D[colliderIndex].offset=originalColliderPos[colliderIndex];
			}
		}
	}
}
