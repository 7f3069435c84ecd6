using UnityEngine;
using System.Collections;

/// <summary>
/// Rope script.
/// </summary>
public class PlatformRope : MonoBehaviour
{
	private bool isOnRope;
	
	private float fallStep = 0.01f;
	private Collider2D[] RopeCollider2D;
	private Vector2[] originalColliderPos;
	private bool[] LockCoroutine;
	private bool isReflexed;

	/// <summary>
	/// Stores the rope colliders and their original offsets.
	/// </summary>
	private void Start()
	{
		// Every Collider2D on this object sags independently; offsets are saved so each can be put
		// back.
		RopeCollider2D = GetComponents<Collider2D>();
		originalColliderPos = new Vector2[RopeCollider2D.Length];
		LockCoroutine = new bool[RopeCollider2D.Length];
		int index = 0;
		foreach (Collider2D collider in RopeCollider2D) {
			originalColliderPos[index] = collider.offset;
			index++;
		}
	}
	
	/// <summary>
	/// Handles the player stepping on the rope.
	/// </summary>
	private void OnCollisionStay2D(Collision2D other)
	{
		// isOnRope guards against restarting the sag on every stay event while the player remains
		// on it.
		if (other.collider.tag == "Player" && !isReflexed && !isOnRope) {
			isOnRope = true;
			int index = 0;
			foreach (Collider2D collider in RopeCollider2D) {
				//take origional offset
				collider.offset = originalColliderPos[index];
				StartCoroutine(FallRope(other.gameObject, index));
				index++;
			}
		}
	}
	
	//Handles the player leaving the rope.
	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Player") {
			isOnRope = false;
	    }
	}
	
	/// <summary>
	/// Lowers the rope collider while the player walks on it.
	/// </summary>
	/// <param name="other">Other.</param>
	/// <param name="colliderIndex">Collider index.</param>
	IEnumerator FallRope(GameObject other, int colliderIndex)
	{
		// Per-collider lock keeps a second coroutine from lowering the same collider while one is
		// still running.
		if (!LockCoroutine[colliderIndex]) {
			LockCoroutine[colliderIndex] = true;
			while (isOnRope) {
				// At 0.01 per 0.02 s the rope sinks about 0.5 units per second until the walk
				// length is exceeded.
				RopeCollider2D[colliderIndex].offset = new Vector2(RopeCollider2D[colliderIndex].offset.x,RopeCollider2D[colliderIndex].offset.y - fallStep);
				yield return new WaitForSeconds(0.02f);
				if (originalColliderPos[colliderIndex].y - RopeCollider2D[colliderIndex].offset.y > ApplicationData.walkOnRopeLenght) {
					isOnRope = false;
				}
			}
			//go to bottom
			RopeCollider2D[colliderIndex].offset = new Vector2(RopeCollider2D[colliderIndex].offset.x,RopeCollider2D[colliderIndex].offset.y - 100);
			yield return new WaitForSeconds(0.25f);	
			RopeCollider2D[colliderIndex].offset = originalColliderPos[colliderIndex];		
			LockCoroutine[colliderIndex] = false;
		}
	}	
}
