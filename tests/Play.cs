// Helpers for the job tests: a fresh launch of the levels that start/ builds, from cleared
// PlayerPrefs, played through the typed commands and the Host's frames as a user would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly StringWriter log = new StringWriter();

    protected Play() : this(null) { }

    /// <summary>Launches the game; prefs are written first, as an earlier run would have left them.</summary>
    protected Play(Action prefs)
    {
        Console.SetOut(log);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        prefs?.Invoke();
        Levels.Launch();
    }

    protected static string Run(string command)
    {
        string answer = Commands.Run(command);
        Assert.False(answer.StartsWith("?"), answer);
        return answer;
    }

    protected static void Frames(int n) { Run("frames " + n); }

    protected static string Tap(string button) { return Run("tap " + button); }

    protected static string Show() { return Commands.Show(); }

    /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
    protected static void Until(Func<bool> condition, int limit = 1200)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < limit, "the game did not get there in " + limit + " frames");
            Host.Frame();
        }
    }

    protected static Transform Cube { get { return GameObject.FindWithTag("CUBE").transform; } }

    protected static float Gap { get { return ((Transform)JumpServer.floorArr[0]).position.z - Cube.position.z; } }

    /// <summary>Taps start once the menu has shown and waits until play begins.</summary>
    protected static void StartPlay()
    {
        Frames(30);
        Tap("start");
        Until(() => JumpServer.isPlay);
    }

    /// <summary>Taps the jump that the gap to the next floor calls for (right) or the other one.</summary>
    protected static void Jump(bool right)
    {
        Until(() => JumpServer.floorArr.length > 0);
        bool shortGap = Gap < 3.5f;
        Tap(shortGap == right ? "min" : "max");
        if (right) Until(() => !JumpServer.inJump);
    }

    /// <summary>Right jumps until the next gap is long (or short).</summary>
    protected static void UntilGap(bool longGap)
    {
        Until(() => JumpServer.floorArr.length > 0);
        while (Gap > 3.5f != longGap) Jump(true);
    }

    protected static string Texts() { string s = Show(); return s.Substring(s.IndexOf("texts:")); }

    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
