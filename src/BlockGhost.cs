/*
 * Flashes this sprite red when the player enters its trigger, switching alpha between 0.3 and 1
 * every 0.1 s for about 0.6 s. It then restores the colour saved at the start.
 */
using UnityEngine;
using System.Collections;


public class BlockGhost : MonoBehaviour {	
	
	SpriteRenderer mySp; 
	bool lockFlash;
	Color oldColor;

	void Start () {
		mySp = GetComponent<SpriteRenderer>();
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player"){
			StartCoroutine(this.Flash());
		}
	}
	
	IEnumerator Flash() {
		// While a flash runs, further coroutines end at once, so oldColor is not overwritten with
		// a red flash colour.
		if(lockFlash == false){
			lockFlash = true;
			oldColor = mySp.color;
			mySp.color = new Color(1f, 0f, 0f, 0.3f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f, 0f, 0f, 1f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f, 0f, 0f, 0.3f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f, 0f, 0f, 0.3f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f, 0f, 0f, 1f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f, 0f, 0f, 0.3f);		
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f, 1f, 1f, 1f);
			mySp.color = oldColor;
			lockFlash = false;
		}
	}
}
