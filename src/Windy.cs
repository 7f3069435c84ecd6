/*
 * Applies wind to the player while this component is active: it lowers the player's gravity scale,
 * shows a caution text that fades in and out, and pushes the player left on each physics step. The
 * object also follows the camera's right edge.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Windy : MonoBehaviour {
	GameObject instanceCanvasHUD,textCaution;
	
	//Player
	public GameObject player;
	Rigidbody2D playerRb;
	PlayerControl playerControl;
	float winForce = 1.5f;
	

	Camera camMain;   
	Transform camTrans;
	Vector3 offset;

	
	// Use this for initialization
	void Start () {
		if(player == null)
			player = GameObject.Find("Player");

		playerControl = player.GetComponent<PlayerControl>();
		playerRb = player.GetComponent<Rigidbody2D>();
		// This lowers gravity by a fixed amount instead of setting a value, so each extra run of
		// Start lowers it again.
		playerRb.gravityScale -= 0.5f;

		textCaution = GameObject.Find("CanvasHUD/TextCaution").gameObject;
		textCaution.SetActive(true);
		textCaution.GetComponent<Text>().text = "When it Wind, you will float and flow.";

		StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(),"in"));

		Invoke("HideText",8);

		camMain = Camera.main;
		camTrans = camMain.transform;
		// The result is (half view width, 0, 1). For example, orthographicSize 5 with aspect 1.6
		// gives (8, 0, 1), which places the object at the right edge of the view.
		offset = camTrans.position - new Vector3(camTrans.position.x - camMain.orthographicSize*camMain.aspect, camTrans.position.y, camTrans.position.z-1);
		
	}


	void HideText(){
		StartCoroutine(FadeInOutText(textCaution.GetComponent<Text>(),"out"));
	}

	// Called every fixed physics step
	void FixedUpdate()
	{

		if(!ApplicationData.isScope  && playerControl.GetStatus("canMove"))
		{

			if(playerControl.GetStatus("isSitting"))
			{
				playerRb.velocity = new Vector2(0, playerRb.velocity.y);
			}


			// Rightward speed above 0.1 is halved on each step. For example, 4 becomes 2, 1, 0.5,
			// 0.25 and then 0.125. From there on, 1.5 is subtracted on each step, so slower or
			// leftward motion keeps growing to the left.
			if (playerRb.velocity.x > 0.1)
			{
				playerRb.velocity = new Vector2(playerRb.velocity.x/2, playerRb.velocity.y);

			}
			else
			{
				playerRb.velocity = new Vector2(playerRb.velocity.x - winForce, playerRb.velocity.y);
			}


			//Set position

			transform.position = camTrans.position + offset;
		}


	}

	IEnumerator FadeInOutText(Text myText, string inOrOut){

		float fadeCount;
		if(inOrOut == "in"){
			fadeCount = 0.1f;
			myText.color = new Color(myText.color.r,myText.color.g,myText.color.b,0);
		} else {
			fadeCount = -0.1f;
			myText.color = new Color(myText.color.r,myText.color.g,myText.color.b,1);
		}

		// Ten steps of 0.1 alpha, 0.1 seconds apart, make about one second of fading.
		for(int i=0; i<10; i++){
			myText.color = new Color(myText.color.r,myText.color.g,myText.color.b,myText.color.a+fadeCount);
			yield return new WaitForSeconds(0.1f);
		}


		// Only a fade-out ends below 0.5; alpha is set exactly to 0 in case repeated float steps
		// leave a small remainder, and the caution text is then cleared.
		if(myText.color.a < 0.5f){
			myText.color = new Color(myText.color.r,myText.color.g,myText.color.b,0);
			textCaution.GetComponent<Text>().text = string.Empty;
		}


	}


	
}
