/*
 * Shared base for player vehicles covering life, damage, upgrades and destruction. Awake finds the
 * GamePlay and LifeBar and makes the starting life the bar's maximum. InitVehicle then keeps only
 * the upgrade's cannon holder, copies the camera speed and arms the cannons; later calls need that
 * cannonHolder. Hurt lowers life and flashes the vehicle, and a life of zero or less leads to
 * DestroyVehicle. DestroyVehicle hides the vehicle, silences enemy cannons and shows game over.
 * Reaching the LevelEnd trigger also silences enemy cannons and shows game over, but with true and
 * a faster drift.
 */
using UnityEngine;

public class BaseController : MonoBehaviour {

	protected CannonHolder cannonHolder;

	protected GamePlay gamePlay;
	
	protected float freeSpeed;
	
	public GameObject sparklesPrefab;

	public GameObject explosionPrefab;

	protected LifeBar lifeBar;

	public float life = 10;

	/// <summary>
	/// Lets DestroyVehicle run only once, however many later hits arrive.
	/// </summary>
	private bool isAlive = true;

	public CannonHolder[] cannonHolders;

	public int upgrade;





	
	// Use this for initialization
	void Awake () {
	
		this.gamePlay = FindObjectOfType<GamePlay>();

		this.lifeBar = FindObjectOfType<LifeBar>();
		// The inspector's starting life becomes the maximum that IncreaseLife restores against.
		this.lifeBar.SetMaxLife(this.life);
	}



	void OnTriggerEnter(Collider col) {

		
		// layer Bomb
		if (col.gameObject.tag == "Bomb") {


			// hide the bomb
			col.enabled = false;

			// Disabling the bomb's collider first keeps the same bomb from triggering again.
			this.Hurt(Bomb.power);
			

		} else if (col.gameObject.tag == "LevelEnd") {

			// enable Game Over panel
			this.gamePlay.ShowGameOver(true);
			this.cannonHolder.DeactivateCannons();
			// Drift speed rises by half after the level end, e.g. from 4 to 6.
			this.freeSpeed = 1.5f * this.freeSpeed;

			// stop shoting from these vehicles
			StaticEnemy[] enemies = FindObjectsOfType<StaticEnemy>();
			foreach(StaticEnemy enemy in enemies){
				enemy.cannonHolder.DeactivateCannons();
			}

			FlyEnemy[] flyenemies = FindObjectsOfType<FlyEnemy>();
			foreach(FlyEnemy enemy in flyenemies){
				enemy.cannonHolder.DeactivateCannons();
			}

			LandEnemy[] landEnemies = FindObjectsOfType<LandEnemy>();
			foreach(LandEnemy enemy in landEnemies){
				enemy.cannonHolder.DeactivateCannons();
			}
		}

	}




	public void Hurt(int damage, Vector3 point){

		this.life -= damage;
		
		// Zero counts as dead. Example: life 3 and damage 5 give -2, which destroys the vehicle.
		if (this.life > 0) {
			
			LeanTween.color (this.gameObject, Color.red, 0.2f);
			// Red over 0.2s, then back to white after a 0.2s delay, a 0.4s flash in all.
			LeanTween.color (this.gameObject, Color.white, 0.2f).setDelay(0.2f);
			
			this.lifeBar.ShowPercentage(life);
			
			GameObject effect = (GameObject)Instantiate(sparklesPrefab, point, Quaternion.identity);
			// The sparkle effect appears at the contact point and is removed after 2 seconds.
			Destroy(effect, 2f);
			
			
		} else {
			
			this.lifeBar.ShowPercentage(0f);
			
			// boom
			this.DestroyVehicle();
		}


	}

	/// <summary>
	/// Same as the overload above but without a sparkle effect.
	/// </summary>
	public void Hurt(int damage){

		this.life -= damage;
		
		if (this.life > 0) {
			
			LeanTween.color (this.gameObject, Color.red, 0.2f);
			LeanTween.color (this.gameObject, Color.white, 0.2f).setDelay(0.2f);
			
			this.lifeBar.ShowPercentage(life);
	
		} else {
			
			this.lifeBar.ShowPercentage(0f);
			
			// boom
			this.DestroyVehicle();
		}

	}
	


	public void InitVehicle(int upgrade_id) {

		this.upgrade = upgrade_id;
	
		// deactivate all upgrade objects
		for (int i = 0; i < cannonHolders.Length; i++) {
			if (i != upgrade) {
				cannonHolders[i].gameObject.SetActive(false);
			}else{
				cannonHolder = cannonHolders[i];		
			}
		}

		// Taking the camera's speed keeps the free-drifting vehicle moving with the view.
		this.freeSpeed = FindObjectOfType<GameCamera>().speed;

		this.cannonHolder.ActivateCannons ();
	}




	protected void DestroyVehicle(){

		if (!this.isAlive)
			return;
		this.isAlive = false;

		this.rigidbody.velocity = Vector3.zero;
		
		this.cannonHolder.DeactivateCannons();
		
		GameObject boom = (GameObject)Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		Destroy(boom, 2f);
		
		// Sound plays only while the "sound" preference is 1, which is also its default.
		if (this.audio != null && PlayerPrefs.GetInt("sound", 1) == 1) {
			this.audio.Play();
		}
		
		
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer renderer in renderers) {
			renderer.enabled = false;
		}

		Collider[] colliders = GetComponentsInChildren<Collider> ();
		foreach (Collider col in colliders) {
			col.enabled = false;		
		}
		
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particle in particles) {
			particle.Stop();
		}

		
		// stop shoting from these vehicles
		StaticEnemy[] enemies = FindObjectsOfType<StaticEnemy>();
		foreach(StaticEnemy enemy in enemies){
			enemy.cannonHolder.DeactivateCannons();
		}
		
		FlyEnemy[] flyenemies = FindObjectsOfType<FlyEnemy>();
		foreach(FlyEnemy enemy in flyenemies){
			enemy.cannonHolder.DeactivateCannons();
		}
		
		LandEnemy[] landEnemies = FindObjectsOfType<LandEnemy>();
		foreach(LandEnemy enemy in landEnemies){
			enemy.cannonHolder.DeactivateCannons();
		}
		
		
		// Passes false, whereas the LevelEnd trigger passes true.
		gamePlay.ShowGameOver(false);


	}

	public void IncreaseFireSpeed() {
		this.cannonHolder.IncreaseFireRate();
	}

	public void IncreaseLife() {
		// Restores 30% of maximum, capped at the maximum. With max 10, life 8 becomes 10 instead
		// of 11, and life 5 becomes 8.
		float lifeToRestore = this.lifeBar.GetMaxLife() * 0.30f;

		if (this.life + lifeToRestore >= this.lifeBar.GetMaxLife()) {
			this.life = this.lifeBar.GetMaxLife();
		} else {
			this.life = this.life + lifeToRestore;
		}

		this.lifeBar.ShowPercentage(this.life);
	}

	public CannonHolder getCannonHolder() {
		return this.cannonHolder;
	}




}
