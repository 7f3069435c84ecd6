/*
 * Orbiting effect that snaps onto its target each physics step (the Player object by default). It
 * spins itself at speed degrees per second and each direct child at three times that, e.g. 80° and
 * 240°. It destroys itself once it has no children or no target.
 */
using UnityEngine;

public class Juggling : MonoBehaviour {
	public GameObject target;
	public int speed = 80;
	private int numChild;
	
	void Start () {
		// get 'Player'
		if(target == null) {
			target = GameObject.Find("Player");
		}
	}
	
	public void SetTarget(GameObject newTarget) {
		target = newTarget;
	}
	
	void FixedUpdate () {
		if (target != null) {
			transform.position = target.transform.position;	
			transform.Rotate (Vector3.forward, speed*Time.deltaTime);
			
			// Count child
			numChild = 0;
			foreach (Transform child in transform) {
				numChild++;
				child.Rotate(Vector3.forward,3 * speed*Time.deltaTime);
			}
			// Destroy object if no child
			if (numChild == 0) {
				Destroy(gameObject);
			}
		} else {
			Destroy(gameObject);
		}
	}
}
