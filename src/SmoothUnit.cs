using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A value that follows what is added to it smoothly: the average of the last "rate" values.
/// </summary>
public class SmoothUnit
{
	public enum SmoothUnitType { Float }

	private readonly int rate;
	private readonly List<float> values = new List<float>();

	public SmoothUnit(SmoothUnitType type, int rate)
	{
		this.rate = rate < 1 ? 1 : rate;
	}

	public void Add(float value)
	{
		values.Add(value);
		if (values.Count > rate)
		{
			values.RemoveAt(0);
		}
	}

	public float GetSmoothFloat()
	{
		return values.Count == 0 ? 0f : values.Average();
	}
}
