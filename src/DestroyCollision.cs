/*
 * Destroys whatever collides with this object unless its collider is tagged Player, CanHold or
 * Enemy.
 */
using UnityEngine;

public class DestroyCollision : MonoBehaviour 
{

	void OnCollisionEnter2D(Collision2D other) 
	{
		if (other.collider.tag != "Player" && other.collider.tag != "CanHold" && other.collider.tag != "Enemy") 
		{
			Destroy (other.gameObject);
		}
	}
	 
}
