/*
 * Two-page help panel reached from the levels menu. Next shows page two over this page, Back on
 * page two returns here, and Back here returns to the levels panel. Each handler ignores clicks
 * while a LeanTween tween runs on the relevant object, and plays the main menu's click sound when
 * sound is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpMenu : MonoBehaviour {

    public CanvasGroup helpPage2;

    private CanvasGroup levelsPanel;
    private MainMenu mainMenu;

    // Use this for initialization
    void Start () {
		mainMenu = FindObjectOfType<MainMenu> ();
		levelsPanel = FindObjectOfType<LevelsMenu> ().GetComponent<CanvasGroup> ();
    }

    // Update is called once per frame
    void Update () {

	}

	public void BackButtonClickEvent(){

		if (LeanTween.isTweening(helpPage2.gameObject))
						return;
		
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.clickSound.Play ();
		}
		// Input to this page is cut at once, before the hide coroutine starts.
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		levelsPanel.animation.Play ("show_panel");
		levelsPanel.blocksRaycasts = true;
		StartCoroutine (HideAndDisable (GetComponent<CanvasGroup>()));
	}

	public void NextButtonClickEvent(){

		if (LeanTween.isTweening(this.gameObject))
						return;
		
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.clickSound.Play ();
		}
		animation.Play ("hide_panel");
	    helpPage2.gameObject.SetActive(true);
        helpPage2.animation.Play("show_panel");
        helpPage2.blocksRaycasts = true;
	}

	public void BackButtonP2ClickEvent(){

		if (LeanTween.isTweening(helpPage2.gameObject))
						return;
		
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			mainMenu.clickSound.Play ();
		}
		animation.Play ("show_panel");
        StartCoroutine(HideAndDisable(helpPage2));
       
	}

	private IEnumerator HideAndDisable(CanvasGroup panel) {
		panel.animation.Play ("hide_panel");
		panel.blocksRaycasts = false;
		// Waiting for the clip's length lets the hide animation finish before SetActive(false)
		// stops it.
		yield return new WaitForSeconds(panel.animation ["hide_panel"].length);
		panel.gameObject.SetActive(false);
	}
}
