/*
 * Shows remaining life as a whole-number percentage in the Text on this object; SetMaxLife must be
 * called before ShowPercentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeBar : MonoBehaviour {
    private Text percentsText;
    private float maxLife;
    // Use this for initialization
    void Start () {
        percentsText = GetComponent<Text>();
        percentsText.text = "100";
    }

    public void SetMaxLife(float _maxLife) {
        maxLife = _maxLife;
    }
    public float GetMaxLife() {
        return maxLife;
    }

    public void ShowPercentage(float life) {
        // The cast truncates toward zero: life 33 of 120 gives 27.5, shown as 27.
        int percents=(int)((life / maxLife) * 100);
        percentsText.text = percents.ToString();
    }
}
