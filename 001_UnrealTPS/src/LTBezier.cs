public class LTBezier
{
	public float length;

	private UnityEngine.Vector3 a;

	private UnityEngine.Vector3 aa;

	private UnityEngine.Vector3 bb;

	private UnityEngine.Vector3 cc;

	private float len;

	private float[] arcLengths;

	public LTBezier(UnityEngine.Vector3 a, UnityEngine.Vector3 b, UnityEngine.Vector3 c, UnityEngine.Vector3 d, float precision)
	{
		this.a = a;
		// These are the power-basis coefficients of the cubic, so bezierPoint evaluates aa t³ + bb
		// t² + cc t + a by Horner's rule.
		aa = -a + 3f * (b - c) + d;
		bb = 3f * (a + c) - 6f * b;
		cc = 3f * (b - a);
		// precision must be above zero. For example, 0.05 gives 20 segments and 21 cumulative
		// chord lengths.
		len = 1f / precision;
		arcLengths = new float[(int)len + 1];
		arcLengths[0] = 0f;
		UnityEngine.Vector3 from = a;
		float totalLength = 0f;
		for (int i = 1; (float)i <= len; i++)
		{
			UnityEngine.Vector3 b2 = bezierPoint((float)i * precision);
			totalLength += (from - b2).magnitude;
			arcLengths[i] = totalLength;
			from = b2;
		}
		length = totalLength;
	}

	private float map(float u)
	{
		// This finds the last sample at or below the target arc length, then interpolates. For
		// example, with len 20, u 0.5 and total length 10, the target is 5; samples 4.6 at index 7
		// and 5.2 at index 8 give (7 + 0.4/0.6)/20 ≈ 0.383.
		float targetLength = u * arcLengths[(int)len];
		int low = 0;
		int high = (int)len;
		int index = 0;
		while (low < high)
		{
			index = low + (int)((float)(high - low) / 2f);
			if (arcLengths[index] < targetLength)
			{
				low = index + 1;
			}
			else
			{
				high = index;
			}
		}
		if (arcLengths[index] > targetLength)
		{
			index--;
		}
		if (index < 0)
		{
			index = 0;
		}
		return ((float)index + (targetLength - arcLengths[index]) / (arcLengths[index + 1] - arcLengths[index])) / len;
	}

	private UnityEngine.Vector3 bezierPoint(float t)
	{
		return ((aa * t + bb) * t + cc) * t + a;
	}

	public UnityEngine.Vector3 point(float t)
	{
		return bezierPoint(map(t));
	}
}
