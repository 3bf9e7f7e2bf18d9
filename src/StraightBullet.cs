/*
 * A bullet pushed by a single force along its forward axis or along a given direction. It is
 * checked for hits every frame and destroyed on a hit, or after 10 seconds.
 */
using UnityEngine;

public class StraightBullet : BaseBullet {
    // Use this for initialization
    void Start () {

    }


	public override void Move(){
		// The force is applied once and the rigidbody then coasts, so speed acts as a force
		// magnitude and not as a velocity.
		rigidbody.AddForce (transform.forward.normalized*speed);
		isActive = true;
		Destroy (gameObject, 10);
	}

	public override void Move(Vector3 direction)
	{
	    rigidbody.AddForce (direction.normalized*speed);
		isActive = true;
		Destroy (gameObject, 10);
	}


	
	// Update is called once per frame
	void Update () {
		CheckTargetCollision ();
	}

	protected override void HideBullet(){
		base.HideBullet ();
		Destroy (gameObject);
	}
}
