/*
 * Drives the player in an endless-runner scene: forward motion along terrain parts, lane changes,
 * up/down dodges, obstacle and pickup triggers, an alcohol meter, lives with rebirth, and the
 * death fall. Awake publishes the single instance, Start pulls tuning from SpeedProperties and
 * adds the physics components, and Restart must run before play because it creates the trigger
 * list and resets the per-run state. Each frame Update reparents the object onto the terrain part
 * found under the player, then updates camera, input, movement, alcohol and effects in that order.
 * Once lives run out, Stop sets the static stopped flag and Update only plays the fall.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class PersonController : MonoBehaviour
{
	#region vehicles

	public enum PlayerVehicle { TheFatDragon, HoverBoard, StolenCape, UFOFromPluto, None };

	/// <summary>
	/// Indexed by the enum's ordinal, so only the first four vehicles have a lives count; SetLives
	/// walks this array from the last entry down.
	/// </summary>
	public static readonly int[] PlayerVehicleLives = new int[] { 1, 2, 3, 5 };

	public static PlayerVehicle Vehicle { get; private set; }
	public static int Lives { get; private set; }
	public static ViewType PersonView { get { return Instance.view; } set { Instance.view = value; } }
	public bool IsRooster { get; private set; }

	public enum ViewType { FirstPerson, ThirdPerson }

	private bool wasUsedTwoLives;
	private ViewType view;
	private GameObject currentCharacter;
	
	private const bool IsBridgeCameraEnabled = false;
	private const float turningDelay = 1f;
	public const float BottleAlcohol = 8f;
	private const float RoosterDeltaY = -7f;
	private const float RoosterDeltaX = 2f;

	#endregion //vehicles

	#region properties

	private bool IsVerticalMotion { get { return movingUp || movingDown; } }
	public int CurrentStripe { get; private set; }
	public AudioClip magnetSound { get { return SingletonMono<SoundsProperties>.Instance.magnetSound; } }
	public AudioClip tigerPowerSound { get { return SingletonMono<SoundsProperties>.Instance.bottleHugeSound; } }
	public AudioClip bottleHugeSound { get { return SingletonMono<SoundsProperties>.Instance.bottlesSound; } }
	public AudioClip roosterSound { get { return SingletonMono<SoundsProperties>.Instance.roosterSound; } }
	public AudioClip crashSound { get { return SingletonMono<SoundsProperties>.Instance.crashSound; } }
	public Vector3 StationaryPosition { get { return new Vector3(Person.position.x, stationaryYPos, Person.position.z); } }
	private Vector3 ForwardMovingDirection { get { return transform.forward; } }
	private Vector3 RightMovingDirection { get { return transform.right; } }
	private bool IsRightWall { get { return IsWall(transform.right); } }
	private bool IsLeftWall { get { return IsWall(-transform.right); } }
	private bool IsForwardWall { get { return IsWall(CurrentMovingDirection); } }
	public float Alcohol { get; private set; }
	private void RefreshAlcohol() { Alcohol = 100; }
	/// <summary>
	/// Casts a 20-unit ray downward from 3 units below the Person's up axis and keeps whichever
	/// floor hit comes last in the RaycastAll array. As a side effect it sets terrainPartChanged
	/// and stores the part in lastTerrainPart. When nothing is hit it returns the previous part, so
	/// callers keep a part while over gaps.
	/// </summary>
	public TerrainPart CurrentTerrainPart
	{
		get
		{
			Vector3 down = Vector3.down;
			Ray ray = new Ray(Person.position - Person.up * 3, down);
			TerrainPart result = null;
			foreach (RaycastHit hit in Physics.RaycastAll(ray, 20f))
				if (Floor.IsFloor(hit.collider.gameObject))
					result = hit.collider.GetComponent<TerrainPart>();
			terrainPartChanged = false;

			if (result != null)
			{
				if (result != lastTerrainPart)
				{
					terrainPartChanged = true;
					lastTerrainPart = result;
				}
			}
			else
				result = lastTerrainPart;
			return result;
		}
	}

	/// <summary>
	/// Progress through the current part, taken as local z divided by 4; for example, a local z of
	/// 2 gives 0.5, which UpdateMoving uses to apply half the part's curvature.
	/// </summary>
	public float CurrentTerrainPartPercent { get { return transform.localPosition.z / 4f; } }

	private bool IsCurrentTerrainPartChanged
	{
		get
		{
			if (terrainPartChanged)
				return true;
			TerrainPart lastTerrainPart = this.lastTerrainPart;
			if (currTerrainPart != lastTerrainPart)
				return true;
			return false;
		}
	}

	private Vector3 CurrentMovingDirection { get; set; }
	private Vector3 CurrentLookingDirection { get; set; }

	/// <summary>
	/// True only if a ray of length collideRadius from the Person hits an object that Wall.IsWall
	/// accepts.
	/// </summary>
	private bool IsWall(Vector3 direction)
	{
		Ray ray = new Ray(Person.position, direction);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, collideRadius) && Wall.IsWall(hit.collider.gameObject))
			return true;
		return false;
	}
	private bool IsFirstPerson { get { return view == ViewType.FirstPerson; } }
	public Transform Person { get { return person; } }
	public Transform Character { get { return person.FindChild("Character"); } }
	private void SetCharacterVisibility(bool visibility)
	{
		CharacterRenderer.enabled = visibility;
	}
	private Transform CharacterModel { get { return Character.FindChild("Holder").GetChild(0); } }
	public Transform CharacterModelInnerHolder { get { return CharacterModel.FindChild("ModelHolder").GetChild(0); } }
	public Renderer CharacterRenderer { get { return CharacterModelInnerHolder.GetChild(1).renderer; } }
	private Animation CharacterAnimation { get { return CharacterModelInnerHolder.GetComponent<Animation>(); } }
	/// <summary>
	/// Picks the camera that UpdateCamera enables for the current view, so it always matches the
	/// camera being rendered.
	/// </summary>
	public static Camera CurrentCamera
	{
		get
		{
			if (Instance.IsFirstPerson)
				return Instance.personCamera;
			else
				return Instance.followingCamera;
		}
	}
	public static Vector3 PlayerPosition { get { return Instance.Person.transform.position; } }


	/// <summary>
	/// Constant acceleration that takes the speed from the minimum to the maximum over
	/// speedIncreasingTime; for example, min 10, max 20 and 5 s give 2.
	/// </summary>
	private float Acceleration { get { return (forwardMaxMovingSpeed - forwardMinMovingSpeed) / speedIncreasingTime; } }

	/// <summary>
	/// Distance covered since the start: uniform acceleration up to speedIncreasingTime, then
	/// constant top speed. With min 10, max 20 and 5 s, ZPosition(5) = 50 + 25 = 75 and
	/// ZPosition(7) = 75 + 2·20 = 115.
	/// </summary>
	private float ZPosition(float time)
	{
		if (time < speedIncreasingTime)
			return forwardMinMovingSpeed * time + Mathf.Pow(time, 2) * Acceleration / 2;
		else
			return forwardMinMovingSpeed * speedIncreasingTime + Mathf.Pow(speedIncreasingTime, 2) * Acceleration / 2 + forwardMaxMovingSpeed * (time - speedIncreasingTime);
	}

	private float TerrainPartPosition(float time)
	{
		return ZPosition(time) / TerrainController.PartLength;
	}

	/// <summary>
	/// Moves a known part position pos0 at time0 forward by the number of parts travelled between
	/// time0 and time.
	/// </summary>
	public float TerrainPartPositionRelative(float pos0, float time0, float time)
	{
		return pos0 + TerrainPartPosition(time) - TerrainPartPosition(time0);
	}

	/// <summary>
	/// Same linear speed ramp as ForwardMovingSpeed, but for any time rather than the current one.
	/// </summary>
	public float SpeedAtTime(float time)
	{
		if (time < speedIncreasingTime)
			return forwardMinMovingSpeed + (forwardMaxMovingSpeed - forwardMinMovingSpeed) * (time / speedIncreasingTime);
		else
			return forwardMaxMovingSpeed;
	}

	/// <summary>
	/// Inverse of ZPosition: it solves the quadratic on the ramp and the linear equation after it.
	/// With min 10, max 20 and 5 s, TimeAtZ(24) = (√(100+96) − 10)/2 = 2, and TimeAtZ(75) = (75 −
	/// 25 + 50)/20 = 5.
	/// </summary>
	public float TimeAtZ(float z)
	{
		if (z < ZPosition(speedIncreasingTime))
			return (Mathf.Sqrt(Mathf.Pow(forwardMinMovingSpeed, 2) + 2 * Acceleration * z) - forwardMinMovingSpeed) / Acceleration;
		else
			return (z - Acceleration * Mathf.Pow(speedIncreasingTime, 2) / 2 + speedIncreasingTime * (forwardMaxMovingSpeed - forwardMinMovingSpeed)) / forwardMaxMovingSpeed;
	}

	#endregion //properties

	#region fields

	#region inspector

	public GameController gameController;
	public Transform person;
	public Camera followingCamera;
	public Camera personCamera;
	public InputController inputController;
	private bool movingUp;
	private bool movingDown;
	public TerrainController terrainController;

	public float forwardMinMovingSpeed;
	public float forwardMaxMovingSpeed;
	public float speedIncreasingTime;
	public float asideMovingSpeed;
	public float stripeWidth;
	public int minStripe;
	public int maxStripe;
	public float verticalMovingExtremalShift = 0.5f;
	public float followingCameraCoeficient;
	public float movingUpTime;
	public float movingDownTime;
	public float movingUpAltitude;
	public float movingDownAltitude;
	public float movingUpXRotation;
	public float movingDownXRotation;
	public float collideRadius;

	#endregion //inspector

	/// <summary>
	/// The player's resting height; UpdateInput refreshes it only while no vertical motion runs, so
	/// dodges return to it.
	/// </summary>
	private float stationaryYPos;
	public Transform flashTexture;
	public SpecialEffectsInfo specialEffects;
	public float alcoholDecSpeed;
	public GUIText alcoholText;
	/// <summary>
	/// Last part the downward ray found, also used as the fallback in CurrentTerrainPart.
	/// </summary>
	private TerrainPart lastTerrainPart;
	private bool terrainPartChanged;

	private BoxCollider boxCollider;
	private Rigidbody rigid;

	public static PersonController Instance;

	private Vector3 followingCameraStartPos;
	private Vector3 followingCameraStartRot;

	[HideInInspector]
	public TerrainPart currTerrainPart;

	private BlinkingRenderer blink;

	[System.Serializable]
	public class SpecialEffectsInfo
	{
		public SpecialEffect MagnetEffect;
		public SpecialEffect ShieldEffect;
		public SpecialEffect WineBoosterEffect;
		public SpecialEffect CoinBoostEffect;
		public Transform RebirthEffect;
	}

	/// <summary>
	/// Static so other code can see that the run has ended; while it is set, Update only plays the
	/// fall.
	/// </summary>
	public static bool stopped;
 
 	private float gameStartTime;
 	private float movingSpeed;

 	private Motion flashMotion;
 	private bool flash;

	/// <summary>
	/// Timing and deltas for the current up/down dodge, written by UpdateInput and read by
	/// UpdateVerticalMoving. The first half arcs from startingYPos and the second half from
	/// stationaryYPos.
	/// </summary>
	private float verticalMotionStartTime;
	private float verticalMotionTime;
	private float startingYPos;
	private float startingXRotation;
	private float deltaYPosFirstHalf;
	private float deltaYPosSecondHalf;
	private float deltaXRotationFirstHalf;
	private float deltaXRotationSecondHalf;

	public float bridgeCameraAltitude;
	public float bridgeCameraRotation;
	public int followingCameraSmoothRate;
	/// <summary>
	/// Smoothed 0..1 blend that lifts the following camera by bridgeCameraAltitude; it is recreated
	/// each Restart.
	/// </summary>
	private SmoothUnit bridgeCoefficient;
	public bool IsFlyMode = true;
	private float CameraDeltaY = -7f;
	public float bridgeCameraDistance = 5f;

	private Vector3 smoothFall;
	private float minFallShifted;
	private float maxFallShifted;

	private bool rebirth;
	private bool alcoholIsOver;
 	 
	#endregion //fields

	// Use this for initialization
	private void Awake()
	{
		// Static accessors such as CurrentCamera and PlayerPosition read through this, so they
		// work only after Awake.
		Instance = this;
	}

	private void Start()
	{
		// Tuning comes from SpeedProperties, not the inspector; survival mode replaces only the
		// minimum speed.
		forwardMinMovingSpeed = SpeedProperties.Instance.forwardMinMovingSpeed;
		if (GameController.IsSurvival)
			forwardMinMovingSpeed = SpeedProperties.Instance.forwardMinMovingSpeed_Survival;
		forwardMaxMovingSpeed = SpeedProperties.Instance.forwardMaxMovingSpeed;
		speedIncreasingTime = SpeedProperties.Instance.speedIncreasingTime;
		movingUpTime = SpeedProperties.Instance.movingUpTime;
		movingDownTime = SpeedProperties.Instance.movingDownTime;
		movingUpAltitude = SpeedProperties.Instance.movingUpAltitude;
		movingDownAltitude = SpeedProperties.Instance.movingDownAltitude;
		movingUpXRotation = SpeedProperties.Instance.movingUpXRotation;
		movingDownXRotation = SpeedProperties.Instance.movingDownXRotation;
		CameraDeltaY = SpeedProperties.Instance.cameraDeltaY;
		minFallShifted = CharactersProperties.Instance.MinFallShifted;
		maxFallShifted = CharactersProperties.Instance.MaxFallShifted;

		followingCamera.transform.position = new Vector3(followingCamera.transform.position.x, SpeedProperties.Instance.CameraTransform.position.y, SpeedProperties.Instance.CameraTransform.position.z);
		followingCamera.transform.rotation = SpeedProperties.Instance.CameraTransform.rotation;
		Person.transform.position = SpeedProperties.Instance.PersonTransform.position;

		// A kinematic, gravity-free Rigidbody lets the added box collider receive trigger events
		// without physics moving the object.
		boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(2, 1.5f, 7);
		rigid = gameObject.AddComponent<Rigidbody>();
		rigid.isKinematic = true;
		rigid.useGravity = false;

		// The flash texture is sized to three times the screen, offset by one screen, so it covers
		// every edge; it starts fully transparent.
		flashTexture.guiTexture.pixelInset = new Rect(-Screen.width, -Screen.height, Screen.width * 3, Screen.height * 3);
		flashTexture.guiTexture.color = new Color(1, 1, 1, 0);

		blink = Character.FindChild("Holder").gameObject.AddComponent<BlinkingRenderer>();
		blink.period = 0.5f;
		blink.enabled = false;

		// Local camera pose saved once, as the base that UpdateMoving adds the height offsets to.
		followingCameraStartPos = followingCamera.transform.localPosition;
		followingCameraStartRot = followingCamera.transform.localRotation.eulerAngles;
	}
 
	private void SetLives()
	{
		// Walks the vehicles from best to worst and takes the lives of the first one bought; if
		// none is bought, Lives keeps its previous value.
		for (int vehicle = PlayerVehicleLives.Length - 1; vehicle >= 0; vehicle--)
			if (StoreMenuController.IsVehicleBought((PlayerVehicle)vehicle))
			{
				Lives = PlayerVehicleLives[vehicle];
				break;
			}
	}

	/// <summary>
	/// Resets per-run state, including a new trigger list that OnTriggerEnter depends on, and reads
	/// the chosen vehicle from PlayerPrefs with a default of 0.
	/// </summary>
	public void Restart()
	{
		movingUp = false;
		movingDown = false;
		stopped = false;
		terrainPartChanged = false;
		CurrentStripe = 0;
		collidersEntered = new List<Collider>();

		Vehicle = (PlayerVehicle)PlayerPrefs.GetInt("PlayerVehicle", 0);
		SetLives();

		gameStartTime = Time.time;
		RefreshAlcohol();
		alcoholIsOver = false;
		smashed = false;
		updateAnimation = true;

		IsRooster = false;
		bridgeCoefficient = new SmoothUnit(SmoothUnit.SmoothUnitType.Float, followingCameraSmoothRate);

		turning = 0;
		failed = false;
		flash = false;
		rebirth = false;
		 
		nextVerticalMotion = 0;

		// The object is detached before the ResettableObject restores, and Update reparents it
		// onto the current part on the next frame.
		transform.parent = null;
		GetComponent<ResettableObject>().Restart();
		followingCamera.GetComponent<ResettableObject>().Restart();
		Person.GetComponent<ResettableObject>().Restart();

		// Read after the resets so the resting height is the restored position, not the last
		// run's.
		stationaryYPos = Person.position.y;
		SetFirstCameraPosition();

		// The magnet effect sits at a different local offset on the UFO than on the other
		// vehicles.
		if (Vehicle == PlayerVehicle.UFOFromPluto)
			specialEffects.MagnetEffect.transform.localPosition = new Vector3(0.34f, -1.5f, specialEffects.MagnetEffect.transform.localPosition.z);
		else
			specialEffects.MagnetEffect.transform.localPosition = new Vector3(-0f, 0.7213266f, 1.262457f);
	}

	private void SetFirstCameraPosition()
	{
		// Places the first-person camera 1.5 below and 0.5 behind the Person for every vehicle
		// except TheFatDragon.
		if (Vehicle != PlayerVehicle.TheFatDragon)
			Instance.personCamera.transform.localPosition = new Vector3(0, Instance.Person.localPosition.y - 1.5f, Instance.Person.localPosition.z - 0.5f);
	}

	/// <summary>
	/// Linear ramp from min to max speed over speedIncreasingTime since the run started; for
	/// example, min 10, max 20 and 5 s give 15 after 2.5 s, and 20 from 5 s on.
	/// </summary>
	public float ForwardMovingSpeed { get { float timePart = (Time.time - gameStartTime) / speedIncreasingTime; if (timePart >= 1) return forwardMaxMovingSpeed; else return forwardMinMovingSpeed + timePart * (forwardMaxMovingSpeed - forwardMinMovingSpeed); } }
	/// <summary>
	/// Square root of the speed ratio; at four times the minimum speed it is 2, which halves dodge
	/// and lane-change durations.
	/// </summary>
	private float SpeedCoefficient { get { return Mathf.Sqrt(ForwardMovingSpeed / forwardMinMovingSpeed); } }

	// Update is called once per frame
	private void Update()
	{
		// Animation updates even when stopped so the death clip still cross-fades; everything else
		// is skipped while stopped.
		UpdateAnimation();
		if (stopped)
		{
			CharacterFallDown();
			return;
		}

		// The wormhole state is checked before the terrain lookup so a mode switch cancels the
		// vertical motion first.
		movingSpeed = ForwardMovingSpeed;
		UpdateWormHole();
		currTerrainPart = CurrentTerrainPart;
		CurrentMovingDirection = currTerrainPart.transform.forward; ;
		CurrentLookingDirection = CurrentMovingDirection;
		// Movement happens in the part's local space: zeroing local x keeps the object on the
		// part's centre line, while lanes are offsets of the Person child.
		transform.parent = currTerrainPart.transform;
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);

		UpdateCamera();
		UpdateInput();
		UpdateMoving();
		UpdateAlcohol();
		UpdateSpecialEffects();

		if (flash)
			flashTexture.guiTexture.color = new Color(1, 1, 1, flashMotion.AbstractVector.x);
	}

	private void UpdateSpecialEffects()
	{
		specialEffects.MagnetEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.GoldenStaff));
		specialEffects.ShieldEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.TigerClaw));
		specialEffects.WineBoosterEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.WineBooster));
		specialEffects.CoinBoostEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.WormHole));
	}

    public bool IsWormHole { get; private set; }

	private void UpdateWormHole()
	{
		// On either transition into or out of the wormhole (rooster) mode, the dodge is cancelled
		// and bottles are reinitialised; IsRooster then follows the power-up.
		IsWormHole = IsPowerUp(PowerUp.PowerUpType.WormHole);
		bool chickenMode = !IsRooster && IsWormHole;
		bool normalMode = IsRooster && !IsWormHole;
		 
		if (chickenMode || normalMode)
		{
			StopVerticalMoving();
			ObstaclesController.ReinitBottles();
		}

		IsRooster = IsWormHole;
	}

	/// <summary>
	/// Subtracting RoosterDeltaY (−7) raises the Person and the following camera by 7 units, then
	/// bottles are reinitialised.
	/// </summary>
	private void UpdatePersonPositionOnChickenPositionDown()
	{
		Person.position = new Vector3(Person.position.x, Person.position.y - RoosterDeltaY, Person.position.z);
		followingCamera.transform.position = new Vector3(followingCamera.transform.position.x, followingCamera.transform.position.y - RoosterDeltaY, followingCamera.transform.position.z);
		ObstaclesController.ReinitBottles();
	}

	public bool AlcoConsumptionZero { get; set; }
	public bool GodMode { get; set; }

	private void UpdateAlcohol()
	{
		// With AlcoConsumptionZero, the meter stays at 100 every frame.
		if (AlcoConsumptionZero)
			RefreshAlcohol();
		else
		{
			// The clamp comes before the decrement, so a bottle can push the meter above 100 until
			// the next frame.
			if (Alcohol > 100)
				Alcohol = 100;

			// The meter does not drain while the wormhole is attached.
			if (!PowerUp.IsPowerUpAttached(gameObject, PowerUp.PowerUpType.WormHole))
				Alcohol -= alcoholDecSpeed * Time.deltaTime;
			// Reaching 0 costs a life through Stop; if a life remains, Rebirth refills the meter
			// to 100.
			if (Alcohol <= 0)
			{
				alcoholIsOver = true;
				Stop();
			}
		}

		// Text colour goes from red at 0% to green at 100%; at 50% it is the midpoint of the two.
		alcoholText.material.color = Color.Lerp(Color.red, Color.green, Alcohol / 100);
		alcoholText.text = string.Format("Alcohol: {0:0}%", Alcohol);
	}

	public bool IsPowerUp(PowerUp.PowerUpType type)
	{
        return PowerUp.IsPowerUpAttached(gameObject, type);
	}

	public bool IsPowerUp()
	{
		return gameObject.GetComponent<PowerUp>() != null;
	}

	private bool IsTriggerEntered(Collider col)
	{
        // Checks whether this collider is already in the entered list; OnTriggerEnter uses it to
        // ignore a repeated enter before the exit.
        return collidersEntered.Any(col_ => col_ == col);
	}

	private void ShowFlash()
	{
		// Only one flash runs at a time. An abstract Motion fades x from 1 to 0 over 1 s, Update
		// copies that value into the texture alpha, and the end callback hides the texture.
		if (flash)
			return;

		flash = true;
		flashTexture.gameObject.SetActive(true);
		flashTexture.guiTexture.color = new Color(1, 1, 1, 1);
		flashMotion = Motion.AddMotion(gameObject, Motion.MotionType.Abstract, Motion.BehaviourType.FromTo, Motion.FunctionType.Linear, 1f, 0, new Vector3(1, 0, 0), new Vector3(0, 0, 0), false);
		flashMotion.OnEnd += delegate()
		{
			flash = false;
			flashTexture.gameObject.SetActive(false);
		};
	}
 
	private List<Collider> collidersEntered;
	private int lastBottleIndex;
	private int nextVerticalMotion = 0;

	private void OnTriggerEnter(Collider col)
	{
		// Colliders are recorded so a second enter is ignored; pickups remove their collider again
		// because the object returns to the pool and may come back later.
		if (IsTriggerEntered(col))
			return;

		collidersEntered.Add(col);

		Obstacle obstacle = Obstacle.ObstacleRecursively(col.gameObject);
		if (obstacle != null)
		{
			// An obstacle does no harm under TigerClaw, the wormhole or GodMode.
			bool stopPowers = IsPowerUp(PowerUp.PowerUpType.TigerClaw) || IsPowerUp(PowerUp.PowerUpType.WormHole) || GodMode;
			// It is also dodged in the first half of a jump if its avoid way is Up or UpDown, or
			// in the first half of a bend if it is Down or UpDown.
			bool stopMove = IsVerticalMovingFirstHalf && (movingUp && (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up || obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown) || movingDown && (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Down || obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown));
			// During the rebirth window the player cannot be smashed either; otherwise a hit costs
			// a life through Stop.
			if (!stopPowers && !stopMove && !rebirth)
			{
				smashed = true;
				Stop();

				Dictionary<string, string> eventParameters = new Dictionary<string, string>();
				string[] obstacles = { "Obstacle", "Arc", "Dragon", "DragonRight", "DragonLeft", "Portal", "Alcohol", "Claw", "Bonus", "Bridge", "WineBooster", "GoldenStaff", "ArcLanterns", "DragonsFire", "PortalEnd", "ArcLeft", "ArcMiddle", "ArcRight" };

				eventParameters.Add("Obstacle", obstacles[(int)obstacle.Type]);
			}
		}
		else if (Obstacle.IsAlcohol(col.transform.parent.gameObject))
		{

			// If this bottle comes exactly AlcoholPeriod parts after the previous one, the sound
			// chain continues; any other gap starts a new chain.
			if (CurrentTerrainPart.IndexNumber - lastBottleIndex == ObstaclesController.Instance.AlcoholPeriod)
				BottlesSoundsController.PlayNext();
			else
				BottlesSoundsController.PlayNew();
			lastBottleIndex = CurrentTerrainPart.IndexNumber;

			StatsController.Instance.ReportBottle(IsPowerUp(PowerUp.PowerUpType.WineBooster));
			Alcohol += BottleAlcohol;
            ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
		}
		else if (Obstacle.IsWineBooster(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(bottleHugeSound);
			// The booster adds a life now, and OnTwoLiveEnd may take it back when the power-up
			// ends.
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.WineBooster, OnTwoLiveEnd);
			Lives++;
            wasUsedTwoLives = false;
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.WineBooster);
		}
		else if (Obstacle.IsGoldenStaff(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(magnetSound);
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.GoldenStaff, null);
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.GoldenStaff);
		}
		else if (Obstacle.IsPortal(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(roosterSound);
			// ShowFlash runs now and is also the power-up's end callback, so the screen flashes on
			// entering and on leaving.
			float wormholeDuration = PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.WormHole, ShowFlash);
			ShowFlash();

			int currentIndex = currTerrainPart.IndexNumber;
			// Index of the part the player will reach when the wormhole ends, from the run time at
			// that moment.
			int posIndex = Mathf.FloorToInt(TerrainPartPosition(Time.time + wormholeDuration - GameController.StartTime));
			// Clears queued obstacles from here up to 50 parts past the exit, hides the visible
			// ones, and queues a PortalEnd at the exit part.
			ObstaclesController.RemoveObstacleRequests(currentIndex, posIndex - currentIndex + 50);
			ObstaclesController.HideCurrentObstacles();
			ObstaclesController.AddObstacleRequest(Obstacle.ObstacleType.PortalEnd, null, posIndex);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.WormHole);
		}
		else if (Obstacle.IsClaw(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(tigerPowerSound);
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.TigerClaw, null);
            ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.TigerClaw);
        }
	}



    private void OnTwoLiveEnd()
    {
        // Removes the booster's extra life only if no life was lost while it was active; for
        // example, 1 → 2 on pickup and back to 1 at the end, but a crash during it leaves 1.
        if (Lives >= 2 && !wasUsedTwoLives)
            Lives--;
    }

	/// <summary>
	/// Forgetting the collider lets the same object trigger again after the player leaves it.
	/// </summary>
	private void OnTriggerExit(Collider col)
	{
		if (IsTriggerEntered(col))
			collidersEntered.Remove(col);
	}

	private void UpdateCamera()
	{
		if (IsFirstPerson)
		{
			followingCamera.enabled = false;
			personCamera.enabled = true;
		}
		else
		{
			followingCamera.enabled = true;
			personCamera.enabled = false;
		}
	}

	private void UpdateInput()
	{
		// The resting height follows the Person only while it is neither jumping nor bending.
		if (!IsVerticalMotion)
			stationaryYPos = Person.position.y;

		if (!IsRooster)
		{
			bool swipeUp = inputController.IsInput(InputController.InputType.SwipeUp);
			bool swipeDown = inputController.IsInput(InputController.InputType.SwipeDown);
			// A swipe in the same direction during the second half of that motion is queued and
			// replayed once the motion ends.
			if (((swipeUp && movingUp) || (swipeDown && movingDown)) && IsVerticalMotion && !IsVerticalMovingFirstHalf)
				nextVerticalMotion = swipeUp ? 1 : -1;
			if (!IsVerticalMotion && nextVerticalMotion != 0)
			{
				if (nextVerticalMotion == 1)
					swipeUp = true;
				else
					swipeDown = true;
				nextVerticalMotion = 0;
			}

			// Any new jump or bend resets its timing and first-half deltas and records the current
			// height and camera pitch.
			if ((swipeDown && !movingDown) || (swipeUp && !movingUp))
			{
				deltaYPosFirstHalf = deltaXRotationFirstHalf = 0;
				verticalMotionStartTime = Time.time;
				startingYPos = Person.position.y;
				startingXRotation = personCamera.transform.localRotation.eulerAngles.x;
			}
			// A reverse swipe mid-motion cancels it; the new first half then starts from the
			// current height and aims at stationaryYPos plus the new altitude.
			if ((movingUp && swipeDown) || (movingDown && swipeUp))
			{
				movingUp = movingDown = false;
				deltaYPosFirstHalf = stationaryYPos - Person.position.y;
				deltaXRotationFirstHalf = startingXRotation - personCamera.transform.localRotation.eulerAngles.x; ;
			}

			if (swipeDown || swipeUp)
			{
				if (swipeUp && !movingUp)
				{
					movingUp = true;
					deltaYPosFirstHalf += movingUpAltitude;
					deltaXRotationFirstHalf += movingUpXRotation;

					deltaYPosSecondHalf = movingUpAltitude;
					deltaXRotationSecondHalf = movingUpXRotation;
					// Dodges get shorter as speed rises; for example, a 1 s jump takes 0.5 s when
					// SpeedCoefficient is 2.
					verticalMotionTime = movingUpTime / SpeedCoefficient;
				}
				else if (swipeDown && !movingDown)
				{
					movingDown = true;
					deltaYPosFirstHalf += movingDownAltitude;
					deltaXRotationFirstHalf += movingDownXRotation;

					deltaYPosSecondHalf = movingDownAltitude;
					deltaXRotationSecondHalf = movingDownXRotation;
					verticalMotionTime = movingDownTime / SpeedCoefficient;
				}
			}
		}

		bool swipeRight = inputController.IsInput(InputController.InputType.SwipeRight);
		bool swipeLeft = inputController.IsInput(InputController.InputType.SwipeLeft);

		// Lane changes stay within minStripe..maxStripe; swipes past an edge are ignored.
		if (swipeRight && CurrentStripe < maxStripe)
			Turn(true);
		else if (swipeLeft && CurrentStripe > minStripe)
			Turn(false);

		if (movingUp && CurrentStripe < maxStripe)
			UpAnimationDuration();
		else if (movingDown && CurrentStripe > minStripe)
			UpAnimationDuration();
	}
	private int turning = 0;

	private float turningTime;
	/// <summary>
	/// The lane index changes at once while a Motion moves the Person to CurrentStripe·stripeWidth.
	/// The duration is 1/(asideMovingSpeed·SpeedCoefficient), for example 0.25 s at speed 4 and
	/// coefficient 1, and it also sets the left/right clip lengths.
	/// </summary>
	private void Turn(bool right)
	{
 		CurrentStripe += right ? 1 : -1;
		turning = right ? 1 : -1;
		turningTime = 1 / (asideMovingSpeed*SpeedCoefficient);
		Tools.SetAnimationDuration(CharacterAnimation, "right", turningTime);
		Tools.SetAnimationDuration(CharacterAnimation, "left", turningTime);
		Motion turn = Motion.AddMotion(Person.gameObject, Motion.MotionType.Position, Motion.BehaviourType.To, Motion.FunctionType.Smooth, turningTime, 0, new Vector3(CurrentStripe * stripeWidth, 0, 0), Vector3.zero, true, false, false, true, false);
		// Clearing turning lets UpdateMoving snap the Person to the exact lane again.
		turn.OnEnd += delegate { turning = 0; };
 	}

	private void UpAnimationDuration()
	{
		// Sets the jump and bend clips to one second plus the lane-change time.
		turningTime = 1 + 1 / (asideMovingSpeed * SpeedCoefficient);
		Tools.SetAnimationDuration(CharacterAnimation, "bend", turningTime);
		Tools.SetAnimationDuration(CharacterAnimation, "jump", turningTime);
	}

	void UpdateMoving()
	{
  		// Advances along the part's local z; Update then reparents to the next part when the ray
  		// finds it.
  		transform.localPosition += Vector3.forward * movingSpeed * Time.deltaTime;

 		// IsBridgeCameraEnabled is a false constant, so the bridge blend is always fed 0; only the
 		// rooster fly offset CameraDeltaY changes the height.
 		bridgeCoefficient.Add(IsBridgeCameraEnabled && IsRooster ? 1f : 0f);
 		float bridgeCoefficientVal = bridgeCoefficient.GetSmoothFloat();
		followingCamera.transform.localPosition = followingCameraStartPos + Vector3.up * (bridgeCameraAltitude * bridgeCoefficientVal + ((IsRooster && IsFlyMode) ? CameraDeltaY : 0)); 

		transform.LookAt(transform.position + CurrentLookingDirection);
		// Turns the object by the curvature times its progress through the part, so it follows
		// curved parts.
		Vector3 curveRotation = new Vector3(0, -CurrentTerrainPartPercent * currTerrainPart.curvature, 0);
		transform.Rotate(curveRotation);

		boxCollider.center = Person.transform.localPosition - new Vector3(0, -0.5f, 1.5f);

		UpdateVerticalMoving();

		// The left operand is read before the CurrentTerrainPart getter updates lastTerrainPart,
		// so this fires once on the frame a new part is first seen and counts one unit of
		// distance.
		if (lastTerrainPart.IndexNumber != CurrentTerrainPart.IndexNumber)
		{
			StatsController.Instance.ReportDistance(1);
			if (Vehicle == PlayerVehicle.TheFatDragon)
				StatsController.Instance.ReportDistanceOnDragon(1);
		}
		// Outside a lane change, the Person is pinned to its lane's x.
		if (turning == 0)
			Person.localPosition = new Vector3(CurrentStripe * stripeWidth, Person.localPosition.y, Person.localPosition.z);
		// The following camera follows the Person sideways, scaled by followingCameraCoeficient.
		followingCamera.transform.localPosition = new Vector3(Person.localPosition.x * followingCameraCoeficient, followingCamera.transform.localPosition.y, followingCamera.transform.localPosition.z);
	}
	private bool failed;
	private Vector3 fallPosition;
	/// <summary>
	/// On the first call it picks a random side and a target shifted by
	/// MinFallShifted..MaxFallShifted at height 3.75. A left fall also flips the x velocity sign.
	/// Each later call eases the Person towards the target with SmoothDamp and keeps the camera
	/// aimed at it.
	/// </summary>
	void CharacterFallDown()
	{
		if (!failed)
		{
			failed = true;
			if (Tools.RandomBool)
				fallPosition.x = person.transform.position.x + Random.Range(minFallShifted, maxFallShifted);
			else
			{
				fallPosition.x = person.transform.position.x - Random.Range(minFallShifted, maxFallShifted);
				fallVelocity.x *= -1;
			}
			fallPosition.y = 3.75f;
			fallPosition.z = person.transform.position.z;
		}
		if (failed)
		{
			smoothFall.x = Mathf.SmoothDamp(person.transform.position.x, fallPosition.x, ref fallVelocity.x, fallTime);
			smoothFall.y = Mathf.SmoothDamp(person.transform.position.y, fallPosition.y, ref fallVelocity.y, fallTime);
			smoothFall.z = Mathf.SmoothDamp(person.transform.position.z, fallPosition.z, ref fallVelocity.z, fallTime);
			person.transform.position = new Vector3(smoothFall.x, smoothFall.y, smoothFall.z);
			followingCamera.transform.LookAt(person.transform);
 		}
	}
	private Vector3 fallVelocity = new Vector3(0.5f, 0, 5);
	private float fallTime = 0.5f;

	private float VerticalMovingTimeCoefficient
	{
		get
		{
			// Maps elapsed/duration piecewise so the raw fraction verticalMovingExtremalShift
			// becomes 0.5, the top of the arc. With 0.25, a raw 0.125 gives 0.25, a raw 0.25 gives
			// 0.5, and a raw 0.625 gives 0.75.
			float ret = (Time.time - verticalMotionStartTime) / verticalMotionTime;
			if (ret < verticalMovingExtremalShift)
				ret *= 0.5f / verticalMovingExtremalShift;
			else
				ret = 0.5f + (ret - verticalMovingExtremalShift) * 0.5f / (1 - verticalMovingExtremalShift);
			return ret;
		}
	}

	private bool IsVerticalMovingFirstHalf { get { return VerticalMovingTimeCoefficient < 0.5f; } }

	void UpdateVerticalMoving()
 	{
		if (!IsVerticalMotion)
			return;
		float rotX = startingXRotation;
		// The first half is based on the starting height and the second on the resting height, so
		// a reversed motion still lands at rest.
		float yPos = IsVerticalMovingFirstHalf ? startingYPos : stationaryYPos;
		if (VerticalMovingTimeCoefficient < 1)
		{
			if (movingUp)
			{
 				// 1 − |2c−1|² is 0 at both ends and 1 at mid-motion; for example, at c = 0.25 the
 				// jump is 75% of its delta.
 				yPos += (IsVerticalMovingFirstHalf ? deltaYPosFirstHalf : deltaYPosSecondHalf) * (-Mathf.Pow(Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 2) + 1);
				rotX += (IsVerticalMovingFirstHalf ? deltaXRotationFirstHalf : deltaXRotationSecondHalf) * (-Mathf.Pow(Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 2) + 1);
			}
			else if (movingDown)
			{
				// The cubic gives a flatter bottom; at c = 0.25 the bend is 87.5% of its delta.
				yPos += (IsVerticalMovingFirstHalf ? deltaYPosFirstHalf : deltaYPosSecondHalf) * (-Mathf.Pow(Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 3) + 1);
				rotX += (IsVerticalMovingFirstHalf ? deltaXRotationFirstHalf : deltaXRotationSecondHalf) * (-Mathf.Pow(Mathf.Abs(2 * VerticalMovingTimeCoefficient - 1), 3) + 1);
			}

 			Person.position = new Vector3(Person.position.x, yPos, Person.position.z);
			personCamera.transform.localRotation = Quaternion.Euler(rotX, personCamera.transform.localRotation.eulerAngles.y, personCamera.transform.localRotation.eulerAngles.z);
		}
		else
		{
 			// Once the motion finishes, both flags clear and the height and pitch snap back to
 			// rest.
 			movingUp = false;
			movingDown = false;
			Person.position = new Vector3(Person.position.x, stationaryYPos, Person.position.z);
			personCamera.transform.localRotation = Quaternion.Euler(startingXRotation, personCamera.transform.localRotation.eulerAngles.y, personCamera.transform.localRotation.eulerAngles.z);
		}
	}

	void StopVerticalMoving()
	{
		// Backdating the start by two durations pushes the coefficient past 1, so this update ends
		// the motion at once.
		verticalMotionStartTime = Time.time - 2 * verticalMotionTime;
		UpdateVerticalMoving();
	}

	private bool updateAnimation;
	void UpdateAnimation()
	{
		// Once the death clip starts, updates stop until Restart sets updateAnimation again. A
		// jump or bend takes precedence over lane-change clips.
		if (!updateAnimation)
			return;

		if (smashed)
		{
			CharacterAnimation.CrossFade("death");
			updateAnimation = false;
		}
		else if (alcoholIsOver)
		{
			CharacterAnimation.CrossFade("death");
 			updateAnimation = false;
		}
		else if (IsVerticalMotion)
		{
			if (movingUp)
				CharacterAnimation.CrossFade("jump");
			if (movingDown)
				CharacterAnimation.CrossFade("bend");
		}
		else if (turning != 0)
			CharacterAnimation.CrossFade(turning == 1 ? "right" : "left");
		else
			CharacterAnimation.CrossFade("flying");
	}

	public AudioClip rebirthAudio { get { return SingletonMono<SoundsProperties>.Instance.rebirthAudio; } }
	public bool smashed;

	void Rebirth()
	{
		// The rebirth flag guards against repeat calls and keeps obstacles harmless for
		// RebirthTime seconds while the character blinks; a Waiter clears it.
		if (rebirth)
			return;
		rebirth = true;
  		RefreshAlcohol();
		smashed = false;
		alcoholIsOver = false;
		ShowRebirthEffect();
		blink.enabled = true;
		Waiter wait = gameObject.AddComponent<Waiter>();
		wait.WaitingTime = RebirthTime;
		wait.OnEnd += delegate { rebirth = false; blink.enabled = false; };
	}

	private const float RebirthTime = 4f;
	void ShowRebirthEffect()
	{
		// The effect is placed at the character's SpecialEffects x/z and at the terrain's height
		// in this object's local space.
		Vector3 position = Character.FindChild("SpecialEffects").localPosition;
		float groundOffset = transform.InverseTransformPoint(TerrainController.Instance.transform.position).y;
		Transform effect = Instantiate(specialEffects.RebirthEffect) as Transform;
		effect.parent = Character;
		effect.rotation = Quaternion.identity;
		effect.localPosition = new Vector3(position.x, groundOffset, position.z);
	}

 	void Stop()
 	{
			// Every crash or empty meter costs a life. With lives left, the player is reborn and
			// the booster's life counts as used. Otherwise movement stops, all Motions are removed
			// and the game ends.
			Lives--;
			if (Lives > 0)
			{
                wasUsedTwoLives = true;
                AudioController.PlaySound(rebirthAudio);
				Rebirth();
			}
			else
			{
				AudioController.PlaySound(crashSound);
                stopped = true;

				Motion.RemoveMotions(gameObject);
				Motion.RemoveMotions(Person.gameObject);

 				gameController.GameOver();
			}
 	}
}
