/*
 * Any player touching this trigger takes a hit through PlayerHealth.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyExplosion : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			other.gameObject.GetComponent<PlayerHealth>().CollisonEnterStay(other,true);
		}
	}
}
