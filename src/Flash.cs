using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the sprite blinking yellow, delay seconds on and delay seconds off, for as long as the
/// object lives. CanvasPause tints the objective image yellow for a win item that has this.
/// </summary>
public class Flash : MonoBehaviour {
	public float delay = 0.2f;
	SpriteRenderer mySR;
	Color myColor;

	void Start () {
		mySR = GetComponent<SpriteRenderer>();
		myColor = mySR.color;
		StartCoroutine(MakeFlash());
	}

	IEnumerator MakeFlash(){
		while(true){
			// The alpha is kept, so a half-transparent sprite stays half-transparent.
			mySR.color = new Color(1f, 1f, 0f, myColor.a);
			yield return new WaitForSeconds(delay);
			mySR.color = myColor;
			yield return new WaitForSeconds(delay);
		}
	}
}
