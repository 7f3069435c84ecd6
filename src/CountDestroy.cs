/*
 * A platform that breaks after the player lands on it maxCount times. Each contact from a player
 * who is not rising starts BoardDown, which plays a sound, dips and tilts the board, then eases it
 * part of the way back; the third dip starts DestroyBoard. DestroyBoard strips the object's other
 * scripts and all its colliders, sinks and spins it, then hands it to LevelMain to destroy with a
 * particle effect.
 */
using UnityEngine;
using System.Collections;

public class CountDestroy : MonoBehaviour {
	private int count;
	private int maxCount = 3;
	private LevelMain levelMain;
	private LevelAudio levelAudio;
	private bool lockDown;
	private bool lockDestory;
	// Use this for initialization
	void Start () {
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelAudio = levelMain.GetComponent<LevelAudio>();
	}
	void OnCollisionEnter2D(Collision2D other) {
		if(other.collider.tag == "Player") {
			// The speed check counts landings and falls onto the board, but not contact from a
			// player moving upward.
			if(other.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0.1f) {
				StartCoroutine(BoardDown());
			}
		}
	}
	private IEnumerator BoardDown() {
		// While a dip is running, lockDown makes new contacts start nothing, so one landing is
		// counted only once.
		if(!lockDown) {
			count++;
			lockDown = true;
			levelAudio.PlaySound("audioReflex");
			// Ten steps down and four up leave a net drop of 0.18 units per dip. The net tilt is
			// 7.8 degrees on the first dip and 6 on later ones, so the board sags further each
			// time. Writing a Vector2 into the position sets z to 0.
			for(int i = 0;i < 10;i++) {
				yield return new WaitForSeconds(0.01f);
				if(count == 1) {
					transform.position = new Vector2(transform.position.x, transform.position.y - 0.03f);
					transform.Rotate(new Vector3(-1.3f,0,0));
				} else {
					transform.position = new Vector2(transform.position.x, transform.position.y - 0.03f);
					transform.Rotate(new Vector3(-1.0f,0,0));
				}
			}
			for(int i = 0;i < 4;i++) {
				yield return new WaitForSeconds(0.01f);
				if(count == 1) {
					transform.position = new Vector2(transform.position.x, transform.position.y + 0.03f);
					transform.Rotate(new Vector3(1.3f,0,0));
				} else {
					transform.position = new Vector2(transform.position.x, transform.position.y + 0.03f);
					transform.Rotate(new Vector3(1.0f,0,0));
				}
			}
			lockDown = false;
			if(count >= maxCount) {
				StartCoroutine(DestroyBoard());
			}
		}
	}
	IEnumerator DestroyBoard() {
		if(!lockDestory) {
			lockDestory = true;
			// Other scripts and the colliders are removed first, so the sinking board no longer
			// reacts to or blocks the player. This script is kept because the coroutine runs on
			// it.
			foreach (MonoBehaviour c in gameObject.GetComponents<MonoBehaviour>())
			{
				if (c != GetComponent<CountDestroy>())
			       Destroy (c);
			}
			
			foreach (Collider2D c in gameObject.GetComponents<Collider2D>())
			{
				Destroy (c);
			}
			for(int i = 0;i < 30;i++) {
				yield return new WaitForSeconds(0.02f);
				transform.position = new Vector2(transform.position.x, transform.position.y - 0.05f);
				transform.Rotate(new Vector3(-4f,0,0));
			}
			levelMain.DestroyWithParticle(this.gameObject,"ParticleGarbage",true);
			lockDestory = false;
		}
	}
}
