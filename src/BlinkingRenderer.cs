using UnityEngine;

/// <summary>
/// While enabled, turns the renderers of its object and its children on and off every period;
/// leaves them on when disabled or destroyed.
/// </summary>
public class BlinkingRenderer : MonoBehaviour
{
	public float period;

	private float nextSwitchTime;
	private bool visible = true;

	private void OnEnable()
	{
		nextSwitchTime = Time.time + period;
	}

	private void Update()
	{
		if (Time.time < nextSwitchTime)
		{
			return;
		}
		nextSwitchTime += period;
		SetVisible(!visible);
	}

	private void OnDisable()
	{
		SetVisible(true);
	}

	private void SetVisible(bool value)
	{
		visible = value;
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = value;
		}
	}
}
