/*
 * Runs on the ground probe built by PlayerControl. Touching any non-trigger collider reports
 * grounded, and entering one also restores the double jump. PlatformSlippery sets the slippery
 * flag on entry and clears it on exit.
 */
using UnityEngine;

public class PlayerGrounded : MonoBehaviour {
	private PlayerControl instancePlayerControl;

	private void Awake() {
		instancePlayerControl = GetComponentInParent<PlayerControl>();
	}

	void OnTriggerStay2D(Collider2D other) {
		if(other.isTrigger==false)
			instancePlayerControl.CheckGrounded(true);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.isTrigger==false)
		{
			instancePlayerControl.CheckGrounded(true);
			instancePlayerControl.SetDoubleJump();
			if(other.tag=="PlatformSolid")
			{
				instancePlayerControl.SetStatus("canAttack",false,false);

			}
			else if (other.tag=="PlatformSlippery")
			{
				instancePlayerControl.SetStatus("isSlippery",true);
			}
		}
	}

	/// <summary>
	/// Any exit, even from a trigger, reports not grounded. OnTriggerStay2D sets grounded again
	/// while another solid collider still overlaps.
	/// </summary>
	void OnTriggerExit2D(Collider2D other) {
		instancePlayerControl.CheckGrounded(false);
		if(other.tag=="PlatformSlippery")
		{
			instancePlayerControl.SetStatus("isSlippery",false);
		}
	}
}
