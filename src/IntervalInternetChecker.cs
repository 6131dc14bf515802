/*
 * Pings a fixed address every interval seconds and publishes the result through the static
 * IsConnected flag, with one instance kept through Instance.
 */
using UnityEngine;

public class IntervalInternetChecker : MonoBehaviour {

	private const int REQUEST_TIME_OUT = 10;
	private const string PING_ADDRESS = "8.8.8.8";
	
	private static IntervalInternetChecker   _instance = null;

	public static IntervalInternetChecker Instance
	{
		get
		{
			return _instance;
		}
	}

	public static bool IsConnected
	{
		get; private set;
	}

	public float 				interval = 5f;
	public int 					intervalCount = 0;	// number of checkings
	private bool 				isChecking = false;	// check checking status

	void Start()
	{
		// Only a component on another GameObject is removed; one on the same GameObject replaces
		// the stored instance.
		if( _instance && _instance.gameObject != gameObject )
		{
			DestroyObject(this);
			return;
		}

		IsConnected = true;
		_instance = this;


		isChecking = false;
		intervalCount = 0;

		StartCoroutine( IntervalChecker() );
	}

	// continuous checking
	System.Collections.IEnumerator CheckInternet() 
	{
		if (isChecking)
			yield break;
		
		isChecking = true;
		// record time
		float beginCheckTime = Time.realtimeSinceStartup;
		Ping ping = new Ping(PING_ADDRESS);
		while( !ping.isDone ) 
		{
			if(Time.realtimeSinceStartup >= beginCheckTime + REQUEST_TIME_OUT)
				break; // timeout
			
			yield return null;
		}

		// Ping.time stays negative until a reply arrives, so hitting the 10-second real-time
		// timeout leaves IsConnected false.
		IsConnected = (ping.time >= 0);

		ping.DestroyPing();
		intervalCount++;
		isChecking = false;
	}
	
	System.Collections.IEnumerator IntervalChecker() 
	{
		while (enabled) 
		{
			// Waits one second if a check is still running; CheckInternet then exits at once if it
			// still is.
			if (isChecking)
				yield return new WaitForSeconds(1);
			
			StartCoroutine(CheckInternet());
			yield return new WaitForSeconds(interval);
		}
	}
}
