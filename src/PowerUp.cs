/*
 * Times active power-ups as components on a GameObject. Attaching adds one component per type, or
 * restarts the existing one for that type. Once the duration has passed, Update fires OnEnd and
 * then destroys the component. Durations are read from PlayerPrefs per type, fall back to level 0
 * of DurationArray, and are scaled by Time.timeScale.
 */
using UnityEngine;
using System.Linq;

public class PowerUp : MonoBehaviour 
{
	public enum PowerUpType {
		GoldenStaff,   
		WormHole,
		WineBooster,
		TigerClaw,
		None
	}

	/// <summary>
	/// Rows follow the PowerUpType order and columns are levels 0 to 5, in seconds.
	/// </summary>
	private static readonly float[,] DurationArray = new float[,] 
	{
		{ 8f, 11f, 15f, 18f, 21f, 21f}, 
		{ 8f, 11f, 15f, 18f, 21f, 21f}, 
		{ 8f, 11f, 15f, 18f, 21f, 21f}, 
		{ 8f, 11f, 15f, 18f, 21f, 21f}
	};

	private static readonly string PowerUpDurationPrefix = "PowerUpDurationTime";

	public delegate void PowerUpEventsHandler();
	public event PowerUpEventsHandler OnEnd;

	public PowerUpType powerUpType;
	public float duration;
	private float startTime;

	void Start()
	{
		startTime = Time.time;
	}

	void Update()
	{
		if (IsEnded) {
			End();
		}
	}

	void End()
	{
		if (OnEnd != null) {
			OnEnd();
		}
		Destroy(this);
	}
	  
	bool IsEnded
	{
		get {
			return Time.time > startTime + duration;
		}
	}

	public float Progress
	{
		get {
			// Fraction of the duration elapsed: 5 s into 10 s gives 0.5. It can go past 1 until
			// Update ends the power-up.
			return (Time.time - startTime) / duration;
		}
	}

	static PowerUp GetPowerUp (GameObject gObj, PowerUpType type)
	{
		var powerUps = gObj.GetComponents<PowerUp>();
		return powerUps.FirstOrDefault (powerUp => powerUp.powerUpType == type); 
	}

	public static bool IsPowerUpAttached(GameObject gObj, PowerUpType type)
	{
		var powerUp = GetPowerUp(gObj, type);
		if (powerUp != null)
			return true;
		return false; 
	}

	public static float AttachPowerUp(GameObject gObj, PowerUpType type, PowerUpEventsHandler onEnd)
	{

		// Assigning OnEnd replaces any handler set earlier for this type. With a stored duration
		// of 8 s and a timeScale of 0.5, both the stored and the returned duration are 4.
		AttachPowerUp(gObj, type, GetPowerUpDurationTimeForPowerUpType(type) * Time.timeScale).OnEnd = onEnd;
		return GetPowerUpDurationTimeForPowerUpType(type) * Time.timeScale;
	}

	private static PowerUp AttachPowerUp(GameObject gObj, PowerUpType type, float duration)
	{
		var prevPowerUp = GetPowerUp(gObj, type);
		if (prevPowerUp != null) {
            // Re-attaching restarts the timer from now instead of adding time.
            prevPowerUp.startTime = Time.time;
		} else {
			prevPowerUp = gObj.AddComponent<PowerUp>();
			
			prevPowerUp.powerUpType = type;
		}
		prevPowerUp.duration = duration;
		return prevPowerUp;
	}
	
	public static void UnattachPowerUp(GameObject gObj, PowerUpType type)
	{
		var powerUp = GetPowerUp(gObj, type);
		Destroy(powerUp);
	}

	public static void UnattachPowerUps(GameObject gObj)
	{
		var powerUps = gObj.GetComponents<PowerUp>();
		foreach (var powerUp in powerUps) {
			Destroy(powerUp);
		}
	}

	public static float GetPowerUpDurationTimeForPowerUpType(PowerUpType type)
	{
        // The key is the enum name followed by the prefix, for example
        // WineBoosterPowerUpDurationTime.
        return PlayerPrefs.GetFloat(type + PowerUpDurationPrefix, DurationArray[(int)type, 0]);
    }
	
    public static void SetPowerUpDurationTimeForPowerUpType(PowerUpType type, int level)
	{
		// Only levels up to 5 are written. Level 3 stores 18.
		if(level <= 5)
		PlayerPrefs.SetFloat (type + PowerUpDurationPrefix, DurationArray [(int)type, level]);
	}
}
