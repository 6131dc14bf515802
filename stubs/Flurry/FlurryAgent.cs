/*
 * Stand-in for the Flurry analytics plugin: no data leaves the program; it records whether a
 * session is open.
 */
using System;

public class FlurryAgent
{
    private static readonly FlurryAgent instance = new FlurryAgent();

    public static FlurryAgent Instance { get { return instance; } }

    public bool SessionOpen { get; private set; }

    public void onStartSession(string apiKey)
    {
        SessionOpen = true;
        Console.WriteLine("[Flurry] session started");
    }

    public void onEndSession()
    {
        SessionOpen = false;
        Console.WriteLine("[Flurry] session ended");
    }
}
