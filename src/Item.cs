/*
 * Makes a held item knock the player back when it touches a solid platform or an enemy, and
 * touching an enemy also makes the holder drop it. In Awake, an assigned bubble prefab is spawned
 * as a child of the item.
 */
using UnityEngine;
using System.Collections;

public class Item : MonoBehaviour 
{
	public GameObject bubble;
	private GameObject levelMain;
	private GameObject player;
	private bool LockCoroutine;
	
	private void Awake()
	{
		if (bubble != null)
		{
			GameObject bubbleClone = Instantiate(bubble, transform.position, Quaternion.identity) as GameObject;
			bubbleClone.transform.parent = this.transform;
		}
	}

	//-----------------------------------------------------------------------------------------------
	private void Start()
	{
		levelMain = GameObject.Find("LevelMain");
		player = GameObject.Find("Player");
	}

	//-----------------------------------------------------------------------------------------------
	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "PlatformSolid")
		{
			// The item counts as held only when its parent is named ObjectCheckAction.
			if (transform.parent != null && transform.parent.gameObject.name == "ObjectCheckAction")
				StartCoroutine(MakePlayerReflex());
		}
		else if (other.tag == "Enemy")
		{
			if (transform.parent != null && transform.parent.gameObject.name == "ObjectCheckAction")
			{
				transform.parent.gameObject.GetComponent<PlayerAction>().MakeUnhold(null);
				StartCoroutine(MakePlayerReflex());
			}
		}
	}

	/// <summary>
	/// The lock allows one knockback per 0.4 s while the stay callbacks keep firing, pushing the
	/// player away from the item at an x speed of 1.3 and an upward speed of 2.
	/// </summary>
	private IEnumerator MakePlayerReflex()
	{
		if (!LockCoroutine)
		{
			LockCoroutine = true;
			int xReflex = this.transform.position.x > player.transform.position.x ? -1 : 1;
			player.GetComponentInParent<PlayerControl>().SetStatus("canMove", false, true);
			player.GetComponentInParent<Rigidbody2D>().velocity = new Vector2(xReflex * 1.3f, 2);
			levelMain.GetComponent<LevelAudio>().PlaySound("audioReflex");
			yield return new WaitForSeconds(0.4f);
			LockCoroutine = false;
		}
	}
}
