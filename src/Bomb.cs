/*
 * A dropped bomb that, on its first contact with anything not on the Enemy layer, spawns an
 * explosion effect, may play its sound, and creates a trigger sphere tagged "Bomb" that grows to
 * radius scale and lives one second.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public static int power = 5;
	public GameObject explosionPrefab;
	public float radius = 3;

	void OnEnable () {
		rigidbody.AddForce(Vector3.up * -150);
	}

	void Update () {

	}


	void OnCollisionEnter(Collision col) {
        // Contact with an enemy does not set the bomb off.
        if (col.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            return;
        }
		GameObject explosion = (GameObject)(Instantiate (this.explosionPrefab, transform.position, Quaternion.identity));
		Destroy (explosion, 3F);
		if (audio != null && PlayerPrefs.GetInt ("sound", 1) == 1) {
			audio.Play ();
		}

		GameObject sphere = new GameObject ();
		sphere.tag = "Bomb";
		sphere.transform.position = transform.position;
		sphere.AddComponent<SphereCollider> ().isTrigger = true;
		LeanTween.scale (sphere, Vector3.one * radius, 0.5f);
		Destroy (sphere, 1);

		// The bomb is hidden and stilled but kept for four seconds, which leaves its audio time to
		// play.
		renderer.enabled=false;
		collider.enabled=false;
		rigidbody.Sleep();
		Destroy (this.gameObject,4);
		
	}


}
