/*
 * Level selection screen. It marks locked levels in Awake, keeps the chosen level in the
 * "selected_level" preference and highlights its button. It moves to the settings, vehicles and
 * help panels by playing hide/show animations and passing blocksRaycasts between CanvasGroups. A
 * level is unlocked when it is level 1 or when "completed" reaches level-1. It also starts billing
 * setup, submits "stars_earned" to a leaderboard and shows it, and grants a promotional bonus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelsMenu : BaseMenu {

	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID"; 

    #region Public properties

	public Sprite unlockedImage;
    public Sprite lockedImage;
    public Sprite lockedPressedImage;

    public Button[] levelButtons;

    public Color normalTextColor;
    public Color highlightTextColor;
	
    public GameObject[] effects;

    public CanvasGroup helpPanel;

	#endregion

    #region Private properties

	private CanvasGroup settingsPanel;
    private CanvasGroup vehiclesPanel;
    private CanvasGroup levelLockedNotificationPanel;

    private MainMenu mainMenu;

	#endregion

	void Awake(){ 

		QualitySettings.SetQualityLevel (8);
	 mainMenu = FindObjectOfType<MainMenu> ();
     // selected_level is zeroed before the buttons are set up and set to 1 after button 0 is
     // highlighted, so each time this menu wakes it starts on level 1.
     PlayerPrefs.SetInt("selected_level",0);
	  // Button i stands for level i+1. A locked button loses its label, shows the locked sprite
	  // and gets the locked pressed sprite.
	  for (int i = 0; i < levelButtons.Length; i++) {
			if(!isLevelUnlocked(i+1)){
				levelButtons[i].GetComponentInChildren<Text>().enabled=false;
                levelButtons[i].image.sprite = lockedImage;
                SpriteState state = new SpriteState();
                state.pressedSprite = lockedPressedImage;
                levelButtons[i].spriteState = state;
			}
		}
		settingsPanel = FindObjectOfType<SettingsMenu> ().GetComponent<CanvasGroup> ();
		vehiclesPanel =FindObjectOfType<VehiclesMenu>().GetComponent<CanvasGroup>();
        levelLockedNotificationPanel = transform.FindChild("LevelLockedNotificationPanel").GetComponent<CanvasGroup>();
		
		SetButtonSelected (0, true, false);
		PlayerPrefs.SetInt("selected_level",1);

        if (!GameBillingManagerExample.isInited)
        {
            GameBillingManagerExample.init();
        }

		// Removed again in OnDestroy, so the static event never calls into a destroyed menu.
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
    }

	void OnDestroy()
	{
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
	}

	void Start(){
		// The plugin check is skipped once promo is 1, which AddPromoBonus sets.
		if (PlayerPrefs.GetInt ("promo", 0) != 1) {
			AndroidJavaObject  plugin = new AndroidJavaObject ("com.dorvivia.warpath3000.AppTurboChecker"); //使用 Android的插件
			plugin.Call ("CheckAT"); 
		}
	}

	void OnPlayerConnected()
	{
		SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID, PlayerPrefs.GetInt("stars_earned", 0));
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(LEADERBOARD_ID);
	}

	private void ResetPlayerPrefs(){
		// Zeroes the ownership keys of Vehicle2, Vehicle4 and Vehicle6 and the four upgrade keys
		// of vehicles 1 to 6.
		for (int i =1; i<=6; i++) {

			if (i%2 ==0){
				PlayerPrefs.SetInt("Vehicle"+i, 0);}

				for (int k =1; k<=4; k++){
				PlayerPrefs.SetInt("Vehicle"+i+"Upgrade"+k,0);}
			}
	}

    public void LevelButtonClickEvent(int level)
    {
        // Clicking the level that is already selected does nothing, not even a sound.
        if (PlayerPrefs.GetInt("selected_level", 1) == level)
        {
            return;
        }
        if(isLevelUnlocked(level)){
            //find and unselect button
            for (int i = 0; i <= PlayerPrefs.GetInt("completed", 0) + 1; i++)
            {
                // The loop runs i from 0 to completed+1. With completed=3 it checks levels 1 to 5,
                // which covers the unlocked levels 1 to 4, so the previously selected button is
                // found and unhighlighted.
                if (PlayerPrefs.GetInt("selected_level", 1) == i + 1)
                {
                    SetButtonSelected(i, false, false);
                }
            }
            //select button
            PlayerPrefs.SetInt("selected_level", level);
            SetButtonSelected(level - 1, true,true);
            if (PlayerPrefs.GetInt("sound", 1) == 1)
            {
                levelButtons[level - 1].audio.Play();
            }
        }else{
            ShowNotificationPanel(levelLockedNotificationPanel);
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.lockedSound.Play ();
		}
		}
	}

	public void SetButtonSelected(int id, bool selected, bool hasEffect)
    {
        if (selected)
        {
            levelButtons[id].GetComponentInChildren<Text>().color = highlightTextColor;
            // The selected look reuses the button's pressed sprite, so a selected button looks
            // held down.
            levelButtons[id].image.sprite = levelButtons[id].spriteState.pressedSprite;
			if(hasEffect) StartCoroutine(ShowClickEffect (id));
		}
        else
        {
            levelButtons[id].GetComponentInChildren<Text>().color = normalTextColor;
            // Unselecting always restores the unlocked sprite, since only unlocked levels become
            // selected.
            levelButtons[id].image.sprite = unlockedImage;
        }

	}

	private IEnumerator ShowClickEffect(int id){
		// effects is indexed in step with levelButtons. The effect moves onto the button and grows
		// to 2.5x while fading out over 0.6 s. After 0.65 s it is set back to scale 1, hidden and
		// given full alpha for its next use.
		RectTransform rt = effects [id].GetComponent<RectTransform> ();
		rt.anchoredPosition = levelButtons [id].GetComponent<RectTransform> ().anchoredPosition;
		Image img = effects [id].GetComponent<Image> ();
		img.enabled = true;
		LeanTween.scale (rt, Vector3.one * 2.5f, 0.6f);
		LeanTween.alpha (rt, 0, 0.6F);
		yield return new WaitForSeconds (0.65f);
		rt.localScale = Vector3.one;
		img.enabled = false;
		Color c = img.color;
		c.a = 1;
		img.color = c;

	}

	private bool isLevelUnlocked(int level){
		// For example, with completed=2, levels 1 to 3 are unlocked and level 4 is not.
		if (level== 1 || PlayerPrefs.GetInt ("completed", 0) >= level - 1) {
			return true;
		}
		return false;
	}
	public void SettingsButtonClickEvent(){
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.clickSound.Play ();
		}
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		settingsPanel.animation.Play ("show_panel");
		settingsPanel.blocksRaycasts = true;
	}
	public void NextButtonClickEvent(){
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.clickSound.Play ();
		}
		// The vehicles menu is initialised with the selected level before it is shown.
		vehiclesPanel.GetComponent<VehiclesMenu>().Init(PlayerPrefs.GetInt ("selected_level", 1));
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		vehiclesPanel.animation.Play ("show_panel");
		vehiclesPanel.blocksRaycasts = true;
	}

    public void HelpButtonEvent() {
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.clickSound.Play ();
		}
		animation.Play("hide_panel");
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		helpPanel.gameObject.SetActive (true);
        helpPanel.animation.Play("show_panel");
        helpPanel.blocksRaycasts = true;
    }

	public void ExitButtonEvent()
	{
		Application.Quit();
	}

	public void ShowRecordsButtonEvent(){
		// When not connected, only a connection is requested; if it succeeds, OnPlayerConnected
		// submits the score and shows the board.
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayManager>.Instance.SubmitScoreById(LEADERBOARD_ID, PlayerPrefs.GetInt("stars_earned", 0));
			SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(LEADERBOARD_ID);
		} else {
			SA_Singleton<GooglePlayConnection>.Instance.Connect ();
		}
		
	}
	
	public void AddPromoBonus(){
		PlayerPrefs.SetInt ("no_ads", 1);
		// Adds 50000 to the Stars balance, and no_ads is set alongside it.
		PlayerPrefs.SetInt ("Stars", PlayerPrefs.GetInt ("Stars", 0) + 50000);
		PlayerPrefs.SetInt ("promo", 1);
	}

}
