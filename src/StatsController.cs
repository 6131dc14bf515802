/*
 * Keeps the current run's score, distance and coins in memory, while the totals, best figures and
 * coin balance live in PlayerPrefs and are read fresh on each get. The Report methods raise the
 * run figures, check them against achievement marks and refresh the HUD. SaveRun then folds the
 * run into the saved totals. Each achievement earned is stored as a PlayerPrefs flag, so it is
 * earned only once. Earning one also raises AchievementsController's static count, which increases
 * the multiplier for later distance.
 */
using UnityEngine;

/// <summary>
/// The figures of the current run, the totals saved in PlayerPrefs, the coin balance and the
/// achievements that the figures earn.
/// </summary>
public class StatsController : MonoBehaviour
{
	private const string HighestScoreKey = "HighestScore";
	private const string LongestFlyKey = "LongestFly";
	private const string MaxBottlesKey = "MaxBottles";
	private const string TotalGamesKey = "TotalGames";
	private const string TotalDistanceKey = "TotalDistance";
	private const string TotalBottlesKey = "TotalBottles";
	private const string PowerUpTakenPostfix = "TakenCount";
	/// <summary>
	/// Power-up counts are stored in PlayerPrefs, so the 20 pickups add up across runs, not within
	/// a single run.
	/// </summary>
	private const int PowerUpTakenMark = 20;

	/// <summary>
	/// Paired by index with BottlesAchievements: CheckMarks reads achievementIds[i] for every i of
	/// the marks, so both arrays must keep the same length and order.
	/// </summary>
	private static readonly int[] BottlesMarks = { 200, 300, 600, 900, 1200, 1500, 1800, 2100 };
	private static readonly string[] BottlesAchievements =
	{
		AchievementsController.Collect200BottlesId, AchievementsController.Collect300BottlesId, AchievementsController.Collect600BottlesId,
		AchievementsController.Collect900BottlesId, AchievementsController.Collect1200BottlesId, AchievementsController.Collect1500BottlesId,
		AchievementsController.Collect1800BottlesId, AchievementsController.Collect2100BottlesId
	};
	/// <summary>
	/// Paired by index with ScoreAchievements, in the same way as the bottle marks.
	/// </summary>
	private static readonly int[] ScoreMarks = { 50000, 100000, 250000, 500000, 750000, 1000000 };
	private static readonly string[] ScoreAchievements =
	{
		AchievementsController.Score50000PointsId, AchievementsController.Score100000PointsId, AchievementsController.Score250000PointsId,
		AchievementsController.Score500000PointsId, AchievementsController.Score750000PointsId, AchievementsController.Score1MillionPointsId
	};
	private const int FlyMark = 1000;
	private const int DragonMark = 500;

	/// <summary>
	/// Run-only dragon distance: ResetRun clears it and SaveRun does not store it.
	/// </summary>
	private int distanceOnDragon;

	public static StatsController Instance { get; private set; }

	public int Score { get; private set; }
	public int Distance { get; private set; }
	public int BottlesCount { get; private set; }

	/// <summary>
	/// Each achievement earned in this run raises the multiplier by one.
	/// </summary>
	public int Multiplier
	{
		// For example, two achievements earned so far make the multiplier 3. ResetRun does not
		// clear this count.
		get { return 1 + AchievementsController.numAchievementsInGame; }
	}

	public int HighestScore { get { return PlayerPrefs.GetInt(HighestScoreKey, 0); } }
	public int LongestFly { get { return PlayerPrefs.GetInt(LongestFlyKey, 0); } }
	public int MaxBottles { get { return PlayerPrefs.GetInt(MaxBottlesKey, 0); } }
	public int TotalGames { get { return PlayerPrefs.GetInt(TotalGamesKey, 0); } }
	public int TotalDistance { get { return PlayerPrefs.GetInt(TotalDistanceKey, 0); } }

	/// <summary>
	/// The coin balance.
	/// </summary>
	public int TotalBottles { get { return PlayerPrefs.GetInt(TotalBottlesKey, 0); } }

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Takes the price from the coin balance when it covers it.
	/// </summary>
	public static bool TakeBottleLikeGameCoins(int price)
	{
		// For example, with a balance of 150, a price of 200 returns false and changes nothing,
		// while a price of 100 saves 50 and returns true.
		int balance = PlayerPrefs.GetInt(TotalBottlesKey, 0);
		if (balance < price)
		{
			return false;
		}
		PlayerPrefs.SetInt(TotalBottlesKey, balance - price);
		PlayerPrefs.Save();
		return true;
	}

	public void BuyBottleOnStore(int count)
	{
		PlayerPrefs.SetInt(TotalBottlesKey, TotalBottles + count);
		PlayerPrefs.Save();
	}

	public void ResetRun()
	{
		Score = 0;
		Distance = 0;
		BottlesCount = 0;
		distanceOnDragon = 0;
		UpdateHud();
	}

	public void ReportDistance(int distance)
	{
		Distance += distance;
		// The multiplier is read before this call's own marks are checked, so an achievement
		// earned here raises only later distance. For example, 10 metres at a multiplier of 2 adds
		// 20 points.
		Score += distance * Multiplier;
		CheckMarks(Distance, new[] { FlyMark }, new[] { AchievementsController.Fly1000MetersId });
		CheckMarks(Score, ScoreMarks, ScoreAchievements);
		UpdateHud();
	}

	public void ReportBottle(bool isDouble)
	{
		// A double bottle adds 2, so the count can jump past a mark; the >= test still catches it,
		// for example going from 199 to 201 passes the 200 mark.
		BottlesCount += isDouble ? 2 : 1;
		CheckMarks(BottlesCount, BottlesMarks, BottlesAchievements);
		UpdateHud();
	}

	public void ReportDistanceOnDragon(int distance)
	{
		distanceOnDragon += distance;
		// No HUD refresh here, because dragon distance is not shown.
		CheckMarks(distanceOnDragon, new[] { DragonMark }, new[] { AchievementsController.FlyDragonFor500MetersId });
	}

	public void ReportPowerUpTaken(PowerUp.PowerUpType type)
	{
		// The key is the enum name plus the postfix, for example TigerClawTakenCount. Types not
		// listed in the switch are still counted but earn nothing.
		string key = type + PowerUpTakenPostfix;
		int taken = PlayerPrefs.GetInt(key, 0) + 1;
		PlayerPrefs.SetInt(key, taken);
		switch (type)
		{
			case PowerUp.PowerUpType.GoldenStaff:
				CheckMarks(taken, new[] { PowerUpTakenMark }, new[] { AchievementsController.CollectGoldenBar20TimesId });
				break;
			case PowerUp.PowerUpType.TigerClaw:
				CheckMarks(taken, new[] { PowerUpTakenMark }, new[] { AchievementsController.CollectTigerClaw20TimesId });
				break;
			case PowerUp.PowerUpType.WineBooster:
				CheckMarks(taken, new[] { PowerUpTakenMark }, new[] { AchievementsController.Collect2XMegaBottle20TimesId });
				break;
			case PowerUp.PowerUpType.WormHole:
				CheckMarks(taken, new[] { PowerUpTakenMark }, new[] { AchievementsController.CollectWormhole20TimesId });
				break;
		}
	}

	/// <summary>
	/// Saves the run into the totals and adds its coins to the balance; called when the run ends.
	/// </summary>
	public void SaveRun()
	{
		// Each total is read before it is written. The run's coins join the balance, and the best
		// figures keep the larger of the saved and run values.
		PlayerPrefs.SetInt(TotalGamesKey, TotalGames + 1);
		PlayerPrefs.SetInt(TotalDistanceKey, TotalDistance + Distance);
		PlayerPrefs.SetInt(TotalBottlesKey, TotalBottles + BottlesCount);
		PlayerPrefs.SetInt(HighestScoreKey, Mathf.Max(HighestScore, Score));
		PlayerPrefs.SetInt(LongestFlyKey, Mathf.Max(LongestFly, Distance));
		PlayerPrefs.SetInt(MaxBottlesKey, Mathf.Max(MaxBottles, BottlesCount));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Marks each achievement whose mark the figure has reached, once.
	/// </summary>
	private void CheckMarks(int figure, int[] marks, string[] achievementIds)
	{
		// Each mark is checked on its own, so one call can earn several achievements. For example,
		// a score going from 90000 to 260000 earns 100000 and 250000 together, while 50000, if
		// already flagged, is skipped.
		for (int i = 0; i != marks.Length; i++)
		{
			string key = AchievementsController.IsAchievedPrefix + achievementIds[i];
			if (figure >= marks[i] && PlayerPrefs.GetInt(key, 0) == 0)
			{
				PlayerPrefs.SetInt(key, 1);
				AchievementsController.numAchievementsInGame++;
				AchievementsController.ReportAchievement(achievementIds[i]);
			}
		}
	}

	private void UpdateHud()
	{
		// Returns without doing anything when there is no UIController, so the figures still
		// update without a HUD.
		if (UIController.Instance == null)
		{
			return;
		}
		InGameController hud = UIController.Instance.inGameMenu;
		// N0 groups thousands using the current culture, for example 1234567 gives 1,234,567 in
		// en-US.
		hud.ScoreText = string.Format("{0:N0}", Score);
		hud.CoinText = string.Format("{0}", BottlesCount);
		hud.MultiplerText = string.Format("{0} x", Multiplier);
	}
}
