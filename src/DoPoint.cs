/*
 * Awards this item's points once through the LevelMain object's script, with a shiny particle,
 * when AddPoint is called while the player's status is canDamage or strongMode.
 */
using UnityEngine;

public class DoPoint : MonoBehaviour 
{
	public int itemPoint = 1; // give point
	private bool isAddPoint;
	private LevelMain levelMainScript;
	private PlayerHealth playerHealth;

	void Start()
	{
		levelMainScript = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		playerHealth = GameObject.Find ("Player").GetComponent<PlayerHealth> ();
	}

	public void AddPoint()
	{
		if (playerHealth.GetStatus ("canDamage") || playerHealth.GetStatus ("strongMode")) 
		{
			// isAddPoint latches after the first award, so later calls add nothing; an itemPoint
			// of zero or below never awards.
			if (itemPoint > 0 && !isAddPoint) 
			{
				isAddPoint = true;
				levelMainScript.MakeItemPoint (itemPoint);
				levelMainScript.SpawnParticle (gameObject, "ParticleShiny", true);
			}
		}
	}
}
