using UnityEngine;

public class HomingMissile : BaseBullet {

	private Transform targetTransform;
	private float turn = 5f;
	private float maxDistance = 1000f;

	void Update(){
		CheckTargetCollision ();
	}

	public override void Move(){
		targetTransform = getTargetTransform ();
		isActive = true;
		// The target is chosen once at launch and never re-picked; the missile self-destructs
		// after 10 s regardless.
		Destroy (gameObject, 10);
	}

	private Transform getTargetTransform(){
		Transform result = null;
        Vector3 direction = transform.TransformDirection(Vector3.forward);
        // Compared against sqrMagnitude, so maxDistance 1000 limits the range to about 31.6 units.
        float targetDistance = maxDistance;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            //берем расстояние от воронки до выбранного монстра
            Vector3 distance = enemy.transform.position - transform.position;
            //если монстр попадает в обойму воронки - то проверяем шоб он был не слишком далеко от игрока и был виден
            if ((distance.sqrMagnitude < targetDistance) && (Vector3.Dot(direction, distance) >= 0) && enemy.GetComponent<BaseEnemy>().isAlive)
            {
                targetDistance = distance.sqrMagnitude;
                result = enemy.transform;
            }
        }
        if (result != null)
        {
            return result;
        }
        //если монстры не найдены в прямом эфире, то ищутся все матки, попадающие в воронку
        targetDistance = maxDistance;
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // Skips enemies whose main renderer is off screen; a null BaseEnemy here still throws
            // in the isAlive check below.
            if (enemy.GetComponent<BaseEnemy>() != null && !enemy.GetComponent<BaseEnemy>().mainRenderer.isVisible)
            {
                continue;
            }
            Vector3 distance = enemy.transform.position - transform.position;
            //если монстр попадает в обойму воронки - то проверяем шоб он был не слишком далеко от игрока и был виден
            if ((distance.sqrMagnitude < targetDistance) && (Vector3.Dot(direction, distance) < 0) && (isTargetVisible(distance)) && enemy.GetComponent<BaseEnemy>().isAlive)
            {
                targetDistance = distance.sqrMagnitude;
                result = enemy.transform;
            }
		}
		return result;
	}

	private bool isTargetVisible(Vector3 directionToTarget)
    {
        RaycastHit hit;
        // Visible only if the first collider along the ray is tagged "Enemy", which need not be
        // the chosen enemy.
        if (Physics.Raycast(transform.position, directionToTarget, out hit))
        {
			if(hit.collider.tag == "Enemy"){
			   return true;
			}
			return false;
		}
		return false;
	}

	void FixedUpdate(){
		if (isActive) {
			// Speed is scaled by deltaTime, the same as the camera's, so it is not in units per
			// second.
			rigidbody.velocity = transform.forward *(speed)* Time.deltaTime;
			if (targetTransform != null) {
				Quaternion targetRotation = Quaternion.LookRotation (targetTransform.position - transform.position);
				// Turns at most 5 degrees per fixed step, so tight targets can be circled rather
				// than hit.
				rigidbody.MoveRotation (Quaternion.RotateTowards (transform.rotation, targetRotation, turn));
			}
		} else if (rigidbody.velocity != Vector3.zero) {
			rigidbody.velocity = Vector3.zero;
		}
	}

	protected override void HideBullet(){
			base.HideBullet ();
			GetComponentInChildren<MeshRenderer> ().enabled = false;
			GetComponentInChildren<ParticleSystem> ().emissionRate = 0;
			Destroy (gameObject, 2);
	}
}
