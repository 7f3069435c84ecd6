/*
 * A cannon that turns toward the player within a limited arc and fires a bullet from its first
 * child every waitTimeShoot seconds. It sleeps until first seen and again 5 seconds after leaving
 * view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyCannon : MonoBehaviour {

	public bool stopOnInvisible = true;
	public GameObject cannonBullet;

	public float bulletForce=250;
	public float waitTimeShoot=5;

	bool isEnable = true;
	Transform transConnonGunTip;
	Transform target;
	float nextTimeShoot;
	bool cancelDisable;

	void Start(){
		target = GameObject.Find("Player").transform;
		transConnonGunTip = transform.GetChild (0);
		nextTimeShoot = waitTimeShoot + Time.time;
		if (stopOnInvisible == true) isEnable = false;
	}

	void FixedUpdate () {
		if (isEnable == true) {
			Vector2 deltaDistance = target.position - transform.position;
			// Scaled and offset aim: the target straight up gives 72 - 70 = 2 degrees, to the
			// right gives -70, and below gives -142, which is out of range so the cannon holds
			// still.
			float angleAimTarget = Mathf.Atan2 (deltaDistance.y, deltaDistance.x) * 0.8f * Mathf.Rad2Deg - 70;
			if(angleAimTarget < 80 && angleAimTarget > -80)
				transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.AngleAxis (angleAimTarget, Vector3.forward), Time.deltaTime * 45);
			if (Time.time > nextTimeShoot) {
				nextTimeShoot = waitTimeShoot + Time.time;
				GetComponent<AudioSource> ().Play ();
				GameObject instantiatedCannonBullet = (GameObject)Instantiate (cannonBullet, transConnonGunTip.position, transform.rotation);
				Vector2 shootDerection = transConnonGunTip.position - transform.position;				
				Rigidbody2D bulletRigidbody = instantiatedCannonBullet.GetComponent<Rigidbody2D> ();
				// Velocity is the tip offset times bulletForce times the step; 250 × 0.02 gives 5
				// times the offset.
				bulletRigidbody.velocity = shootDerection * bulletForce * Time.deltaTime;
			}
		}			
	}

	void MakeDisable(){
		// Skipped if the cannon became visible again before the delay ran out.
		if(cancelDisable == false) isEnable = false;
	}

	void OnBecameInvisible() {
		if (stopOnInvisible == true) {
			cancelDisable = false;
			Invoke ("MakeDisable", 5);
		}
	}

	void OnBecameVisible() {
		isEnable = true;
		cancelDisable = true;
	}
}
