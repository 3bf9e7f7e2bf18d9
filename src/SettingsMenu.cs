/*
 * Drives the settings panel. It reads the quality, sound and music choices from PlayerPrefs,
 * highlights the matching button in each group, and on a click stores the new choice, highlights
 * it instead and plays feedback through the sounds held by MainMenu. A stored integer is also the
 * index of its button, so button i of a group stands for value i. Back hides this panel and shows
 * the levels panel, moving raycast blocking so only the shown panel takes clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {

	public Sprite normalButtonSprite;
	public Sprite selectedButtonSprite;

	public Button[] qualityButtons;
	public Button[] soundButtons;
	public Button[] musicButtons;

	public Color normalTextColor;
	public Color highlightTextColor;
	
	private CanvasGroup levelsPanel;
	private MainMenu mainMenu;

	void Start () {
		levelsPanel = FindObjectOfType<LevelsMenu>().GetComponent<CanvasGroup>();

		// The defaults match the click handlers: quality 2, and sound and music 1, so a first run
		// highlights the third quality button and index 1 of the other two groups.
		SetSelectedButton(qualityButtons, PlayerPrefs.GetInt("quality", 2));
		SetSelectedButton(soundButtons, PlayerPrefs.GetInt("sound", 1));
		SetSelectedButton(musicButtons, PlayerPrefs.GetInt("music", 1));

		mainMenu = FindObjectOfType<MainMenu>();
		if(PlayerPrefs.GetInt("music", 1) == 1){
			mainMenu.audio.Play();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Highlights exactly the button whose index equals selected and resets all others; a value
	/// outside the array's range leaves every button in the normal look.
	/// </summary>
	private void SetSelectedButton(Button[] buttons, int selected){
		for (int i=0; i < buttons.Length; i++){
			if(i == selected){
				buttons[i].GetComponentInChildren<Text>().color = highlightTextColor;
				buttons[i].image.sprite = selectedButtonSprite;
			} else {
				buttons[i].GetComponentInChildren<Text>().color = normalTextColor;
				buttons[i].image.sprite = normalButtonSprite;
			}
		}
	}

	public void SetQualityButtonEvent(int quality){
		// Clicking the value already stored does nothing, so the sound is not replayed.
		if(PlayerPrefs.GetInt("quality", 2)!=quality){
			PlayerPrefs.SetInt("quality", quality);
			SetSelectedButton(qualityButtons, quality);
			
			if(PlayerPrefs.GetInt("sound", 1) == 1){
				mainMenu.activationSound.Play();	
			}
		}
	}

	public void SetSoundButtonEvent(int enabled){
		if(PlayerPrefs.GetInt("sound", 1)!=enabled){
			PlayerPrefs.SetInt("sound", enabled);
			SetSelectedButton(soundButtons, enabled);
			
			// This reads the value just saved, so turning sound off is silent and turning it on
			// plays the activation sound.
			if(PlayerPrefs.GetInt("sound", 1) == 1){
				mainMenu.activationSound.Play();	
			}
		}
	}

	public void SetMusicButtonEvent(int enabled){
		if(PlayerPrefs.GetInt("music", 1)!=enabled){
			PlayerPrefs.SetInt("music", enabled);
			SetSelectedButton(musicButtons, enabled);
			
			if(enabled == 1){
				FindObjectOfType<MainMenu>().audio.Play();
			} else {
				FindObjectOfType<MainMenu>().audio.Pause();
			}

			if(PlayerPrefs.GetInt("sound", 1) == 1){
				mainMenu.activationSound.Play();	
			}
		}
	}

	public void WebsiteButtonEvent(){
		Application.OpenURL("http://www.dorvivia.com");
	}

    public void RemoveAdsButtonEvent(){
        GameBillingManagerExample.purchase("remove_ads");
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
}
