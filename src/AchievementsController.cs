/*
 * Lists the game's achievement ids and, on start, reports every achievement saved as earned but
 * not yet reported. Earned and reported state live in PlayerPrefs as 0 or 1 ints, under keys made
 * by joining a prefix to an id. The Start method sets the static Instance, zeroes the in-game
 * counter, then runs the report pass. That pass sends each id to ReportAchievement, which reports it
 * through Social and, on success, marks it reported.
 */
using UnityEngine;
using System;


public class AchievementsController : MonoBehaviour 
{
    /// <summary>
    /// Some constant names differ from the item named inside their id string; code refers to the
    /// constant, and the string is what PlayerPrefs keys and reports use.
    /// </summary>
    public const string FlyDragonFor500MetersId = "in.ellavel.gangnamrun.flydragonfor500meters";
    public const string Collect200BottlesId = "in.ellavel.gangnamrun.collect200gems";
    public const string Score50000PointsId = "in.ellavel.gangnamrun.score50000points";
    public const string Fly1000MetersId = "in.ellavel.gangnamrun.fly1000meters";
    public const string Score100000PointsId = "in.ellavel.gangnamrun.score100000points";
    public const string Collect300BottlesId = "in.ellavel.gangnamrun.collect300gems";
    public const string CollectGoldenBar20TimesId = "in.ellavel.gangnamrun.collectmagnet20times";
    public const string FullyUpgradeGoldenBarId = "in.ellavel.gangnamrun.fullyupgrademagnet";
    public const string Collect600BottlesId = "in.ellavel.gangnamrun.collect600gems";
    public const string Score250000PointsId = "in.ellavel.gangnamrun.score250000points";
    public const string Collect900BottlesId = "in.ellavel.gangnamrun.collect900gems";
    public const string UnlockHoverBoardId = "in.ellavel.gangnamrun.unlockhoverboard";
    public const string CollectTigerClaw20TimesId = "in.ellavel.gangnamrun.collectshield20times";
    public const string FullyUpgradeTigerClawId = "in.ellavel.gangnamrun.fullyupgradeshield";
    public const string Collect1200BottlesId = "in.ellavel.gangnamrun.collect1200gems";
    public const string Score500000PointsId = "in.ellavel.gangnamrun.score500000points";
    public const string Collect2XMegaBottle20TimesId = "in.ellavel.gangnamrun.collect2xbigbite20times";
    public const string FullyUpgrade2XMegaBottleId = "in.ellavel.gangnamrun.fullyupgrade2xbigbite";
    public const string Collect1500BottlesId = "in.ellavel.gangnamrun.collect1500gems";
    public const string UnlockStolenCapeId = "in.ellavel.gangnamrun.unlockstolencape";
    public const string Collect1800BottlesId = "in.ellavel.gangnamrun.collect1800gems";
    public const string CollectWormhole20TimesId = "in.ellavel.gangnamrun.collectdoodledoo20times";
    public const string Score750000PointsId = "in.ellavel.gangnamrun.score750000points";
    public const string FullyUpgradeWormholeId = "in.ellavel.gangnamrun.fullyupgradedoodledoo";
    public const string UnlockUFOfromPlutoId = "in.ellavel.gangnamrun.unlockufofrompluto";
    public const string Collect2100BottlesId = "in.ellavel.gangnamrun.collect2100gems";
    public const string Score1MillionPointsId = "in.ellavel.gangnamrun.score1millionpoints";
    /// <summary>
    /// Prepended to an id to form the PlayerPrefs key holding whether it was earned.
    /// </summary>
    public const string IsAchievedPrefix = "IsAchieved";
    /// <summary>
    /// Prepended to an id to form the key holding whether it was reported.
    /// </summary>
    public const string IsReportedPrefix = "IsReported";

    /// <summary>
    /// The report pass walks only this array, so an id added above but left out of it is never
    /// reported at start.
    /// </summary>
    private static readonly string[] achievementsIdArray = new string[]
    {
        FlyDragonFor500MetersId,                Collect200BottlesId,                    Collect300BottlesId,                    Collect600BottlesId,                    Collect900BottlesId,
        Collect1200BottlesId,                   Collect1500BottlesId,                   Collect1800BottlesId,                   Collect2100BottlesId,                   Score50000PointsId,                     
        Score100000PointsId,                    Score250000PointsId,                    Score500000PointsId,                    Score750000PointsId,                    Score1MillionPointsId,                  
        Fly1000MetersId,                        CollectGoldenBar20TimesId,              CollectTigerClaw20TimesId,              Collect2XMegaBottle20TimesId,           CollectWormhole20TimesId,               
        FullyUpgradeGoldenBarId,                FullyUpgradeTigerClawId,                FullyUpgrade2XMegaBottleId,             FullyUpgradeWormholeId,                 UnlockHoverBoardId,                     
        UnlockStolenCapeId,                     UnlockUFOfromPlutoId
    };
    
    /// <summary>
    /// Set in Start, so it is null until this component has started.
    /// </summary>
    public static AchievementsController Instance;
    /// <summary>
    /// Count kept for one run; Start and ResetAchievementsInGameCounter set it back to 0.
    /// </summary>
    public static int numAchievementsInGame;
    // Use this for initialization
    void Start()
    {
        Instance = this;
        ResetAchievementsInGameCounter();
        ReportUnreportedAchievements();
    }
    
    // Update is called once per frame
    void Update()
    {

	}

    /// <summary>
    /// Public so game code can zero the count, for example when a new run begins.
    /// </summary>
    public static void ResetAchievementsInGameCounter()
    {
        numAchievementsInGame = 0;
    }

    public static void ReportAchievement(string achievementId)
    {
        Social.ReportProgress(achievementId, 100, success =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(IsReportedPrefix + achievementId, 1);
            }
        });
    }

    /// <summary>
    /// Goes through every id once, in array order; an id that is both earned and reported, or not
    /// earned, is skipped.
    /// </summary>
    private static void ReportUnreportedAchievements()
    {
        foreach (string ach in achievementsIdArray)
        {
            // A missing key reads as 0 and any nonzero value converts to true; for example, the
            // key IsReported plus the 500-meter dragon id, when absent, gives false.
            bool IsReported = Convert.ToBoolean(PlayerPrefs.GetInt(IsReportedPrefix + ach, 0));
            bool IsAchieved = Convert.ToBoolean(PlayerPrefs.GetInt(IsAchievedPrefix + ach, 0));
            if (IsAchieved && !IsReported)
            {
                ReportAchievement(ach);
            }
        }
    }
}
