using UnityEngine;

/// <summary>
/// A flying enemy that drops a bomb below itself every dropRate seconds while the level is playing
/// and it is in view.
/// </summary>
public class FlyEnemyBomb : BaseEnemy
{
	public GameObject bombPrefab;
	public float dropRate = 2f;

	private float dropTimer;

	protected override void Update()
	{
		base.Update();

		if (!gamePlay.isPlaying() || !mainRenderer.isVisible)
			return;

		dropTimer -= Time.deltaTime;

		if (dropTimer <= 0f)
		{
			dropTimer = dropRate;
			Instantiate(bombPrefab, transform.position - Vector3.up, Quaternion.identity);
		}
	}
}
