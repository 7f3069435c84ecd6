/*
 * Applies rain to a level: it raises the player's delayMove by 15 and gravity scale by 10 %, shows
 * a caution text that fades in and later out, and keeps this object at a fixed offset from the
 * main camera every physics step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Rainy : MonoBehaviour {

	private GameObject instanceCanvasHUD;
	private GameObject textCaution;
	public GameObject player;
	private Camera camMain;
	private Transform camTrans;
	private Vector3 offset;
	private float maxCamSize;

	// Use this for initialization
	void Start () 
	{
		if (player == null)
		{
			player = GameObject.Find("Player");
		}
		player.GetComponent<PlayerControl>().delayMove = player.GetComponent<PlayerControl>().delayMove + 15f;
		player.GetComponent<Rigidbody2D>().gravityScale = player.GetComponent<Rigidbody2D>().gravityScale*1.1f;

		textCaution = GameObject.Find("CanvasHUD/TextCaution").gameObject;
		textCaution.SetActive(true);
		textCaution.GetComponent<Text>().text = "When it rains, the water causes surface slippery, and will decrease jump height.";
		StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "in"));
		Invoke("HideText", 8f);
		
		camMain = Camera.main;
		maxCamSize = camMain.GetComponent<CameraFollow>().zoomOut;

		camTrans = camMain.transform;
		// The offset reduces to (0, maxCamSize, 1): with zoomOut 8 and the camera at (10, 2, -10),
		// this object sits at (10, 10, -9).
		offset = camTrans.position - new Vector3(camTrans.position.x, camTrans.position.y - maxCamSize, camTrans.position.z - 1f);
	}

	void HideText()
	{
		StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(), "out"));
	}

	void FixedUpdate () 
	{
		transform.position = camTrans.position + offset;
	}

	IEnumerator FadeInOutText(Text myText, string inOrOut)
	{
		float delta;
		if (inOrOut == "in")
		{
			delta = 0.1f;
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0f);
		}
		else
		{
			delta = -0.1f;
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 1f);
		}

		// Ten steps of 0.1, each 0.1 s apart, take the alpha from 0 to 1 or from 1 to 0 in one
		// second.
		for (int i=0; i<10; i++)
		{
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a + delta);
			yield return new WaitForSeconds(0.1f);
		}

		// Only a finished fade-out ends below 0.5; it forces alpha to exactly 0 and clears the
		// text.
		if (myText.color.a < 0.5f)
		{
			myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0f);
			textCaution.GetComponent<Text>().text = string.Empty;
		}
	}
}
