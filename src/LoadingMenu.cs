/*
 * Picks the loading logo sprite and its vertical offset by level number. Levels 1 to 5 use the
 * first sprite, 6 to 10 the second, and any other value, including 0 or a negative number, the
 * third, so logoSprites needs at least three entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingMenu : MonoBehaviour {
    public Image logoImage;
    public Sprite[] logoSprites;
    // Use this for initialization
    void Start () {
	
	}

    public void InitLogo(int level)
    {
        if ((1 <= level) && (level <= 5))
        {
            logoImage.sprite = logoSprites[0];
            logoImage.rectTransform.anchoredPosition = new Vector2(logoImage.rectTransform.anchoredPosition.x, -60);
        }
        else if ((6 <= level) && (level <= 10))
        {
            logoImage.sprite = logoSprites[1];
            logoImage.rectTransform.anchoredPosition = new Vector2(logoImage.rectTransform.anchoredPosition.x, -20);
        }
        else
        {
            logoImage.sprite = logoSprites[2];
            logoImage.rectTransform.anchoredPosition = new Vector2(logoImage.rectTransform.anchoredPosition.x, -45);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
