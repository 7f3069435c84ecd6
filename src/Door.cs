/*
 * A locked door that opens when the player bumps it, once MakeUnlock has hidden its key sprite and
 * cleared isLock. Opening turns the polygon collider into a trigger so the player can pass
 * through. Leaving that trigger schedules CloseDoor one second later. DoorBossArea seals the Enter
 * child, fades the LevelAudio main volume and switches to the boss loop.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour 
{
	public bool isLock = true;

	private Animator myAnimator;
	private AudioSource myAudio;
	private PolygonCollider2D myCollider2D;
	private GameObject levelMain;
	private GameObject doorKey;
	private Transform enter;

	void Start()
	{
		myAnimator = GetComponent<Animator> ();
		myAudio = GetComponent<AudioSource> ();
		myCollider2D = GetComponent<PolygonCollider2D> ();
		levelMain = GameObject.Find ("LevelMain");
		doorKey = transform.Find ("DoorKey").gameObject;
		enter = transform.Find ("Enter");


		// The key sprite is shown only when the door starts locked.
		if (isLock) 
		{
			doorKey.SetActive (true);
		}
	}

	public void MakeUnlock()
	{
		levelMain.GetComponent<LevelMain>().SpawnParticle (doorKey, "ParticleShiny", true);
		doorKey.SetActive (false);
		isLock = false;
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.collider.tag == "Player" && !isLock) 
		{
			myCollider2D.isTrigger = true;
			myAnimator.SetBool ("toOpenDoor", true);
			myAudio.Play ();
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Player") 
		{
			// Cancelling first restarts the timer, so only the last exit within a second actually
			// closes the door.
			CancelInvoke ("CloseDoor");
			Invoke ("CloseDoor", 1f);
		}
	}

	void CloseDoor()
	{
		myCollider2D.isTrigger = false;
		// Re-enables the animator in case StopAnimator turned it off while the door was open.
		myAnimator.enabled = true;
		myAnimator.SetBool ("toOpenDoor", false);
		myAudio.Play ();
	}

	IEnumerator DoorBossArea()
	{
		Destroy (GetComponent<BoxCollider2D> ());
		doorKey.SetActive (true);

		enter.GetComponent<BoxCollider2D> ().isTrigger = false;

		// Volume drops by 0.1 every 0.2 seconds, so starting from 1 the fade takes roughly two
		// seconds.
		while (levelMain.GetComponent<LevelAudio>().audioMain.volume > 0.1f) 
		{
			levelMain.GetComponent<LevelAudio>().audioMain.volume -= 0.1f;
			yield return new WaitForSeconds (0.2f);
		}

		levelMain.GetComponent<LevelAudio> ().PlaySoundLoop ("audioBoss");

		yield return new WaitForSeconds (0.1f);
		// Full volume is restored only after the boss loop has started, so the fade-out is not
		// undone too early.
		levelMain.GetComponent<LevelAudio>().audioMain.volume = 1f;
	}

	void StopAnimator()
	{
		myAnimator.enabled = false;
	}
}
