using UnityEngine;

/// <summary>
/// Drifts 0.2 units per second along world Z, whatever the frame rate.
/// </summary>
public class MoveCam : MonoBehaviour {
	Vector3 speed = new Vector3(0f,0f,0.2f);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += speed * Time.deltaTime;
	}
}
