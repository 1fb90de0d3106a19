/*
 * A singleton holding animation curves, looked up by casting the curve enum to an index, so the
 * library order must match the enum.
 */
using UnityEngine;

public class AnimationCurveDatabase : MonoBehaviour {

	public static AnimationCurveDatabase Instance;

	public enum curve
	{
		InOutExpo,
		OutExpo,
	}

	public AnimationCurve[] library;

	void Awake()
	{
		Instance = this;
	}

	public AnimationCurve GetCurve(curve curvename)
	{
		return library [(int)curvename];
	}
}
