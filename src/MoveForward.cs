using UnityEngine;

/// <summary>
/// Moves along its own facing at speed units per second, whatever the frame rate.
/// </summary>
public class MoveForward : MonoBehaviour {
    public float speed = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
