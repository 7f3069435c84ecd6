/*
 * Runs an enemy that throws scoops. ThrowIceCream spawns one with a randomised velocity, and
 * DelayScoop pauses the animator for waitTime before resuming it. With stopOnInvisible, the
 * animator starts paused, resumes when the object becomes visible and pauses again five seconds
 * after it leaves view. Touching the Player knocks the player back, at most once every 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class IceCreamMan : MonoBehaviour 
{
	public  GameObject IceCream;
	public  bool  facingRightOnStart;
	public  bool  stopOnInvisible = true;
	public  float shootSpeed = 2.5f;
	public  float waitTime   = 1;
	private Transform spawnPointTrans;
	
	private bool  isEnable = true;
	private int   facingRightOnStartValue;
	private float ranVal;
	private Animator myAnim;
	private LevelAudio levelMainAudio;
	private bool LockCoroutine;
	
	void Start()
	{
		spawnPointTrans = transform.Find("SpawnPoint");
		// This offset is subtracted from the throw's x in ThrowIceCream: 2 when facingRightOnStart
		// is set, otherwise -2.
		facingRightOnStartValue = facingRightOnStart ? 2 : -2;
		myAnim = GetComponent<Animator>();
		levelMainAudio = GameObject.Find("LevelMain").GetComponent<LevelAudio>();
		if (stopOnInvisible) myAnim.SetFloat("speed", 0);
	}

	private void OnCollisionEnter2D(Collision2D collisionOther)
	{
		if (collisionOther.collider.tag == "Player")
		{
			StartCoroutine(MakePlayerReflex(collisionOther.gameObject));
		}
	}

	
	private IEnumerator MakePlayerReflex(GameObject player)
	{
		if (!LockCoroutine)
		{
			LockCoroutine = true;
			int xReflex = this.transform.position.x > player.transform.position.x ? -1 : 1;
			player.GetComponentInParent<PlayerControl>().SetStatus("canMove", false, true);
			player.GetComponentInParent<Rigidbody2D>().velocity = new Vector2(xReflex * 2, 4);
			levelMainAudio.PlaySound("audioReflex");
			yield return new WaitForSeconds(0.3f);
			LockCoroutine = false;
		}
	}

	public void ThrowIceCream()
	{
		StartCoroutine(DelayScoop());
		GameObject IceCreamClone = Instantiate(IceCream, spawnPointTrans.position, this.transform.rotation) as GameObject;
		IceCreamClone.name = "IceCream";
		// Example: with the spawn point 1 unit right of and 0.5 above the vendor, facing right,
		// the direction is (1 - 2, 0.5 + 3) = (-1, 3.5). With shootSpeed 2.5 and a random factor
		// of 0.6 to 1, the velocity ranges from (-1.5, 5.25) to (-2.5, 8.75).
		Vector2 ShootDirection = new Vector2(spawnPointTrans.position.x - transform.position.x - facingRightOnStartValue, spawnPointTrans.position.y - transform.position.y + 3);
		ranVal = Random.Range(0.6f, 1f);
		if (IceCreamClone.GetComponent<Rigidbody2D>() != null)
		{
			IceCreamClone.GetComponent<Rigidbody2D>().velocity = ShootDirection * shootSpeed * ranVal;
		}
	}

	private IEnumerator DelayScoop()
	{
		if (isEnable)
		{
			yield return new WaitForSeconds(0.4f);
			myAnim.SetFloat("speed", 0);
			yield return new WaitForSeconds(waitTime);
			// A vendor disabled off screen meanwhile stays frozen until OnBecameVisible.
			if (isEnable) myAnim.SetFloat("speed", 1);
		}
	}

	private void MakeDisable()
	{
		isEnable = false;
		myAnim.SetFloat("speed", 0);
	}

	private void OnBecameInvisible()
	{
		if (stopOnInvisible) Invoke("MakeDisable", 5f);
	}

	private void OnBecameVisible()
	{
		CancelInvoke("MakeDisable");
		myAnim.SetFloat("speed", 1);
		isEnable = true;
	}
}
