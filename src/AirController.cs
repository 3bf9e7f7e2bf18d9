/*
 * Steers a flying vehicle by touch drag and banks it into turns. Update turns each active finger's
 * screen position into a point on the horizontal plane through the vehicle, and adds that finger's
 * movement since the previous frame to movePoint. While any finger is down, FixedUpdate drives the
 * rigidbody toward movePoint. Otherwise it drifts forward at the inherited freeSpeed.
 * ChangeRotation tilts the body around z according to sideways velocity, and contact with three
 * specific enemy types destroys the vehicle.
 */
using System.Collections.Generic;
using UnityEngine;

public class AirController : BaseController
{

	/// <summary>
	/// Scales the steering velocity set in FixedUpdate while a finger is down.
	/// </summary>
	public float moveSpeed = 500f;

	private Vector3 currentPoint;

	private bool isMoving;

	private float rotationSpeed = 10f;

	private float maxAngle = 20f;

	private Vector3 movePoint = Vector3.zero;

	/// <summary>
	/// Last world point seen for each fingerId, so each frame adds only that finger's new movement.
	/// </summary>
	private Dictionary<int, Vector3> oldPoints = new Dictionary<int, Vector3>();



	// Use this for initialization
	void Start() {

		// move the plane horizontally
		this.rigidbody.velocity = Vector3.forward * freeSpeed * Time.deltaTime;
	}
	
	// Update is called once per frame
	void Update() {
		// Runs before the isPlaying check, so the tilt keeps easing even when play is stopped.
		this.ChangeRotation();

		if (!this.gamePlay.isPlaying())
			return;


		foreach (Touch touch in Input.touches) {
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {

				if (touch.phase == TouchPhase.Began) {
					oldPoints[touch.fingerId] = this.getWorldPoint(touch.position);
					// A new touch restarts the target at the vehicle's own position, so dragging
					// moves it relatively rather than jumping to the finger.
					movePoint = this.transform.position;
					this.isMoving = true;
				} else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
					currentPoint = this.getWorldPoint(touch.position);

					Vector3 oldPoint;
					// With no stored entry for this finger, oldPoint stays Vector3.zero and the
					// whole current point is added.
					oldPoints.TryGetValue(touch.fingerId, out oldPoint);
					// Example: a finger moving from (1,0,5) to (3,0,5) shifts movePoint by +2 in
					// x.
					movePoint += currentPoint - oldPoint;
					oldPoints[touch.fingerId] = currentPoint;

				}
			} else if (!System.Array.Exists(Input.touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)) {
				// Steering stops only once no touch at all is still active.
				this.isMoving = false;
			}

		}

	}

	void ChangeRotation() {
		// A 0.1 deadband: rightward velocity tilts to -20 degrees, leftward to +20, anything in
		// between eases back to level.
		if (this.rigidbody.velocity.x > 0.1f) {
			
			this.rigidbody.MoveRotation(
				Quaternion.Slerp(this.rigidbody.rotation, 
				                 Quaternion.Euler(0f, 0f, -this.maxAngle), 
				                 Time.deltaTime * this.rotationSpeed)
				);
		} else if (this.rigidbody.velocity.x < -0.1f) {
			
			this.rigidbody.MoveRotation(
				Quaternion.Slerp(this.rigidbody.rotation, 
				                 Quaternion.Euler(0f, 0f, this.maxAngle), 
				                 Time.deltaTime * this.rotationSpeed)
				);
			
		} else {
			
			this.rigidbody.MoveRotation(
				Quaternion.Lerp(this.rigidbody.rotation, 
				                 Quaternion.Euler(0f, 0f, 0f), 
				                 Time.deltaTime * this.rotationSpeed)
				);
			
		}
		
	}

	private Vector3 getWorldPoint(Vector3 touchPoint){
		
		Ray ray = Camera.main.ScreenPointToRay(touchPoint);
		
		Plane plane = new Plane(Vector3.up, this.transform.position);
		
		float rayDistance = 0f;
		
		// If the ray is parallel to or points away from the plane, Vector3.zero is returned.
		if (plane.Raycast(ray, out rayDistance)) {
			return ray.GetPoint(rayDistance); 
		}

		return Vector3.zero;
	}
	


	void FixedUpdate() {
		
		if (!this.gamePlay.isPlaying())
			return;

		if (this.isMoving) {

			Vector3 direction = this.movePoint -  this.transform.position;

			
			// Distance is capped at 0.55. With moveSpeed 500 and a 0.02 fixed step, a far target
			// gives 0.55*500*0.02 = 5.5, and a target 0.2 away gives 2.
			this.rigidbody.velocity =  direction.normalized * Mathf.Min(direction.magnitude, 0.55f) * this.moveSpeed * Time.deltaTime;

		} else {
			
			
			this.rigidbody.velocity = Vector3.forward * freeSpeed * Time.deltaTime;
		}
		

	}
	

	private void OnCollisionEnter(Collision col){

		// enemy layer
		if (col.collider.gameObject.layer == LayerMask.NameToLayer("Enemy")) {

			// Only enemies whose collider's grandparent carries one of these three components are
			// fatal; other Enemy-layer hits are ignored.
			if (col.collider.transform.parent.parent.GetComponent<FlyEnemy>() != null
			   || col.collider.transform.parent.parent.GetComponent<FlyEnemyBomb>() != null 
			   || col.collider.transform.parent.parent.GetComponent<SimpleFlyEnemy>() != null ) 
				this.DestroyVehicle();
		
		} 

	}
	
}
