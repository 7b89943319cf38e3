/*
 * Moves an object along a quadratic Bezier curve whose progress is reshaped by curve. PositionInit
 * turns p0, p1 and p2 into positions relative to the object's local start. Update calls
 * PositionUpdate while isPlay is set, and FixedUpdate calls Process every step.
 */
using UnityEngine;

public class BezierCurveMoveQuad : BezierCurveMoveBase
{
	public Vector3 p0;

	public Vector3 p1;

	public Vector3 p2;

	public override Vector3 GetPointAtTime(float t)
	{
		// Evaluates (1-s)²·p0 + 2s(1-s)·p1 + s²·p2 with s = curve(t). For example, s = 0.5 weights
		// the points 0.25, 0.5 and 0.25.
		float t2 = curve.Evaluate(t);
		float x = p0.x * Mathf.Pow(1f - t2, 2f) + 2f * p1.x * t2 * (1f - t2) + p2.x * Mathf.Pow(t2, 2f);
		float y = p0.y * Mathf.Pow(1f - t2, 2f) + 2f * p1.y * t2 * (1f - t2) + p2.y * Mathf.Pow(t2, 2f);
		float z = p0.z * Mathf.Pow(1f - t2, 2f) + 2f * p1.z * t2 * (1f - t2) + p2.z * Mathf.Pow(t2, 2f);
		return new Vector3(x, y, z);
	}

	protected override void Init()
	{
		base.Init();
	}

	private void Start()
	{
		Init();
	}

	protected override void PositionInit()
	{
		vec = base.transform.localPosition;
		if (StartTarget != null)
		{
			p0 = base.transform.InverseTransformPoint(StartTarget.transform.position);
		}
		else if (RelativePosition)
		{
			p0 = base.transform.localPosition;
		}
		else
		{
			p0 += base.transform.localPosition;
		}
		p1 += base.transform.localPosition;
		if (EndTarget != null)
		{
			p2 = base.transform.InverseTransformPoint(EndTarget.transform.position) + base.transform.localPosition;
		}
		else
		{
			p2 += EndPosition;
		}
	}

	private void Update()
	{
		if (isPlay)
		{
			PositionUpdate();
		}
	}

	private void FixedUpdate()
	{
		Process();
	}
}
