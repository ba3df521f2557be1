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

    protected Play()
    {
        Console.SetOut(log);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Levels.Launch();
        NoChanceGift();
    }

    /// <summary>No gift spawns by chance, so a run takes only the gifts that a test places.</summary>
    static void NoChanceGift() { JumpServer.isGift = true; }

    /// <summary>Writes the prefs as an earlier run would have left them, then launches again.</summary>
    protected static void Relaunch(params (string key, int value)[] prefs)
    {
        foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
        Host.Load(0);
        Host.Frame();
        NoChanceGift();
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
            Assert.True(i < limit, "the game did not get there in " + limit + " frames\n" + Show());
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
        Transform next = (Transform)JumpServer.floorArr[0];
        // The long jump over a short gap passes the next floor: a crystal there would be taken.
        if (!right && shortGap)
            foreach (GameObject g in Host.Live())
                if (g.GetComponent<MoneyServer>() && Math.Abs(g.transform.position.z - next.position.z) < 0.01f) UnityEngine.Object.Destroy(g);
        Tap(shortGap == right ? "min" : "max");
        if (right) Until(() => !JumpServer.inJump);
    }

    /// <summary>Right jumps until the next gap is long (or short).</summary>
    protected static void UntilGap(bool longGap)
    {
        for (Until(() => JumpServer.floorArr.length > 0); Gap > 3.5f != longGap; Until(() => JumpServer.floorArr.length > 0)) Jump(true);
    }

    /// <summary>Taps the shop in the menu and waits for it to load.</summary>
    protected static void OpenShop()
    {
        Frames(30);
        Tap("shop");
        Until(() => Host.Levels.Contains("ShopSkin"));
        Frames(120);
    }

    /// <summary>Drags the row one item on, k times, then lets go.</summary>
    protected static void Browse(int k)
    {
        Run("mouse down 100 240");
        Frames(2);
        for (int i = 1; i <= k; i++)
        {
            Run("mouse move " + (100 + 144 * i) + " 240");
            Frames(5);
        }
        Run("mouse up");
        Frames(120);
    }

    /// <summary>Drags the pointer across the screen and lets go.</summary>
    protected static void Swipe(float from, float to)
    {
        Run("mouse down " + from + " 240");
        Frames(2);
        Run("mouse move " + to + " 240");
        Frames(2);
        Run("mouse up");
        Frames(30);
    }

    /// <summary>Starts play and jumps through a gift placed before the next floor.</summary>
    protected static void CarryAGift()
    {
        StartPlay();
        Transform next = (Transform)JumpServer.floorArr[0];
        JumpServer jumps = GameObject.FindWithTag("Player").GetComponent<JumpServer>();
        UnityEngine.Object.Instantiate(jumps.giftPerfab, new Vector3(0, 0, (next.position.z + Cube.position.z) / 2), Quaternion.identity);
        Frames(2);
        Jump(true);
        Assert.True(JumpServer.gift);
    }

    /// <summary>Plays until a gift is taken and the wrong jump opens the Gifts level.</summary>
    protected static void OpenGiftsLevel()
    {
        CarryAGift();
        Jump(false);
        Until(() => Host.Levels.Contains("Gifts"));
    }

    protected static string Texts() { string s = Show(); return s.Substring(s.IndexOf("texts:")); }

    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
