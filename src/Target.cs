/*
 * Destroys its parent object when the object named KeyName hits it from the allowed side, awarding
 * item points once. It flashes yellow when hit by an object tagged CanHold. A hit from the key
 * leads to DestroyAllObject, then after 0.1 s to MakeDestroy, which removes both the parent and
 * the key.
 */
using UnityEngine;
using System.Collections;

public class Target : MonoBehaviour {

	public int itemPoint=1;
	public string KeyName;
	public bool facingRight;
	public bool attack2Side;
	private bool isAddPoint;
	private bool isDone;
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	private SpriteRenderer mySR;
	private bool isFlashed;
	
	void Start () {
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		mySR=GetComponentInParent<SpriteRenderer>();
		// A negative parent x scale means facing right. This value replaces whatever was set in
		// the Inspector.
		facingRight=transform.parent.localScale.x>=0 ? false:true;
	}
	
	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.name == KeyName)
		{
			if(!isDone){
				// When facing right, the key must arrive from larger x; when facing left, from
				// smaller x. Setting attack2Side accepts either side.
				if((facingRight && other.transform.position.x > transform.position.x) ||
				   (!facingRight && other.transform.position.x < transform.position.x) ||
				   attack2Side)
				{
					// isDone makes sure the unlock starts only once, even if the key keeps
					// colliding.
					isDone=true;
					StartCoroutine(DestroyAllObject(other.gameObject));
				}
			}
		}
		else if(other.collider.tag=="CanHold"){
			StartCoroutine(MakeFlash());
		}
	}
	
	IEnumerator MakeFlash(){
		// isFlashed ignores new hits while a flash is running; the two yellow blinks take about
		// 0.3 s.
		if(!isFlashed){
			levelMainAudio.PlaySound("audioReflex");
			isFlashed=true;
			mySR.color= new Color(1f, 1f, 0f, 1f);
			// Each colour holds for 0.1 s before switching.
			yield return new WaitForSeconds(0.1f);
			mySR.color= new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(0.1f);
			mySR.color= new Color(1f, 1f, 0f, 1f);
			yield return new WaitForSeconds(0.1f);
			mySR.color= new Color(1f, 1f, 1f, 1f);
			isFlashed=false;
		}
	}
	
	void MakeDestroy (GameObject keyForUnlock)
	{
		// Points are added once, and only when itemPoint is positive.
		if(itemPoint > 0 && !isAddPoint){
			isAddPoint=true;
			GameObject.Find("LevelMain").GetComponent<LevelMain>().MakeItemPoint(itemPoint);
			GameObject.Find("LevelMain").GetComponent<LevelAudio>().PlaySound("audioItem");
		}
		levelMainScript.DestroyWithParticle(transform.parent.gameObject, "ParticleCard", true);
		levelMainScript.DestroyWithParticle(keyForUnlock, "ParticleShiny", true);
		
	}
	
	IEnumerator DestroyAllObject (GameObject keyForUnlock)
	{
		yield return new WaitForSeconds(0.1f);
		MakeDestroy(keyForUnlock);
	}
}
