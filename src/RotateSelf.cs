/*
 * Spins this object about the world y axis at 1000 degrees per second.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour {

	void Start() {
	}

	void Update() {
		transform.Rotate(0, Time.deltaTime*1000, 0, Space.World);
	}
}
