/*
 * Moves an orthographic camera after a target within the bounds of a "Viewport" sprite. Each
 * physics step eases the zoom toward zoomIn while the target stands still and toward zoomOut while
 * it moves, and follows faster during that zoom-out. It clamps the target position so the view
 * stays inside the sprite, then lerps toward it. CameraPan is a separate manual move, clamped to
 * bounds computed once in Awake from ApplicationData.cameraSizeForScope.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public float speedFollow = 5F;
	public float zoomIn = 4;
	public float zoomOut = 7;
	public GameObject target;
	public GameObject viewport;

	private float maxX;
	private float minX;
	private float maxY;
	private float minY;

	private float maxXPan;
	private float minXPan;
	private float maxYPan;
	private float minYPan;

	private float camYPosition;
	private float camXPosition;

	private float t1;
	private float t2;

	private Vector3 finalCamPos;
	private Vector3 lastTargetPos;

	private float camAspect;

	private float viewportLeft;
	private float viewportRight;
	private float viewportTop;
	private float viewportBottom;

	private float newSpeedFollow;
	private float finalSpeedFollow;
	private float forceSpeedFollow;

    private float camOrthographicHeight;
    private float camOrthographicWidth;

    private float marginPosX;

	void Awake()
	{
		if (target == null) 
		{
			target = GameObject.Find("Player");
		}
		if (viewport == null) 
		{
			viewport = GameObject.Find("Viewport");
		}

		//camera aspect
		camAspect = GetComponent<Camera> ().aspect;

		//limit tile
		//x
		viewportLeft = viewport.transform.position.x - viewport.GetComponent<SpriteRenderer> ().bounds.extents.x;
		viewportRight = viewport.transform.position.x + viewport.GetComponent<SpriteRenderer> ().bounds.extents.x;

		//y
		viewportTop = viewport.transform.position.y + viewport.GetComponent<SpriteRenderer> ().bounds.extents.y;
		viewportBottom = viewport.transform.position.y - viewport.GetComponent<SpriteRenderer> ().bounds.extents.y;



		//for scope
		float cameraSize = ApplicationData.cameraSizeForScope;

		// Half the view width is size times aspect. For example, size 5, aspect 1.6 and a left
		// edge at 0 give minXPan 8.
		minXPan = viewportLeft + cameraSize * camAspect;
		maxXPan = viewportRight - cameraSize * camAspect;

		minYPan = viewportBottom + cameraSize;
		maxYPan = viewportTop - cameraSize;
	}

	void FixedUpdate()
	{	
		if (target != null && target != gameObject) 
		{ 
			//if target is not in original place, set new speedfollow and zoom out
			newSpeedFollow = speedFollow;

            //camera/screen width height in orthographic size
            camOrthographicHeight = GetComponent<Camera>().orthographicSize;
		    camOrthographicWidth = GetComponent<Camera>().orthographicSize * camAspect;

			// t1 and t2 each reset when the other state begins, so a zoom restarts its ramp after
			// every stop or move. Each grows by deltaTime/(30*speedFollow), which is 0.02/150 per
			// step at the default 5. Lerping from the current size each step eases the approach.
			if (lastTargetPos == target.transform.position)
			{
				t2 = 0;
				t1 += (Time.deltaTime / (30 * speedFollow));
				GetComponent<Camera>().orthographicSize = Mathf.Lerp(camOrthographicHeight, zoomIn, t1);
            }
			else
			{
				t1 = 0;
				t2 += (Time.deltaTime / (30 * speedFollow));
				GetComponent<Camera>().orthographicSize = Mathf.Lerp(camOrthographicHeight, zoomOut, t2);

				// Until the view reaches zoomOut, the follow speed is five times speedFollow,
				// which is 25 at the default.
				if (GetComponent<Camera>().orthographicSize < zoomOut)
				{
					newSpeedFollow = speedFollow * 5;
				}
			}

			lastTargetPos = target.transform.position;


			//camera position
			if (target != null) 
			{
				camXPosition = target.transform.position.x;
				camYPosition = target.transform.position.y;

				//limit check
				minX = viewportLeft + camOrthographicWidth;
				maxX = viewportRight - camOrthographicWidth;

				if (camXPosition < minX) {
					camXPosition = minX;
				}
				if (camXPosition > maxX) {
					camXPosition = maxX;
				}

				//limit check
				minY = viewportBottom + camOrthographicHeight;
				maxY = viewportTop - camOrthographicHeight;
				if (camYPosition > maxY) {
					camYPosition = maxY;
				}
				if (camYPosition < minY) {
					camYPosition = minY;
				} 

				//final position
				finalCamPos = new Vector3 (camXPosition, camYPosition, transform.position.z);

				// When the camera sits below the lowest allowed centre, its y jumps straight to
				// the clamped value instead of easing up.
				if (transform.position.y < viewportBottom + camOrthographicHeight) {
					//target must closed viewport bottom
					transform.position = new Vector3(transform.position.x, camYPosition, transform.position.z);
				}

				//final speed
				if (forceSpeedFollow != 0) {
					finalSpeedFollow = forceSpeedFollow;
				} else {
					finalSpeedFollow = newSpeedFollow;
				}

				//position must move by speed follow
				transform.position = Vector3.Lerp (transform.position, finalCamPos, finalSpeedFollow * Time.deltaTime);
			}
		}
	}

    /// <summary>
    /// force camera speed
    /// </summary>
	public void SetForceSpeedFollow(float speed)
	{
		forceSpeedFollow = speed;
	}

	/// <summary>
	/// camera pan when scope on 
	/// </summary>
	public void CameraPan(float inputH, float inputV)
	{

		
		// Each call shifts by half the input, clamped to the pan bounds, and z is set to -10
		// rather than kept.
		camXPosition = transform.position.x + 0.5F * inputH;
		camYPosition = transform.position.y + 0.5F * inputV;

		if (camXPosition < minXPan) {
			camXPosition = minXPan;
		}
		if (camXPosition > maxXPan) {
			camXPosition = maxXPan;
		}
		if (camYPosition > maxYPan) {
			camYPosition = maxYPan;
		}
		if (camYPosition < minYPan) {
			camYPosition = minYPan;
		} 

		transform.position = new Vector3 (camXPosition, camYPosition, -10F);
	}

}
