/*
 * Builds each scene in code when the host loads a level: index 0 gets the menu and any other index
 * a level, with objects named so tap and show can find them. The menu is a camera, some scenery,
 * MainMenu and a canvas of panels wired to the menu scripts. A level is a top-down camera with
 * bounds, ground, a goal trigger, and GamePlay holding bullet, vehicle and bonus prefabs. It also
 * gets a fixed set of enemies and the in-game panels. Levels come in groups of five, each with its
 * own pair of vehicles.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes the scripts expect: scene 0 is the menu, scenes 1 to 15 the levels. Art is a
/// blank, named placeholder.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// LayerMask.NameToLayer below looks up Player, Enemy, Bound, Controls and Bonus, so those
	/// names must stay in this list. The empty strings fill slots left unnamed.
	/// </summary>
	public static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
		"Player", "Enemy", "Bound", "Controls", "Bonus" };
	/// <summary>
	/// Objects here are also tagged MainCamera and Player, which are not listed.
	/// </summary>
	public static readonly string[] Tags = { "Enemy", "Bomb", "LevelEnd", "Controls", "Bonus" };

	static readonly Color normalText = Color.white;
	static readonly Color highlightText = new Color(1f, 0.8f, 0f);

	/// <summary>
	/// Any nonzero index, not only 1 to 15, goes to Level.
	/// </summary>
	public static void Build(int level)
	{
		if (level == 0)
			Menu();
		else
			Level(level);
	}

	#region Helpers

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		// Resetting the local position and rotation after parenting puts each object on its
		// parent's origin, or on the world origin when there is no parent. Callers set other
		// positions afterwards.
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		// RectTransform comes first so the object is laid out as UI, and Program.Show tells UI
		// objects apart by this transform.
		return Make(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
	}

	/// <summary>
	/// Sprites carry only a name, which is what show prints.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }

	static Sprite[] Arts(string format, int count)
	{
		// Numbers start at 1: Arts("vehicle{0}", 6) gives vehicle1 to vehicle6.
		return Enumerable.Range(1, count).Select(i => Art(string.Format(format, i))).ToArray();
	}

	static AudioSource Sound(string name, Transform parent) { return Make(name, parent, typeof(AudioSource)).GetComponent<AudioSource>(); }

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, Transform parent, string sprite)
	{
		Image image = Ui(name, parent, typeof(Image)).GetComponent<Image>();
		image.sprite = Art(sprite);
		return image;
	}

	static Button Press(string name, Transform parent, string text, UnityAction onClick, params Type[] components)
	{
		GameObject go = Ui(name, parent, new[] { typeof(Image), typeof(Button) }.Concat(components).ToArray());
		go.GetComponent<Image>().sprite = Art("button");
		// A null text leaves the button without a Text child, while an empty string still adds an
		// empty one.
		if (text != null)
			Label("Text", go.transform, text);
		go.GetComponent<Button>().onClick.AddListener(onClick);
		return go.GetComponent<Button>();
	}

	static AnimationClip Fade(float from, float to)
	{
		AnimationClip clip = new AnimationClip();
		// The empty path animates the CanvasGroup on the object that holds the Animation, linearly
		// over half a second.
		clip.SetCurve("", typeof(CanvasGroup), "alpha", AnimationCurve.Linear(0f, from, 0.5f, to));
		return clip;
	}

	// a panel whose animation has the clips show_panel and hide_panel
	static CanvasGroup Panel(string name, Transform parent, bool shown, params Type[] components)
	{
		GameObject go = Ui(name, parent, new[] { typeof(CanvasGroup), typeof(Animation) }.Concat(components).ToArray());
		go.GetComponent<Animation>().AddClip(Fade(0f, 1f), "show_panel");
		go.GetComponent<Animation>().AddClip(Fade(1f, 0f), "hide_panel");
		// The panel starts in the state given by shown, before either clip has played.
		return Hide(go.GetComponent<CanvasGroup>(), shown);
	}

	static CanvasGroup Hide(CanvasGroup group, bool shown)
	{
		// Alpha and raycast blocking move together, so a hidden group is invisible and lets taps
		// through.
		group.alpha = shown ? 1f : 0f;
		group.blocksRaycasts = shown;
		return group;
	}

	// a notice inside a menu, which stays tappable while the menu is dimmed
	static CanvasGroup Notice(string name, Transform parent, string text, string okName, Action<CanvasGroup> ok)
	{
		CanvasGroup notice = Ui(name, parent, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
		// Ignoring parent groups keeps the enclosing panel's alpha and input settings from
		// applying to the notice.
		notice.ignoreParentGroups = true;
		notice.interactable = false;
		Hide(notice, false);
		Label("Message", notice.transform, text);
		// The handler gets this notice's own group, so one handler can close whichever notice its
		// OK button belongs to.
		Press(okName, notice.transform, "ok", () => ok(notice));
		return notice;
	}

	#endregion

	#region Menu

	static void Menu()
	{
		GameObject camera = Make("Menu Camera", null, typeof(Camera), typeof(MoveCam));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 2f, -10f);
		Make("Planet", null, typeof(MeshRenderer), typeof(RotateSelf));
		RotateAnimation clouds = Make("Clouds", null, typeof(RotateAnimation)).GetComponent<RotateAnimation>();
		clouds.objects = new[] { Make("Cloud1", clouds.transform, typeof(MeshRenderer)), Make("Cloud2", clouds.transform, typeof(MeshRenderer)) };
		clouds.time = 20f;

		// MainMenu's four sounds are children of its object, each with its own AudioSource.
		MainMenu main = Make("MainMenu", null, typeof(MainMenu), typeof(AudioSource)).GetComponent<MainMenu>();
		main.normalTextColor = normalText;
		main.highlightTextColor = highlightText;
		main.clickSound = Sound("ClickSound", main.transform);
		main.lockedSound = Sound("LockedSound", main.transform);
		main.activationSound = Sound("ActivationSound", main.transform);
		main.unlockSound = Sound("UnlockSound", main.transform);
		Make("RefCatcher", null, typeof(RefCatcher));

		Transform canvas = Ui("Canvas", null).transform;
		// Only LevelsPanel starts visible; the other panels start transparent and take no input.
		LevelsMenu levels = Panel("LevelsPanel", canvas, true, typeof(LevelsMenu)).GetComponent<LevelsMenu>();
		SettingsMenu settings = Panel("SettingsPanel", canvas, false, typeof(SettingsMenu)).GetComponent<SettingsMenu>();
		CanvasGroup help = Panel("HelpPanel", canvas, false, typeof(HelpMenu));
		CanvasGroup helpPage2 = Panel("HelpPage2", canvas, false);
		VehiclesMenu vehicles = Panel("VehiclesPanel", canvas, false, typeof(VehiclesMenu)).GetComponent<VehiclesMenu>();
		UpgradeMenu upgrade = Panel("UpgradePanel", canvas, false, typeof(UpgradeMenu)).GetComponent<UpgradeMenu>();
		CanvasGroup loading = Panel("LoadingPanel", canvas, false, typeof(LoadingMenu));

		// levels
		levels.unlockedImage = Art("level");
		levels.lockedImage = Art("level_locked");
		levels.lockedPressedImage = Art("level_locked_pressed");
		levels.normalTextColor = normalText;
		levels.highlightTextColor = highlightText;
		levels.helpPanel = help;
		levels.levelButtons = new Button[15];
		levels.effects = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			// Each pass captures a fresh copy in the lambda. Capturing i would give every button
			// the value i holds after the loop.
			int level = i + 1;
			Button button = Press("Level" + level, levels.transform, level.ToString(), () => levels.LevelButtonClickEvent(level), typeof(AudioSource));
			button.image.sprite = levels.unlockedImage;
			button.spriteState = new SpriteState { pressedSprite = Art("level_pressed") };
			((RectTransform)button.transform).anchoredPosition = new Vector2(-160f + 80f * (i % 5), 200f - 100f * (i / 5));
			levels.levelButtons[i] = button;
			Image effect = Picture("Effect" + level, levels.transform, "click_effect");
			// Click effects start disabled, one per level in the same order as the buttons.
			effect.enabled = false;
			levels.effects[i] = effect.gameObject;
		}
		Press("SettingsButton", levels.transform, "settings", levels.SettingsButtonClickEvent, typeof(ChangeButtonTextColor));
		Press("HelpButton", levels.transform, "help", levels.HelpButtonEvent, typeof(ChangeButtonTextColor));
		Press("NextButton", levels.transform, "next", levels.NextButtonClickEvent, typeof(ChangeButtonTextColor));
		Press("RecordsButton", levels.transform, "records", levels.ShowRecordsButtonEvent, typeof(ChangeButtonTextColor));
		Press("ExitButton", levels.transform, "exit", levels.ExitButtonEvent, typeof(ChangeButtonTextColor));
		// Only the five buttons above have ChangeButtonTextColor, so only they get the menu's two
		// colours.
		foreach (ChangeButtonTextColor change in levels.GetComponentsInChildren<ChangeButtonTextColor>())
		{
			change.normalTextColor = normalText;
			change.highlightTextColor = highlightText;
		}
		Notice("LevelLockedNotificationPanel", levels.transform, "this level is locked", "LockedOkButton", levels.NotificationOkButtonClickEvent);

		// settings
		settings.normalButtonSprite = Art("option");
		settings.selectedButtonSprite = Art("option_selected");
		settings.normalTextColor = normalText;
		settings.highlightTextColor = highlightText;
		string[] quality = { "Low", "Medium", "High" }, onOff = { "Off", "On" };
		// The Select parameter is a new variable per call, so each lambda keeps its own index.
		// Quality 0 to 2 is Low to High; for sound and music, 0 is Off and 1 is On.
		settings.qualityButtons = Enumerable.Range(0, 3).Select(i => Press("Quality" + quality[i], settings.transform, quality[i], () => settings.SetQualityButtonEvent(i))).ToArray();
		settings.soundButtons = Enumerable.Range(0, 2).Select(i => Press("Sound" + onOff[i], settings.transform, onOff[i], () => settings.SetSoundButtonEvent(i))).ToArray();
		settings.musicButtons = Enumerable.Range(0, 2).Select(i => Press("Music" + onOff[i], settings.transform, onOff[i], () => settings.SetMusicButtonEvent(i))).ToArray();
		Press("WebsiteButton", settings.transform, "website", settings.WebsiteButtonEvent);
		Press("RemoveAdsButton", settings.transform, "remove ads", settings.RemoveAdsButtonEvent);
		Press("SettingsBackButton", settings.transform, "back", settings.BackButtonClickEvent);

		// help
		HelpMenu helpMenu = help.GetComponent<HelpMenu>();
		helpMenu.helpPage2 = helpPage2;
		Label("HelpText", help.transform, "drag to fly or steer; a second finger aims");
		Press("HelpNextButton", help.transform, "next", helpMenu.NextButtonClickEvent);
		Press("HelpBackButton", help.transform, "back", helpMenu.BackButtonClickEvent);
		Label("HelpText2", helpPage2.transform, "shoot enemies, take bonuses, reach the end");
		Press("HelpPage2BackButton", helpPage2.transform, "back", helpMenu.BackButtonP2ClickEvent);
		// Both help pages start inactive. HelpPage2 has no script and is reached through
		// HelpMenu.helpPage2.
		help.gameObject.SetActive(false);
		helpPage2.gameObject.SetActive(false);

		// vehicles
		vehicles.levelLabels = Enumerable.Range(1, 5).Select(i => Label("LevelLabel" + i, vehicles.transform, "")).ToArray();
		vehicles.starsLabel = Label("VehiclesStars", vehicles.transform, "0");
		vehicles.vehicle1Button = Press("Vehicle1Button", vehicles.transform, null, () => vehicles.SelectVehicleButtonClickEvent(1));
		vehicles.vehicle2Button = Press("Vehicle2Button", vehicles.transform, null, () => vehicles.SelectVehicleButtonClickEvent(2));
		// Each vehicle has four upgrade images, all starting as upgrade_off.
		vehicles.vehicle1UpgradeImages = Enumerable.Range(1, 4).Select(i => Picture("V1Upgrade" + i, vehicles.transform, "upgrade_off")).ToArray();
		vehicles.vehicle2UpgradeImages = Enumerable.Range(1, 4).Select(i => Picture("V2Upgrade" + i, vehicles.transform, "upgrade_off")).ToArray();
		vehicles.vehicleNormalSprites = Arts("vehicle{0}", 6);
		vehicles.vehiclePressedSprites = Arts("vehicle{0}_pressed", 6);
		// Disabled sprites exist only for vehicles 2, 4 and 6, in that order.
		vehicles.vehicleDisabledSprites = new[] { Art("vehicle2_disabled"), Art("vehicle4_disabled"), Art("vehicle6_disabled") };
		vehicles.upgradeSprites = new[] { Art("upgrade_off"), Art("upgrade_on") };
		// Index order: upgrade normal, upgrade pressed, buy normal, buy pressed.
		vehicles.upgrateButtonSprites = new[] { Art("upgrade_button"), Art("upgrade_button_pressed"), Art("buy_button"), Art("buy_button_pressed") };
		// UpgradeV1Button is kept in no field and has no label. UpgradeV2Button is kept and gets
		// an empty label.
		Press("UpgradeV1Button", vehicles.transform, null, vehicles.UpgradeVehicle1ButtonClickEvent);
		vehicles.upgradeV2Button = Press("UpgradeV2Button", vehicles.transform, "", vehicles.UpgradeVehicle2ButtonClickEvent);
		Press("VehiclesBackButton", vehicles.transform, "back", vehicles.BackButtonClickEvent);
		Press("StartButton", vehicles.transform, "start", vehicles.StartButtonClickEvent);
		vehicles.loadingPanel = loading;
		// This notice and the one on the upgrade panel share the name NoStarsNotificationPanel.
		// Their OK buttons have distinct names, so tap can reach each one.
		Notice("NoStarsNotificationPanel", vehicles.transform, "not enough stars", "VehiclesNoStarsOkButton", vehicles.NotificationOkButtonClickEvent);

		// upgrades
		upgrade.starsLabel = Label("UpgradeStars", upgrade.transform, "0");
		upgrade.vehicleImage = Picture("UpgradeVehicleImage", upgrade.transform, "vehicle1");
		upgrade.upgradeButtons = Enumerable.Range(1, 4).Select(i =>
		{
			Button button = Press("Upgrade" + i, upgrade.transform, "upgrade " + i, () => upgrade.PurchaseUpgradeButtonClickEvent(i));
			// Each upgrade button holds a CostImage with a Cost label; upgrade 3 shows 3000, index
			// 2 of the price list.
			Label("Cost", Picture("CostImage", button.transform, "cost_stars").transform, new[] { 1500, 2000, 3000, 5000 }[i - 1].ToString());
			return button;
		}).ToArray();
		upgrade.upgradeAirNormalImages = Arts("air_upgrade{0}", 4);
		upgrade.upgradeAirPressedlImages = Arts("air_upgrade{0}_on", 4);
		upgrade.upgradeLand1NormalImages = Arts("land1_upgrade{0}", 4);
		upgrade.upgradeLand1PressedImages = Arts("land1_upgrade{0}_on", 4);
		upgrade.upgradeLand2NormalImages = Arts("land2_upgrade{0}", 4);
		upgrade.upgradeLand2PressedImages = Arts("land2_upgrade{0}_on", 4);
		upgrade.starsImages = new[] { Art("cost_stars"), Art("owned") };
		upgrade.normalTextColor = normalText;
		upgrade.highlightTextColor = highlightText;
		for (int i = 1; i <= 3; i++)
		{
			// Copied so each lambda keeps its own pack number, as with level above.
			int pack = i;
			Press("StarsPack" + pack, upgrade.transform, "stars pack " + pack, () => upgrade.PurchaseStarsButtonClickEvent(pack));
		}
		Press("DisableAdsButton", upgrade.transform, "no ads", upgrade.DisableAdsButtonClickEvent);
		Press("UpgradeBackButton", upgrade.transform, "back", upgrade.BackButtonClickEvent);
		Notice("NoStarsNotificationPanel", upgrade.transform, "not enough stars", "UpgradeNoStarsOkButton", upgrade.NotificationOkButtonClickEvent);
		// Both upgrade notices share one handler, which tells them apart by the notice passed in.
		Notice("NoPreviousUpgradeNotificationPanel", upgrade.transform, "buy the previous upgrade first", "NoPreviousUpgradeOkButton", upgrade.NotificationOkButtonClickEvent);

		LoadingMenu loadingMenu = loading.GetComponent<LoadingMenu>();
		loadingMenu.logoImage = Picture("Logo", loading.transform, "logo");
		loadingMenu.logoSprites = new[] { Art("air_logo"), Art("land_logo"), Art("water_logo") };
		// The loading panel starts inactive as well as transparent.
		loading.gameObject.SetActive(false);
	}

	#endregion

	#region Level

	/// <summary>
	/// The level runs along +z from 0 to this length. The goal sits 8 short of it and the ground is
	/// centred on half of it.
	/// </summary>
	const float levelLength = 98f;

	static void Level(int level)
	{
		// Levels 1 to 5 give group 0, 6 to 10 group 1 and 11 to 15 group 2; level 12 gives 11 / 5
		// = 2.
		int group = (level - 1) / 5;

		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(GameCamera));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 20f, 0f);
		// Twenty units up and turned 90 degrees about x, the camera looks straight down.
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		GameCamera gameCamera = camera.GetComponent<GameCamera>();
		gameCamera.speed = 150f;
		gameCamera.levelStartPosition = Make("LevelStart", null).transform;
		gameCamera.levelEndPosition = Make("LevelEndPosition", null).transform;
		gameCamera.levelEndPosition.position = new Vector3(0f, 0f, levelLength);
		foreach (string name in new[] { "TopBound", "BottomBound", "LeftBound", "RightBound" })
		{
			GameObject bound = Make(name, camera.transform, typeof(BoxCollider));
			bound.layer = LayerMask.NameToLayer("Bound");
			// Setting the world position after parenting moves each bound to the world origin
			// while it stays a child of the camera. Top and bottom bounds are 40 wide and 2 deep,
			// the sides 2 wide and 60 deep.
			bound.transform.position = Vector3.zero;
			bound.GetComponent<BoxCollider>().size = name == "TopBound" || name == "BottomBound" ? new Vector3(40f, 30f, 2f) : new Vector3(2f, 30f, 60f);
		}
		if (group > 0)
		{
			// the lower part of the screen steers, at depth 5 under the camera
			GameObject controls = Make("Controls", camera.transform, typeof(BoxCollider));
			// Tag and layer both use the name Controls from the lists above, and the box is a
			// trigger.
			controls.tag = "Controls";
			controls.layer = LayerMask.NameToLayer("Controls");
			controls.transform.position = new Vector3(0f, 15f, -2f);
			controls.GetComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 1.7f);
			controls.GetComponent<BoxCollider>().isTrigger = true;
		}

		Make("Sun", null, typeof(Light));
		Make("Fill Light", null, typeof(Light)).GetComponent<Light>().intensity = 0.5f;
		// planes fly higher above the ground than land vehicles and boats
		GameObject ground = Make("Ground", null, typeof(BoxCollider));
		// The ground box is 400 long, so centred at 49 it covers z from -151 to 249.
		ground.transform.position = new Vector3(0f, group == 0 ? -2.5f : -1.5f, levelLength / 2f);
		ground.GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 400f);
		GameObject levelEnd = Make("LevelEnd", null, typeof(BoxCollider));
		levelEnd.tag = "LevelEnd";
		// The goal trigger sits at z 90, is 40 wide and is tagged LevelEnd.
		levelEnd.transform.position = new Vector3(0f, 0f, levelLength - 8f);
		levelEnd.GetComponent<BoxCollider>().size = new Vector3(40f, 10f, 1f);
		levelEnd.GetComponent<BoxCollider>().isTrigger = true;

		GamePlay gamePlay = Make("GamePlay", null, typeof(GamePlay), typeof(AudioSource)).GetComponent<GamePlay>();
		gamePlay.scoreCounterSound = Sound("ScoreCounterSound", gamePlay.transform);
		gamePlay.scorecounterEndSound = Sound("ScoreCounterEndSound", gamePlay.transform);
		gamePlay.clickSound = Sound("ClickSound", gamePlay.transform);
		// Only boat levels get water. SimpleWater is kept by GamePlay and starts inactive.
		if (group == 2)
		{
			Make("Water", null, typeof(MeshRenderer));
			Make("Ripple_water", null, typeof(MeshRenderer));
			gamePlay.waterSimple = Make("SimpleWater", null, typeof(MeshRenderer));
			gamePlay.waterSimple.SetActive(false);
		}

		// Bullet prefabs come before vehicles and enemies because their cannons take them as
		// bulletPrefab.
		GameObject bullet = Bullet<StraightBullet>("Bullet", BaseBullet.Target.Enemy, 1200f);
		GameObject missile = Bullet<HomingMissile>("Missile", BaseBullet.Target.Enemy, 900f);
		GameObject enemyBullet = Bullet<StraightBullet>("EnemyBullet", BaseBullet.Target.Player, 400f);
		// Both vehicles of the level's group are built; index 0 is the first name in Vehicle's
		// table.
		gamePlay.playerVehicles = new[] { Vehicle(group, 0, bullet, missile), Vehicle(group, 1, bullet, missile) };
		gamePlay.starPrefab = BonusPrefab("StarBonus", Bonus.BonusType.Star);
		gamePlay.speedPrefab = BonusPrefab("SpeedBonus", Bonus.BonusType.Speed);
		gamePlay.lifePrefab = BonusPrefab("LifeBonus", Bonus.BonusType.Life);
		// Enemies come after GamePlay exists, since BaseEnemy.Awake finds it with
		// FindObjectOfType.
		Enemies(group, enemyBullet);

		Transform canvas = Ui("Canvas", null).transform;
		gamePlay.ingamePanel = Panel("IngamePanel", canvas, false);
		Press("PauseButton", gamePlay.ingamePanel.transform, "pause", gamePlay.PauseButtonEvent);
		Make("LifeBar", gamePlay.ingamePanel.transform, typeof(RectTransform), typeof(Text), typeof(LifeBar));
		// The start prompt is a plain label on the canvas, outside any panel.
		Label("startText", canvas, "touch the screen to start");
		gamePlay.pausePanel = Panel("PausePanel", canvas, false);
		Press("ResumeButton", gamePlay.pausePanel.transform, "resume", gamePlay.ResumeButtonEvent);
		Press("ExitButton", gamePlay.pausePanel.transform, "exit", gamePlay.ExitButtonEvent);
		gamePlay.backgroundEnd = Panel("BackgroundEnd", canvas, false);
		// The buttons are made with no parent, and ResultPanel moves them under the result panel.
		gamePlay.gameOverPanel = ResultPanel("GameOverPanel", canvas, "game over",
			Press("Back2MenuButton", null, "menu", gamePlay.BackToMenuButtonEvent), Press("TryAgainButton", null, "try again", gamePlay.TryAgainButtonEvent));
		gamePlay.levelCompletedPanel = ResultPanel("LevelCompletedPanel", canvas, "level completed",
			Press("RestartButton", null, "restart", gamePlay.RestartButtonEvent), Press("NextButton", null, "next", gamePlay.NextLevelButtonEvent));
		gamePlay.backgroundLoading = Panel("BackgroundLoading", canvas, false);
		gamePlay.loadingPanel = Panel("LoadingPanel", canvas, false, typeof(LoadingMenu));
		LoadingMenu loadingMenu = gamePlay.loadingPanel.GetComponent<LoadingMenu>();
		loadingMenu.logoImage = Picture("Logo", loadingMenu.transform, "logo");
		loadingMenu.logoSprites = new[] { Art("air_logo"), Art("land_logo"), Art("water_logo") };
		// These panels start inactive. ingamePanel stays active but transparent.
		foreach (CanvasGroup panel in new[] { gamePlay.pausePanel, gamePlay.backgroundEnd, gamePlay.gameOverPanel, gamePlay.levelCompletedPanel, gamePlay.backgroundLoading, gamePlay.loadingPanel })
			panel.gameObject.SetActive(false);
	}

	static CanvasGroup ResultPanel(string name, Transform canvas, string header, Button left, Button right)
	{
		CanvasGroup panel = Panel(name, canvas, false);
		Picture("Background", panel.transform, "result_background");
		Label("GOHeader", panel.transform, header);
		// Each row names a left icon, a label, a count and a right icon, then the label's text;
		// the lost stars row has no left icon. Both result panels reuse these child names.
		string[][] lines = {
			new[] { "GOStarIconL", "GOEarnStarsLabel", "GOEarnStarsCount", "GOStarIconR1", "earned stars" },
			new[] { null, "GOLostStarsLabel", "GOLostStarsCount", "GOStarIconR2", "lost stars" },
			new[] { "GOEnemyIconL", "GOEnemiesLabel", "GOEnemiesCount", "GOEnemyIconR", "enemies destroyed" },
			new[] { "GOLifeIconL", "GOLifeLabel", "GOLifeCount", "GOLifeIconR", "life bonuses" },
			new[] { "GOSpeedIconL", "GOSpeedLabel", "GOSpeedCount", "GOSpeedIconR", "speed bonuses" } };
		foreach (string[] line in lines)
		{
			if (line[0] != null)
				Picture(line[0], panel.transform, "icon");
			Label(line[1], panel.transform, line[4]);
			Label(line[2], panel.transform, "0");
			Picture(line[3], panel.transform, "icon");
		}
		left.transform.parent = panel.transform;
		right.transform.parent = panel.transform;
		return panel;
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		// The built object goes to Host.MakePrefab, and what that returns is used as the prefab.
		return Host.MakePrefab(Make(name, null, components));
	}

	static GameObject Bullet<T>(string name, BaseBullet.Target target, float speed) where T : BaseBullet
	{
		GameObject go = Make(name, null, typeof(Rigidbody), typeof(T));
		// Gravity is off on the rigidbody; target and speed go to the bullet script.
		go.rigidbody.useGravity = false;
		go.GetComponent<T>().target = target;
		go.GetComponent<T>().speed = speed;
		Make("Body", go.transform, typeof(MeshRenderer));
		// Only homing missiles get a Trail particle system, which show reports as playing while it
		// runs.
		if (typeof(T) == typeof(HomingMissile))
			Make("Trail", go.transform, typeof(ParticleSystem));
		return Host.MakePrefab(go);
	}

	static GameObject BonusPrefab(string name, Bonus.BonusType type)
	{
		GameObject go = Make(name, null, typeof(MeshRenderer), typeof(LensFlare), typeof(SphereCollider), typeof(AudioSource), typeof(Bonus));
		go.tag = "Bonus";
		go.layer = LayerMask.NameToLayer("Bonus");
		// The sphere is a trigger, and both tag and layer are Bonus.
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<Bonus>().type = type;
		return Host.MakePrefab(go);
	}

	// group 0: planes, 1: land vehicles, 2: boats with two or four cannons
	static GameObject Vehicle(int group, int index, GameObject bullet, GameObject missile)
	{
		string[][] names = { new[] { "Jet", "Stormer" }, new[] { "Jeep", "Rover" }, new[] { "Gunboat", "Cruiser" } };
		// Planes use AirController, while land vehicles and boats use LandController, so the cast
		// below holds for groups 1 and 2.
		Type controller = group == 0 ? typeof(AirController) : typeof(LandController);
		GameObject go = Make(names[group][index], null, typeof(Rigidbody), typeof(MeshRenderer), typeof(BoxCollider), typeof(AudioSource), controller);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		go.rigidbody.useGravity = false;
		go.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1f, 1.5f);
		BaseController vehicle = go.GetComponent<BaseController>();
		// Life is 10 for the first vehicle and 14 for the second.
		vehicle.life = 10f + 4f * index;
		// Each vehicle builds its own Sparkles and Explosion prefabs.
		GameObject sparkles = Prefab("Sparkles", typeof(ParticleSystem));
		GameObject explosion = Prefab("Explosion", typeof(ParticleSystem));
		vehicle.sparklesPrefab = sparkles;
		vehicle.explosionPrefab = explosion;

		Transform[] mounts = { go.transform };
		if (group > 0)
		{
			LandController land = (LandController)vehicle;
			// Land vehicles have one cannon; boats get 2 + 2 × index.
			int cannons = group == 1 ? 1 : 2 + 2 * index;
			// Boats take the enum values 1 and 2 by index.
			land.vehicleType = group == 1 ? LandController.VehicleType.Land : (LandController.VehicleType)(1 + index);
			land.cannonObjects = Enumerable.Range(0, cannons).Select(i => Make("Cannon" + i, go.transform).transform).ToArray();
			for (int i = 0; i < cannons; i++)
				land.cannonObjects[i].localPosition = new Vector3(i % 2 == 0 ? -0.3f : 0.3f, 0.3f, 0.6f - 0.4f * i);
			mounts = land.cannonObjects;
			land.rotateWheels = group == 1;
			land.frontLeftWheel = Make("FrontLeftWheel", go.transform).transform;
			land.frontRightWheel = Make("FrontRightWheel", go.transform).transform;
		}

		// upgrade k fires more barrels, from more mounts, and homing missiles from upgrade 3
		vehicle.cannonHolders = new CannonHolder[5];
		for (int k = 0; k < 5; k++)
		{
			CannonHolder holder = Make("Upgrade" + k, go.transform, typeof(CannonHolder)).GetComponent<CannonHolder>();
			Cannon gun = Make("Guns", holder.transform, typeof(Cannon)).GetComponent<Cannon>();
			gun.bulletPrefab = bullet;
			// fireRate falls by 0.05 per upgrade, from 0.5 at k 0 to 0.3 at k 4. With integer
			// division, power runs 1, 1, 2, 2, 3 and barrels 1, 2, 2, 3, 3.
			gun.fireRate = 0.5f - 0.05f * k;
			gun.power = 1 + k / 2;
			int barrels = 1 + (k + 1) / 2;
			// Boats fire from their first k + 1 cannons, with Take stopping at the cannons there
			// are; others fire from one mount. Barrels spread 0.3 apart around the centre: three
			// sit at -0.3, 0 and 0.3, and two at -0.15 and 0.15.
			gun.bulletPositions = mounts.Take(group == 2 ? k + 1 : 1).SelectMany(mount =>
				Enumerable.Range(0, barrels).Select(b => Muzzle(mount, "Muzzle" + k + "_" + b, 0.3f * (b - (barrels - 1) / 2f)))).ToArray();
			holder.cannons = new[] { gun };
			if (k >= 3)
			{
				Cannon launcher = Make("Launcher", holder.transform, typeof(Cannon)).GetComponent<Cannon>();
				launcher.bulletPrefab = missile;
				launcher.fireRate = 1.5f;
				launcher.power = 2;
				// Upgrade 3 gets one rail at -0.6, and upgrade 4 gets two, at -0.6 and 0.6.
				launcher.bulletPositions = Enumerable.Range(0, k - 2).Select(b => Muzzle(go.transform, "Rail" + k + "_" + b, b == 0 ? -0.6f : 0.6f)).ToArray();
				holder.cannons = new[] { gun, launcher };
			}
			vehicle.cannonHolders[k] = holder;
		}
		return Host.MakePrefab(go);
	}

	static Transform Muzzle(Transform mount, string name, float x)
	{
		Transform muzzle = Make(name, mount).transform;
		// Each muzzle is one unit in front of its mount.
		muzzle.localPosition = new Vector3(x, 0f, 1f);
		return muzzle;
	}

	static T Enemy<T>(string name, Vector3 position, int life, int stars, GameObject enemyBullet) where T : BaseEnemy
	{
		GameObject go = Make(name, null);
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = position;
		// Turned 180 degrees about y, the enemy faces -z, back along the level.
		go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		// the collider sits two levels below the enemy's script
		GameObject hull = Make("Hull", Make("Body", go.transform).transform, typeof(BoxCollider), typeof(MeshRenderer));
		hull.layer = go.layer;
		hull.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1f, 1.2f);
		T enemy = go.AddComponent<T>();
		enemy.life = life;
		enemy.starsReward = stars;
		// mainRenderer is the hull's renderer. BaseEnemy.Update starts the cannons only once it is
		// visible and GamePlay is playing.
		enemy.mainRenderer = hull.GetComponent<MeshRenderer>();
		// Without an enemy bullet no cannon holder is made, and BaseEnemy.Update then has nothing
		// to activate.
		if (enemyBullet != null)
		{
			enemy.cannonHolder = Make("Cannons", go.transform, typeof(CannonHolder)).GetComponent<CannonHolder>();
			Cannon gun = Make("Gun", enemy.cannonHolder.transform, typeof(Cannon)).GetComponent<Cannon>();
			gun.isEnemyCannon = true;
			gun.bulletPrefab = enemyBullet;
			// Enemy guns get fireRate 1.5 and startFireDelay 0.5, and shoot from one muzzle one
			// unit ahead of the gun.
			gun.fireRate = 1.5f;
			gun.startFireDelay = 0.5f;
			gun.bulletPositions = new[] { Muzzle(gun.transform, "Muzzle", 0f) };
			enemy.cannonHolder.cannons = new[] { gun };
		}
		return enemy;
	}

	static void Enemies(int group, GameObject enemyBullet)
	{
		// Flying enemies sit at height 0 in plane levels and at 4 in the others.
		float flight = group == 0 ? 0f : 4f;
		// Rewards are 50 stars for turrets, 80 for fighters, 60 for the bomber, 40 for the
		// kamikaze and 70 for tanks. BaseEnemy.Hurt adds them when life reaches zero.
		Enemy<StaticEnemy>("Turret1", new Vector3(-3f, 0f, 25f), 3, 50, enemyBullet);
		Enemy<StaticEnemy>("Turret2", new Vector3(3.5f, 0f, 48f), 3, 50, enemyBullet);
		Enemy<FlyEnemy>("Fighter1", new Vector3(2f, flight, 35f), 4, 80, enemyBullet);
		FlyEnemy flown = Enemy<FlyEnemy>("Fighter2", new Vector3(-4f, flight, 62f), 4, 80, enemyBullet);
		// The test object is given Fighter2 and four points. Point i is at (-4 + 2.5i, flight, 62
		// - 4i), so point 3 is at (3.5, flight, 50).
		test spline = Make("SplineTest", null, typeof(test)).GetComponent<test>();
		spline.enemy = flown.gameObject;
		spline.splinePoints = Enumerable.Range(0, 4).Select(i => Make("SplinePoint" + i, spline.transform).transform).ToArray();
		for (int i = 0; i < 4; i++)
			spline.splinePoints[i].position = new Vector3(-4f + 2.5f * i, flight, 62f - 4f * i);
		// The bomber gets no gun; its bomb prefab carries its own explosion prefab.
		FlyEnemyBomb bomber = Enemy<FlyEnemyBomb>("Bomber", new Vector3(0.5f, flight, 56f), 3, 60, null);
		GameObject bomb = Make("Bomb", null, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(AudioSource), typeof(Bomb));
		bomb.GetComponent<SphereCollider>().radius = 0.3f;
		bomb.GetComponent<Bomb>().explosionPrefab = Prefab("BombExplosion", typeof(ParticleSystem));
		bomber.bombPrefab = Host.MakePrefab(bomb);
		// The kamikaze has no gun and gets MoveForward at speed 2.
		Enemy<SimpleFlyEnemy>("Kamikaze", new Vector3(-1.5f, flight, 80f), 2, 40, null).gameObject.AddComponent<MoveForward>().speed = 2f;
		// Tanks appear only in land and boat levels.
		if (group > 0)
		{
			Enemy<LandEnemy>("Tank1", new Vector3(0f, 0f, 40f), 3, 70, enemyBullet);
			Enemy<LandEnemy>("Tank2", new Vector3(-4.5f, 0f, 70f), 3, 70, enemyBullet);
		}
	}

	#endregion
}
