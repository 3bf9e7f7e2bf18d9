/*
 * Drives whole levels through the Play base class: each test loads a level with chosen saved
 * preferences, starts play, feeds scripted touches, keys, taps and waits, then checks the vehicle,
 * enemies, on-screen texts, saved values and the printed log. Again resets the host and the saved
 * preferences so one test can run several cases in a row. Upgrades builds the bought-upgrade flags
 * for one vehicle key. Random or timing-dependent results are checked against ranges rather than
 * exact values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
	/// <summary>
	/// Called between cases within one test, so that each following Level call starts from a reset
	/// host with no saved preferences.
	/// </summary>
	static void Again() { Host.Reset(); PlayerPrefs.DeleteAll(); }

	/// <summary>
	/// Marks every upgrade from 1 up to upgrade as bought. For example, Upgrades(2, 2) gives
	/// Vehicle2Upgrade1 and Vehicle2Upgrade2, each set to 1, and an upgrade of 0 gives no flags.
	/// </summary>
	static (string, int)[] Upgrades(int vehicle, int upgrade)
	{
		return Enumerable.Range(1, upgrade).Select(u => ("Vehicle" + vehicle + "Upgrade" + u, 1)).ToArray();
	}

	[Fact]
	public void LevelWaitsFrozenForTheFirstTouchWithTheBoughtUpgrade()
	{
		// With vehicle 2 selected and two of its upgrades bought, the level spawns the Stormer. It
		// stays frozen at time scale 0, with the sun dimmed to 0.9, until the first touch.
		Level(1, Upgrades(2, 2).Append(("selected_vehicle", 2)).ToArray());
		Assert.NotNull(Get("Stormer(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0.9f, Get<Light>("Sun").intensity, 3);
		float cameraZ = Camera.main.transform.position.z;
		// While play is frozen, a second of waiting must not move the camera.
		Run("wait 1");
		Assert.Equal(cameraZ, Camera.main.transform.position.z);

		// two fingers that touch in the same frame start it once
		Host.Frame(1f / 60, new[] { new Touch { fingerId = 8, position = new Vector2(200, 400), phase = TouchPhase.Began },
			new Touch { fingerId = 9, position = new Vector2(280, 400), phase = TouchPhase.Began } });
		Assert.DoesNotContain("exception", Printed);
		Assert.Equal((1f, 1f), (Time.timeScale, Get<Light>("Sun").intensity));
		Assert.Null(Get("startText"));
		Assert.Contains("sound GamePlay plays", Printed);
		Assert.Equal(2, Player.upgrade);
		// Of the five cannon holders, only index 2 is active, which matches the bought upgrade 2.
		Assert.Equal(new[] { false, false, true, false, false }, Player.cannonHolders.Select(h => h.gameObject.activeSelf));
		Run("wait 1");
		// Once play is unfrozen, the camera advances about 3 units in one second.
		Assert.InRange(Camera.main.transform.position.z - cameraZ, 2.5f, 3.5f);
	}

	[Fact]
	public void UpgradeKeysFollowTheLevelBandAndTheHighestFlagWins()
	{
		// In these cases, level 7 with vehicle 1 reads Vehicle3, level 10 with vehicle 2 reads
		// Vehicle4, and level 12 with vehicle 2 reads Vehicle6. Level 5 with vehicle 2 ignores the
		// Vehicle1 flags, so its upgrade is 0. Level 7 has flags 1 and 3 but not 2, and still gets
		// 3, the highest flag set.
		foreach ((int level, int vehicle, (string, int)[] flags, int upgrade) in new[] {
			(7, 1, new[] { ("Vehicle3Upgrade1", 1), ("Vehicle3Upgrade3", 1) }, 3),
			(10, 2, Upgrades(4, 1), 1),
			(12, 2, Upgrades(6, 4), 4),
			(5, 2, Upgrades(1, 2), 0) })
		{
			Again();
			Level(level, flags.Append(("selected_vehicle", vehicle)).ToArray());
			Begin();
			Assert.Equal(upgrade, Player.upgrade);
		}
	}

	[Fact]
	public void LowerQualitySwapsInTheSimpleWater()
	{
		// Quality preferences 2, 1 and 0 map to engine levels 8, 7 and 6. The two lower settings
		// replace Water and Ripple_water with SimpleWater.
		foreach ((int quality, int engineLevel, bool simple) in new[] { (2, 8, false), (1, 7, true), (0, 6, true) })
		{
			Again();
			Level(11, ("quality", quality));
			Assert.Equal(engineLevel, QualitySettings.GetQualityLevel());
			Assert.Equal((!simple, !simple, simple), (Get("Water") != null, Get("Ripple_water") != null, Get("SimpleWater") != null));
		}
		// Level 3 at the lowest setting must also load without printing an exception.
		Again();
		Level(3, ("quality", 0));
		Assert.Equal(6, QualitySettings.GetQualityLevel());
		Assert.DoesNotContain("exception", Printed);
	}

	[Fact]
	public void AirVehicleFollowsTheDragAndBanks()
	{
		Level(1);
		Begin();
		// Dragging 100 pixels right moves the vehicle right and banks it, with z between 330 and
		// 359 degrees, that is, tilted slightly negative. After release it levels back to within a
		// degree.
		Run("touch began 240 300", "touch moved 340 300", "wait 0.3");
		Assert.True(Player.transform.position.x > 0.5f);
		Assert.InRange(Player.transform.eulerAngles.z, 330f, 359f);
		Run("touch ended 340 300", "wait 1");
		Assert.True(Player.transform.eulerAngles.z < 1f || Player.transform.eulerAngles.z > 359f);

		// each finger drags by its own moves, and steering lasts while one is still down
		float x = Player.transform.position.x;
		Run("touch began 240 300 1", "touch began 40 300 2", "touch moved 340 300 1", "wait 0.3");
		Assert.True(Player.transform.position.x > x + 0.5f);
		x = Player.transform.position.x;
		// Lifting finger 2 must not end steering, because finger 1 is still down and keeps
		// dragging.
		Run("touch ended 40 300 2", "touch moved 440 300 1", "wait 0.3");
		Assert.True(Player.transform.position.x > x + 0.5f);
	}

	[Fact]
	public void LandVehicleSteersAimsAndIsLostBehindTheCamera()
	{
		Level(6);
		Begin();
		// A touch low on the screen (y 80) steers the vehicle. A touch high and to the left (100,
		// 700) aims Cannon0, whose yaw ends between 270 and 359 degrees.
		Run("touch began 240 80 1", "touch moved 340 80 1", "wait 1");
		Assert.True(Player.transform.position.x > 0.5f);
		Run("touch began 100 700 2", "wait 0.2");
		Assert.InRange(Get("Cannon0").transform.eulerAngles.y, 270f, 359f);
		Run("touch ended 340 80 1", "touch ended 100 700 2", "wait 1");
		Assert.True(Player.GetComponent<MeshRenderer>().enabled);

		// Moving the vehicle 15 units back puts it behind the camera, and the vehicle is lost, its
		// mesh hidden.
		Player.transform.position -= new Vector3(0f, 0f, 15f);
		Run("wait 0.1");
		Assert.False(Player.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void BoatCannonsTurnAsTheirTypeAndUpgradeFree()
	{
		// Each string has one digit per cannon, 1 for a cannon turned by more than a degree. For
		// example, vehicle 1 at upgrade 2 turns only its first cannon, while vehicle 2 at upgrade
		// 4 turns all four. On level 11, vehicle v reads the key Vehicle(4 + v).
		foreach ((int vehicle, int upgrade, string turned) in new[] { (1, 2, "10"), (1, 3, "11"), (2, 1, "1100"), (2, 2, "1110"), (2, 3, "1110"), (2, 4, "1111") })
		{
			Again();
			Level(11, Upgrades(4 + vehicle, upgrade).Append(("selected_vehicle", vehicle)).ToArray());
			Begin();
			Run("touch began 100 700 2", "wait 0.1");
			LandController boat = (LandController)Player;
			Assert.Equal(turned, string.Concat(boat.cannonObjects.Select(c => c.eulerAngles.y > 1f ? "1" : "0")));
		}
		// each turning cannon aims from where it stands
		Assert.Equal(4, ((LandController)Player).cannonObjects.Select(c => System.Math.Round(c.eulerAngles.y, 1)).Distinct().Count());
	}

	[Fact]
	public void CannonsShootEnemiesAndBulletsGoAtTheBounds()
	{
		Level(1);
		Begin();
		// Firing every cannon of the base vehicle's holder adds exactly one StraightBullet.
		int bullets = Object.FindObjectsOfType<StraightBullet>().Length;
		Player.getCannonHolder().FireAll();
		Assert.Equal(bullets + 1, Object.FindObjectsOfType<StraightBullet>().Length);

		// A turret placed 6 units ahead is shot down within 2 seconds, and no bullet gets past
		// TopBound by more than 1.5 units.
		Get("Turret1").transform.position = Player.transform.position + new Vector3(0f, 0f, 6f);
		Run("wait 2");
		Assert.Null(Get("Turret1"));
		float top = Get("TopBound").transform.position.z;
		Assert.All(Object.FindObjectsOfType<StraightBullet>(), b => Assert.True(b.transform.position.z < top + 1.5f));
		// Ending the game then shows that one kill in the enemies count.
		Player.Hurt(1000);
		Run("wait 9");
		Assert.Equal("1", TextOf("GOEnemiesCount"));

		Again();
		// With upgrade 3 bought for vehicle 1, homing missiles appear within two seconds of play.
		Level(1, Upgrades(1, 3));
		Begin();
		Run("wait 2");
		Assert.NotEmpty(Object.FindObjectsOfType<HomingMissile>());
	}

	[Fact]
	public void EnemyFireHurtsAndContactDestroys()
	{
		Level(1);
		Begin();
		GameObject turret = Get("Turret1");
		// The turret gets 100 life so that it outlives the player's fire and keeps shooting from 8
		// units ahead. After 3 seconds, life is below the full 10 of vehicle 1, and the bar shows
		// life times 10, truncated.
		turret.GetComponent<BaseEnemy>().life = 100;
		turret.transform.position = Player.transform.position + new Vector3(0f, 0f, 8f);
		Run("wait 3");
		Assert.True(Player.life < 10f);
		Assert.Equal(((int)(Player.life * 10f)).ToString(), TextOf("LifeBar"));

		// Touching the turret leaves the vehicle visible. Contact with Fighter1 destroys the
		// vehicle, and so does a tank half a unit ahead on level 6.
		turret.transform.position = Player.transform.position;
		Run("wait 0.1");
		Assert.True(Player.GetComponent<MeshRenderer>().enabled);
		Get("Fighter1").transform.position = Player.transform.position;
		Run("wait 0.1");
		Assert.False(Player.GetComponent<MeshRenderer>().enabled);

		Again();
		Level(6);
		Begin();
		Get("Tank1").transform.position = Player.transform.position + new Vector3(0f, 0f, 0.5f);
		Run("wait 0.1");
		Assert.False(Player.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void BombBlastHurtsTheVehicle()
	{
		Level(6);
		Begin();
		// A bomber placed 4 units above and 2 ahead bombs within 1.5 seconds, and the blast takes
		// the bar from 100 to 50.
		Get("Bomber").transform.position = Player.transform.position + new Vector3(0f, 4f, 2f);
		Run("wait 1.5");
		Assert.Equal("50", TextOf("LifeBar"));
		Assert.Contains("sound Bomb(Clone) plays", Printed);
	}

	[Fact]
	public void BonusesAreTakenByFlyingOverOrTappingAndMissedStarsAreLost()
	{
		Level(1);
		Begin();
		// At 5 of 10 life, the vehicle gets a star, two speed bonuses and a life bonus at its own
		// position, plus a star 8 units behind it, which it passes by.
		Player.Hurt(5);
		Vector3 at = Player.transform.position;
		foreach (GameObject prefab in new[] { Game.starPrefab, Game.speedPrefab, Game.speedPrefab, Game.lifePrefab })
			Object.Instantiate(prefab, at, Quaternion.identity);
		Object.Instantiate(Game.starPrefab, at - new Vector3(0f, 0f, 8f), Quaternion.identity);
		Run("wait 0.1");
		// Life rises from 5 to 8, and the first cannon's fire rate changes after the two speed
		// bonuses.
		Assert.Equal((8f, "80"), (Player.life, TextOf("LifeBar")));
		Assert.Equal(0.405f, Player.getCannonHolder().cannons[0].fireRate, 4);
		ReachLevelEnd();
		Run("wait 10");
		// The results count 1 life and 2 speed bonuses and 5 earned stars for the one star taken;
		// the star left behind adds to the lost count.
		Assert.Equal(("5", "365", "1", "2"), (TextOf("GOEarnStarsCount"), TextOf("GOLostStarsCount"), TextOf("GOLifeCount"), TextOf("GOSpeedCount")));

		Again();
		Level(6);
		Begin();
		Vector3 camera = Camera.main.transform.position;
		// A star placed 2 units right of and 6 ahead of the camera is taken by a tap at screen
		// point 309, 608, which hides its mesh.
		GameObject star = (GameObject)Object.Instantiate(Game.starPrefab, new Vector3(camera.x + 2f, 0f, camera.z + 6f), Quaternion.identity);
		Run("touch began 309 608 3");
		Assert.False(star.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void BonusRollGivesLifeSpeedOrAStarBurst()
	{
		Level(1);
		Begin();
		// Bonus kinds come from a random roll, so the counts from 3000 rolls are checked against
		// ranges.
		for (int i = 0; i < 3000; i++)
			Game.ShowBonus(Player.transform.position + new Vector3(0f, 0f, 15f));
		Bonus[] bonuses = Object.FindObjectsOfType<Bonus>();
		Assert.InRange(bonuses.Count(b => b.type == Bonus.BonusType.Life), 60, 120);
		Assert.InRange(bonuses.Count(b => b.type == Bonus.BonusType.Speed), 35, 85);
		Assert.InRange(bonuses.Count(b => b.type == Bonus.BonusType.Star), 600, 1000);
	}

	[Fact]
	public void LifeRestoreIsCappedAndTheBarTruncatesThePercentage()
	{
		Level(1, ("selected_vehicle", 2));
		Begin();
		// Vehicle 2 has 14 life when full. One point of damage leaves 13, which is 92.86 percent
		// and shows as 92.
		Player.Hurt(1);
		Assert.Equal("92", TextOf("LifeBar"));
		Player.IncreaseLife();
		Assert.Equal((14f, "100"), (Player.life, TextOf("LifeBar")));
		// From 14 life, 10 damage leaves 4. After the restore, life lies between 58 and 59 percent
		// of 14, and the bar shows 58 because it truncates.
		Player.Hurt(10);
		Player.IncreaseLife();
		Assert.Equal("58", TextOf("LifeBar"));
	}

	[Fact]
	public void PauseFreezesPlayAndDimsTheLights()
	{
		Level(1);
		Begin();
		// Pressing Escape after 0.6 seconds opens the pause panel, stops time, hides the in-game
		// panel and dims the sun to 0.9. A second Escape resumes play.
		Run("wait 0.6", "key Escape");
		Assert.NotNull(Get("PausePanel"));
		Assert.Equal((0f, 0f), (Time.timeScale, Get<CanvasGroup>("IngamePanel").alpha));
		Assert.Equal(0.9f, Get<Light>("Sun").intensity, 3);
		Assert.Contains("sound GamePlay pauses", Printed);
		Run("key Escape");
		Assert.Null(Get("PausePanel"));
		Assert.Equal(1f, Time.timeScale);
		// Pausing, resuming, pausing again and exiting returns to scene 0 after the 1.6 second
		// wait.
		Run("tap PauseButton", "tap ResumeButton", "tap PauseButton", "tap ExitButton", "wait 1.6");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void PauseIsRefusedDuringTheIntroAndAfterGameOver()
	{
		Level(1);
		// Escape is ignored before the first touch starts the level, and again right after game
		// over; in both cases time keeps running at 1.
		Run("key Escape");
		Assert.Null(Get("PausePanel"));
		Begin();
		Player.Hurt(1000);
		Run("wait 0.1", "key Escape");
		Assert.Null(Get("PausePanel"));
		Assert.Equal(1f, Time.timeScale);
		// Exiting after game over lands on scene 1 here, not on the menu.
		Game.ExitButtonEvent();
		Run("wait 2");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LevelWonSavesStarsOnceAndGoesOn()
	{
		// Playing level 2 with completed already at 5 checks that completed never drops. The 50
		// stars won are added once to Stars (100 to 150) and to stars_earned (1000 to 1050).
		Level(2, ("completed", 5), ("Stars", 100), ("stars_earned", 1000));
		Begin();
		Get("Turret1").GetComponent<BaseEnemy>().Hurt(10, Vector3.zero);
		ReachLevelEnd();
		Player.Hurt(1000);
		Run("wait 10");
		// Damage taken after reaching the end brings up no game-over panel.
		Assert.Null(Get("GameOverPanel"));
		Assert.Equal((5, 150, 1050), (Saved("completed"), Saved("Stars"), Saved("stars_earned")));
		Assert.Equal(("50", "310", "1"), (TextOf("GOEarnStarsCount"), TextOf("GOLostStarsCount"), TextOf("GOEnemiesCount")));
		Run("tap NextButton", "wait 1.6");
		Assert.Equal(3, Application.loadedLevel);

		Again();
		// On the last level, 15, completed becomes 15, and the Next button reads menu and leads to
		// scene 0.
		Level(15, ("completed", 14));
		Begin();
		ReachLevelEnd();
		Run("wait 3");
		Assert.Equal(15, Saved("completed"));
		Assert.Equal("menu", Get("NextButton").GetComponentInChildren<Text>().text);
		Run("tap NextButton", "wait 1.6");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ResultCounterCountsSmallValuesByOneSlowlyAndLargeOnesByTwenty()
	{
		Level(1);
		Begin();
		// With 10 extra stars, the earned counter shows 0 to 10 in steps of one. The lost counter
		// steps by 20 from 0 to 340 and then jumps to its final 360.
		Game.AddEarnedStars(10);
		ReachLevelEnd();
		List<string> earned = new List<string>(), lost = new List<string>();
		int earnedFrames = 0;
		// 720 frames of 1/60 second make 12 seconds. Each text is recorded only when it changes,
		// so the lists hold the distinct values in order.
		for (int frame = 0; frame < 720; frame++)
		{
			Program.Wait(1f / 60f);
			Text earnedText = Get<Text>("GOEarnStarsCount"), lostText = Get<Text>("GOLostStarsCount");
			if (earned.LastOrDefault() != earnedText.text)
				earned.Add(earnedText.text);
			// Counts the frames from the first change until 10 is shown. 25 to 40 frames for 10
			// steps is about 3 frames per step, the slow pace.
			if (earned.Count > 1 && earned.Last() != "10")
				earnedFrames++;
			if (lost.LastOrDefault() != lostText.text)
				lost.Add(lostText.text);
		}
		Assert.Equal(Enumerable.Range(0, 11).Select(i => i.ToString()), earned);
		Assert.InRange(earnedFrames, 25, 40);
		Assert.Equal(Enumerable.Range(0, 18).Select(i => (20 * i).ToString()).Append("360"), lost);
	}

	[Fact]
	public void LevelLostOffersTryAgainAndTheMenu()
	{
		// Losing leaves the saved Stars at 7 and completed at 0, and shows 0 earned and all 360
		// stars lost.
		Level(1, ("Stars", 7));
		Begin();
		Get("Turret1").GetComponent<BaseEnemy>().Hurt(10, Vector3.zero);
		Player.Hurt(1000);
		Run("wait 10");
		Assert.Equal(("0", "360", "1"), (TextOf("GOEarnStarsCount"), TextOf("GOLostStarsCount"), TextOf("GOEnemiesCount")));
		Assert.Equal((7, 0), (Saved("Stars"), Saved("completed")));
		// Try again reloads scene 1 back at the start text. After a second loss, Back2Menu goes to
		// scene 0.
		Run("tap TryAgainButton", "wait 1.6");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Get("startText"));

		Begin();
		Player.Hurt(1000);
		Run("wait 3", "tap Back2MenuButton", "wait 1.6");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void AdsShowOnSomeGameOversUnlessRemovedAndPausePlay()
	{
		Level(1);
		Begin();
		// Showing an interstitial ad directly pauses play and stops time.
		SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
		SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
		Assert.NotNull(Get("PausePanel"));
		Assert.Equal(0f, Time.timeScale);

		foreach (int noAds in new[] { 0, 1 })
		{
			Again();
			// Counting against a baseline leaves out any show lines printed before this round.
			int before = Printed.Split('\n').Count(l => l.EndsWith("shows (test devices: TEST_DEVICE_ID)"));
			for (int i = 0; i < 6; i++)
			{
				Level(1, ("no_ads", noAds));
				Begin();
				Player.Hurt(1000);
				Run("wait 2.2");
			}
			int shown = Printed.Split('\n').Count(l => l.EndsWith("shows (test devices: TEST_DEVICE_ID)")) - before;
			// Without no_ads, six game overs show at least one ad but not an ad every time; with
			// no_ads set, they show none.
			if (noAds == 0)
				Assert.InRange(shown, 1, 5);
			else
				Assert.Equal(0, shown);
		}
	}

	[Fact]
	public void SpaceSendsTheTestEnemyAlongItsSpline()
	{
		Level(1);
		Begin();
		// Space sends Fighter2 along the spline. After 4.2 seconds it is within 0.01 of
		// SplinePoint3, and its yaw is no longer 180 degrees.
		Run("key Space", "wait 4.2");
		Vector3 end = Get("SplinePoint3").transform.position;
		Assert.True((Get("Fighter2").transform.position - end).magnitude < 0.01f);
		Assert.NotEqual(180f, Get("Fighter2").transform.eulerAngles.y, 1);
	}
}
