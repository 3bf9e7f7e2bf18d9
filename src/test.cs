/*
 * On Space, LeanTween moves enemy along a spline through the splinePoints, turned to face its
 * path.
 */
using UnityEngine;

public class test : MonoBehaviour {

	public GameObject enemy;
	public Transform[] splinePoints;
	private Vector3[] spline;
	public float time = 4f;

	// Use this for initialization
	void Start () {
		spline = new Vector3 [splinePoints.Length + 2];
		for(int i=0; i< splinePoints.Length; i++){
			spline[i+1] = splinePoints[i].position;
		}
		// The end points are doubled as control points, so the path runs from the first point to
		// the last.
		spline[0] = spline[1];
		spline[spline.Length-1] = spline[spline.Length-2];
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)){
			LeanTween.moveSpline (enemy, spline, time).setEase(LeanTweenType.easeOutQuad ).setOrientToPath (true);
		}
	}
}
