using UnityEngine;

/// <summary>
/// Drives ground and water vehicles. One finger on the control area steers, and another finger on
/// the world aims the cannons.
/// </summary>
public class LandController : BaseController {


	/// <summary>
	/// The numeric values select the cannon unlock rules in isCannonMovable.
	/// </summary>
	public enum VehicleType  {
		Land  = 0,
		Water2Cannons  = 1,
		Water4Cannons = 2
	}

	public VehicleType vehicleType;

	// cannons, that dynamically changes their rotation angle
	public Transform[] cannonObjects;

	// front wheels, that dynamically changes their rotation angle
	public Transform frontLeftWheel;
	public Transform frontRightWheel;

	public float moveSpeed = 500f;
	public float rotationSpeed = 10f;
	public float cannonRotationSpeed = 20f;

	// do we change rotation of the front wheels when moving
	public bool rotateWheels = true;
	// frot wheels rotation speed
	private float frontWheelsRotationSpeed = 10;


	private bool isMoving;

	// position, where we want to move a vehicle
	private Vector3 movePosition = Vector3.zero;
	// moving direction

	private Vector3 moveDirection = Vector3.zero;

	// cannon directions, aimed by player
	private Vector3[] cannonDirections;
	
	
	// touch point, when we start to touch a screen
	private Vector2 touchStartPoint;
	// id of the touch, that controlls player vehicle movement
	private int playerTouchID = -1;

	// touchID of the finger, that controlls cannons rotation
	private int worldTouchID = -1;

	private GameCamera cam;


	// Use this for initialization
	void Start() {
		// Cannons point forward until the first aiming touch.
		cannonDirections = new Vector3[cannonObjects.Length];
		for (int i = 0; i < cannonDirections.Length; i++) {
			cannonDirections[i] = Vector3.forward;
		}

		cam = FindObjectOfType<GameCamera>();

	}
	
	// Update is called once per frame
	void Update() {


		if (!this.gamePlay.isPlaying())
			return;


		foreach (Touch touch in Input.touches) {
					
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {

				if (touch.phase == TouchPhase.Began) {
				
					// send ray through screen
					Ray ray =  Camera.main.ScreenPointToRay(touch.position);
					// Hits on the Controls or Bonus layers start steering or collect a bonus.
					// Anything else, within 100 units or not hit at all, counts as aiming.
					RaycastHit rayHit;	
					// test ray collision with colliders with specified layer masks
					if (Physics.Raycast(ray, out rayHit, 100, LayerMask.GetMask("Controls", "Bonus"))) {
							// player control area touched
						if (rayHit.collider.tag == "Controls") {
							// continue for only one finger, that controlls player movement
							if (this.playerTouchID != -1)
								continue;
									
							// The start point is kept in screen pixels for the drag dead zone.
							this.playerTouchID = touch.fingerId;
							this.touchStartPoint = touch.position;
						} else if(rayHit.collider.tag == "Bonus") {
							//check bonus
							rayHit.collider.GetComponent<Bonus>().GetBonus();
						}
							
					} else {
						// touch on the world map
						// continue for only one finger, that controlls cannons movement
						if (this.worldTouchID != -1)
							continue;

						// Aiming is only claimed when no other finger already owns it.
						for (int i = 0; i < cannonObjects.Length; i++) {
							cannonDirections[i] = this.getDirection(touch.position, cannonObjects[i]);
						}
					
						this.worldTouchID = touch.fingerId;
					}
				
				} else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
				
					// player control area touched
					if (playerTouchID != -1 && touch.fingerId == playerTouchID) {
						
						
						// Steering only begins after the finger moves 15 pixels, so a tap does not
						// jerk the vehicle. After that, every movement updates the target.
						if (this.isMoving || Vector2.Distance(this.touchStartPoint, touch.position) >= 15) {
							
							// calculate new direction to move a player
							movePosition = this.getMovePosition(touch.position);
							
							moveDirection = movePosition - transform.position;
							
							this.isMoving = true;
						}
					
					} else if (this.worldTouchID != -1 && touch.fingerId == this.worldTouchID) {
					
						// update cannon direction
						for (int i = 0; i < cannonObjects.Length; i++) {
							cannonDirections[i] = this.getDirection(touch.position, cannonObjects[i]);
						}
					}				
				}
			} else {
				// Lifting the steering finger stops movement and centers the heading.
				if (this.playerTouchID != -1 && touch.fingerId == this.playerTouchID) {
					this.isMoving = false;
					this.moveDirection = Vector3.zero;
					this.playerTouchID = -1;
				}else if (this.worldTouchID != -1 && touch.fingerId == this.worldTouchID) {
					this.worldTouchID = -1;
				}
			}
			
		}



		// These run every frame while playing, even without touches, so the rotations keep easing.
		RotateCannonToDirection(cannonRotationSpeed);

		
		ChangeRotation(moveDirection, rotationSpeed);	

		CheckPlayerOutOfView();


		// optional
		if (this.rotateWheels) {
			
			if (this.isMoving) {
				Vector3 rightDirection = transform.TransformDirection(Vector3.right);
				
				// The sign shows which side the target lies on. The magnitude grows with distance
				// because moveDirection is not normalized.
				float moveAngle = Vector3.Dot(rightDirection, moveDirection);
				
				if (moveAngle < -0.02f) {
					RotateFrontWheelsY(-15);
				} else if (moveAngle > 0.02f){
					RotateFrontWheelsY(15);
				} else {
					RotateFrontWheelsY(0);
				}
				
			} else {
				RotateFrontWheelsY(0);
			}
			
		}
	}

	void CheckPlayerOutOfView() {
		float lowerBound = this.cam.getLowerBound(this.transform.position);

		// The vehicle is lost once it trails more than 1.2 units behind the camera's lower edge.
		if (lowerBound > this.transform.position.z + 1.2f) {
			this.DestroyVehicle();
		}
	}

	void OnMouseDrag(){

	}
	
	void ChangeRotation(Vector3 direction, float rotationSpeed){
		// default rotation
		Quaternion toRotation = Quaternion.Euler(0, 0, 0);
		
		// With no direction, the vehicle eases back to facing forward.
		if (direction != Vector3.zero) {
			
			// which rotation based  on move direction
			 toRotation = Quaternion.LookRotation(direction);
			
			// leave only the y axis rotation
			toRotation = Quaternion.Euler(0, toRotation.eulerAngles.y, 0);
			
		} 
		
		// move player to the direction, where he looking and turning
		rigidbody.MoveRotation(Quaternion.Slerp(rigidbody.rotation, toRotation, rotationSpeed * Time.deltaTime));
		
		
	}

	void RotateFrontWheelsY(float angleY){
		Quaternion toRotation = Quaternion.Euler(0, angleY, 0);
		
		// rotate frot wheels
		this.frontLeftWheel.localRotation = Quaternion.Slerp(this.frontLeftWheel.localRotation, 
		                                               toRotation, 
		                                               this.frontWheelsRotationSpeed * Time.deltaTime);
		
		this.frontRightWheel.localRotation = Quaternion.Slerp(this.frontRightWheel.localRotation, 
		                                                    toRotation, 
		                                                    this.frontWheelsRotationSpeed * Time.deltaTime);
	}


	void RotateCannonToDirection(float rotationSpeed){
		
		// update cannons rotation
		for (int i = 0; i < cannonObjects.Length; i++) {
			// check, if cannon is movable throw this upgrade
			if (this.isCannonMovable(i)) {
				Quaternion cannonRotation = Quaternion.LookRotation(cannonDirections[i]);
				cannonRotation = Quaternion.Euler(0, cannonRotation.eulerAngles.y, 0);
				
				cannonObjects[i].rotation = cannonRotation;
			}	
		}
	}


	/// <summary>
	/// Land vehicles and cannon 0 always turn. On the two-cannon boat the other cannons turn from
	/// upgrade 3. On the four-cannon boat cannon 1 always turns, cannon 2 from upgrade 2, and
	/// cannon 3 only at upgrade 4.
	/// </summary>
	bool isCannonMovable(int cannonID) {


	
		// ground vehicle
		if (this.vehicleType == VehicleType.Land || cannonID == 0)
			return true;


		// 2 cannons
		if (this.vehicleType == VehicleType.Water2Cannons) {
			
			// upgraded enough to make a moving
			if (this.upgrade > 2) {
				return true;
			}
			
			// 4 cannons
		} else if (this.vehicleType == VehicleType.Water4Cannons) {
			if (cannonID == 1)
				return true;
			
			if (cannonID == 2 && this.upgrade > 1)
				return true;
			
			if (cannonID == 3 && this.upgrade == 4)
				return true;
			
			return false;
			
		}

		return false;
	}

	/// returns direction from touchPoint
	private Vector3 getDirection(Vector3 touchPoint, Transform obj) {
		
		Ray ray = Camera.main.ScreenPointToRay(touchPoint);
		

		Plane plane = new Plane(Vector3.up, obj.position);


		float rayDistance = 0.0f;
		
		// The plane passes through the cannon itself, so the aim stays level.
		if (plane.Raycast(ray, out rayDistance)) {
			Vector3 target = ray.GetPoint(rayDistance); 

			return target - obj.position ;
		}

		// A zero direction falls back to the forward rotation in LookRotation.
		return Vector3.zero;
	}


	/// returns position from touchPoint
	private Vector3 getMovePosition(Vector3 touchPoint) {
		
		Ray ray = Camera.main.ScreenPointToRay(touchPoint);
		
		Plane plane = new Plane(Vector3.up, transform.position);
		
		
		float rayDistance = 0;
		
		if (plane.Raycast(ray, out rayDistance)) {
			Vector3 target = ray.GetPoint(rayDistance); 
			return target;
		}
		
		return Vector3.zero;
	}


	
	void FixedUpdate() {
		
		// if we touched the screen, move a player
		if (this.gamePlay.isPlaying() && isMoving) {
			
			// Speed is capped the same way as the air vehicle: 0.55 of the distance times
			// moveSpeed times the step.
			rigidbody.velocity =  moveDirection.normalized * Mathf.Min(this.moveDirection.magnitude, 0.55f) * moveSpeed * Time.deltaTime;

		} else {

			// move player freely
			rigidbody.velocity = Vector3.forward * freeSpeed * Time.deltaTime;
		}
		
		
	}

	/// <summary>
	/// Any contact with the Enemy layer destroys a ground or water vehicle.
	/// </summary>
	private void OnCollisionEnter(Collision col){
		// enemy layer
		if (col.collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
				this.DestroyVehicle();
	}
}
