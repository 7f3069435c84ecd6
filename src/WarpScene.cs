/*
 * Blinking exit that loads another scene when the player touches it. Blink loops forever: it fades
 * and shrinks the sprite in four 0.1 s steps, then hides it for 0.3 s, a 0.7 s cycle. On contact
 * it freezes the player through LevelMain, greys their sprite, stores their current health in
 * ApplicationData.healthBeforeWarp and goes to sceneGo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class WarpScene : MonoBehaviour {

	public string sceneGo;
	private LevelMain levelMain;
	
	void Start () {
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		StartCoroutine (Blink ());
	}
	IEnumerator Blink(){
		SpriteRenderer mySp = GetComponent<SpriteRenderer>();
		while(true){
			mySp.color = new Color(1f,1f,1f,1f);
			transform.localScale = new Vector2(1f,1f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f,1f,1f,0.8f);
			transform.localScale = new Vector2(0.95f,0.95f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f,1f,1f,0.6f);
			transform.localScale = new Vector2(0.9f,0.9f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(1f,1f,1f,0.4f);
			transform.localScale = new Vector2(0.8f,0.8f);
			yield return new WaitForSeconds(0.1f);
			mySp.color = new Color(0f,0f,0f,0f);
			yield return new WaitForSeconds(0.3f);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "Player"){
			// An empty sceneGo falls back to the current world's boss level; for example, world 2
			// gives "LevelBoss2".
			if(sceneGo == string.Empty){
				sceneGo = "LevelBoss"+ApplicationData.currentWorld;
			}
			levelMain.FreezePlayer(false);
			other.GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,1f);
			ApplicationData.healthBeforeWarp = other.GetComponent<PlayerHealth>().currentHealth;
			levelMain.SpawnParticle(gameObject, "ParticleShinyBig", true);
			ApplicationData.GoToScene(sceneGo);
		}
		//only support player
	}
}
