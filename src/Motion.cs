using UnityEngine;

/// <summary>
/// Moves a GameObject, or an abstract value, from one vector to another over time.
/// </summary>
public class Motion : MonoBehaviour
{
	public enum MotionType { Abstract, Position }

	public enum BehaviourType { FromTo, To }

	public enum FunctionType { Linear, Smooth, SquareRoot }

	public delegate void MotionEventHandler();

	/// <summary>
	/// Raised once, when the motion reaches its end.
	/// </summary>
	public event MotionEventHandler OnEnd;

	/// <summary>
	/// The current value of an Abstract motion.
	/// </summary>
	public Vector3 AbstractVector { get; private set; }

	private MotionType motionType;
	private BehaviourType behaviourType;
	private FunctionType functionType;
	private float time;
	private float delay;
	private Vector3 from;
	private Vector3 to;
	private bool moveX = true, moveY = true, moveZ = true;
	private bool local;
	private bool unscaledTime;
	private float startTime;
	private bool running;
	private bool ended;

	/// <summary>
	/// Adds a motion. FromTo goes from "from" to "to"; To goes from where the object is when the
	/// delay ends to "from", and "to" is not used.
	/// </summary>
	/// <param name="local">A Position motion moves the local position, else the world position.</param>
	public static Motion AddMotion(GameObject target, MotionType motionType, BehaviourType behaviourType, FunctionType functionType, float time, float delay, Vector3 from, Vector3 to, bool local)
	{
		return AddMotion(target, motionType, behaviourType, functionType, time, delay, from, to, local, false);
	}

	/// <param name="unscaledTime">Runs on real time, not on the game's time scale.</param>
	public static Motion AddMotion(GameObject target, MotionType motionType, BehaviourType behaviourType, FunctionType functionType, float time, float delay, Vector3 from, Vector3 to, bool local, bool unscaledTime)
	{
		return AddMotion(target, motionType, behaviourType, functionType, time, delay, from, to, true, true, true, local, unscaledTime);
	}

	/// <param name="moveX">Whether the motion moves the x axis; the same for y and z.</param>
	public static Motion AddMotion(GameObject target, MotionType motionType, BehaviourType behaviourType, FunctionType functionType, float time, float delay, Vector3 from, Vector3 to, bool moveX, bool moveY, bool moveZ, bool local, bool unscaledTime)
	{
		Motion motion = target.AddComponent<Motion>();
		motion.motionType = motionType;
		motion.behaviourType = behaviourType;
		motion.functionType = functionType;
		motion.time = time;
		motion.delay = delay;
		motion.from = from;
		motion.to = to;
		motion.moveX = moveX;
		motion.moveY = moveY;
		motion.moveZ = moveZ;
		motion.local = local;
		motion.unscaledTime = unscaledTime;
		motion.startTime = motion.Now;
		motion.AbstractVector = from;
		return motion;
	}

	/// <summary>
	/// Removes every motion of the object; their OnEnd is not raised.
	/// </summary>
	public static void RemoveMotions(GameObject target)
	{
		foreach (Motion motion in target.GetComponents<Motion>())
		{
			motion.ended = true;
			Destroy(motion);
		}
	}

	private float Now
	{
		get { return unscaledTime ? Time.realtimeSinceStartup : Time.time; }
	}

	private Vector3 CurrentPosition
	{
		get { return local ? transform.localPosition : transform.position; }
		set
		{
			Vector3 current = CurrentPosition;
			Vector3 moved = new Vector3(moveX ? value.x : current.x, moveY ? value.y : current.y, moveZ ? value.z : current.z);
			if (local)
			{
				transform.localPosition = moved;
			}
			else
			{
				transform.position = moved;
			}
		}
	}

	private float Shape(float t)
	{
		switch (functionType)
		{
			case FunctionType.Smooth:
				return t * t * (3f - 2f * t);
			case FunctionType.SquareRoot:
				return Mathf.Sqrt(t);
			default:
				return t;
		}
	}

	private void Update()
	{
		if (ended || Now < startTime + delay)
		{
			return;
		}
		if (!running)
		{
			running = true;
			if (behaviourType == BehaviourType.To)
			{
				to = from;
				from = motionType == MotionType.Position ? CurrentPosition : AbstractVector;
			}
		}

		float t = time > 0 ? Mathf.Clamp01((Now - startTime - delay) / time) : 1f;
		float shaped = Shape(t);
		Vector3 value = from + (to - from) * shaped;
		AbstractVector = value;
		if (motionType == MotionType.Position)
		{
			CurrentPosition = value;
		}

		if (t >= 1f)
		{
			ended = true;
			Destroy(this);
			if (OnEnd != null)
			{
				OnEnd();
			}
		}
	}
}
