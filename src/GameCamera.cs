/*
 * Fits the camera to a 480x800 design aspect, places it so the lower edge of its view meets the
 * level start, and sets bound colliders on the view edges. It then scrolls forward along z until
 * the top of the view reaches the level end. Awake does all the fitting once. Move must be called
 * to add the Rigidbody that FixedUpdate drives, and canMove keeps FixedUpdate away from the
 * rigidbody until then.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

	public float targetWidth = 480f;
	public float targetHeight = 800f;

	public Transform levelStartPosition;
	public Transform levelEndPosition;
    public float speed = 10f;

    private bool canMove = false;

    public float upperShift;
    public float lowerShift;

	void Awake () {
		// The vertical field of view is scaled by the target width/height, then by the screen
		// height/width. For example, 60 degrees on a 720x1280 screen gives 60/800*480=36, then
		// 36/720*1280=64.
		float fieldOfView = camera.fieldOfView / targetHeight * targetWidth;
		camera.fieldOfView = fieldOfView / Screen.width * Screen.height;
		camera.rect = new Rect(0,0,1,1);

		transform.position = new Vector3 (transform.position.x, transform.position.y, levelStartPosition.position.z);
		// After the camera moves to the start z, the gap between the lower view edge and the start
		// is added to z, so the lower edge lands on the level start.
		float cameraToLevelStartDistance = getLowerBound () - levelStartPosition.position.z;

		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + cameraToLevelStartDistance);

		SetBoundColliders ();
        //add shift
        upperShift = Mathf.Abs(getUpperBound() - transform.position.z);
        lowerShift = Mathf.Abs(getLowerBound() - transform.position.z);
    }

    public float getUpperBound()
    {
          float cameraToLevelStartHeight = levelStartPosition.position.y - camera.transform.position.y;
          // The viewport depth is the height difference to the level start plane; viewport y=1 is
          // the top edge and y=0 the bottom edge.
          return camera.ViewportToWorldPoint(new Vector3(0f, 1f, cameraToLevelStartHeight)).z;        
    }

    public float getLowerBound()
    {	

        float cameraToLevelStartHeight = levelStartPosition.position.y - camera.transform.position.y;
        return camera.ViewportToWorldPoint (new Vector3 (0f, 0f, cameraToLevelStartHeight)).z;        
    }

	public float getLowerBound(Vector3 position){
		float cameraToLevelStartHeight = camera.transform.InverseTransformPoint (position).z;
		return camera.ViewportToWorldPoint (new Vector3 (0f, 0f, cameraToLevelStartHeight)).z;        
	}

	public void Move(){
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody> ();
		rigidbody.useGravity = false;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		rigidbody.freezeRotation = true;
		rigidbody.mass = 1000000;
		canMove = true;
	}

	private bool isLevelNotEnded(){
		float cameraToLevelEndHeight = camera.transform.InverseTransformPoint (levelEndPosition.position).z;
		// True while the top view edge, taken at the end marker's depth, is still short of the end
		// marker's z.
		return camera.ViewportToWorldPoint (new Vector3 (0, 1, cameraToLevelEndHeight)).z < levelEndPosition.position.z; 
	}

    void FixedUpdate()
    {
        if (canMove)
        {
            if (isLevelNotEnded())
            {
                // In FixedUpdate, Time.deltaTime is the fixed step, so the velocity is speed times
                // that step: speed 10 with a 0.02 s step gives 0.2 units per second.
                rigidbody.velocity = Vector3.forward * speed * Time.deltaTime;
            }
           else if (rigidbody.velocity != Vector3.zero)
            {
                rigidbody.velocity = Vector3.zero;
            }
        }
    }

		private void SetBoundColliders(){
			
			
			Transform topBoundTransform=transform.FindChild("TopBound");
			Transform rightBound=transform.FindChild("RightBound");
			Transform leftBound=transform.FindChild("LeftBound");
			float topDistance=-(0f -camera.transform.position.y);
			float bottomDistance=-(3f -camera.transform.position.y);
			float leftOffset=1.6f;
			float topOffset = 1.7f;

            // Scenes with a build index below 6 take side bounds at a depth 3 units less than the
            // camera height, a side offset of 1.6 and a bottom bound. Later scenes use the top
            // depth, an offset of 0.7 and no bottom bound.
            if (Application.loadedLevel < 6) {
				bottomDistance = -(3f - camera.transform.position.y);
				
			} else {
				bottomDistance = topDistance;
				leftOffset = 0.7f;
				
			}
			float topZ=camera.ViewportToWorldPoint (new Vector3 (0f, 1f, topDistance)).z;
			float leftX=camera.ViewportToWorldPoint (new Vector3 (0f, 0f, bottomDistance)).x;
			float rightX=camera.ViewportToWorldPoint (new Vector3 (1f, 0f, bottomDistance)).x;
			topBoundTransform.position=new Vector3 (topBoundTransform.position.x,topBoundTransform.position.y,topZ+topOffset);
		    leftBound.position=new Vector3 (leftX-leftOffset,leftBound.position.y,leftBound.position.z);
		    rightBound.position=new Vector3 (rightX+leftOffset,rightBound.position.y,rightBound.position.z);
            if (Application.loadedLevel < 6) {
			     Transform bottomBoundTransform=transform.FindChild("BottomBound");
			     float bottomZ=camera.ViewportToWorldPoint (new Vector3 (0f, 0f, topDistance)).z;
			   
			     bottomBoundTransform.position=new Vector3 (bottomBoundTransform.position.x,bottomBoundTransform.position.y,bottomZ-topOffset);
		} 
		
		
    }
}
