/*
 * Moves a blade back and forth along one axis around its parent while spinning it, and swaps its
 * sorting order at either end so it seems to circle in front of and behind the parent. On contact
 * it destroys a weak enemy and then itself. A static cooldown is shared by all blades.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurbineChild : MonoBehaviour {

	public int speedRotate=500;
	public float speed = 100;
	public float magnitude = 1;
	public move moveStart;
	
	private LevelMain levelMain;
	private float magnitudeAbs;
	private Vector3 axis;
	private Vector3 pos;
	private Vector3 posFromParent;
	
	public enum move{
		Left, Right, Up, Down
	}
	
	void Start () {
		levelMain = GameObject.Find("LevelMain").GetComponent<LevelMain>();
		// 80% of the swing is the x distance from the parent at which the draw order flips.
		magnitudeAbs=Mathf.Abs(magnitude*0.8f);
		// The starting offset from the parent is kept so the blade follows the parent as it moves.
		posFromParent=transform.parent.position-transform.position;
		switch (moveStart)
		{
		case move.Left:
			axis = transform.right;
			// Left and Down invert magnitude so the swing starts in the negative direction.
			magnitude*=-1;
			break;
		case move.Right:
			axis = transform.right;
			break;
		case move.Up:
			axis = transform.up;
			break;
		case move.Down:
			axis = transform.up;
			magnitude*=-1;
			break;
		}
	}
	
	void FixedUpdate () {
		
		pos = transform.parent.position-posFromParent;
		// In FixedUpdate, Time.deltaTime is the fixed step, so with speed 100 and a 0.02 s step
		// the phase advances 2 radians per second.
		transform.position = pos + axis * Mathf.Sin(Time.time * speed * Time.deltaTime) * magnitude;
		
		if(transform.position.x >= transform.parent.position.x+magnitudeAbs){
			// Past the threshold on the right the blade draws behind (-10), and past it on the
			// left it draws in front (10); between the two it keeps its last order.
			GetComponent<SpriteRenderer>().sortingOrder=-10;
		}
		else if(transform.position.x <= transform.parent.position.x-magnitudeAbs){
			GetComponent<SpriteRenderer>().sortingOrder=10;
		}
		transform.Rotate(Vector3.forward, speedRotate*Time.deltaTime);
		
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag=="Enemy"){
			// After any blade kills something, every TurbineChild ignores enemies for 0.5 s.
			if(Time.time > ApplicationData.nextTimeItemArmy){
			if(other.gameObject.GetComponent<EnemyHealth>()!=null){
				// Enemies with EnemyHealth are destroyed only when fullHealth is 1; bowling pins
				// and traps without EnemyHealth are destroyed outright.
				if(other.gameObject.GetComponent<EnemyHealth>().fullHealth==1){
					ApplicationData.nextTimeItemArmy=Time.time+0.5f;
					levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
					Destroy(gameObject);				
				}
				}
				else if(other.gameObject.GetComponent<EnemyBowlingPin>()!=null ||
				        other.gameObject.GetComponent<EnemyTrap>()!=null)
				{
					ApplicationData.nextTimeItemArmy=Time.time+0.5f;
					levelMain.DestroyWithParticle(other.gameObject, "ParticleCard", true);
					Destroy(gameObject);
				}
			}
		}
	}
}
