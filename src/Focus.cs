/*
 * Keeps this object at the target's position every frame while a target is set.
 */
using UnityEngine;

public class Focus : MonoBehaviour 
{
	public GameObject target;
	
	void Update () 
	{
		if (target != null)
		{
			transform.position = target.transform.position;
		}
	}
}
