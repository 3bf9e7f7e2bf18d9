using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

	public int level;

	public Sprite unlockedImage;
	public Sprite lockedImage;
	public Sprite lockedPressedImage;
	public GameObject effect;

	private bool unlocked = true;
	private bool selected;

	private MainMenu menu;

	public bool isSelected{
		get{ return selected; }
	}

	/// <summary>
	/// Level 1 is always open; level n needs "completed" of at least n-1, so level 4 needs 3 or
	/// more.
	/// </summary>
	void Awake () {
		if(level > 1 && PlayerPrefs.GetInt("completed", 0) < (level-1)){
			unlocked = false;
			// Disable Text Component
			GetComponentInChildren<Text>().enabled = false;
			
			// Modify Button Sprites
			Button mButton = GetComponent<Button>();
			// Locked buttons get locked sprites for both normal and pressed states, and OnClick
			// ignores them.
			mButton.image.sprite = lockedImage;
			SpriteState mSpriteState = new SpriteState();
			mSpriteState.pressedSprite = lockedPressedImage;
			mButton.spriteState = mSpriteState;
		}
		// SetSelected reads colours from menu, so this lookup must run before any selection.
		menu = FindObjectOfType<MainMenu>();
	}

	// Called when a LevelButton is pressed, sets itself as selected, and sets
	// the rest to unselected

	public void OnClick () {
		if(unlocked){
			if (selected) { // If the button is already selected, we don't need to do anything.
				return;
			}
			
			// Clears every other selected button first, so at most one level stays selected.
			LevelButton[] buttons = FindObjectsOfType<LevelButton> ();
			foreach (LevelButton levelButton in buttons) {
				if (levelButton.isSelected) {
					levelButton.SetSelected (false);
				}
			}
			
			SetSelected (true);
		}
	}

	// Sets this level to selected or not, and displays a flash when setting selected
	// If the level is locked, can't be selected.
	public void SetSelected (bool _selected) {
		selected = _selected;
		
		Button mButton = GetComponent<Button>();

		if (selected) {	
			GetComponentInChildren<Text>().color = menu.highlightTextColor;
			mButton.image.sprite = mButton.spriteState.pressedSprite;
			StartCoroutine(ShowClickEffect());
		} else {
			GetComponentInChildren<Text>().color = menu.normalTextColor;
			mButton.image.sprite = unlockedImage;
		}
	}

	/// <summary>
	/// Moves the shared effect onto this button, then scales it to 2.5x while fading it over 0.6s.
	/// </summary>
	private IEnumerator ShowClickEffect () {
		RectTransform rt = effect.GetComponent<RectTransform>();
		rt.anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
		Image img = effect.GetComponent<Image>();
		img.enabled = true;
		LeanTween.scale(rt, Vector3.one * 2.5f, 0.6f);
		LeanTween.alpha(rt, 0f, 0.6f);
		// Waits slightly past the 0.6s tweens, then restores scale and full alpha so the next
		// flash starts fresh.
		yield return new WaitForSeconds(0.65f);
		rt.localScale = Vector3.one;
		img.enabled = false;
		Color color = img.color;
		color.a = 1f;
		img.color = color;
	}
}
