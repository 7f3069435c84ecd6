/*
 * Kicks the body into a swing at start, mirrored by its x scale.
 */
using UnityEngine;

public class SwingOnStart : MonoBehaviour {

	private Rigidbody2D myRb;

	void Start () {
		myRb=GetComponent<Rigidbody2D>();

		myRb.AddTorque(transform.localScale.x*-360, ForceMode2D.Impulse);
	}
	
	void Update () {	
	
	}
}
