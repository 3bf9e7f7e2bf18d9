/*
 * Shows the two vehicles for the chosen level's group of five, their upgrade markers and the star
 * balance, and leads to the upgrade panel, a vehicle purchase or game start. Levels 1-5 offer
 * vehicles 1 and 2, 6-10 vehicles 3 and 4, 11-15 vehicles 5 and 6; the odd id sits on the first
 * button, the even id on the second is bought once with stars and remembered under a Vehicle{id}
 * key. Init must run first, since it stores the level the click handlers turn into vehicle ids.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VehiclesMenu : BaseMenu {

    /// <summary>
    /// Slot 0 shows the chosen level, slots 1 to 4 the other levels of its group.
    /// </summary>
    public Text[] levelLabels;
    public Text starsLabel;
    public Button vehicle1Button;
    public Image[] vehicle1UpgradeImages;
    public Button vehicle2Button;
    public Image[] vehicle2UpgradeImages;
    public Sprite[] vehicleNormalSprites;
    public Sprite[] vehiclePressedSprites;
    public Sprite[] vehicleDisabledSprites;
    public Sprite[] upgradeSprites;

    public Button upgradeV2Button;
    public Sprite[] upgrateButtonSprites;
    public CanvasGroup loadingPanel;

    private CanvasGroup levelsPanel;
    private CanvasGroup upgradePanel;
    private MainMenu mainMenu;
    /// <summary>
    /// Normal-state sprites saved by ShowVehicles so SelectVehicleButtonClickEvent can restore a
    /// button after it loses the pressed look.
    /// </summary>
    private Sprite normalSpriteV1;
    private Sprite normalSpriteV2;
    /// <summary>
    /// Price of the second vehicle for each level group, indexed 0 to 2.
    /// </summary>
    private int[] vehiclePrices = new int[]{5000, 7000, 9000};
    private int selected_level = 1;

    private CanvasGroup noStarsNotificationPanel;

    void Awake () {
		// GameObject.Find only finds active objects, so these panels must be active and named
		// exactly so when Awake runs.
		levelsPanel = GameObject.Find("LevelsPanel").GetComponent<CanvasGroup>();
		upgradePanel = GameObject.Find("UpgradePanel").GetComponent<CanvasGroup>();
        noStarsNotificationPanel = transform.FindChild("NoStarsNotificationPanel").GetComponent<CanvasGroup>();
		mainMenu = FindObjectOfType<MainMenu>();


	}

    /// <summary>
    /// Rebuilds the whole panel for a level; each call also makes the first vehicle the selected
    /// one through ShowVehicles.
    /// </summary>
    public void Init(int level){
        FillLevelLabels(level);
        starsLabel.text = PlayerPrefs.GetInt("Stars", 0).ToString();

        ShowVehicles(level);
        selected_level = level;

	}

    /// <summary>
    /// For level 8 the group is 6-10: label 0 gets 8 and the loop writes 6, 7, 9 and 10 into labels
    /// 1 to 4, since t only advances when a level other than the chosen one is written.
    /// </summary>
    private void FillLevelLabels (int level){
        int[] levels = null;
        if(levelInRange(level, 1, 5)){
            levels = new int[]{1,2,3,4,5};
        } else if(levelInRange(level, 6, 10)){
            levels = new int[]{6,7,8,9,10};
        } else if(levelInRange(level, 11, 15)){
            levels = new int[]{11,12,13,14,15};
        }
        // Fill the selected label;
        levelLabels[0].text = level.ToString();
        
        // Fill the others in order
        int t = 1;
        for(int i = 0; i <levels.Length; i++){
            if(levels[i] != level){
                levelLabels[t].text = levels[i].ToString();
                t++;              
            }
        }
    }

    private bool levelInRange(int level, int l, int r){
        // Both ends are inclusive.
        if(level >= l && level <= r){
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Each branch does the same work for its group k (0, 1, 2): vehicle sprites 2k and 2k+1,
    /// disabled sprite k, and upgrade rows for vehicle ids 2k+1 and 2k+2. Only the second button
    /// gets a disabled sprite, as only it is made non-interactable here.
    /// </summary>
    private void ShowVehicles (int level) {
        if (levelInRange (level, 1, 5)) {
            vehicle1Button.image.sprite = vehicleNormalSprites[0];
            SpriteState ss1 = new SpriteState ();
            ss1.pressedSprite = vehiclePressedSprites[0];
            vehicle1Button.spriteState = ss1;
            ShowUpgrades (vehicle1UpgradeImages, 1);

            vehicle2Button.image.sprite = vehicleNormalSprites[1];
            SpriteState ss2 = new SpriteState ();
            ss2.pressedSprite = vehiclePressedSprites[1];
            ss2.disabledSprite = vehicleDisabledSprites[0];
            vehicle2Button.spriteState = ss2;
            // An unowned second vehicle is greyed out and its upgrade button becomes a buy button
            // showing the price; an owned one is made interactable again, since an earlier Init
            // for another group may have disabled it.
            if (PlayerPrefs.GetInt ("Vehicle2", 0) == 0) {
                vehicle2Button.interactable = false;
                LockUpgradeButton(vehiclePrices[0]);
            } else {
                UnlockVehicle();
            }
            ShowUpgrades (vehicle2UpgradeImages, 2);
        } else if (levelInRange (level, 6, 10)) {
            vehicle1Button.image.sprite = vehicleNormalSprites[2];
            SpriteState ss1 = new SpriteState ();
            ss1.pressedSprite = vehiclePressedSprites[2];
            vehicle1Button.spriteState = ss1;
            ShowUpgrades (vehicle1UpgradeImages, 3);

            vehicle2Button.image.sprite = vehicleNormalSprites[3];
            SpriteState ss2 = new SpriteState ();
            ss2.pressedSprite = vehiclePressedSprites[3];
            ss2.disabledSprite = vehicleDisabledSprites[1];
            vehicle2Button.spriteState = ss2;
            if (PlayerPrefs.GetInt ("Vehicle4", 0) == 0) {
                vehicle2Button.interactable = false;
                LockUpgradeButton(vehiclePrices[1]);
            } else {
                UnlockVehicle();
            }
            ShowUpgrades (vehicle2UpgradeImages, 4);
        } else if (levelInRange (level, 11, 15)) {
            vehicle1Button.image.sprite = vehicleNormalSprites[4];
            SpriteState ss1 = new SpriteState ();
            ss1.pressedSprite = vehiclePressedSprites[4];
            vehicle1Button.spriteState = ss1;
            ShowUpgrades (vehicle1UpgradeImages, 5);

            vehicle2Button.image.sprite = vehicleNormalSprites[5];
            SpriteState ss2 = new SpriteState ();
            ss2.pressedSprite = vehiclePressedSprites[5];
            ss2.disabledSprite = vehicleDisabledSprites[2];
            vehicle2Button.spriteState = ss2;
            if (PlayerPrefs.GetInt ("Vehicle6", 0) == 0) {
                vehicle2Button.interactable = false;
                LockUpgradeButton(vehiclePrices[2]);
            } else {
                UnlockVehicle();
            }
            ShowUpgrades (vehicle2UpgradeImages, 6);
        }
        // The normal sprites are saved after the branch set them and before the first button
        // switches to its pressed sprite, so the saved sprite is the normal one; the first vehicle
        // is then marked selected on screen and in PlayerPrefs.
        normalSpriteV1 = vehicle1Button.image.sprite;
        normalSpriteV2 = vehicle2Button.image.sprite;
        vehicle1Button.image.sprite = vehicle1Button.spriteState.pressedSprite;
        PlayerPrefs.SetInt("selected_vehicle", 1);
    }

    private void ShowUpgrades (Image[] upgradeImages, int vehicle_id) {
        for (int i = 0; i < upgradeImages.Length; i++) {
            // upgradeSprites[0] marks an upgrade not yet bought, [1] a bought one; key numbers
            // start at 1, as in UpgradeMenu.
            if (PlayerPrefs.GetInt ("Vehicle" + vehicle_id.ToString() + "Upgrade" + (i+1).ToString(), 0) == 0) {
                upgradeImages[i].sprite = upgradeSprites[0];
            } else {
                upgradeImages[i].sprite = upgradeSprites[1];
            }
        }
    }
    /// <summary>
    /// Picks the image row by the id's parity, odd ids for the first button and even ids for the
    /// second; id 4 repaints vehicle2UpgradeImages from the Vehicle4Upgrade keys. UpgradeMenu's
    /// back handler calls this so new purchases show.
    /// </summary>
    public void ShowUpgrades(int vehicle_id){
        Image[] images = null;
        if(vehicle_id % 2 != 0){
            images = vehicle1UpgradeImages;
        } else {
            images = vehicle2UpgradeImages;
        }
        for (int i = 0; i < images.Length; i++) {
            if (PlayerPrefs.GetInt ("Vehicle" + vehicle_id.ToString() + "Upgrade" + (i+1).ToString(), 0) == 0) {
                images[i].sprite = upgradeSprites[0];
            } else {
                images[i].sprite = upgradeSprites[1];
            }
        }
    }

    public void UpdateStarsLabel(){
        starsLabel.text = PlayerPrefs.GetInt("Stars", 0).ToString();
    }

    private void LockUpgradeButton(int price){
        // Elements 2 and 3 of upgrateButtonSprites are the locked normal and pressed pair, and the
        // price text is shown; UnlockVehicle uses 0 and 1 and hides the text.
        upgradeV2Button.image.sprite = upgrateButtonSprites[2];
        SpriteState ss = new SpriteState();
        ss.pressedSprite = upgrateButtonSprites[3];
        upgradeV2Button.spriteState = ss;
        upgradeV2Button.GetComponentInChildren<Text>().text = price.ToString();
        upgradeV2Button.GetComponentInChildren<Text>().enabled = true;
    }

    private void UnlockVehicle(){
        vehicle2Button.interactable = true;
        upgradeV2Button.image.sprite = upgrateButtonSprites[0];
        SpriteState ss = new SpriteState();
        ss.pressedSprite = upgrateButtonSprites[1];
        upgradeV2Button.spriteState = ss;
        upgradeV2Button.GetComponentInChildren<Text>().enabled = false;
    }

    public void UpgradeVehicle1ButtonClickEvent(){
        // Ignored while LeanTween reports a tween on this object.
        if(LeanTween.isTweening(gameObject)){
            return;
        }
        if(PlayerPrefs.GetInt("sound", 1) == 1){
            mainMenu.clickSound.Play();
        }
        int vehicle_id = getVehicleID(selected_level, true);
        // vehicleNormalSprites is indexed by id - 1, so vehicle 3 uses element 2.
        upgradePanel.GetComponent<UpgradeMenu>().Init(vehicle_id, vehicleNormalSprites[vehicle_id-1]);
        AnimateSwitchMenu(false);
    }

    public void UpgradeVehicle2ButtonClickEvent(){
        if(LeanTween.isTweening(gameObject)){
            return;
        }

        int vehicle_id = getVehicleID(selected_level, false);

        // Until bought, the second upgrade button buys the vehicle; once the flag is set it opens
        // the upgrade panel like the first one.
        if(PlayerPrefs.GetInt("Vehicle" + vehicle_id.ToString(), 0) == 0){
            // The price index is id/2 - 1, so vehicle 6 costs vehiclePrices[2], 9000.
            PurchaseVehicle("Vehicle" + vehicle_id.ToString(), vehiclePrices[vehicle_id/2-1]);
        } else {
            if(PlayerPrefs.GetInt("sound", 1) == 1){
                mainMenu.clickSound.Play();
            }
            upgradePanel.GetComponent<UpgradeMenu>().Init(vehicle_id, vehicleNormalSprites[vehicle_id-1]);
            AnimateSwitchMenu(true);
        }
    }
    public void SelectVehicleButtonClickEvent(int buttonID){
        // The selection lives in PlayerPrefs, so choosing the current vehicle again returns
        // without sound.
        if(PlayerPrefs.GetInt("selected_vehicle", 1) == buttonID){
            return;
        }
        PlayerPrefs.SetInt("selected_vehicle", buttonID);
        if(buttonID == 1){
            vehicle1Button.image.sprite = vehicle1Button.spriteState.pressedSprite;
            // The pressed sprite marks the selected button and the saved normal sprite restores
            // the other; vehicle 2's button is only reset when it is active and enabled.
            if(vehicle2Button.isActiveAndEnabled){
                vehicle2Button.image.sprite = normalSpriteV2;
            }
        } else if(buttonID == 2){
            vehicle2Button.image.sprite = vehicle2Button.spriteState.pressedSprite;
            vehicle1Button.image.sprite = normalSpriteV1;
        }
        if(PlayerPrefs.GetInt("sound", 1) == 1){
            mainMenu.clickSound.Play();
        }
    }

    /// <summary>
    /// Returns the even id of the level's group, minus one for the first button: level 7 gives 4
    /// for the second button and 3 for the first. Levels outside 1-10 fall through to the 11-15
    /// pair.
    /// </summary>
    private int getVehicleID(int level, bool isFirst){
        int t = 0;
        if(isFirst){
            t=1;
        }
        if(levelInRange(level, 1, 5)){
            return 2-t;
        } else if(levelInRange(level, 6, 10)){
            return 4-t;
        }
        return 6-t;
    }


    /// <summary>
    /// Hides this panel and shows the upgrade panel, moving raycast blocking so clicks reach only
    /// the panel being shown.
    /// </summary>
    private void AnimateSwitchMenu(bool moveDown){
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;

		upgradePanel.animation.Play("show_panel");
		upgradePanel.blocksRaycasts = true;
	}

    private void PurchaseVehicle(string vehicle, int price){
        // With 8000 stars, buying vehicle 4 at 7000 leaves 1000 and sets its flag, and
        // UnlockVehicle enables the second button. Too few stars changes nothing stored and shows
        // the notification.
        if(PlayerPrefs.GetInt("Stars", 0) >= price){
            PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars", 0) - price);
            PlayerPrefs.SetInt(vehicle, 1);
            UpdateStarsLabel();
            UnlockVehicle();
            if(PlayerPrefs.GetInt("sound", 1) == 1){
                mainMenu.activationSound.Play();
            }
        } else {
            ShowNotificationPanel(noStarsNotificationPanel);

            if(PlayerPrefs.GetInt("sound", 1) == 1){
                mainMenu.lockedSound.Play();
            }
        }
    }

	public void BackButtonClickEvent(){
        if(PlayerPrefs.GetInt("sound", 1) == 1){
            mainMenu.clickSound.Play();
        }
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		levelsPanel.animation.Play("show_panel");
		levelsPanel.blocksRaycasts = true;	
	}

	public void StartButtonClickEvent(){
		StartCoroutine(StartGame());

	}

	private IEnumerator StartGame(){
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;		
		loadingPanel.gameObject.SetActive(true);
        // The selected_level PlayerPrefs key, defaulting to 1, picks both the logo and the scene
        // index passed to LoadLevel.
        loadingPanel.GetComponent<LoadingMenu>().InitLogo(PlayerPrefs.GetInt("selected_level", 1));

		loadingPanel.animation.Play("show_panel");
		// The two-second wait lets the loading panel's show animation play before the scene loads.
		yield return new WaitForSeconds(2f);
        Application.LoadLevel(PlayerPrefs.GetInt("selected_level", 1));

	}
}
