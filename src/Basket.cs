/*
 * Scores a dunk when the object named targetObjectName passes through this trigger in the
 * direction set by workFor, and bounces non-target bodies tagged CanHold, CanPull or Player back
 * out. On a score, LevelMain receives the points and destroys the dunked object, and it can also
 * destroy the basket. With stopOnInvisible, the basket ignores everything until first seen and
 * again three seconds after leaving view.
 */
using UnityEngine;
using System.Collections;

public class Basket : MonoBehaviour {
	public enum modes{Up,Left,Right}
	public modes workFor=modes.Up;
	public string targetObjectName;
	public bool stopOnInvisible=true;
	bool isEnable=true;
	float reflexY=4f;
	float reflextDirect;
	public int itemPoint=1;
	bool isAddPoint;
	LevelMain levelMainScript;
	LevelAudio levelMainAudio;
	SpriteRenderer mySR;
	public bool destoryAfterDunk;
	bool isConditionWork;
	bool isFlashed;
	void Start () {
		levelMainAudio=GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		levelMainScript=GameObject.Find("LevelMain").GetComponent<LevelMain>();
		mySR=GetComponent<SpriteRenderer>();
		if (stopOnInvisible) {
			isEnable=false;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other){
		if (isEnable) {
			if(other.gameObject.name==targetObjectName){
					if(other.GetComponent<Collider2D>().isTrigger==false){
							isConditionWork=false;
							// Up needs the target falling, Left needs it moving in +x and Right
							// needs it moving in -x. A target going the wrong way passes through
							// untouched.
							if(workFor==modes.Up){
								if(other.GetComponent<Rigidbody2D>().velocity.y<0){
									isConditionWork=true;
								}
							}else if(workFor==modes.Left){
								if(other.GetComponent<Rigidbody2D>().velocity.x>0){
									isConditionWork=true;
								}
							}else if(workFor==modes.Right){
								if(other.GetComponent<Rigidbody2D>().velocity.x<0){
									isConditionWork=true;
								}
							}
							if(isConditionWork){
									if(itemPoint>0){
									// isAddPoint gives a one-second cooldown after each score, and
									// a correctly aimed target arriving during it is bounced
									// instead of scored.
									if(isAddPoint==false){
										isAddPoint=true;
										levelMainScript.MakeItemPoint(itemPoint);
										levelMainAudio.PlaySound("audioItem");
										Invoke("DelayResetAddPoint",1f);
										other.gameObject.GetComponent<Rigidbody2D>().velocity*=0.3f;
										StartCoroutine(MakeDestroy(other.gameObject));
										// The basket removes itself one second later if
										// destoryAfterDunk is set or currentNumPointForWin has
										// reached numPointForWin.
										if(destoryAfterDunk || ApplicationData.currentNumPointForWin>=ApplicationData.numPointForWin){

											Invoke("DelayDestroy",1f);
										}

									}else{
										// Adds 0.5 in the direction of travel and sets the upward
										// speed to 4. An x speed of 2 becomes 2.5, while an x
										// speed of 0 counts as leftward and becomes -0.5.
										reflextDirect=other.gameObject.GetComponent<Rigidbody2D>().velocity.x>0?0.5f:-0.5f;
										other.gameObject.GetComponent<Rigidbody2D>().velocity=new Vector2(other.gameObject.GetComponent<Rigidbody2D>().velocity.x+reflextDirect,reflexY);
										StartCoroutine(MakeFlash());
									}
								}
							}
						}
					}else if(other.tag=="CanHold" || other.tag=="CanPull" || other.tag=="Player"){
				// Non-target objects are bounced whatever their direction, but only when they have
				// a non-kinematic Rigidbody2D.
				if(other.gameObject.GetComponent<Rigidbody2D>()!=null && other.gameObject.GetComponent<Rigidbody2D>().isKinematic==false){
						reflextDirect=other.gameObject.GetComponent<Rigidbody2D>().velocity.x>0?0.5f:-0.5f;
						other.gameObject.GetComponent<Rigidbody2D>().velocity=new Vector2(other.gameObject.GetComponent<Rigidbody2D>().velocity.x+reflextDirect,reflexY);
						StartCoroutine(MakeFlash());
					}
				}
			}
	}
	IEnumerator MakeDestroy(GameObject myObject){
		yield return new WaitForSeconds(0.5f);		
		levelMainScript.DestroyWithParticle(myObject,"ParticleShiny",true);
	}
	IEnumerator MakeFlash(){
		if (isFlashed==false) {
			levelMainAudio.PlaySound("audioReflex");
			isFlashed=true;
			mySR.color=new Color(1f,1f,0f,1f);
			yield return new WaitForSeconds(0.1f);
			mySR.color=new Color(1f,1f,1f,1f);
			yield return new WaitForSeconds(0.1f);
			mySR.color=new Color(1f,1f,0f,1f);
			yield return new WaitForSeconds(0.1f);
			mySR.color=new Color(1f,1f,1f,1f);
			isFlashed=false;
		}
	}
	void DelayDestroy(){
		levelMainScript.DestroyWithParticle(gameObject,"ParticleCard",true);
	}
	void DelayResetAddPoint(){
		isAddPoint=false;
	}
	void MakeDisable(){
		isEnable=false;
	}
	/// <summary>
	/// Disabling waits three seconds and is cancelled by OnBecameVisible, so a basket just off
	/// screen keeps working briefly.
	/// </summary>
	void OnBecameInvisible(){
		if (stopOnInvisible) {
			CancelInvoke ("MakeDisable");
			Invoke ("MakeDisable", 3f);
		}
	}
	void OnBecameVisible(){
		CancelInvoke("MakeDisable");
		isEnable=true;
	}
}
