using UnityEngine;

public class RefCatcher : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnGetMessage (string message)
	{
		// Only the exact, case-sensitive message "ok" grants the promo bonus.
		if(message.Equals("ok")){
			FindObjectOfType<LevelsMenu>().AddPromoBonus();
		}
	}
}
