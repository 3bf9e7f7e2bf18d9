/*
 * Shows the upgrades of one vehicle and sells them for stars kept in PlayerPrefs. VehiclesMenu
 * calls Init with a vehicle id and sprite before switching panels, and Init paints each upgrade
 * button from its stored flag. A purchase checks that flag, the previous upgrade's flag and the
 * star balance, then deducts stars, sets the flag and repaints that one button. Back refreshes the
 * vehicles panel's stars label and upgrade icons for the same vehicle before swapping panels, so
 * purchases made here show there.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMenu : BaseMenu {

    public Text starsLabel;
    public Image vehicleImage;
    public Button[] upgradeButtons;
    public Sprite[] upgradeAirNormalImages;
    public Sprite[] upgradeLand1NormalImages;
    public Sprite[] upgradeLand2NormalImages;
    public Sprite[] upgradeAirPressedlImages;
    public Sprite[] upgradeLand1PressedImages;
    public Sprite[] upgradeLand2PressedImages;
    public Sprite[] starsImages;
    public Color normalTextColor;
    public Color highlightTextColor;

    private CanvasGroup vehiclesPanel;
    /// <summary>
    /// Set by Init and read by the purchase and back handlers, so Init must run before either.
    /// </summary>
    private int vehicleID = 1;
    private MainMenu mainMenu;

    private CanvasGroup noStarsNotificationPanel;
    private CanvasGroup noPreviousUpgradeNotificationPanel;

    void Awake()
    {
        vehiclesPanel = FindObjectOfType<VehiclesMenu>().GetComponent<CanvasGroup>();
        // Both notification panels are looked up by exact name under this transform.
        noStarsNotificationPanel = transform.FindChild("NoStarsNotificationPanel").GetComponent<CanvasGroup>();
        noPreviousUpgradeNotificationPanel = transform.FindChild("NoPreviousUpgradeNotificationPanel").GetComponent<CanvasGroup>();
        mainMenu = FindObjectOfType<MainMenu>();
    }

    public void Init (int id, Sprite vehicleSprite)
    {
        vehicleID = id;
        vehicleImage.sprite = vehicleSprite;
        starsLabel.text = PlayerPrefs.GetInt("Stars", 0).ToString();
        for(int i=0; i<upgradeButtons.Length; i++){
            // Keys read Vehicle{id}Upgrade{n} with n starting at 1, so button index i holds
            // upgrade i+1; for vehicle 3, index 0 reads Vehicle3Upgrade1.
            if(PlayerPrefs.GetInt("Vehicle" + id.ToString() + "Upgrade" + (i+1).ToString(), 0) == 0){
                SetUpgradeActive(id, i, false);
            } else {
                SetUpgradeActive(id, i, true);
            }
        }
    }

    /// <summary>
    /// Vehicle ids pick sprite sets in pairs: 1 and 2 the air set, 3 and 5 the first land set, 4
    /// and 6 the second. Any other id keeps the current sprite but still updates the text colors
    /// and cost icon, where starsImages[1] marks an owned upgrade and [0] one still for sale.
    /// </summary>
    private void SetUpgradeActive(int vehicle_id, int upgradeID, bool isActive){
        if(vehicle_id == 1 || vehicle_id == 2){
            upgradeButtons[upgradeID].image.sprite = isActive ? upgradeAirPressedlImages[upgradeID] : upgradeAirNormalImages[upgradeID];
        } else if(vehicle_id == 3 || vehicle_id == 5){
            upgradeButtons[upgradeID].image.sprite = isActive ? upgradeLand1PressedImages[upgradeID] : upgradeLand1NormalImages[upgradeID];
        } else if(vehicle_id == 4 || vehicle_id == 6){
            upgradeButtons[upgradeID].image.sprite = isActive ? upgradeLand2PressedImages[upgradeID] : upgradeLand2NormalImages[upgradeID];
        }
        upgradeButtons[upgradeID].GetComponentInChildren<Text>().color = isActive ? highlightTextColor : normalTextColor;
        Image costImage = upgradeButtons[upgradeID].transform.FindChild("CostImage").GetComponent<Image>();
        costImage.sprite = isActive ? starsImages[1] : starsImages[0];
        costImage.GetComponentInChildren<Text>().color = isActive ? highlightTextColor : normalTextColor;
    }

    public void BackButtonClickEvent(){
        if(PlayerPrefs.GetInt("sound", 1) == 1){
            mainMenu.clickSound.Play();
        }
		vehiclesPanel.GetComponent<VehiclesMenu>().UpdateStarsLabel();
		vehiclesPanel.GetComponent<VehiclesMenu>().ShowUpgrades(vehicleID);
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		vehiclesPanel.animation.Play("show_panel");
		vehiclesPanel.blocksRaycasts = true;
	}

    public void PurchaseUpgradeButtonClickEvent(int upgradeID){
        // An upgrade already owned is ignored, with no sound.
        if(PlayerPrefs.GetInt("Vehicle" + vehicleID.ToString() + "Upgrade" + upgradeID.ToString(), 0) == 1){
            return;
        }
        // Upgrades are bought in order: upgrade 1 is open at once, upgrade n needs upgrade n-1
        // owned.
        if(upgradeID == 1 || PlayerPrefs.GetInt("Vehicle" + vehicleID.ToString() + "Upgrade" + (upgradeID-1).ToString(), 0) == 1){
            if(PlayerPrefs.GetInt("Stars",0) >= getUpgradePrice(upgradeID)){
                // With 2500 stars, buying upgrade 2 at 2000 leaves 500.
                PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars", 0) - getUpgradePrice(upgradeID));
                starsLabel.text = PlayerPrefs.GetInt("Stars", 0).ToString();
                PlayerPrefs.SetInt("Vehicle" + vehicleID.ToString() + "Upgrade" + upgradeID.ToString(), 1);
                // upgradeID is 1-based like the key, while SetUpgradeActive takes the 0-based
                // button index.
                SetUpgradeActive(vehicleID, upgradeID - 1, true);
                if(PlayerPrefs.GetInt("sound", 1) == 1){
                    mainMenu.unlockSound.Play();
                }
            } else {
                if(PlayerPrefs.GetInt("sound", 1) == 1){
                    mainMenu.lockedSound.Play();
                }
                ShowNotificationPanel(noStarsNotificationPanel);
            }
        } else {
            if(PlayerPrefs.GetInt("sound", 1) == 1){
                mainMenu.lockedSound.Play();
            }
            ShowNotificationPanel(noPreviousUpgradeNotificationPanel);
        }
    }

    /// <summary>
    /// Prices rise with the id: 1500, 2000, 3000, and 5000 for every other id.
    /// </summary>
    private int getUpgradePrice(int upgradeID){
        if(upgradeID == 1){
            return 1500;
        } else if(upgradeID == 2){
            return 2000;
        } else if(upgradeID == 3){
            return 3000;
        } else {
            return 5000;
        }
    }

    public void PurchaseStarsButtonClickEvent(int pack_id){
		if(pack_id == 1){
			GameBillingManagerExample.purchase("stars_small_pack");
		} else if(pack_id == 2){
			GameBillingManagerExample.purchase("stars_mid_pack");
		} else if(pack_id == 3){
			GameBillingManagerExample.purchase("stars_big_pack");
		}
    }

    public void AddStars(int amount){
        // Adds to the stored balance and refreshes the label.
        PlayerPrefs.SetInt("Stars", PlayerPrefs.GetInt("Stars", 0) + amount);
        starsLabel.text = PlayerPrefs.GetInt("Stars", 0).ToString();
    }

    public void DisableAdsButtonClickEvent(){
        GameBillingManagerExample.purchase("remove_ads");
    }
}
