/*
 * Switches the child Text of a button between two inspector colours: highlight while the pointer
 * is over the button or pressing it, normal when the pointer leaves or is released. The text
 * recoloured is the first Text found on the object or its children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChangeButtonTextColor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,IPointerExitHandler {

	public Color normalTextColor;
	public Color highlightTextColor;
	
	private Text buttonText;


	// Use this for initialization
	void Start () {
		buttonText = GetComponentInChildren<Text>();
	}
	
    #region IPointerDownHandler implementation
    public void OnPointerDown(PointerEventData data) {
		// Both pressing and entering highlight the text, so releasing while still over the button
		// shows the normal colour until the pointer enters again.
		buttonText.color=highlightTextColor;
	}

	#endregion
    #region IPointerUpHandler implementation
    public void OnPointerUp(PointerEventData data) {
		buttonText.color=normalTextColor;
	}	

	#endregion
    #region IPointerEnterHandler implementation
    public void OnPointerEnter(PointerEventData eventData) {
		buttonText.color=highlightTextColor;
	}

	#endregion

    #region IPointerExitHandler implementation
    public void OnPointerExit(PointerEventData eventData) {
		buttonText.color=normalTextColor;
	}

	#endregion
}
