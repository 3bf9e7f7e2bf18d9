/*
 * Base for projectiles that find hits by casting a short vertical line through the bullet, not by
 * collision events. Subclasses call CheckTargetCollision from their own update and override
 * HideBullet. isActive gates every check, so a bullet does nothing until a subclass's Move sets
 * it.
 */
using UnityEngine;

public class BaseBullet : MonoBehaviour
{
    public enum Target
    {
        Player,
        Enemy,
    }

    public float speed = 250;
	/// <summary>
	/// Half-length of the segment cast by CheckTargetCollision; the segment runs from position plus
	/// this offset to position minus it.
	/// </summary>
	public Vector3 lineVec=new Vector3(0f,15f,0f);
    public Target target;
    protected int power = 1;
    protected bool isVisible;
    protected bool isActive;
    public virtual void Move()
    {
        
    }

    public virtual void Move(Vector3 direction)
    {

    }

	protected void CheckTargetCollision(){
		if (!isActive)
						return;

		RaycastHit hit;
		// The Bound layer is tested first, so a bullet touching a bound is hidden even if a target
		// overlaps the same segment.
		if (Physics.Linecast((transform.position + lineVec), (transform.position - (lineVec)), out hit, LayerMask.GetMask ("Bound")))
		{
			HideBullet();
		}
		else if (target == Target.Player)
		{
			if (Physics.Linecast((transform.position + lineVec), (transform.position - (lineVec)), out hit, LayerMask.GetMask ("Player")))
			{
				Transform trsf=hit.collider.transform;
				// Climbs from the struck collider to the ancestor that carries the controller, so
				// hits on child colliders still count.
				while (trsf.GetComponent<BaseController>() == null) {
					trsf = trsf.parent;
				}
				trsf.GetComponent<BaseController>().Hurt(power,hit.point);
				HideBullet();
			}
		}
		else if (target == Target.Enemy)
		{
				
			if (Physics.Linecast((transform.position + lineVec), (transform.position - (lineVec)), out hit, LayerMask.GetMask ("Enemy")))
			{
				Transform trsf=hit.collider.transform;
				while (trsf.GetComponent<BaseEnemy>() == null) {
					trsf = trsf.parent;
				}
				trsf.GetComponent<BaseEnemy>().Hurt(power,hit.point);
				HideBullet();
		    }
	    }
    }

    protected virtual void HideBullet()
    {
        isActive = false;
    }

    public void SetPower(int pow){
		power = pow;
	}
}
