/*
 * A weapon that spawns BaseBullet prefabs at every transform in bulletPositions. After Activate,
 * Update waits startFireDelay and then fires a volley each fireRate seconds; Fire starts one
 * volley at once, whether or not the cannon is active. A volley is bulletsInRow rows separated by
 * rowFireDelay, with one bullet per position in each row. Only the first row spins the matching
 * barrel and plays its flash.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour
{
	public bool isEnemyCannon;
	public Transform[] bulletPositions;
	public GameObject[] cannons;
	public ParticleSystem[] flashes;
	public GameObject bulletPrefab;
	
	public int power = 1;
	
	public float fireRate = 1f;
	public int bulletsInRow = 1;
	public float rowFireDelay = 0.1f;
	public float startFireDelay;
	
	private Transform player;
	
	private bool isActivated;
	private float startDelayTimer;
	private float rateTimer;
	
	public void Activate()
	{
		if (isEnemyCannon)
		{
			// Only enemy cannons look up the player, so an object tagged Player must exist when an
			// enemy cannon is activated.
			player = GameObject.FindWithTag("Player").transform;
		}
		startDelayTimer = startFireDelay;
		// The first timed volley comes fireRate seconds after the start delay runs out, not at the
		// moment it ends.
		rateTimer = fireRate;
		isActivated = true;
	}
	
	public void Deactivate()
	{
		isActivated = false;
	}
	
	void Update() 
	{
		if (isActivated)
		{
			if (startDelayTimer <= 0f)
			{
				rateTimer -= Time.deltaTime;
				
				if (rateTimer <= 0f)
				{
					// The timer is reset instead of carrying over the overshoot. With fireRate 1
					// and frames of 0.05 s, volleys land about every 1.0–1.05 s.
					rateTimer = fireRate;
					StartCoroutine(Firing());
				}
			}
			else
			{
				startDelayTimer -= Time.deltaTime;
			}
		}
	}
	
	public void Fire()
	{	
		StartCoroutine(Firing());
	}
	
	private IEnumerator Firing()
	{
		for (int i = 0; i < bulletsInRow; i++)
		{
			for (int j = 0; j < bulletPositions.Length; j++)
			{
				if (isEnemyCannon)
				{
					// Enemy bullets keep only the yaw of their spawn point, so they stay level,
					// and they travel along the spawn point's parent's forward.
					BaseBullet eBullet = ((GameObject)Instantiate(bulletPrefab, bulletPositions[j].position, Quaternion.Euler(0f, bulletPositions[j].eulerAngles.y, 0f))).GetComponent<BaseBullet>();
					eBullet.SetPower(power);
					eBullet.Move(bulletPositions[j].parent.forward);
				}
				else
				{
					BaseBullet pBullet = ((GameObject)Instantiate(bulletPrefab, bulletPositions[j].position, bulletPositions[j].rotation)).GetComponent<BaseBullet>();
					pBullet.SetPower(power);
					pBullet.Move();
				}
				
				if (i == 0)
				{
					// cannons and flashes can be shorter than bulletPositions; a barrel or flash
					// only reacts for indices it actually has.
					if (cannons.Length > 0 && j < cannons.Length)
					{
						LeanTween.rotateAround(cannons[j], Vector3.forward, 180f, 0.3f);
					}
					if (flashes.Length > 0 && j < flashes.Length)
					{
						flashes[j].Play();
					}
				}
			}
			
			if (audio != null && PlayerPrefs.GetInt("sound", 1) == 1)
				audio.Play();
			
			// The wait also follows the last row. With 3 rows and a 0.1 s delay, the coroutine
			// ends 0.3 s after it starts.
			yield return new WaitForSeconds(rowFireDelay);
		}
	}
	
	private Vector3 getBulletDirection(Transform bulletStartPoint)
	{
		
		Vector3 direction = player.position;

		direction.x -= bulletStartPoint.localPosition.x;
		direction.z += bulletStartPoint.localPosition.z;

		Vector3 bulletDirection = (direction - bulletStartPoint.position).normalized;

		return bulletDirection;
	}
}
