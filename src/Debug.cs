/*
 * Wraps UnityEngine.Debug's logging, line, ray and break calls so that every call is compiled out
 * unless the LOG symbol is defined. Log, LogError and LogWarning append the HR separator and skip
 * messages whose calling type appears in IGNORE_CLASSS. The overloads that take a context object
 * check the context's type instead. The DrawLine and DrawRay overloads fill omitted arguments with
 * white, zero duration and depth testing on, then forward to Unity.
 */
using System;
using UnityEngine;
using System.Diagnostics;

public static class Debug
{
	public const string
		HR = "\n\n-------------------------------------------------------------------------------";

	/// <summary>
	/// Types whose messages are dropped. While the array is empty, Array.IndexOf returns -1 for
	/// every type, so no message is filtered.
	/// </summary>
	public static readonly Type[]
		IGNORE_CLASSS = new Type[]
	{
	};

	public static bool
		isDebugBuild
	{
		get { return UnityEngine.Debug.isDebugBuild; }
	}


	/// <summary>
	/// With Conditional, calls are removed at the call site wherever LOG is not defined, so their
	/// arguments are not evaluated in such builds.
	/// </summary>
	[Conditional("LOG")]
	public static void
		Log(
			object message)
	{
		StackTrace
			st = new StackTrace();

		// Frame 0 is this method and frame 1 its caller, so the filter keys on the class that
		// called Log, not on Debug itself.
		Type
			declaringType = st.GetFrame(1).GetMethod().DeclaringType;

		if(0 <= Array.IndexOf(IGNORE_CLASSS, declaringType))
		{
			return;
		}

		UnityEngine.Debug.Log(message + HR);
	}

	[Conditional("LOG")]
	public static void
		Log(
			object message,
			UnityEngine.Object context)
	{
		// Unity's bool conversion of context is false for a null or destroyed object, so such
		// calls skip the filter and are logged.
		if(context && 0 <= Array.IndexOf(IGNORE_CLASSS, context.GetType()))
		{
			return;
		}

		UnityEngine.Debug.Log(message + HR, context);
	}

	[Conditional("LOG")]
	public static void
		LogError(
			object message)
	{
		StackTrace
			st = new StackTrace();

		// Same caller lookup as in Log: frame 1 is the method that called LogError.
		Type
			declaringType = st.GetFrame(1).GetMethod().DeclaringType;

		if(0 <= Array.IndexOf(IGNORE_CLASSS, declaringType))
		{
			return;
		}

		UnityEngine.Debug.LogError(message + HR);
	}

	[Conditional("LOG")]
	public static void
		LogError(
			object message,
			UnityEngine.Object context)
	{
		if(context && 0 <= Array.IndexOf(IGNORE_CLASSS, context.GetType()))
		{
			return;
		}

		UnityEngine.Debug.LogError(message + HR, context);
	}

	[Conditional("LOG")]
	public static void
		LogWarning(
			object message)
	{
		StackTrace
			st = new StackTrace();

		Type
			declaringType = st.GetFrame(1).GetMethod().DeclaringType;

		if(0 <= Array.IndexOf(IGNORE_CLASSS, declaringType))
		{
			return;
		}

		UnityEngine.Debug.LogWarning(message + HR);
	}

	[Conditional("LOG")]
	public static void
		LogWarning(
			object message,
			UnityEngine.Object context)
	{
		if(context && 0 <= Array.IndexOf(IGNORE_CLASSS, context.GetType()))
		{
			return;
		}

		UnityEngine.Debug.LogWarning(message + HR, context);
	}

	/// <summary>
	/// Exceptions are forwarded without the ignore filter or the separator.
	/// </summary>
	[Conditional("LOG")]
	public static void
		LogException(
			Exception e)
	{
		UnityEngine.Debug.LogException(e);
	}


	[Conditional("LOG")]
	public static void
		DrawLine(
			Vector3 start,
			Vector3 end,
			Color color)
	{
		bool
			depthTest = true;

		// A zero duration shows the line for a single frame.
		float
			duration = 0.0f;

		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawLine(
			Vector3 start,
			Vector3 end,
			[UnityEngine.Internal.DefaultValue("Color.white")] Color color,
			[UnityEngine.Internal.DefaultValue("0.0f")] float duration,
			[UnityEngine.Internal.DefaultValue("true")] bool depthTest)
	{
		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawLine(
			Vector3 start,
			Vector3 end)
	{
		bool
			depthTest = true;

		float
			duration = 0.0f;

		Color
			color = Color.white;

		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawLine(
			Vector3 start,
			Vector3 end,
			Color color,
			float duration)
	{
		bool
			depthTest = true;

		UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawRay(
			Vector3 start,
			Vector3 dir,
			[UnityEngine.Internal.DefaultValue("Color.white")] Color color,
			[UnityEngine.Internal.DefaultValue("0.0f")] float duration,
			[UnityEngine.Internal.DefaultValue("true")] bool depthTest)
	{
		// Drawn as the segment from start to start + dir; for example start (0,0,0) and dir
		// (0,2,0) end at (0,2,0).
		UnityEngine.Debug.DrawLine(start, start + dir, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawRay(
			Vector3 start,
			Vector3 dir,
			Color color,
			float duration)
	{
		bool
			depthTest = true;

		UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawRay(
			Vector3 start,
			Vector3 dir,
			Color color)
	{
		bool
			depthTest = true;

		float
			duration = 0.0f;

		UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
	}

	[Conditional("LOG")]
	public static void
		DrawRay(
			Vector3 start,
			Vector3 dir)
	{
		bool
			depthTest = true;

		float
			duration = 0.0f;

		Color
			color = Color.white;

		UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
	}


	[Conditional("LOG")]
	public static void
		Break()
	{
		UnityEngine.Debug.Break();
	}
}
