using UnityEngine;


public class EnemyJuggling : MonoBehaviour
{
	// ...the trigger can sometimes trigger for more than 1 time...
	// ...so set trigger to false ...
	// ...and set it back to true after 0.1f to prevent Trigger Multiplicity 
	private CircleCollider2D myCol;



	void Start ()
	{
		myCol = GetComponent<CircleCollider2D>();
	}

	/// <summary>
	/// Turning the trigger off makes the circle solid to the player for 0.1 s, so repeated enter
	/// events in one contact cannot stack.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Player")
		{
			myCol.isTrigger = false;
			Invoke("SetTrigger", 0.1f); // just use it as delay for the trigger
		}
	}

	void SetTrigger ()
	{
		myCol.isTrigger = true;
	}
}
