/*
 * Opens the linked DoorSmall when the player enters this trigger, unless that door's box collider
 * is already a trigger.
 */
using UnityEngine;

public class DoorCensor : MonoBehaviour 
{
	public GameObject door;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player") 
		{
			if (!door.GetComponent<BoxCollider2D> ().isTrigger) 
			{
				door.GetComponent<DoorSmall> ().OpenDoor ();
			}
		}
	}
}
