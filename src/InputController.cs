using UnityEngine;

/// <summary>
/// Reads the touches and reports a swipe in a direction for the frame in which it is recognised.
/// </summary>
public class InputController : MonoBehaviour
{
	public enum InputType { SwipeLeft, SwipeRight, SwipeUp, SwipeDown }

	public static InputController Instance { get; private set; }

	/// <summary>
	/// How far a touch must move to be a swipe, in pixels of the 960 high screen.
	/// </summary>
	public float swipeDistance = 50f;

	private int readFrame = -1;
	private bool touchHandled;
	private bool swiped;
	private InputType swipe;
	private Vector2 touchStart;

	/// <summary>
	/// True while the current touch was already used as a swipe.
	/// </summary>
	public bool IsTouchHandled
	{
		get
		{
			Read();
			return touchHandled;
		}
	}

	public bool IsInput(InputType type)
	{
		Read();
		return swiped && swipe == type;
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		Read();
	}

	private void Read()
	{
		if (readFrame == Time.frameCount)
		{
			return;
		}
		readFrame = Time.frameCount;
		swiped = false;

		if (Input.touchCount == 0)
		{
			touchHandled = false;
			return;
		}

		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			touchStart = touch.position;
			touchHandled = false;
		}
		else if (!touchHandled && touch.phase != TouchPhase.Canceled)
		{
			Vector2 delta = touch.position - touchStart;
			if (delta.magnitude >= Tools.ScaleScalar(swipeDistance))
			{
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
				{
					swipe = delta.x > 0 ? InputType.SwipeRight : InputType.SwipeLeft;
				}
				else
				{
					swipe = delta.y > 0 ? InputType.SwipeUp : InputType.SwipeDown;
				}
				swiped = true;
				touchHandled = true;
			}
		}
	}
}
