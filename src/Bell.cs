/*
 * Rings and knocks back a player who bumps it while PlayerHealth reports canDamage or strongMode.
 * It awards itemPoint at most once per half-second window and stops its sound three seconds after
 * leaving view.
 */
using UnityEngine;
using System.Collections;

public class Bell : MonoBehaviour {
	public bool stopOnInvisible=true;
	bool isAddPoint;
	public int itemPoint=1;
	bool LockCoroutine;
	AudioSource instanceAudio;
	LevelMain levelMainScript;
	void Start () {
		instanceAudio=GetComponent<AudioSource>();
		levelMainScript=GameObject.Find("LevelMain").GetComponent<LevelMain>();
	}
	void OnCollisionEnter2D(Collision2D other ){
		if (other.collider.tag=="Player") {
			if(other.gameObject.GetComponentInParent<PlayerHealth>().GetStatus("canDamage") || other.gameObject.GetComponentInParent<PlayerHealth>().GetStatus("strongMode")){
			instanceAudio.volume=1f;
			instanceAudio.Play();
			StartCoroutine(MakePlayerReflex(other.gameObject));
			// Each hit schedules a reset 0.5 seconds later, and each reset schedules the ring
			// volume to drop to 0.3 one second after that.
			Invoke("DelayResetAddPoint",0.5f);
				if(itemPoint>0 && isAddPoint==false){
						isAddPoint=true;
						levelMainScript.MakeItemPoint(itemPoint);
						levelMainScript.SpawnParticle(gameObject,"ParticleShiny",true);
						}
			}
		}
	}
	IEnumerator MakePlayerReflex(GameObject player){
		if (LockCoroutine == false) {
						LockCoroutine = true;
						// For example, a bell to the right of the player gives xReflex -1, so the
						// bell moves right at 3 and the player is thrown left at 3 and up at 5.
						// The lock ignores new hits for 0.5 seconds.
						int xReflex = transform.position.x > player.transform.position.x ? -1 : 1;
						GetComponent<Rigidbody2D> ().velocity = new Vector2 (xReflex * -3, 0);
						player.GetComponentInParent<PlayerControl> ().SetStatus ("canMove", false, true);
						player.GetComponentInParent<Rigidbody2D> ().velocity = new Vector2 (xReflex * 3, 5f);
						yield return new WaitForSeconds (0.5f);
						LockCoroutine = false;
				}
	}
	void volumDown(){
		instanceAudio.volume=0.3f;
	}
	void DelayResetAddPoint(){
		CancelInvoke("volumDown");
		Invoke("volumDown",1f);
		isAddPoint=false;
	}
	void MakeDisable(){
		instanceAudio.Stop();
	}
	void OnBecameInvisible(){
		if (stopOnInvisible) {
			Invoke ("MakeDisable", 3f);
		}
	}
	void OnBecameVisible(){
		CancelInvoke("MakeDisable");
	}
}
