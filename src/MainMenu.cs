using UnityEngine;

/// <summary>
/// Holds the text colours and sounds that the other menus look up.
/// </summary>
public class MainMenu : MonoBehaviour {

	public Color normalTextColor;
	public Color highlightTextColor;
    public AudioSource clickSound;
    public AudioSource lockedSound;
    public AudioSource activationSound;
    public AudioSource unlockSound;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
