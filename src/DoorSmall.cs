/*
 * A small door that opens on player contact or through OpenDoor by making its box collider a
 * trigger. StopAnimator pauses the animator by setting its speed parameter to 0. Two seconds later
 * AutoCloseDoor resumes it, and ClosedDoor restores the solid collider.
 */
using UnityEngine;

public class DoorSmall : MonoBehaviour 
{
	private Animator myAnimator;
	private AudioSource myAudio;
	private Collider2D myCollider2D;

	void Start()
	{
		myAnimator = GetComponent<Animator> ();
		myAudio = GetComponent<AudioSource> ();
		myCollider2D = GetComponent<BoxCollider2D> ();
	}

	public void OpenDoor()
	{
		myCollider2D.isTrigger = true;
		myAnimator.SetBool ("toOpenDoor", true);
		myAudio.Play ();
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.collider.tag == "Player") 
		{
			OpenDoor ();
		}
	}

	void ClosedDoor()
	{
		myAnimator.SetBool ("toOpenDoor", false);
		myAudio.Play ();
		myCollider2D.isTrigger = false;
	}

	void AutoCloseDoor()
	{
		// The door resumes only if it is still paused, so a repeated call leaves the speed
		// unchanged.
		if (myAnimator.GetFloat ("speed") == 0) 
		{
			myAnimator.SetFloat ("speed", 1f);
		}
	}

	void StopAnimator(){
		myAnimator.SetFloat ("speed", 0f);
		CancelInvoke ("AutoCloseDoor");
		Invoke ("AutoCloseDoor", 2f);
	}

}
