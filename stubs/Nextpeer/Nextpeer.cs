/*
 * Stand-in for the Nextpeer tournament plugin: no tournament server exists. The dashboard opens
 * after Init; a tournament starts only when the player starts one from the open dashboard, which
 * the host offers as StartTournamentFromDashboard (the example's "tournament" command).
 */
using System;

public class NPTournamentStartDataContainer
{
    public string TournamentUuid;
    public string TournamentName;
    public uint TournamentTimeSeconds;
    public uint TournamentRandomSeed;
}

public static class Nextpeer
{
    public delegate void TournamentStartHandler(NPTournamentStartDataContainer data);

    public static event TournamentStartHandler DidTournamentStartWithDetails;

    private static bool initialized, dashboardOpen, inTournament;
    private static int tournaments;

    internal static void Reset()
    {
        initialized = dashboardOpen = inTournament = false;
        tournaments = 0;
        DidTournamentStartWithDetails = null;
    }

    public static bool IsDashboardOpen { get { return dashboardOpen; } }

    public static void Init(string gameKey)
    {
        initialized = true;
        Console.WriteLine("[Nextpeer] initialized");
    }

    public static void LaunchDashboard()
    {
        if (!initialized)
            return;
        dashboardOpen = true;
        Console.WriteLine("[Nextpeer] tournament dashboard open");
    }

    public static bool IsCurrentlyInTournament() { return inTournament; }

    public static void ReportForfeitForCurrentTournament()
    {
        inTournament = false;
        Console.WriteLine("[Nextpeer] forfeit reported");
    }

    /// <summary>What the player does on the open dashboard: false when it is not open.</summary>
    public static bool StartTournamentFromDashboard()
    {
        if (!dashboardOpen)
            return false;
        dashboardOpen = false;
        inTournament = true;
        tournaments++;
        NPTournamentStartDataContainer data = new NPTournamentStartDataContainer
        {
            TournamentUuid = "local-tournament-" + tournaments,
            TournamentName = "Local tournament " + tournaments,
            TournamentTimeSeconds = 120,
            TournamentRandomSeed = (uint)tournaments
        };
        Console.WriteLine("[Nextpeer] tournament {0} started", data.TournamentName);
        if (DidTournamentStartWithDetails != null)
            DidTournamentStartWithDetails(data);
        return true;
    }
}
