/*
 * Keeps this object at the target's position every physics step, and destroys it once the target
 * is missing or it has no child transforms left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class TurbineSet : MonoBehaviour {
	public GameObject target;
	private int numChild;

	void Start () {
        if (target == null)
        {
            target = GameObject.Find("Player");
        }
    }

	//use FixedUpdate if need non-jitter camera
	void FixedUpdate () {
		//Check player deatdh
		if(target != null){
			transform.position = target.transform.position;
			numChild = 0;
			foreach (Transform child in transform){
				numChild ++;
			}
			// Zero children means every child has been destroyed or detached, so the empty holder
			// removes itself too.
			if (numChild == 0){
				Destroy(gameObject);
			}
		}else{
			Destroy(gameObject);
		}
	}
}
