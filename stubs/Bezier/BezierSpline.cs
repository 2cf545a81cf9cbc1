// Stand-in for the Bezier spline asset's BezierSpline (control points of a cubic curve, local space).
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    [SerializeField]
    private Vector3[] points = new Vector3[4];

    public void SetControlPoint(int index, Vector3 point)
    {
        points[index] = point;
    }

    // World point at t in 0..1 along the curves (every 3 points after the first make one curve).
    public Vector3 GetPoint(float t)
    {
        int curves = (points.Length - 1) / 3;
        t = Mathf.Clamp01(t) * curves;
        int i = Mathf.Min((int)t, curves - 1);
        t -= i;
        i *= 3;
        float u = 1f - t;
        Vector3 p = u * u * u * points[i] + 3f * u * u * t * points[i + 1] + 3f * u * t * t * points[i + 2] + t * t * t * points[i + 3];
        return transform.TransformPoint(p);
    }
}
