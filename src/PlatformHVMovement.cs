/*
 * Moves a platform back and forth along its local right or up axis around its starting position,
 * with the offset driven by a sine of a timer that grows each physics step. Movement runs only
 * while isEnable is true. A pending MakeDisable clears it 5 seconds after the platform leaves the
 * camera, or while the sky-lift flag is off and a ticket is needed. Becoming visible, or the flag
 * turning on, cancels that call and moves it again. Players touching the platform are parented to
 * it so they ride along, and are unparented on exit.
 */
using UnityEngine;

public class PlatformHVMovement : MonoBehaviour
{
	public enum move
	{
		Left,
		Right,
		Up,
		Down
	}
	
	public move moveStart;
	public bool stopOnInvisible = true;
	public bool needTicket = true;
	public float speed = 30;
	public float magnitude = 5;
	
	private bool isEnable = true;
	
	private Vector3 axis;
	private Vector3 pos;
	private bool lastIsEnable;//disable movement on skyLift
	
	private float timerCount;
	
	private void Start(){
		this.pos = this.transform.position;
		switch(this.moveStart){
			case move.Left:
				this.axis = this.transform.right;
				// Negating magnitude makes Left and Down start toward the negative axis, since the
				// sine starts at 0.
				this.magnitude *= -1;
				break;
			case move.Right:
				this.axis = this.transform.right;
				break;
			case move.Up:
				this.axis = this.transform.up;
				break;
			case move.Down:
				this.axis = this.transform.up;
				this.magnitude *= -1;
				break;
		}
		if(this.stopOnInvisible){
			this.MakeDisable();
		}
	}
	
	private void FixedUpdate(){
		// skyLift
		if(!ApplicationData.isSkyLiftEnable && this.needTicket
			){
			// muove
			if(this.isEnable){
				// blocca
				this.Invoke("MakeDisable", 5f);
			}
		} else {
			// lastIsEnable catches only the flag's off-to-on change, so the pending disable is
			// cancelled once and movement resumes.
			if(this.lastIsEnable == false && ApplicationData.isSkyLiftEnable){
				this.CancelInvoke("MakeDisable");
				this.MakeEnable();
			}
		}
		this.lastIsEnable = ApplicationData.isSkyLiftEnable;
		
		// move object
		if(this.isEnable){
			this.timerCount += 0.04f;
			// With speed 30 and a 0.02 fixed step, the angle grows by 0.04*30*0.02 = 0.024 rad per
			// step, giving about 262 steps per cycle and a swing of ±magnitude.
			this.transform.position = this.pos + this.axis * Mathf.Sin(this.timerCount * this.speed * Time.deltaTime) * this.magnitude;
		}		
	}
	
	// child collision with player
	private void OnCollisionEnter2D(Collision2D collision2DOther){		
		if(collision2DOther.gameObject.tag == "Player") {
			this.MakeChild(collision2DOther.gameObject);
		}
	}
	
	// child collision with player
	private void OnCollisionExit2D(Collision2D collision2DOther){		
		if(collision2DOther.gameObject.tag == "Player") {
				this.ReleaseChild(collision2DOther.gameObject);			
		}		
	}
	
	// child trigger exit with player using parent
	private void OnTriggerExit2D(Collider2D collider2DOther){		
		if(collider2DOther.gameObject.name == "ObjectCheckGrounded" || collider2DOther.gameObject.name == "ObjectCheckAction") {
			// These trigger objects are the player's children, so their parent is what gets
			// released.
			this.ReleaseChild(collider2DOther.gameObject.transform.parent.gameObject);			
		}
	}
	
	// make child
	private void MakeChild(GameObject other)
	{		
		other.transform.parent = this.transform;
	}
	
	// release child
	private void ReleaseChild(GameObject other)
	{		
		other.transform.parent = null;
	}	

	// set this gameobject is enable
	private void MakeEnable()
	{		
		this.isEnable = true;
	}

	// set this gameobject is disable
	private void MakeDisable()
	{		
		this.isEnable = false;
	}

	// gameobject become invisible in camera
	private void OnBecameInvisible()
	{
		if(this.stopOnInvisible)
			this.Invoke("MakeDisable", 5f);
	}
	
	// gameobject become visible in camera
	private void OnBecameVisible()
	{
		if(ApplicationData.isSkyLiftEnable || this.needTicket == false){
			this.CancelInvoke("MakeDisable");
			if(isEnable == false)
				this.MakeEnable();
		}
	}
}
