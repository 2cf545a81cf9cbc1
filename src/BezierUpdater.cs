using UnityEngine;


/// <summary>
/// Reshapes a cubic Bezier each frame into an arc from this object to throwLineEnd.
/// </summary>
public class BezierUpdater : MonoBehaviour {
	public Transform throwLineEnd;
	Transform throwLineStart;

	public float height;

	BezierSpline spline;
	BezierMaster master;

	void Start () {
		throwLineStart = transform;

		spline = GetComponent<BezierSpline>();
		master = GetComponent<BezierMaster>();
	}

	void Update () {		
		Vector3 p0 = throwLineStart.position; //p0 will always be the throwing players position
		Vector3 p3 = throwLineEnd.position; //p3 will always be the targets position
		// Inner points lie at thirds of the straight line and are raised by height. For example,
		// from (0,0,0) to (9,0,0) with height 3, they are (3,3,0) and (6,3,0).
		Vector3 p1 = (p3 - p0) / 3 + p0 + Vector3.up * height; //p1 is 1/3rd the distance from the throwers position
		Vector3 p2 = (p3 - p0) / 3 * 2 + p0 + Vector3.up * height; //p2 is 2/3rds between them and has the same height as p1

		// Control points are set in local space, because the spline is stored relative to this
		// transform.
		spline.SetControlPoint(0, transform.InverseTransformPoint(p0));
		spline.SetControlPoint(1, transform.InverseTransformPoint(p1));
		spline.SetControlPoint(2, transform.InverseTransformPoint(p2));
		spline.SetControlPoint(3, transform.InverseTransformPoint(p3));

		master.UpdateMaster(false);
	}
}
