// Stand-ins for the ad service and the analytics service: they count, record and print what the
// game asks of them. No purchase is ever made, so the game's "No_Ads" flag stays unset.
using System;
using System.Collections.Generic;

public class adManager
{
    public static adManager Instance { get; } = new adManager();

    public int shown;

    public void LoadAd(bool value)
    {
        Console.WriteLine("ad loaded");
    }

    public void ShowAd()
    {
        shown++;
        Console.WriteLine("ad shown (" + shown + ")");
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> Logged = new List<string>();

        public static void LogEvent(string name)
        {
            Logged.Add(name);
            Console.WriteLine("analytics event " + name);
        }
    }
}
