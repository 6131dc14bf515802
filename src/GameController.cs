using UnityEngine;

/// <summary>
/// Runs the game scene: starts and restarts the run, pauses and resumes it, ends it and leaves
/// the scene.
/// </summary>
public class GameController : MonoBehaviour
{
	public enum GameMode { Normal = 0, Survival }

	public static GameController Instance { get; private set; }

	public static bool IsPaused { get; private set; }

	/// <summary>
	/// Game time when the run began.
	/// </summary>
	public static float StartTime { get; private set; }

	/// <summary>
	/// The mode chosen in the location menu.
	/// </summary>
	public GameMode Mode
	{
		get { return (GameMode)PlayerPrefs.GetInt("GameMode", 0); }
	}

	public static bool IsSurvival
	{
		get { return (GameMode)PlayerPrefs.GetInt("GameMode", 0) == GameMode.Survival; }
	}

	/// <summary>
	/// The "Tutorial" option, on until the tutorial has been played through.
	/// </summary>
	public static bool IsTutorial
	{
		get { return PlayerPrefs.GetInt("Tutorial", 1) == 1; }
		set { PlayerPrefs.SetInt("Tutorial", value ? 1 : 0); }
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		StartRun();
	}

	/// <summary>
	/// Resets and starts everything that a run needs.
	/// </summary>
	private void StartRun()
	{
		IsPaused = false;
		Time.timeScale = 1f;
		StartTime = Time.time;

		PersonController person = PersonController.Instance;
		PowerUp.UnattachPowerUps(person.gameObject);
		person.AlcoConsumptionZero = !IsSurvival;
		person.Restart();
		PersonController.PersonView = PlayerPrefs.GetInt("Camera", 0) == 1 ? PersonController.ViewType.FirstPerson : PersonController.ViewType.ThirdPerson;

		ObjectsPool.Instance.Restart();
		ObstaclesController.Instance.Restart();
		StatsController.Instance.ResetRun();
		AchievementsController.ResetAchievementsInGameCounter();
		BuildingsController.Instance.Restart();
		TerrainController.Instance.Restart();

		UIController.Instance.SetUiType(UIController.UIType.InGame);
	}

	public static void Pause()
	{
		IsPaused = true;
		Time.timeScale = 0f;
		UIController.Instance.SetUiType(UIController.UIType.Pause);
	}

	public static void Resume()
	{
		IsPaused = false;
		Time.timeScale = 1f;
		UIController.Instance.SetUiType(UIController.UIType.InGame);
	}

	/// <summary>
	/// The last life is lost: the run is saved, an ad is shown, then the death screen.
	/// </summary>
	public void GameOver()
	{
		StatsController.Instance.SaveRun();
		UnityAdsController.ShowAds(() => UIController.Instance.SetUiType(UIController.UIType.DeathScreen));
	}

	/// <summary>
	/// Loads a level: 1 plays again, 0 returns to the menu.
	/// </summary>
	public void Reset(int level)
	{
		IsPaused = false;
		Time.timeScale = 1f;
		Application.LoadLevel(level);
	}

	/// <summary>
	/// A tournament started while in the game: the run starts again in Normal mode.
	/// </summary>
	public void DidTournamentStartWithDetails(NPTournamentStartDataContainer data)
	{
		PlayerPrefs.SetInt("GameMode", (int)GameMode.Normal);
		StartRun();
	}
}
