using UnityEngine;

/// <summary>
/// Life, reward and death shared by every enemy; its cannons start once the level is playing and
/// the enemy is in view.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
	public int life = 3;
	public int starsReward = 10;
	public Renderer mainRenderer;
	public CannonHolder cannonHolder;
	public bool isAlive = true;

	protected GamePlay gamePlay;

	void Awake()
	{
		gamePlay = FindObjectOfType<GamePlay>();
	}

	protected virtual void Update()
	{
		if (cannonHolder != null && !cannonHolder.isActivated() && gamePlay.isPlaying() && mainRenderer.isVisible)
			cannonHolder.ActivateCannons();
	}

	public void Hurt(int power, Vector3 point)
	{
		if (!isAlive)
			return;

		life -= power;

		if (life <= 0)
		{
			isAlive = false;
			gamePlay.AddEarnedStars(starsReward);
			gamePlay.AddDestroyedEnemy();
			gamePlay.ShowBonus(transform.position);

			// the cannons are children, so they go with the enemy
			Destroy(gameObject);
		}
	}
}
