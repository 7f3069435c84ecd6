/*
 * After waitSec seconds, blinks the sprite between half-transparent white and its original colour
 * ten times and then destroys the object.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroy : MonoBehaviour {
	SpriteRenderer sprites;
	Color myColor;
	public float waitSec=5f;
	public float exitTime=2f;
	// Use this for initialization
	void Start () {
		sprites=GetComponent<SpriteRenderer>();
		myColor=sprites.color;
		Invoke ("DelayFlashDestroy", waitSec);
	}
	void DelayFlashDestroy(){
		// Each blink has two halves of exitTime/20, so the whole sequence lasts exitTime: with 2
		// seconds, 10 × 2 × 0.1 = 2.
		StartCoroutine (FlashDestroy (10, exitTime/20));
	}
	IEnumerator FlashDestroy(int numTimes, float delay)
	{
		int loop=0;
		while (loop < numTimes) {
			sprites.color=new Color(1f,1f,1f, 0.5f);
			yield return new WaitForSeconds(delay);
			sprites.color=myColor;
			yield return new WaitForSeconds(delay);
			loop++;
		}
		Destroy (gameObject);
	}
}
