/*
 * Dims this menu and disables its input while a notification panel is shown on top of it, and
 * reverses both when the panel is dismissed. The menu object must carry its own CanvasGroup.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void ShowNotificationPanel(CanvasGroup notificationPanel) {
		GetComponent<CanvasGroup>().alpha = 0.3f;
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		notificationPanel.alpha = 1;
		notificationPanel.interactable = true;
		notificationPanel.blocksRaycasts = true;
       }

    /// <summary>
    /// Mirrors ShowNotificationPanel: it hides the panel and gives the menu back full alpha and
    /// input.
    /// </summary>
    protected void HideNotificationPanel(CanvasGroup notificationPanel) {
		notificationPanel.alpha = 0;
		notificationPanel.interactable = false;
		notificationPanel.blocksRaycasts = false;
		GetComponent<CanvasGroup>().alpha = 1;
		GetComponent<CanvasGroup>().interactable = true;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
      
    }
   
	public void NotificationOkButtonClickEvent(CanvasGroup notification){
		HideNotificationPanel (notification);
	}

}
