/*
 * Animates a segmented dragon obstacle. Each frame it snaps the bones to its lane's x inside the
 * terrain part under them and bobs them in a wave that travels along the body. It also restarts
 * its sound whenever the player is near and the sound is not playing, and turns on ConstantMotion
 * once the player is close. Start must run before Update, because Update reads the bone list that
 * Start fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonController : MonoBehaviour
{
	public int bonesCount;
	public float acrossStartX;
	public float acrossStartMovingFarness;
	[HideInInspector] public int stripe;
	
	public float amplitude, frequency, conciseness;
	
	List<BoneJoint> bones;
	BoneJoint mouth;

	private float distanceSound = 25f; 
	public class BoneJoint
	{
		public Transform Bone { get; set; }
		public Vector3 StartingPosition { get; set; }
		public Quaternion StartingRotation { get; set; }
		public float Randomize { get; set; }
	}

	/// <summary>
	/// True for the two sideways dragon types. These keep their current parent terrain part and
	/// skip lane snapping.
	/// </summary>
	public bool IsAcross {
		get {
			return GetComponent<Obstacle>().Type == Obstacle.ObstacleType.DragonRight || GetComponent<Obstacle>().Type == Obstacle.ObstacleType.DragonLeft;
		}
	}

	void Start () 
	{
		bones = new List<BoneJoint>();		
		gameObject.AddComponent<AudioSource>();
		audio.playOnAwake = false;
		audio.clip = SingletonMono<SoundsProperties>.Instance.trainSound;
		audio.volume = AudioController.SoundVolume;
		
		var modelHolder = transform.FindChild ("ModelHolder").GetChild(0);
		
		// Bone names use two digits: index 0 looks up Bone01 and index 9 looks up Bone10. The
		// mouth is the same Bone01 transform as bones[0].
		var bone = modelHolder.FindChild(string.Format("Bone{0:00}", 1));
		
		mouth = new BoneJoint {
			Bone = bone,
			StartingPosition = bone.localPosition,
			Randomize = Random.value
		};
		
		for (var i = 0; i != bonesCount; ++i) {
			bone = modelHolder.FindChild(string.Format("Bone{0:00}", i + 1));
			bones.Add(new BoneJoint {
				Bone = bone,
				StartingPosition = bone.localPosition,
				StartingRotation = bone.rotation,
				Randomize = Random.value
			});
		}
	}
	
	float Coefficient(float phaseShift, float freq)
	{
		// Returns the absolute value of sin((t + shift) * freq), which lies in 0..1. Update passes
		// shift = -i * conciseness, so each later bone lags the one before it.
		return Mathf.Pow(Mathf.Abs(Mathf.Sin((Time.time + phaseShift) * freq)), 1f);
	}
	
	static readonly Vector3 BoneDelta = new Vector3(0, -5, 0);

	Vector3 GetLocalPositionInTerrainPart(BoneJoint bone)
	{
		var terrain = IsAcross ? transform.parent.GetComponent<TerrainPart>() : TerrainController.GetCurrentTerrainPart(bone.Bone, BoneDelta);
		return terrain != null ? terrain.transform.InverseTransformPoint(bone.Bone.position) : Vector3.zero;
	}
	
	void SetXLocallyInTerrainPart(BoneJoint bone, float x, int headIndex)
	{
		if (IsAcross) {
			return;
		}
        var terrain = TerrainController.GetCurrentTerrainPart(bone.Bone, BoneDelta);
        // For the head bone, the whole dragon is reparented to the terrain part found under it and
        // placed at its lane's x, so the later bones are measured in that same part.
        if (bone == bones[0]) {
			transform.parent = terrain.transform;
			transform.localRotation = Quaternion.identity;
            transform.localPosition = new Vector3(stripe * PersonController.Instance.stripeWidth, transform.localPosition.y, transform.localPosition.z);	
		}
		
		if (terrain == null)
			return;
		
		var tr = terrain.transform;
		// Only the bone's x in the terrain part's local space is replaced. Its local y and z there
		// are kept.
		var p = tr.InverseTransformPoint(bone.Bone.position);
		p = new Vector3(x, p.y, p.z);
		bone.Bone.position = tr.TransformPoint(p);
	}

	void Update () 
	{
		if (Vector3.Distance (transform.position, PersonController.Instance.transform.position) <= distanceSound &&
			!audio.isPlaying) {
			audio.Play();		
		}
		// The terrain part is chosen once from the head bone. When none is found, the loop leaves
		// every bone unchanged.
		var t = IsAcross ? transform.parent.GetComponent<TerrainPart>() : TerrainController.GetCurrentTerrainPart(bones[0].Bone, BoneDelta);
		
		for (var i = 0; i != bones.Count; ++i) 
		
		{
			var r = Coefficient(i * -conciseness, frequency);
			
			if (t == null)
				continue;

			SetXLocallyInTerrainPart(bones[i], stripe * PersonController.Instance.stripeWidth, t.IndexNumber);
			// The bone rises amplitude * r above its starting height. With amplitude 2, a bone
			// moves between its start y and start y + 2.
			bones[i].Bone.localPosition = new Vector3(bones[i].Bone.localPosition.x, bones[i].StartingPosition.y + amplitude * r, bones[i].Bone.localPosition.z);
		}
		
		// Because mouth shares Bone01 with bones[0], this returns the first bone to its starting
		// local position every frame, overriding both its bob and its lane shift.
		mouth.Bone.localPosition = mouth.StartingPosition;
		// For sideways dragons, Obstacle.InitObstacle turns ConstantMotion off, so they wait here
		// until the player comes within acrossStartMovingFarness.
		if (Vector3.Distance (transform.position, PersonController.Instance.transform.position) <= acrossStartMovingFarness) {
			GetComponent<ConstantMotion>().enabled = true;
		}
	}
}
