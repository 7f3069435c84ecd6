/*
 * A platform that circles its starting point. Start moves it by (radiusX, radiusY), and each
 * physics step turns that offset around the z axis by degreeSpeed × deltaTime. The path is a
 * circle of radius √(radiusX² + radiusY²), so 5 and 5 give about 7.07. Player contact parents the
 * player to the platform so it rides along. A collision exit, or the player's ObjectCheckGrounded
 * or ObjectCheckAction child leaving the trigger, unparents it.
 */
using UnityEngine;

public class PlatformCircularMovement : MonoBehaviour
{
    public float degreeSpeed = 10.0f;
    public float radiusX = 5.0F;
    public float radiusY = 5.0F;

    private Vector3 v;
    private Vector3 centerPosition;

    // Use this for initialization
    void Start()
    {
        centerPosition = transform.position;
        transform.position = new Vector3(centerPosition.x + radiusX, centerPosition.y + radiusY, centerPosition.z);
        v = transform.position - centerPosition;
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so the angular speed is
        // degreeSpeed degrees per second.
        v = Quaternion.AngleAxis(degreeSpeed * Time.deltaTime, Vector3.forward) * v;
        transform.position = centerPosition + v;
    }

	void OnCollisionEnter2D(Collision2D collision2DOther)
	{
		if (collision2DOther.gameObject.tag == "Player") {
			MakeChild (collision2DOther.gameObject);
		}
	}

    void OnCollisionExit2D(Collision2D collision2DOther)
    {
		if (collision2DOther.gameObject.tag == "Player") {
			ReleaseChild(collision2DOther.gameObject);
		}
    }

	void OnTriggerExit2D(Collider2D collider2DOther)
	{
		if (collider2DOther.gameObject.name == "ObjectCheckGrounded" || collider2DOther.gameObject.name == "ObjectCheckAction")
		{
			// The leaving object must have a parent. That parent, the player, is unparented rather
			// than the check object itself.
			ReleaseChild (collider2DOther.gameObject.transform.parent.gameObject);
		}
	} 
		
	void MakeChild(GameObject other)
	{
		other.transform.parent = transform;
	}

	void ReleaseChild(GameObject other)
	{
		other.transform.parent = null;
	}



}
