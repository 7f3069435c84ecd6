/*
 * Toxic water that hurts the player whenever they are in it but outside the horizontal span of the
 * DuckBicycle child, measured from its sprite's half width at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class WaterToxic : MonoBehaviour {
	private GameObject duckBicycle;
	private float ductHalfWidth;
	public GameObject player;
	private PlayerControl playerControl;

	void Start () {
		duckBicycle = transform.Find("DuckBicycle").gameObject;
		ductHalfWidth = duckBicycle.GetComponent<SpriteRenderer>().bounds.extents.x;
		player = GameObject.Find("Player");
		playerControl = player.GetComponent<PlayerControl>();
	}

	void OnTriggerStay2D(Collider2D other) {
		if(other.tag == "Player"){
			// Example: with the duck at x 10 and half width 1.5, a player at any x from 8.5 to
			// 11.5, edges included, takes no harm.
			if(other.transform.position.x < duckBicycle.transform.position.x - ductHalfWidth ||
			    other.transform.position.x > duckBicycle.transform.position.x + ductHalfWidth){
				//Player something
				other.GetComponent<PlayerHealth>().CollisonEnterStay(other, true);
			}
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if(other.tag == "Player"){
			playerControl.CheckGrounded(true);
		}
	}
}
