/*
 * A trap box: when the player's attack probe touches it while the player can take damage, it plays
 * "trap", hurts the player through PlayerHealth and plays a spring sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyBox : MonoBehaviour {

	public bool isTrap = true;
	Animator instanceAnimator;
	LevelAudio levelAudio;

	void Start () {
		instanceAnimator = GetComponent<Animator>();
		levelAudio = GameObject.Find ("LevelMain").GetComponent<LevelAudio> ();
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "PlayerCheckAttack" && isTrap == true && other.gameObject.GetComponentInParent<PlayerHealth>().GetStatus("canDamage") == true) {
			instanceAnimator.SetTrigger ("trap");
			other.gameObject.GetComponentInParent<PlayerHealth> ().CollisonEnterStay (other, true);
			levelAudio.PlaySound ("audioSpring");
		}
	}
}
