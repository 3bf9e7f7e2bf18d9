/*
 * Runs a level from start to result screen. Awake spawns the chosen vehicle, records the light
 * intensities and applies the quality setting. Start sets up ads, dims the lights and sets time
 * scale to zero, so the scene waits in Intro until a touch calls InitGame. While playing, Escape
 * and the buttons go through SetPaused, and bonuses and enemies feed the counters. ShowGameOver
 * runs OnGameOver once to save stars, show the result panel and count up each tally, and every
 * scene change goes through LoadOtherLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
	public GameObject[] playerVehicles;
	public int vehicleID;

	public GameObject starPrefab;
	public GameObject speedPrefab;
	public GameObject lifePrefab;

	public CanvasGroup pausePanel;
	public CanvasGroup ingamePanel;

	public CanvasGroup backgroundEnd;
	public CanvasGroup gameOverPanel;
	public CanvasGroup levelCompletedPanel;

	public CanvasGroup backgroundLoading;
	public CanvasGroup loadingPanel;

	public GameObject waterSimple;

	public AudioSource scoreCounterSound;
	public AudioSource scorecounterEndSound;
	public AudioSource clickSound;

	/// <summary>
	/// Starts as Intro, the enum's default value, which is what makes Update wait for the first
	/// touch.
	/// </summary>
	private GameState gameState;
	private Transform player;
	private GameCamera gameCamera;

	/// <summary>
	/// Duration in seconds of the intro camera flight, not a speed.
	/// </summary>
	private float cameraAnimationSpeed = 10f;

	private int earnedStars;
	private int lostStars;
	private int destroyedEnemies;
	private int lifeBonus;
	private int speedBonus;

	private Light[] lights;
	/// <summary>
	/// Original intensities, indexed like lights; dimming subtracts 0.1 from these, and restoring
	/// copies them back.
	/// </summary>
	private float[] lightsIntens;

	public enum GameState { Intro, Playing, Paused, GameOver }

	private string ANDROID_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID"; 

	#region Init

	void Awake()
	{
		// The saved selection is 1-based, while the array index is 0-based; the default of 1 picks
		// element 0.
		vehicleID = PlayerPrefs.GetInt("selected_vehicle", 1) - 1;

		player = ((GameObject)Instantiate(playerVehicles[vehicleID])).transform;
		gameCamera = FindObjectOfType<GameCamera>();

		lights = FindObjectsOfType<Light>();

		lightsIntens = new float[lights.Length];

		for (int i = 0; i < lights.Length; i++)
			lightsIntens[i] = lights[i].intensity;

		// Setting 2 maps to quality level 8, 1 to 7 and 0 to 6; any other value leaves
		// QualitySettings unchanged. The two lower settings also swap the water objects for
		// waterSimple when it is assigned; Water and Ripple_water must then be active in the scene
		// for Find to return them.
		int quality = PlayerPrefs.GetInt("quality", 2);

		if (quality == 2)
			QualitySettings.SetQualityLevel(8);
		else if (quality == 1) 
		{
			QualitySettings.SetQualityLevel(7);
			
			if (waterSimple != null)
			{
				GameObject.Find("Water").SetActive(false);
				GameObject.Find("Ripple_water").SetActive(false);
				waterSimple.SetActive(true);
			}
		}
		else if (quality == 0)
		{
			QualitySettings.SetQualityLevel(6);
			
			if (waterSimple != null)
			{
				GameObject.Find("Water").SetActive(false);
				GameObject.Find("Ripple_water").SetActive(false);
				waterSimple.SetActive(true);
			}
		}

	}

	void Start()
	{
		SA_Singleton<AndroidAdMobController>.Instance.Init(string.Empty, ANDROID_INTERSTITIAL_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(ANDROID_INTERSTITIAL_ID);

		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstitialOpen;

		// real device we want to test
		SA_Singleton<AndroidAdMobController>.instance.AddTestDevice("TEST_DEVICE_ID");

		for (int i = 0; i < lights.Length; i++)
			lights[i].intensity = lightsIntens[i] - 0.1f;

		// With time scale 0, physics and WaitForSeconds stand still, but Update still runs, so
		// touches are still read.
		Time.timeScale = 0; // pause game
	}

	private void OnInterstitialOpen()
	{
		// Only a game in progress is paused, so an ad that opens during the intro or on the result
		// screen changes nothing.
		if (gameState == GameState.Playing)
		{
			SetPaused(true);
		}
	}

	/// <summary>
	/// Levels 1–5 read the vehicle's own upgrade keys, 6–10 read keys offset by 2, and later levels
	/// read keys offset by 4. The loop keeps the highest set flag. Example: vehicleID 0 on level 7
	/// gives index 3, and with Vehicle3Upgrade1 and Vehicle3Upgrade2 set it returns 2.
	/// </summary>
	private int getUpgrade()
	{
		int rocketIndex = 1;
		int upgrade = 0;
		
		if (Application.loadedLevel <= 5)
		{
			rocketIndex = vehicleID + 1;
		}
		else if (Application.loadedLevel >= 6 && Application.loadedLevel <= 10)
		{
			rocketIndex = vehicleID + 3;
		}
		else
		{
			rocketIndex = vehicleID + 5;
		}
		
		for (int i = 0; i <= 4; i++)
		{
			if (PlayerPrefs.GetInt("Vehicle" + rocketIndex + "Upgrade" + (i + 1), 0) == 1)
			{
				upgrade = i + 1;
			}
		}
		
		return upgrade;
	}


	private Vector3 getPlayerInitialPosition()
	{
		// The player keeps its x and y and is placed 2 units ahead of the camera's lower bound.
		float backBoundValue = gameCamera.getLowerBound(player.position);
		
		return new Vector3(player.position.x, player.position.y, backBoundValue + 2f);
	}

	private IEnumerator ShowIntroAndStart()
	{
		ingamePanel.alpha = 0f;

		// Draws every layer except Enemy, so enemies stay hidden while the camera flies from its
		// raised start pose back to its scene position.
		gameCamera.camera.cullingMask = ~(1 << LayerMask.NameToLayer("Enemy"));

		Vector3 cameraStartPos = gameCamera.transform.position;
		float cameraRotationX = gameCamera.transform.rotation.eulerAngles.x;

		gameCamera.transform.position = new Vector3(gameCamera.transform.position.x, 13f, -40f);
		gameCamera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);

		LeanTween.move(gameCamera.gameObject, cameraStartPos, cameraAnimationSpeed);
		LeanTween.rotateX(gameCamera.gameObject, cameraRotationX, cameraAnimationSpeed);

		yield return new WaitForSeconds(cameraAnimationSpeed);

		player.GetComponent<BaseController>().InitVehicle(getUpgrade());

		gameCamera.Move();

		gameState = GameState.Playing;

		// -1 sets every bit of the mask, so all layers are shown again.
		gameCamera.camera.cullingMask = -1;

		ingamePanel.animation.Play("show_panel");

		if (PlayerPrefs.GetInt("music", 1) == 1)
			this.audio.Play();
	}

	private void InitGame()
	{
		// Unfreezes the time that Start stopped.
		Time.timeScale = 1;
		
		for (int i = 0; i < lights.Length; i++)
			lights[i].intensity = lightsIntens[i];
		
		player.position = getPlayerInitialPosition();
		player.GetComponent<BaseController>().InitVehicle(getUpgrade());
		gameCamera.Move();
		
		gameState = GameState.Playing;
		
		if (PlayerPrefs.GetInt("music", 1) == 1)
			this.audio.Play();
		
		
		// GameObject.Find returns only active objects, so this must run once, while startText shows.
		GameObject.Find("startText").SetActive(false);
		
		// Turns panel input back on, which Awake and Start leave untouched.
		ingamePanel.blocksRaycasts = true;
		ingamePanel.animation.Play("show_panel");
	}

	#endregion

	void Update()
	{
		if (gameState == GameState.Intro)
		{
			foreach (Touch t in Input.touches)
			{
				// Of the touches that began in one frame, only the first starts the game.
				if (gameState == GameState.Intro && t.phase == TouchPhase.Began)
					InitGame();
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (gameState == GameState.Playing)
					SetPaused(true);
				else if (gameState == GameState.Paused)
					SetPaused(false);
			}
		}
	}

	public bool isPlaying()
	{
		return gameState == GameState.Playing;
	}

	#region BonusAddons

	public void AddEarnedStars(int value)
	{
		earnedStars += value;
	}

	public void AddLostStars(int value)
	{
		lostStars += value;
	}
	
	public void AddDestroyedEnemy()
	{
		destroyedEnemies++;
	}

	public void IncreaseSpeedBonus()
	{
		speedBonus++;
	}

	public void IncreaseLifeBonus()
	{
		lifeBonus++;
	}
	
	public void ShowBonus(Vector3 enemyPosition)
	{
		// The integer range gives 1–100. Rolls 10–12 give a life bonus (3%), 30–31 a speed bonus
		// (2%) and 50–55 a burst of stars (6%); every other roll spawns nothing.
		int chance = Random.Range(1, 101);
		
		if (chance >= 10 && chance <= 12)
		{
			// The bonus spawns at the player's height, at the enemy's x and z.
			Instantiate(lifePrefab, new Vector3(enemyPosition.x, player.position.y, enemyPosition.z), Quaternion.Euler(0f, -180f, 0f));
		}
		else if (chance >= 30 && chance <= 31)
		{
			Instantiate(speedPrefab, new Vector3(enemyPosition.x, player.position.y, enemyPosition.z), Quaternion.Euler(0f, 180f, 0f));
		}
		else if (chance >= 50 && chance <= 55)
		{
			// Between 3 and 6 stars, since the upper bound is excluded.
			int count = Random.Range(3, 7);

			for (int i = 0; i < count; i++)
			{
				GameObject bonus = Instantiate(starPrefab) as GameObject;
				
				bonus.transform.position = new Vector3(enemyPosition.x, player.position.y, enemyPosition.z);
				
				bonus.AddComponent<Rigidbody>().useGravity = false;
				bonus.rigidbody.drag = 1f;
				bonus.rigidbody.freezeRotation = true;

				Vector3 force = new Vector3(Random.Range(30f,100f),0f, Random.Range(50f,100f));

				// Stars on the right of the camera are pushed left and those on the left are
				// pushed right; all of them are pushed forward in z, and drag slows them down.
				if (enemyPosition.x > gameCamera.transform.position.x)
				{
					force.x = -force.x;
				}
				bonus.rigidbody.AddForce(force);
			}
			
		}
	}

	public BaseController getPlayer()
	{
		return player.GetComponent<BaseController>();
	}

	#endregion

	#region Buttons

	private void SetPaused(bool paused)
	{
		// Does nothing in Intro or GameOver, so the intro and the result screens cannot be paused.
		if (gameState != GameState.Playing && gameState != GameState.Paused)
			return;

		ingamePanel.alpha = paused ? 0 : 1;
		ingamePanel.blocksRaycasts = !paused;

		pausePanel.gameObject.SetActive(paused);
		pausePanel.alpha = paused ? 1 : 0;
		pausePanel.blocksRaycasts = paused;

		for (int i = 0; i < lights.Length; i++)
		{
			if (paused)
			{
				lights[i].intensity = lightsIntens[i] - 0.1f;
			}
			else
			{
				lights[i].intensity = lightsIntens[i];
			}
		}

		gameState = (paused) ? GameState.Paused : GameState.Playing;
		
		Time.timeScale = (paused) ? 0 : 1;

		if (PlayerPrefs.GetInt("music", 1) == 1)
		{
			if (paused)
			{
				this.audio.Pause();
			}
			else
			{
				this.audio.Play();
			}
		}
	}

	public void PauseButtonEvent()
	{
		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();

		SetPaused(true);
	}
	
	public void ResumeButtonEvent()
	{
		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();
		
		SetPaused(false);
	}
	
	public void ExitButtonEvent()
	{
		// Once GameOver is set, a load has begun or the result screen is showing, so the pause
		// menu's exit is ignored.
		if (gameState == GameState.GameOver)
			return;
		
		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();	
		
		StartCoroutine(LoadOtherLevel(0, pausePanel));
	}

	/// <summary>
	/// Stops all enemy and player cannons so nothing fires during the transition. Time scale is
	/// reset to 1 because, when called from the pause menu, it would still be 0 and the 1.5 s wait
	/// would never finish. Setting GameOver blocks further pause and exit input.
	/// </summary>
	private IEnumerator LoadOtherLevel(int level, CanvasGroup currentPanel)
	{
		foreach( StaticEnemy enemy in FindObjectsOfType<StaticEnemy>())
		{
			enemy.cannonHolder.DeactivateCannons();
		}
		foreach( FlyEnemy enemy in FindObjectsOfType<FlyEnemy>())
		{
			enemy.cannonHolder.DeactivateCannons();
		}
		player.GetComponent<BaseController>().getCannonHolder().DeactivateCannons();

		Time.timeScale = 1f;

		gameState = GameState.GameOver;

		currentPanel.gameObject.SetActive(true);
		currentPanel.animation.Play("hide_panel");

		// The end background is faded out only when leaving one of the two result panels, matched
		// by object name.
		if (currentPanel.name.Equals("GameOverPanel") || currentPanel.name.Equals("LevelCompletedPanel"))
		{
			backgroundEnd.animation.Play("hide_panel");
		}

		currentPanel.blocksRaycasts = false;
		loadingPanel.gameObject.SetActive(true);
		loadingPanel.GetComponent<LoadingMenu>().InitLogo(Application.loadedLevel);
		loadingPanel.animation.Play("show_panel");

		backgroundLoading.gameObject.SetActive(true);
		backgroundLoading.animation.Play("show_panel");

		yield return new WaitForSeconds(1.5f);

		Application.LoadLevel(level);
	}

	public void TryAgainButtonEvent()
	{
		// Stopping by name works only because OnGameOver was started by name; it ends the count-up
		// if it is still running.
		StopCoroutine("OnGameOver");

		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();
		
		StartCoroutine(LoadOtherLevel(Application.loadedLevel, gameOverPanel));
	}

	public void BackToMenuButtonEvent()
	{
		StopCoroutine("OnGameOver");
		
		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();
		
		StartCoroutine(LoadOtherLevel(0, gameOverPanel));	// menu
	}

	public void RestartButtonEvent()
	{
		StopCoroutine("OnGameOver");
		
		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();
		
		StartCoroutine(LoadOtherLevel(Application.loadedLevel, levelCompletedPanel));
	}

	public void NextLevelButtonEvent()
	{
		StopCoroutine("OnGameOver");

		if(PlayerPrefs.GetInt("sound", 1) == 1)
			clickSound.Play();
		
		// Level 15 is the last; after it, play returns to the menu scene 0, which matches the
		// button relabelled "menu" in OnGameOver.
		if (Application.loadedLevel < 15)
			StartCoroutine(LoadOtherLevel(Application.loadedLevel + 1, levelCompletedPanel));
		else
			StartCoroutine(LoadOtherLevel(0, levelCompletedPanel));
	}

	#endregion

	#region GameOverPanel

	public void ShowGameOver(bool isWin)
	{
		// The first call wins, so a win and a loss can never both be shown.
		if (gameState == GameState.GameOver)
			return;

		gameState = GameState.GameOver;
		StartCoroutine("OnGameOver", isWin);

		if (PlayerPrefs.GetInt("music", 1) == 1)
			StartCoroutine(StopMusicSmoothly());
	}

	private IEnumerator OnGameOver(bool isWin)
	{
		
		if (isWin)
		{
			// completed records the highest level index won so far and only ever increases.
			if (PlayerPrefs.GetInt("completed", 0) < Application.loadedLevel)
			{
				PlayerPrefs.SetInt("completed", Application.loadedLevel);
			}

			PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars", 0) + earnedStars);
			
			// for ever
			PlayerPrefs.SetInt("stars_earned", PlayerPrefs.GetInt("stars_earned", 0) + earnedStars);
			
			
			// Only the running total in stars_earned is sent to the leaderboard, and only when
			// Google Play is connected.
			if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
				
				GooglePlayManager.Instance.SubmitScoreById("LEADERBOARD_ID", PlayerPrefs.GetInt("stars_earned", 0));
				
			}
		}

		ingamePanel.animation.Play("hide_panel");

		CanvasGroup panel = null;

		if (isWin)
			panel = this.levelCompletedPanel;
		else
			panel = this.gameOverPanel;

		panel.gameObject.SetActive(true);
		
		// Every graphic except the background and header starts fully transparent, so the fades
		// below can bring each one in.
		foreach (Graphic element in panel.GetComponentsInChildren<Graphic>())
		{
			if (element.gameObject.name.Equals("Background") || element.gameObject.name.Equals("GOHeader"))
				continue;

			Color c = element.color;
			c.a = 0f;
			element.color = c;
		}

		// Players with no_ads get 0. Otherwise the integer range 0–2 gives about a one-in-three
		// chance that an interstitial is loaded now and shown once the buttons are up.
		int showAd = PlayerPrefs.GetInt("no_ads", 0) == 1 ? 0 : Random.Range(0, 3);

		if(showAd == 1)
			SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();

		yield return new WaitForSeconds(1.5f);

		panel.animation.Play("show_panel");
		backgroundEnd.gameObject.SetActive(true);
		backgroundEnd.animation.Play("show_panel");

		// Stars still held by surviving enemies count as lost, and on a loss the earned stars move
		// to lost too. This runs after the win save above, so it changes only what is displayed.
		// Example: 15 earned, two enemies left worth 5 each, 5 already lost: a win shows 15 and
		// 15, a loss shows 0 and 30.
		foreach (BaseEnemy enemy in FindObjectsOfType<BaseEnemy>())
		{
			lostStars += enemy.starsReward;
		}

		if (!isWin)
		{
			lostStars += earnedStars;
			earnedStars = 0;
		}

		// Waits 0.55 s, just past the panel's 0.5 s fade.
		yield return new WaitForSeconds(longDelay + 0.05f);

		if (isWin)
		{
			RectTransform restartButton = panel.transform.Find("RestartButton").GetComponent<RectTransform>();
			RectTransform nextButton = panel.transform.Find("NextButton").GetComponent<RectTransform>();

			AppearAnimation(restartButton, 300f, -1, appearSpeed, false, true);
			if (Application.loadedLevel == 15)
			{
				nextButton.GetComponentInChildren<Text>().text = "menu";
			}
			AppearAnimation(nextButton, 300f, 1, appearSpeed, false, true); 
		}
		else
		{
			RectTransform backButton = panel.transform.Find("Back2MenuButton").GetComponent<RectTransform>();
			RectTransform tryAgainButton = panel.transform.Find("TryAgainButton").GetComponent<RectTransform>();
			
			AppearAnimation(backButton, 300f, -1, appearSpeed, false, true);
			AppearAnimation(tryAgainButton, 300f, 1, appearSpeed, false, true); 
		}
		
		panel.blocksRaycasts = true;
		
		if(showAd == 1)
			SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
		
		yield return new WaitForSeconds(1f);

		// Each yield on a nested coroutine waits for it to finish, so the icons and result lines
		// appear strictly one after another.
		yield return StartCoroutine(ShowIcon(panel, "GOStarIconL"));
		yield return StartCoroutine(ShowResultLine(panel, "GOEarnStarsLabel", "GOEarnStarsCount", "GOStarIconR1", earnedStars));
		yield return StartCoroutine(ShowResultLine(panel, "GOLostStarsLabel", "GOLostStarsCount", "GOStarIconR2", lostStars));
		
		yield return StartCoroutine(ShowIcon(panel, "GOEnemyIconL"));
		yield return StartCoroutine(ShowResultLine(panel, "GOEnemiesLabel", "GOEnemiesCount", "GOEnemyIconR", destroyedEnemies));
		
		yield return StartCoroutine(ShowIcon(panel, "GOLifeIconL"));
		yield return StartCoroutine(ShowResultLine(panel, "GOLifeLabel", "GOLifeCount", "GOLifeIconR", lifeBonus));
		
		yield return StartCoroutine(ShowIcon(panel, "GOSpeedIconL"));
		yield return StartCoroutine(ShowResultLine(panel, "GOSpeedLabel", "GOSpeedCount", "GOSpeedIconR", speedBonus));
	}

	private IEnumerator StopMusicSmoothly()
	{
		// Volume drops by 0.01 every 0.7 s, so from 1.0 the fade takes about 100 steps, roughly 70
		// s. The first pass writes back the unchanged volume.
		float musicVolume = this.audio.volume;

		while (musicVolume > 0)
		{
			this.audio.volume = musicVolume;
			musicVolume -= 0.01f;
			yield return new WaitForSeconds(0.7f);
		}

		this.audio.Stop();
	}

	private IEnumerator ShowIcon(CanvasGroup panel, string labelName)
	{
		RectTransform icon = panel.transform.Find(labelName).GetComponent<RectTransform>();

		// The fade runs on its own; the zero wait only lets this return after about a frame,
		// without waiting for the fade.
		LeanTween.alpha(icon, 1f, longDelay);
		
		yield return new WaitForSeconds(0f);
	}

	private IEnumerator ShowResultLine(CanvasGroup panel, string labelName, string counterName, string iconName, int value)
	{
		RectTransform label = panel.transform.Find(labelName).GetComponent<RectTransform>();
		Text counter = panel.transform.Find(counterName).GetComponent<Text>();
		counter.text = "0";
		RectTransform icon = panel.transform.Find(iconName).GetComponent<RectTransform>();

		// Labels slide in from the left and the counter and icon from the right, each over 350
		// units.
		AppearAnimation(label, 350f, -1, appearSpeed, true, false);
		AppearAnimation(counter.GetComponent<RectTransform>(), 350f, 1, appearSpeed, true, false);
		AppearAnimation(icon, 350f, 1, appearSpeed, false, false);


		yield return new WaitForSeconds(longDelay);


		int current = 0;
		int inc = 1;
		float speed = fastCounterSpeed;
		
		// Values up to 10 count by 1 at the slow pace; larger ones count by 20 so long totals finish
		// quickly.
		if (value <= 10)
		{
			speed = slowCounterSpeed;
		}
		else
		{
			inc = 20;
		}

		if (value > 0)
		{
			if(PlayerPrefs.GetInt("sound", 1) == 1)
				scoreCounterSound.Play();

			while (current < value) 
			{
				counter.text = current.ToString();
				
				current += inc;
				yield return new WaitForSeconds(speed);
			}

			counter.text = value.ToString();

			if(PlayerPrefs.GetInt("sound", 1) == 1)
			{
				scoreCounterSound.Stop();
				scorecounterEndSound.Play();
			}

			// The icon pops to 130% and then shrinks back; the second tween is delayed by one
			// scaleSpeed so it starts after the first ends.
			LeanTween.scale(icon, Vector3.one * 1.3f, scaleSpeed);
			LeanTween.scale(icon, Vector3.one, scaleSpeed).setDelay(scaleSpeed);
		}
		yield return new WaitForSeconds(longDelay);
	}

	/// <summary>
	/// Animation timings in seconds.
	/// </summary>
	private float shortDelay = 0.3f;
	private float longDelay = 0.5f;

	private float appearSpeed = 0.6f;
	private float slowCounterSpeed = 0.05f;
	private float fastCounterSpeed = 0.01f;
	private float scaleSpeed = 0.2f;


	/// <summary>
	/// Moves the element sideways by shiftX*sign, where -1 means from the left, and then tweens it
	/// back to where it was while fading it in. Text fades with textAlpha, and buttons also fade
	/// their child Text.
	/// </summary>
	private void AppearAnimation(RectTransform rTransform, float shiftX, int sign, float time, bool isText, bool isButton)
	{
		Vector2 currentPosition = rTransform.anchoredPosition;

		rTransform.anchoredPosition = new Vector2(rTransform.anchoredPosition.x + shiftX * sign, rTransform.anchoredPosition.y); 
		
		LeanTween.move(rTransform, currentPosition, time);

		if (isText)
		{
			LeanTween.textAlpha(rTransform, 1f, time);
		}
		else
		{
			LeanTween.alpha(rTransform, 1f, time);
		}

		if (isButton) // button
		{
			LeanTween.textAlpha(rTransform.GetComponentInChildren<Text>().rectTransform, 1f, time);
		}
	}
	#endregion
}
