/*
 * Destroys an enemy and then itself on contact. The parent Turbines' isEnable flag serves as the
 * cooldown.
 */
using UnityEngine;

public class TurbineChild2 : MonoBehaviour {

	private LevelMain levelMain;
	private Turbines myParentTurbines;

	// Use this for initialization
	void Start () {
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		myParentTurbines=transform.parent.gameObject.GetComponent<Turbines>();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag=="Enemy" && myParentTurbines.isEnable){
			if(other.gameObject.GetComponent<EnemyHealth>()!=null){
				// As with TurbineChild, an enemy with EnemyHealth is taken only when fullHealth is
				// 1.
				if(other.gameObject.GetComponent<EnemyHealth>().fullHealth==1){
					// Clearing isEnable blocks every sibling blade until Turbines sets it back 0.5
					// s later.
					myParentTurbines.isEnable=false;
					levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
					Destroy(gameObject);				
				}
			}
			else if(other.gameObject.GetComponent<EnemyBowlingPin>()!=null ||
			        other.gameObject.GetComponent<EnemyTrap>()!=null)
			{
				myParentTurbines.isEnable=false;
				levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
				Destroy(gameObject);
			}
		}
	}
}
