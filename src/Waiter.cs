using UnityEngine;

/// <summary>
/// Raises OnEnd once WaitingTime seconds after it is added, then removes itself.
/// </summary>
public class Waiter : MonoBehaviour
{
	public delegate void WaiterEventHandler();

	public event WaiterEventHandler OnEnd;

	public float WaitingTime;

	private float addedTime;
	private bool ended;

	private void Awake()
	{
		addedTime = Time.time;
	}

	private void Update()
	{
		if (ended || Time.time < addedTime + WaitingTime)
		{
			return;
		}
		ended = true;
		Destroy(this);
		if (OnEnd != null)
		{
			OnEnd();
		}
	}
}
