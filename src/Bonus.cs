/*
 * A pickup that pulses in size and, each frame while active, checks for overlap with the Player
 * layer; on contact it applies its reward through GamePlay. If it drifts more than 2 units behind
 * the camera's lower bound, it retires itself instead, and a missed Star bonus adds 5 lost stars.
 * isActive makes sure only one of these outcomes happens.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
	public enum BonusType { Star, Speed, Life }

	public BonusType type;

	private bool isActive;
	private GamePlay gamePlay;
	private GameCamera gameCamera;
	/// <summary>
	/// Half-height of the pickup capsule: the test spans 10 units above and below the bonus, so a
	/// height difference from the player still counts as contact.
	/// </summary>
	private Vector3 capsuleSize = new Vector3(0f, 10f, 0f);

	void OnEnable()
	{	
		gamePlay = FindObjectOfType<GamePlay>();
		gameCamera = FindObjectOfType<GameCamera>();
		
		isActive = true;
		
		// Loops between the current scale and 110% of it every 0.6 seconds.
		LeanTween.scale(gameObject, transform.localScale * 1.1f, 0.6f).setLoopPingPong();

	}
	
	void Update()
	{
		if (!isActive)
			return;
		
		if (Physics.CheckCapsule(transform.position + capsuleSize, transform.position - capsuleSize, renderer.bounds.size.x / 2f - 0.1f, LayerMask.GetMask("Player")))
		{
			GetBonus();
			return;
		}
		
		if (transform.position.z < gameCamera.getLowerBound(transform.position) - 2f) 
		{
			isActive = false;

			if (type == BonusType.Star)
			{
				gamePlay.AddLostStars(5);
			}

			Destroy(gameObject, 1f);
		}
	}

	public void GetBonus()
	{
		// The object is hidden rather than destroyed at once so its pickup sound can finish; it is
		// removed after 1.5 seconds.
		isActive = false;
		
		renderer.enabled = false;
		GetComponent<LensFlare>().enabled = false;	
		
		if (audio != null && PlayerPrefs.GetInt("sound", 1) == 1)
			audio.Play();
		
		AddBonusFeature();		
		
		Destroy(gameObject, 1.5f);
	}
	
	private void AddBonusFeature()
	{
		if (type == BonusType.Star)
		{
			gamePlay.AddEarnedStars(5);
		}
		else if (type == BonusType.Speed)
		{
			gamePlay.getPlayer().IncreaseFireSpeed();
			gamePlay.IncreaseSpeedBonus();
		}
		else if (type == BonusType.Life)
		{
			gamePlay.getPlayer().IncreaseLife();
			gamePlay.IncreaseLifeBonus();
		}
	}
}
