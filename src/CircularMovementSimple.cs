/*
 * Moves the object around its starting point: Start shifts it by (radiusX, radiusY) and keeps that
 * offset, and each FixedUpdate turns the offset about Z. The path is a circle of radius
 * sqrt(radiusX² + radiusY²), about 1.41 with the defaults.
 */
using UnityEngine;

public class CircularMovementSimple : MonoBehaviour {
	public float degreeSpeed = 50.0f;
	public float radiusX = 1.0f;
	public float radiusY = 1.0f;
	private Vector3 v;
	private Vector3 centerPosition;

	// Use this for initialization
	void Start () {
		centerPosition = transform.position;
		transform.position = new Vector3 (centerPosition.x + radiusX, centerPosition.y + radiusY, centerPosition.z);
		v = transform.position - centerPosition;
	}
	void FixedUpdate () {
		v = Quaternion.AngleAxis (degreeSpeed * Time.deltaTime, Vector3.forward) * v;
		transform.position = centerPosition + v;
	}
}
