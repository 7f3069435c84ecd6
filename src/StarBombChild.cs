/*
 * Hits enemies and bosses that enter its trigger once an arming delay has passed. Objects with
 * EnemyHealth take one point of damage, and other matching objects are destroyed through
 * LevelMain. After a hit the child moves itself far away.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBombChild : MonoBehaviour {
	
	private LevelMain levelMain;
	private float startAttack=0.05f;

	void Start () {
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		// This turns the 0.05 s delay into an absolute time, so contacts in the first 0.05 s after
		// Start are ignored.
		startAttack=Time.time+startAttack;
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag=="Enemy" || other.tag=="Boss")
		{
			// Any object carrying an EnemyRacing component is skipped entirely.
			if(other.gameObject.GetComponent("EnemyRacing")==null)
			{
				if(Time.time>startAttack){
					if(other.gameObject.GetComponent<EnemyHealth>()!=null)
					{
						other.gameObject.GetComponent<EnemyHealth>().AddDamage(1);
					}
					else if(other.gameObject.GetComponent<Rigidbody2D>()!=null ||
					        other.gameObject.name.IndexOf ("non")!=-1 ||
					        other.gameObject.name.IndexOf ("pike")!=-1){
						// An object without its own SpriteRenderer is treated as part of its
						// parent, so the whole parent is destroyed.
						if(other.gameObject.GetComponent<SpriteRenderer>()==null && other.transform.parent!=null){
							levelMain.DestroyWithParticle(other.transform.parent.gameObject, "ParticleCard", true);
						}
						else {
							levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
						}
					}
					// The child is parked at (-1000, -1000) instead of being destroyed.
					this.gameObject.transform.position=new Vector2(-1000, -1000);
				}
			}
		}
	}
}
