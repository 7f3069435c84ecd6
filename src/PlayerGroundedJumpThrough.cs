/*
 * Toggles one-way platforms touched by a trigger on a child of the player. For objects tagged
 * PlatformJumpThrough, entering or staying with no drop requested moves the platform to a Temp
 * layer and turns its upper colliders into triggers. A drop from MakeFalling, or 0.2 s after
 * leaving, moves it back to its PlatformJumpThrough layer with every collider solid. The trigger
 * callbacks and Invoke timers share the makeFalling, justPressA and isOverlap flags.
 */
using UnityEngine;
using System.Collections;

public class PlayerGroundedJumpThrough : MonoBehaviour
{
	private PlayerControl instancePlayerControl;
	private bool makeFalling = false;
	private bool isOverlap = false;  //for check makeFalling

	private Rigidbody2D playerRb;
    private Collider2D otherOverlap;
    /// <summary>
    /// Set together with makeFalling, but cleared 0.2 s after the latest MakeFalling call whether
    /// or not any exit happens.
    /// </summary>
    private bool justPressA = false;

	void Start () 
	{
		instancePlayerControl = this.GetComponentInParent<PlayerControl>();
		playerRb = this.GetComponentInParent<Rigidbody2D>();
	}

	void MakePlatformJumpThrough(Collider2D other, bool isOn) 
	{
		if (isOn)
		{
			if (LayerMask.LayerToName(other.gameObject.layer) == "Temp")
			{
				other.gameObject.layer = LayerMask.NameToLayer("PlatformJumpThrough");
			}
			else if (LayerMask.LayerToName(other.gameObject.layer) == "Temp2")
			{
				other.gameObject.layer = LayerMask.NameToLayer("PlatformJumpThrough2");
			}

			foreach(Collider2D parentEachCollider in other.gameObject.GetComponents<Collider2D>())
			{
                parentEachCollider.isTrigger = false;
			}

		}
		else
		{
			// Nothing changes while the player body rises at 4 units per second or faster, so isOn
			// false has no effect while rising that fast.
			if (playerRb.velocity.y < 4f)
			{
				if (LayerMask.LayerToName(other.gameObject.layer) == "PlatformJumpThrough")
				{
					other.gameObject.layer = LayerMask.NameToLayer("Temp");
				}
				else if (LayerMask.LayerToName(other.gameObject.layer) == "PlatformJumpThrough2")
				{
					other.gameObject.layer = LayerMask.NameToLayer("Temp2");
				}

				foreach(Collider2D parentEachCollider in other.gameObject.GetComponents<Collider2D>())
				{
                    if (parentEachCollider != other)
                    {
                        // Only sibling colliders at or above the touched one become triggers: with
                        // the touched offset.y at 0, a sibling at 0.5 turns trigger and one at
                        // -0.5 stays solid.
                        if (parentEachCollider.offset.y >= other.offset.y)
                        {
							parentEachCollider.isTrigger = true;
                        }
                    }
				}
			}
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		isOverlap = true;

		if (other.tag == "PlatformJumpThrough")
		{
			if (makeFalling == true || justPressA == true)
			{
				MakePlatformJumpThrough(other, true);
			}
			else
			{
				MakePlatformJumpThrough(other, false);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// makeFalling is reset only when this enter starts a fresh overlap, so entering a second
		// platform while still overlapping does not cancel a pending drop.
		if (isOverlap == false)
		{
			makeFalling = false;
		}
		isOverlap = true;

		if (other.tag == "PlatformJumpThrough")
		{
			MakePlatformJumpThrough(other, false);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		instancePlayerControl.CheckGrounded(false);
        isOverlap = false;

		// Cancelling first restarts the 0.1 s timer on each exit instead of queuing several
		// resets.
		CancelInvoke("MakeFallingFalse");
		Invoke("MakeFallingFalse", 0.1f);

		if (other.tag == "PlatformJumpThrough")
		{
			// After 0.2 s the platform that was left is made solid again, whatever the flags are
			// by then.
			StartCoroutine(DelayTrigger(other, true));
		}
	}

	void MakeFallingFalse()
	{
		makeFalling = false;
	}

    IEnumerator DelayTrigger(Collider2D other, bool how)
    {
        yield return new WaitForSeconds(0.2f);
        if (other != null)
        {
            if (how == true)
            {
                MakePlatformJumpThrough(other, true);
            }
            else
            {
                MakePlatformJumpThrough(other, false);
            }
        }
    }

    void DisableJustPressA()
    {
        justPressA = false;
    }

	public void MakeFalling()
	{   
        // The two moves cancel out, leaving the position as it was.
        this.transform.position = new Vector2(this.transform.position.x + 1f, this.transform.position.y);
        this.transform.position = new Vector2(this.transform.position.x - 1f, this.transform.position.y);

		makeFalling = true;

        justPressA = true;
        CancelInvoke("DisableJustPressA");
        Invoke("DisableJustPressA", 0.2f);
	}
}
