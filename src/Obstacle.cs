/*
 * Describes one spawned track item: its kind, lane, height, width and how the player avoids it.
 * Static helpers classify GameObjects as obstacles or power-ups. InitObstacle expects Stripe,
 * Height and Type to be set and the object to be parented. It places the item in its parent's
 * local space and then runs per-type setup, such as hiding an arc's open lane or aiming a sideways
 * dragon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Obstacle : MonoBehaviour {
	
	public ObstacleType Type;

	public float Stripe { get; set; }
	public float Height { get; set; }

	public ObstaclePosition Position;
	public ObstacleWidth Width;

	public ObstacleAvoidWay AvoidWay;
	
	public float lenght;

	public float Frequency;
	
	public List<BuildingsController.Environment.EnvironmentType> environmentTypes;

	public enum ObstaclePosition
	{
		OnGround, 					// low
		CharacterLevel		// high
	}

	public enum ObstacleType
	{
		Obstacle,
		Arc,
		Dragon,
		DragonRight,
		DragonLeft,
		Portal,
		Alcohol,
		Claw,
		Bonus,
		Bridge,
		WineBooster,
		GoldenStaff,
		ArcLanterns,
		DragonsFire,
		PortalEnd,
		ArcLeft,
		ArcMiddle,
		ArcRight
	}
	
	public enum ObstacleAvoidWay
	{
		Aside,
		Up,
		Down,
		UpDown,
		None
	}
	
	public enum ObstacleWidth
	{
		OneStripe,
		AllStripes
	}

	/// <summary>
	/// Lanes the player can still use, as indices -1, 0 and 1. For an Aside arc, the first entry is
	/// the lane that is left open.
	/// </summary>
	public List<int> FreeStripes { get; set; }

	void Start()
	{
	}

	void Update()
	{

	}

	/// <summary>
	/// Index of the parent terrain part, or -1 when the parent has no TerrainPart.
	/// </summary>
	public int IndexNumber {
		get {
			var terrainPart = transform.parent.GetComponent<TerrainPart>();
			if (terrainPart != null)
				return terrainPart.IndexNumber;
			return -1;
		}
	}

	public static bool IsObstacleRecursively(GameObject gObj)
	{
		return ObstacleRecursively(gObj) != null;
	}
	
	/// <summary>
	/// Walks up through the parents and returns the first Obstacle whose Type counts as an
	/// obstacle. An object with no parent returns null before it is checked, so a root object never
	/// matches.
	/// </summary>
	public static Obstacle ObstacleRecursively(GameObject gObj)
	{
		if (gObj.transform.parent == null) {
            return null;
        }
		if (IsObstacle(gObj)) {
			return gObj.GetComponent<Obstacle>();
		}

		return ObstacleRecursively(gObj.transform.parent.gameObject);
	}

	/// <summary>
	/// Portal, PortalEnd, Alcohol, Claw, Bonus, WineBooster and GoldenStaff return false here.
	/// </summary>
	public static bool IsObstacleType(ObstacleType type)
	{
		return 
			type == ObstacleType.Obstacle ||
			type == ObstacleType.Arc ||
			type == ObstacleType.ArcLeft ||
			type == ObstacleType.ArcRight ||
			type == ObstacleType.ArcMiddle ||
			type == ObstacleType.Dragon ||
			type == ObstacleType.DragonRight ||
			type == ObstacleType.DragonLeft ||
			type == ObstacleType.Bridge  ||
			type == ObstacleType.ArcLanterns ||
			type == ObstacleType.DragonsFire;
	}

	public static bool IsObstacle(GameObject gObj)
	{
		var obs = gObj.GetComponent<Obstacle>();
		if (obs == null)
			return false;
		return IsObstacleType(obs.Type);
	}

	public static bool IsPowerUpType(ObstacleType type)
	{
		return type == ObstacleType.Claw || type == ObstacleType.Portal || type == ObstacleType.WineBooster || type == ObstacleType.GoldenStaff;
	}

	public static bool IsPowerUp(GameObject gObj)
	{
		var type = gObj.GetComponent<Obstacle>().Type;
		return IsPowerUpType(type);
	}

	private static bool IsObstacleType(GameObject gObj, ObstacleType type)
	{
		var obstacle = gObj.GetComponent<Obstacle>();
		if (obstacle == null)
			return false;
		return obstacle.Type == type;
	}
	
	public static bool IsAlcohol(GameObject gObj)
	{
		return IsObstacleType(gObj, ObstacleType.Alcohol);
	}
	
	public static bool IsPortal(GameObject gObj)
	{
		return IsObstacleType(gObj, ObstacleType.Portal);
	}

	public static bool IsWineBooster (GameObject gObj)
	{
		return IsObstacleType(gObj, ObstacleType.WineBooster);
	}

	public static bool IsGoldenStaff (GameObject gObj)
	{
		return IsObstacleType(gObj, ObstacleType.GoldenStaff);
	}

	public static bool IsClaw(GameObject gObj)
	{
		return IsObstacleType(gObj, ObstacleType.Claw);
	}

	private float DragonAsideDefaultMovingSpeed {
		get {
			return 20f * (PersonController.Instance.forwardMinMovingSpeed / 40f);
		}
	}

	public void InitObstacle(object initObject)
	{
		
		// x is the lane times stripeWidth. y is Height times the size of the up altitude when
		// Height is positive, and of the down altitude otherwise: Height -1 with
		// movingDownAltitude -3 gives -3. Alcohol during a wormhole gets 0 from this term.
		// CharacterLevel items add the player's stationary height in the parent's space.
		transform.localPosition = new Vector3 (Stripe * PersonController.Instance.stripeWidth, 
		                                       (PersonController.Instance.IsWormHole && Type == ObstacleType.Alcohol ? 0f : Height) * Mathf.Abs (Height > 0 ? PersonController.Instance.movingUpAltitude : PersonController.Instance.movingDownAltitude) 
		                                       + (Position == ObstaclePosition.CharacterLevel ? transform.parent.InverseTransformPoint (PersonController.Instance.StationaryPosition).y : 0),
		                                       0);
		transform.localRotation = Quaternion.identity;
		
		switch (Type) {
		case ObstacleType.Arc:
			if (AvoidWay == ObstacleAvoidWay.Aside) {
				var RandomStripe = FreeStripes[0];
				// Child names come from lane + 2: open lane -1 hides box1 and plane01, and open
				// lane 1 hides box3 and plane03.
				transform.FindChild("ModelHolder").FindChild(string.Format("box{0}", RandomStripe + 2)).gameObject.SetActive(false);
				transform.FindChild("ModelHolder").FindChild(string.Format("plane0{0}", RandomStripe + 2)).gameObject.SetActive(false);
			}
			break;
		case ObstacleType.Dragon:
			GetComponent<DragonController>().stripe = Mathf.RoundToInt(Stripe);
			// A dragon blocks its own lane, so the free lanes are the other two: a dragon in lane
			// 0 leaves -1 and 1.
			FreeStripes = new List<int>{-1, 0, 1};
			FreeStripes.Remove (Mathf.RoundToInt(Stripe));
			break;
		case ObstacleType.DragonsFire:
				var dragon = GetComponent<DragonsFireController>();
				if (dragon == null)
				break;
				dragon.SetRoadHeight(BuildingsController.IsMountains ? 2.35f : 0.5f);	
			break;
		case ObstacleType.DragonRight:
			// Sideways dragons start at acrossStartX with motion off. The x speed works out to
			// half the current forward speed, so forward speed 40 gives 20. It is negative for
			// DragonRight.
			transform.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX, transform.localPosition.y, transform.localPosition.z);
			GetComponent<ConstantMotion>().enabled = false;
            GetComponent<ConstantMotion>().position = new Vector3(-DragonAsideDefaultMovingSpeed, 0, 0) * PersonController.Instance.ForwardMovingSpeed / PersonController.Instance.forwardMinMovingSpeed;
			break;
		case ObstacleType.DragonLeft:
			transform.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX, transform.localPosition.y, transform.localPosition.z);
			GetComponent<ConstantMotion>().enabled = false;
            GetComponent<ConstantMotion>().position = new Vector3(DragonAsideDefaultMovingSpeed, 0, 0) * PersonController.Instance.ForwardMovingSpeed / PersonController.Instance.forwardMinMovingSpeed;
			break;
		case ObstacleType.Portal:
			break;
		case ObstacleType.Alcohol:
			break;
		case ObstacleType.Claw:
			break;
		}
	}
	
	int InitPositionByStripe(object indexObj)
	{
		int index;
		if (indexObj == null) {
			// Range excludes its upper bound, so a null index picks a random lane from -1 to 1.
			// Lanes are 9.5 units apart here.
			index = UnityEngine.Random.Range(-1, 2);
		} else {
			index = (int)indexObj;
		}
		transform.localPosition = new Vector3(index * 9.5f, transform.localPosition.y, transform.localPosition.z);
		return index;
	}
}
