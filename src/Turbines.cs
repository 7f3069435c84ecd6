using UnityEngine;

public class Turbines : MonoBehaviour {

	public GameObject target;
	public int speed=500;
	public bool isEnable=true;
	private LevelMain levelMain;
	private int numChild;

	// Use this for initialization
	void Start () {
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		if(target==null){
			target=GameObject.Find("Player");
			// With no target set, the group's holder is attached to and centred on the player.
			transform.parent.transform.parent=target.transform;
			transform.parent.transform.position=target.transform.position;
		}
	}

	public void SetTarget(GameObject newTarget){
		target=newTarget;
	}

	void FixedUpdate () {
		
		if(target!=null){
			transform.Rotate(Vector3.forward, speed*Time.deltaTime);
			numChild=0;
			// Blades destroy themselves on use, so zero children means the group is spent and
			// removed.
			foreach (Transform child in transform) {
				numChild++;
			}
			if(numChild==0){
				levelMain.DestroyWithParticle(transform.parent.gameObject, "ParticleShiny", true);
			}
		}
		else{ 
			 levelMain.DestroyWithParticle(transform.parent.gameObject, "ParticleShiny", true);
		}
		if(!isEnable){
			// Invoke is queued on every fixed step while disabled; the first call sets isEnable
			// back to true and cancels the rest.
			Invoke("MakeEnable", 0.5f);
		}
	}

	void MakeEnable()
	{
		isEnable=true;
		CancelInvoke("MakeEnable");
	}
}
