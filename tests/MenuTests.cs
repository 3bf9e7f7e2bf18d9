using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void LevelSelectOpensLevelsUpToOnePastTheLastCompleted()
	{
		// Two completed levels open levels 1 to 3; level 4 is the first locked one and hides its
		// number.
		Menu(("completed", 2));
		Assert.Equal("level_locked", Get<Image>("Level4").sprite.name);
		Assert.False(Get("Level4").GetComponentInChildren<Text>().enabled);
		Assert.True(Get("Level3").GetComponentInChildren<Text>().enabled);

		Run("tap Level3");
		Assert.Equal(3, Saved("selected_level"));
		Assert.Equal("level_pressed", Get<Image>("Level3").sprite.name);
		Assert.Equal("level", Get<Image>("Level1").sprite.name);
		Assert.True(Get<Image>("Effect3").enabled);
		Assert.Contains("sound Level3 plays", Printed);

		// A locked level must leave the saved choice at 3 and show the locked notice instead.
		Run("tap Level4");
		Assert.Equal(3, Saved("selected_level"));
		Assert.Equal(1f, Get<CanvasGroup>("LevelLockedNotificationPanel").alpha);
		Assert.Contains("sound LockedSound plays", Printed);
		// Level5 is tapped while the notice is up; after OK the notice must be hidden and the
		// level list usable again.
		Run("tap Level5", "tap LockedOkButton");
		Assert.Equal(0f, Get<CanvasGroup>("LevelLockedNotificationPanel").alpha);
		Assert.True(Get<CanvasGroup>("LevelsPanel").interactable);
	}

	[Fact]
	public void SettingsSaveAndHighlightTheChoice()
	{
		Menu();
		// Each wait lets the panel switch finish before the next tap. Medium quality is stored as
		// 1.
		Run("tap SettingsButton", "wait 0.6", "tap QualityMedium", "tap MusicOff", "tap SoundOff", "tap WebsiteButton");
		Assert.Equal(1, Saved("quality"));
		Assert.Equal("option_selected", Get<Image>("QualityMedium").sprite.name);
		Assert.Equal("option", Get<Image>("QualityHigh").sprite.name);
		Assert.Equal((0, 0), (Saved("music"), Saved("sound")));
		Assert.Contains("sound MainMenu pauses", Printed);
		Assert.Contains("open URL http", Printed);

		Run("tap SettingsBackButton", "wait 0.6");
		Assert.Equal(1f, Get<CanvasGroup>("LevelsPanel").alpha);
		Assert.False(Get<CanvasGroup>("SettingsPanel").blocksRaycasts);
	}

	[Fact]
	public void HelpShowsPageTwoAndReturns()
	{
		Menu();
		Run("tap HelpButton", "wait 0.6", "tap HelpNextButton", "wait 0.6");
		Assert.Equal(1f, Get<CanvasGroup>("HelpPage2").alpha);
		Run("tap HelpPage2BackButton", "wait 0.6");
		Assert.Null(Get("HelpPage2"));
		Run("tap HelpBackButton", "wait 0.6");
		Assert.Null(Get("HelpPanel"));
		Assert.True(Get<CanvasGroup>("LevelsPanel").blocksRaycasts);
	}

	[Fact]
	public void SecondVehicleIsBoughtWithStarsThenSelected()
	{
		// Level 7 is in the 6 to 10 group, whose second vehicle costs 7000, so 6999 is one star
		// short.
		Menu(("completed", 6), ("Stars", 6999));
		Run("tap Level7", "tap NextButton", "wait 0.6");
		Assert.False(Get<Button>("Vehicle2Button").interactable);
		Run("tap UpgradeV2Button");
		Assert.Equal(1f, Get("VehiclesPanel").transform.Find("NoStarsNotificationPanel").GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0, Saved("Vehicle4"));

		// Exactly the price, so the purchase must leave 0 stars. This group's second vehicle is
		// saved under Vehicle4.
		PlayerPrefs.SetInt("Stars", 7000);
		Run("tap VehiclesNoStarsOkButton", "tap UpgradeV2Button", "tap Vehicle2Button");
		Assert.Equal((1, 0, 2), (Saved("Vehicle4"), Saved("Stars"), Saved("selected_vehicle")));
		Assert.Equal("vehicle4_pressed", Get<Image>("Vehicle2Button").sprite.name);
	}

	[Fact]
	public void VehiclePricesAndLevelLabelsFollowTheGroup()
	{
		Menu(("completed", 14));
		VehiclesMenu vehicles = Object.FindObjectOfType<VehiclesMenu>();
		// The first label is the chosen level, then the other four levels of its group of five:
		// level 15 gives 15, 11, 12, 13, 14.
		foreach ((int level, string price, string labels) in new[] { (5, "5000", "51234"), (6, "7000", "678910"), (15, "9000", "1511121314") })
		{
			vehicles.Init(level);
			Assert.Equal(price, Get("UpgradeV2Button").GetComponentInChildren<Text>().text);
			Assert.Equal(labels, string.Concat(vehicles.levelLabels.Select(l => l.text)));
		}
	}

	[Fact]
	public void UpgradesAreBoughtInOrder()
	{
		// Upgrade1 costs 1500 and Upgrade2 2000, which uses all 3500 stars, so Upgrade3 must be
		// refused.
		Menu(("Stars", 3500));
		// Upgrade2 before Upgrade1 must be refused with the previous-upgrade notice.
		Run("tap NextButton", "tap UpgradeV1Button", "tap Upgrade2");
		Assert.Equal(1f, Get<CanvasGroup>("NoPreviousUpgradeNotificationPanel").alpha);
		Run("tap NoPreviousUpgradeOkButton", "tap Upgrade1", "tap Upgrade2", "tap Upgrade3");
		Assert.Equal((1, 1, 0, 0), (Saved("Vehicle1Upgrade1"), Saved("Vehicle1Upgrade2"), Saved("Vehicle1Upgrade3"), Saved("Stars")));
		Assert.Equal(1f, Get("UpgradePanel").transform.Find("NoStarsNotificationPanel").GetComponent<CanvasGroup>().alpha);
		Assert.Equal("air_upgrade2_on", Get<Image>("Upgrade2").sprite.name);

		Run("tap UpgradeNoStarsOkButton", "tap UpgradeBackButton");
		Assert.Equal("upgrade_on", Get<Image>("V1Upgrade2").sprite.name);
		Assert.Equal("upgrade_off", Get<Image>("V1Upgrade3").sprite.name);
		Assert.Equal("0", TextOf("VehiclesStars"));
	}

	[Fact]
	public void UpgradePricesAre1500To5000()
	{
		// 1500 + 2000 + 3000 = 6500 leaves 4999, one short of the 5000 fourth upgrade. Level 6
		// upgrades Vehicle3.
		Menu(("completed", 5), ("Stars", 11499));
		Run("tap Level6", "tap NextButton", "tap UpgradeV1Button", "tap Upgrade1", "tap Upgrade2", "tap Upgrade3", "tap Upgrade4");
		Assert.Equal((1, 0, 4999), (Saved("Vehicle3Upgrade3"), Saved("Vehicle3Upgrade4"), Saved("Stars")));
		PlayerPrefs.SetInt("Stars", 5000);
		Run("tap UpgradeNoStarsOkButton", "tap Upgrade4");
		Assert.Equal((1, 0), (Saved("Vehicle3Upgrade4"), Saved("Stars")));
	}

	[Fact]
	public void PurchasesAreRefusedUnpaid()
	{
		Menu(("Stars", 10));
		Run("tap NextButton", "tap UpgradeV1Button", "tap StarsPack1", "tap StarsPack3", "tap DisableAdsButton",
			"tap UpgradeBackButton", "tap VehiclesBackButton", "tap SettingsButton", "tap RemoveAdsButton");
		// Four purchase taps, each refused, with stars and no_ads left unchanged.
		Assert.Equal(4, Printed.Split('\n').Count(l => l.Contains("refused: unpaid")));
		Assert.Contains("stars_big_pack", Printed);
		Assert.Equal((10, 0), (Saved("Stars"), Saved("no_ads")));
	}

	[Fact]
	public void RecordsConnectThenSubmitAndShowTheLeaderboard()
	{
		// The submitted score is stars_earned, not the spendable Stars.
		Menu(("stars_earned", 1234));
		Run("tap RecordsButton");
		Assert.Contains("sign-in: player connected", Printed);
		Assert.Contains("score 1234 submitted", Printed);
		Assert.Contains("shows: best 1234", Printed);
	}

	[Fact]
	public void PromoAsksJavaAndGrantsOnlyOnOk()
	{
		Menu(("Stars", 5));
		Assert.Contains("CheckAT not run", Printed);
		RefCatcher catcher = Object.FindObjectOfType<RefCatcher>();
		// The reply is matched case-sensitively: "OK" grants nothing, only "ok" adds 50000 stars
		// and sets no_ads and promo.
		catcher.OnGetMessage("OK");
		Assert.Equal(5, Saved("Stars"));
		catcher.OnGetMessage("ok");
		Assert.Equal((50005, 1, 1), (Saved("Stars"), Saved("no_ads"), Saved("promo")));

		// With promo saved, a second start must not ask again.
		Host.Reset();
		int asked = Printed.Split('\n').Count(l => l.Contains("CheckAT"));
		Menu();
		Assert.Equal(asked, Printed.Split('\n').Count(l => l.Contains("CheckAT")));
	}

	[Fact]
	public void StartShowsTheGroupLogoAndLoadsTheLevel()
	{
		Menu(("completed", 5));
		Run("tap Level6", "tap NextButton", "tap StartButton");
		Assert.Equal("land_logo", Get<LoadingMenu>("LoadingPanel").logoImage.sprite.name);
		Run("wait 2.1");
		Assert.Equal(6, Application.loadedLevel);
		Assert.NotNull(Get("Jeep(Clone)"));
	}

	[Fact]
	public void LoadingLogoBands()
	{
		Menu();
		LoadingMenu loading = Object.FindObjectOfType<VehiclesMenu>().loadingPanel.GetComponent<LoadingMenu>();
		// Levels 1 to 5 show air, 6 to 10 land, and anything else, including 0, water.
		foreach ((int level, string logo) in new[] { (1, "air_logo"), (5, "air_logo"), (6, "land_logo"), (10, "land_logo"), (11, "water_logo"), (0, "water_logo") })
		{
			loading.InitLogo(level);
			Assert.Equal(logo, loading.logoImage.sprite.name);
		}
	}

	[Fact]
	public void ExitQuits()
	{
		Menu();
		// Command returns false once the application quits.
		Assert.False(Program.Command("tap ExitButton"));
		Assert.Contains("application quits", Printed);
	}

	[Fact]
	public void MenuDecorationMovesAndButtonTextsLightUp()
	{
		Menu();
		ChangeButtonTextColor change = Get<ChangeButtonTextColor>("HelpButton");
		change.OnPointerDown(new PointerEventData());
		Assert.Equal(change.highlightTextColor, Get("HelpButton").GetComponentInChildren<Text>().color);
		change.OnPointerExit(new PointerEventData());
		Assert.Equal(change.normalTextColor, Get("HelpButton").GetComponentInChildren<Text>().color);

		float cameraZ = Get("Menu Camera").transform.position.z;
		Run("wait 1");
		// One second moves the camera about 0.2 along z and turns the cloud about 20 degrees.
		Assert.InRange(Get("Menu Camera").transform.position.z - cameraZ, 0.19f, 0.21f);
		Assert.NotEqual(Vector3.zero, Get("Planet").transform.eulerAngles);
		Assert.InRange(Get("Cloud1").transform.eulerAngles.y, 19f, 21f);
	}
}
