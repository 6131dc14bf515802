/*
 * Sets the height of a dragon-fire obstacle's BurntPlane and plays the tiger power sound whenever
 * the player is within 25 units and the sound is not already playing.
 */
using UnityEngine;

public class DragonsFireController : MonoBehaviour {

	private float distanceSound = 25f;

	Transform Plane {
		get {
			return transform.FindChild("ModelHolder").FindChild("BurntPlane");
		}
	}
	
	/// <summary>
	/// Only the local y changes. Obstacle.InitObstacle passes 2.35 in mountains and 0.5 otherwise.
	/// </summary>
	public void SetRoadHeight(float height)
	{
		Plane.localPosition = new Vector3(Plane.localPosition.x, height, Plane.localPosition.z);
	}
	void Start () 
	{
		gameObject.AddComponent<AudioSource>();
		audio.playOnAwake = false;
		audio.clip = SingletonMono<SoundsProperties>.Instance.tigerPowerSound;
		audio.volume = AudioController.SoundVolume;

	}
	
	void Update () 
	{
		if (Vector3.Distance (transform.position, PersonController.Instance.transform.position) <= distanceSound &&
			!audio.isPlaying) {
			audio.Play();		
		}
	}
}
