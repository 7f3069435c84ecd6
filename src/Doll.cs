/*
 * Takes an object whose name equals keyName when it enters the doll's trigger, pulls it beside the
 * doll and consumes it. DestroyAllObject first releases the key if the player is carrying it and
 * reparents it to the doll. It then eases the key toward the doll in 15 short steps before
 * MakeDestroy runs. MakeDestroy awards itemPoint, destroys the key, and then either removes the
 * doll once the win count is reached or spawns one of seven give items above it. isDone blocks
 * overlapping feeds until half a second after the key is consumed.
 */
using UnityEngine;
using System.Collections;

public class Doll : MonoBehaviour 
{
	public GameObject giveItem1, giveItem2, giveItem3, giveItem4, giveItem5, giveItem6, giveItem7;
	private int giveItemSelect = 1;

	public string keyName;
	public int itemPoint = 0; // give point
	private LevelMain levelMainScript;
	private LevelAudio levelMainAudio;
	public bool destoryAfterFeed;
	private bool isDone;

	void Start()
	{
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();

	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.gameObject.name == keyName && !isDone) 
		{
			isDone = true;
			StartCoroutine (DestroyAllObject (other.gameObject));
			// This win check runs when the key enters, before MakeDestroy adds any points. The
			// one-second delay lets the pull play out before the doll is removed.
			if (destoryAfterFeed || ApplicationData.currentNumPointForWin >= ApplicationData.numPointForWin) 
			{
				Invoke ("DelayDestroy", 1f);
			}
		}
	}

	void DelayDestroy()
	{
		levelMainScript.DestroyWithParticle (gameObject, "ParticleCard", true);
	}

	void MakeDestroy(GameObject keyForUnlock)
	{
		if (itemPoint > 0) 
		{
			// add items points
			levelMainScript.MakeItemPoint (itemPoint);
			// play audio
			levelMainAudio.PlaySound ("audioItem");
		}
		// destroy other
		levelMainScript.DestroyWithParticle (keyForUnlock, "ParticleShiny", true);
		// check for count to win
		if (ApplicationData.currentNumPointForWin >= ApplicationData.numPointForWin) 
		{
			levelMainScript.DestroyWithParticle (gameObject, "ParticleShiny", true);
		} 
		else 
		{
			// select give item
			giveItemSelect = Random.Range(1, 8);
			Vector2 spawnPos = new Vector2 (transform.position.x, transform.position.y + 1f);

			switch (giveItemSelect) 
			{
			case 1:
				Instantiate (giveItem1, spawnPos, Quaternion.identity);
				break;

			case 2:
				Instantiate (giveItem2, spawnPos, Quaternion.identity);
				break;

			case 3:
				Instantiate (giveItem3, spawnPos, Quaternion.identity);
				break;

			case 4:
				Instantiate (giveItem4, spawnPos, Quaternion.identity);
				break;

			case 5:
				Instantiate (giveItem5, spawnPos, Quaternion.identity);
				break;

			case 6:
				Instantiate (giveItem6, spawnPos, Quaternion.identity);
				break;

			case 7:
				Instantiate (giveItem7, spawnPos, Quaternion.identity);
				break;
			}
		}
	}

	IEnumerator DestroyAllObject(GameObject keyForUnlock)
	{
		// Only a key held under the player's ObjectCheckAction holder is released. Making it a
		// trigger and parenting it to the doll stops it colliding while it is pulled in.
		if (keyForUnlock.transform.parent != null && keyForUnlock.transform.parent.name == "ObjectCheckAction") 
		{
			keyForUnlock.transform.GetComponentInParent<PlayerAction> ().MakeUnhold (keyForUnlock);

			keyForUnlock.GetComponent<BoxCollider2D>().isTrigger = true;
			keyForUnlock.transform.parent = gameObject.transform;
		}

		// The target sits 0.4 units on the side the key came from, so a key arriving from the left
		// stops at the doll's x minus 0.4.
		float xDirection = (keyForUnlock.transform.position.x < gameObject.transform.position.x) ? -0.4f : 0.4f; 

		for (int i = 0; i < 15; i++) 
		{
			// Each step moves 10% of the remaining gap, so after 15 steps about 79% of it (1 -
			// 0.9^15) is closed, not all of it.
			keyForUnlock.transform.position = Vector3.Lerp(new Vector3 (keyForUnlock.transform.position.x, keyForUnlock.transform.position.y, keyForUnlock.transform.position.z),
				new Vector3 (transform.position.x + xDirection, transform.position.y + 0.25f, transform.position.z), 0.1f);
			yield return new WaitForSeconds (0.01f);
		}

		MakeDestroy (keyForUnlock);
		yield return new WaitForSeconds (0.5f);
		// Re-arming only after the half-second wait keeps a second key from starting while the
		// first is being consumed.
		isDone = false;
	}
}
