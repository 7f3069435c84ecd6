/*
 * Moves the object in a circle around its start point and reacts to two kinds of contact. A
 * physical collision knocks it sideways and pauses the orbit while its velocity is damped, and the
 * orbit then resumes around wherever it drifted. A trigger overlap with a child of an object named
 * KeyName, whose own collider is solid, awards points once and destroys both the balloon and that
 * key with particles.
 */
using UnityEngine;
using System.Collections;

public class Balloon : MonoBehaviour {
	
	public float radiusX;
	public float degreeSpeed=10;
	public float radiusY=1f;
	public int itemPoint=1;
	public string KeyName="Dart";
	Vector3 v;
	Vector3 centerPosition;
	bool isEnable=true;
	float xReflex;
	bool isAddPoint;
	bool isDone;
	LevelMain levelMainScript;
	LevelAudio levelMainAudio;
	SpriteRenderer mySR;
	bool isFlashed;
	bool isLock;
	void Start () {
		centerPosition=transform.position;
		// The radius vector v starts as (radiusX, radiusY), and its length stays fixed because
		// FixedUpdate only rotates it.
		transform.position=new Vector3(centerPosition.x+radiusX,centerPosition.y+radiusY,centerPosition.z);
		v=transform.position-centerPosition;
		levelMainScript=GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio=GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		mySR=GetComponentInParent<SpriteRenderer>();
	}

	void OnCollisionEnter2D(Collision2D other){
		isEnable=false;
		// Pushes the balloon away from the other object at 3 units per second sideways and 2
		// downward.
		xReflex=other.transform.position.x>transform.position.x?-3:3;
		GetComponent<Rigidbody2D>().velocity=new Vector2(xReflex,-2f);
		StartCoroutine(MakeEnable());
	}

	void OnTriggerEnter2D(Collider2D other){
		if (isDone==false && other.gameObject.transform.parent!=null && other.gameObject.transform.parent.name==KeyName && other.gameObject.transform.parent.GetComponent<Collider2D>().isTrigger==false) {
			isDone=true;
			StartCoroutine(DestroyAllObject(other.gameObject.transform.parent.gameObject));
		}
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
	void MakeDestroy(GameObject keyForUnlock){
		if (itemPoint > 0 && isAddPoint == false) {
			isAddPoint = true;
			GameObject.Find("LevelMain").GetComponent<LevelMain>().MakeItemPoint(itemPoint);
			GameObject.Find("LevelMain").GetComponent<LevelAudio>().PlaySound("audioItem");
		}
		levelMainScript.DestroyWithParticle(gameObject,"ParticleCard",true);
		levelMainScript.DestroyWithParticle(keyForUnlock,"ParticleShiny",true);
	}
	IEnumerator DestroyAllObject(GameObject keyForUnlock){
		yield return new WaitForSeconds(0.1f);
		MakeDestroy(keyForUnlock);
	}
	/// <summary>
	/// isLock keeps a second hit from starting another damping run. Five halvings 0.4 seconds apart
	/// cut a speed of 3 to about 0.09 over 2 seconds, after which the orbit restarts.
	/// </summary>
	IEnumerator MakeEnable(){
		if (isLock==false) {
			isLock=true;
			int i=0;
			while(i<5){
				GetComponent<Rigidbody2D>().velocity*=0.5f;
				yield return new WaitForSeconds(0.4f);
				i++;
			}
			isLock=false;
			isEnable=true;
		}
	}
	
	void FixedUpdate() {
		if (isEnable) {
			v = Quaternion.AngleAxis(degreeSpeed * Time.deltaTime, Vector3.forward) * v;
			transform.position = centerPosition + v;
		} else {
			// While the orbit is off, the centre follows the drifting body, so re-enabling
			// continues the circle from the current position without a jump.
			centerPosition=transform.position-v;
		}
	}
}
