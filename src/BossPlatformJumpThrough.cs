/*
 * Lets the parent body pass through one-way platforms. While it overlaps a platform, it moves the
 * platform between the solid layers and "Temp"/"Temp2" and switches the platform's colliders to or
 * from triggers, depending on the body's rising speed and on whether MakeFalling was called.
 * Entering a platform also schedules a jump one second later. Leaving a platform restores it after
 * 0.2 s and clears the falling flag after 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossPlatformJumpThrough : MonoBehaviour {

    private Rigidbody2D bodyRb;
    private bool makeFalling;
    private bool isOverlap;
    private Collider2D otherOverlap;
    private Rigidbody2D enemyRb;

    void Start()
    {
        bodyRb = GetComponentInParent<Rigidbody2D>();
        enemyRb = transform.parent.gameObject.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// With isOn true, the platform becomes solid again: Temp goes to PlatformJumpThrough, Temp2
    /// goes to PlatformJumpThrough2, and every collider stops being a trigger. With isOn false, it
    /// acts only while the body's vertical speed is under 4. It moves the layer the other way and
    /// turns into triggers the other colliders whose offset y is at or above the touching one's.
    /// For example, with offsets 0 and 0.5 touching at 0, the 0.5 collider becomes a trigger and
    /// the touching one is left unchanged.
    /// </summary>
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
            foreach (Collider2D platformCollider in other.gameObject.GetComponents<Collider2D>())
            {
                platformCollider.isTrigger = false;
            }
        }
        else
        {
            if (bodyRb.velocity.y < 4)
            {
                if (LayerMask.LayerToName(other.gameObject.layer) == "PlatformJumpThrough")
                {
                    other.gameObject.layer = LayerMask.NameToLayer("Temp");
                }
                else if (LayerMask.LayerToName(other.gameObject.layer) == "PlatformJumpThrough2")
                {
                    other.gameObject.layer = LayerMask.NameToLayer("Temp2");
                }

                foreach (Collider2D platformCollider in other.gameObject.GetComponents<Collider2D>())
                {
                    if (platformCollider != other)
                    {
                        if (platformCollider.offset.y >= other.offset.y)
                        {
                            platformCollider.isTrigger = true;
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
            if (makeFalling)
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
        // An entry with no overlap already in progress clears makeFalling, so a falling request
        // survives only while the body is already touching a platform.
        if (!isOverlap)
        {
            makeFalling = false;
        }
        
        isOverlap = true;
        if (other.tag == "PlatformJumpThrough")
        {
            MakePlatformJumpThrough(other, false);

            CancelInvoke("DelayJump");
            Invoke("DelayJump", 1);
        }
    }

    void DelayJump()
    {
        // Vertical speed is set to 10 only when it lies strictly between -2 and 2.
        if (enemyRb.velocity.y < 2)
        {
            if (enemyRb.velocity.y > -2)
            {
                enemyRb.velocity = new Vector2(enemyRb.velocity.x, 10);
            }
           
        }
        
    }

    void OnTriggerExit2D(Collider2D other)
    {
        isOverlap = false;

        CancelInvoke("MakeFallingFalse");
        Invoke("MakeFallingFalse", 0.1f);
        if (other.tag == "PlatformJumpThrough")
        {
            StartCoroutine(DelayTrigger(other, true));
        }
    }

    void MakeFallingFalse()
    {
        makeFalling = false;
        
    }

    IEnumerator DelayTrigger(Collider2D other, bool how)
    {
        yield return new WaitForSeconds(0.2F);
        if (other!=null)
        {
            if (how)
            {
                MakePlatformJumpThrough(other, true);
            }
            else
            {
                MakePlatformJumpThrough(other, false);
            }
        }
        
    }

    public void MakeFalling()
    {
        transform.position = new Vector2(transform.position.x + 1, transform.position.y);
        transform.position = new Vector2(transform.position.x - 1, transform.position.y);
        makeFalling = true;
        
    }
}
