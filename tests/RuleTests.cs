// Tests of the rules, branches and error paths that the jobs rest on, related cases grouped.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from the menu that the Play constructor sets up, so it calls StartPlay or
/// Relaunch before it reads the JumpServer statics.
/// </summary>
public class JumpRules : Play
{
    /// <summary>
    /// Each case taps the button meant for the other gap length. With longGap false, UntilGap stops
    /// at a gap of 3.5 or less and "max" is tapped, so the cube should land 1.4 past the next
    /// floor. With longGap true it should land 1.4 short.
    /// </summary>
    [Theory]
    [InlineData(false, "max", 1.4f)]
    [InlineData(true, "min", -1.4f)]
    public void AJumpOnTheWrongSideOf3_5MissesTheFloorAndEndsPlay(bool longGap, string button, float miss)
    {
        StartPlay();
        UntilGap(longGap);
        Transform next = (Transform)JumpServer.floorArr[0];
        // The score is kept from before the tap so the test can show that a missed jump adds no
        // point.
        int score = JumpServer.score;
        Tap(button);
        // The z is compared only once the fall has reached y -5, and it is checked to three
        // decimal places.
        Until(() => Cube.position.y <= -5);
        Assert.Equal(next.position.z + miss, Cube.position.z, 3);
        Assert.Equal(score, JumpServer.score);
        Assert.False(JumpServer.isPlay);
    }

    /// <summary>
    /// The first point leaves the target unchanged, the second lowers it from -3 to -3.16 (a step
    /// of 0.16), and a target already at -13 stays at -13.
    /// </summary>
    [Fact]
    public void EachPointLowersTheSpeedTargetsFromMinus3UntilMinus13()
    {
        StartPlay();
        float target = JumpServer.plusSpeed[0];
        Jump(true);
        Assert.Equal(target, JumpServer.plusSpeed[0]);
        // This waits until the speed has reached -3 first, so the next check sees the change made
        // by the point rather than the speed still easing.
        Until(() => JumpServer.speedArr[0] == -3);
        Jump(true);
        Assert.Equal(-3.16f, JumpServer.plusSpeed[0], 4);
        Until(() => JumpServer.speedArr[0] <= -3.16f);
        // After 60 more frames the speed is expected to have settled at the new target, to two
        // decimals.
        Frames(60);
        Assert.Equal(-3.16f, JumpServer.speedArr[0], 2);
        // Both are set to -13 by hand, so the test reaches the bound without playing dozens of
        // jumps.
        JumpServer.speedArr[0] = JumpServer.plusSpeed[0] = -13;
        Jump(true);
        Assert.Equal(-13, JumpServer.plusSpeed[0]);
    }

    [Fact]
    public void TheBestScoreMarkStandsAtTheFloorWhoseCountIsTheBest()
    {
        Relaunch(("HIGHTSCORE", 3));
        // With a best of 3 the mark belongs at index 2, so at least three floors must exist first.
        Until(() => JumpServer.floorArr.length >= 3);
        Transform third = (Transform)JumpServer.floorArr[2];
        Assert.Equal(third.position.z, GameObject.Find("best score mark(Clone)").transform.position.z, 3);
        // Exactly one mark may exist among the live objects.
        Assert.Single(Host.Live(), g => g.name == "best score mark(Clone)");
    }
}

public class FloorRules : Play
{
    [Fact]
    public void OnlyTheRiddenFloorCollapsesPastMinus9AndEndsPlay()
    {
        // The start floor is taken before play, so the test can show later that it outlives the
        // floor that is ridden.
        Transform first = GameObject.Find("first floor").transform;
        Frames(60);
        // Before play, the number of floor clones and the length of floorArr both equal
        // floorCount.
        Assert.Equal(JumpServer.floorCount, Host.Live().Count(g => g.name == "floor(Clone)"));
        Assert.Equal(JumpServer.floorCount, JumpServer.floorArr.length);
        StartPlay();
        Transform ridden = (Transform)JumpServer.floorArr[0];
        Jump(true);
        // The start floor passing -9.5 does not end play, because only the ridden floor counts.
        Until(() => first.position.z < -9.5f);
        Assert.True(JumpServer.isPlay);
        Until(() => ridden.position.z < -9);
        // One frame after the ridden floor passes -9, play has ended.
        Frames(1);
        Assert.False(JumpServer.isPlay);
        // The texts show a line break as a literal backslash-n, hence "\\n". The 1 comes from the
        // single right jump.
        Until(() => Texts().Contains("game over score: SCORE\\n1"));
        // The negation uses Unity's bool conversion, so this holds once the floor is destroyed.
        Until(() => !ridden);
        // The cube is expected to be unparented by the time its floor is gone.
        Assert.Null(Cube.parent);
        Assert.True(first);
    }

    [Fact]
    public void ACollapseWhileAGiftIsCarriedOpensGiftsAndClosingShowsTheGameOver()
    {
        CarryAGift();
        // The crystal is put at the cube's own z so it counts before the Gifts level opens, which
        // the money check below relies on. No jump follows, so the ridden floor collapses.
        Object.Instantiate(GameObject.FindWithTag("Player").GetComponent<JumpServer>().moneyPerfab, new Vector3(0, -0.91f, Cube.position.z), Quaternion.identity);
        Until(() => Host.Levels.Contains("Gifts"));
        Assert.True(JumpServer.money > 0);
        Tap("open");
        Tap("close");
        Until(() => !Host.Levels.Contains("Gifts"));
        Until(() => Texts().Contains("game over score: SCORE\\n1"));
        // The pref ends 100 above the crystals of the run.
        Assert.Equal(100 + JumpServer.money, Pref("MONEY"));
    }
}

public class ShopRules : Play
{
    /// <summary>
    /// In pref, an empty string sets nothing, "KEY=n" sets that int and a bare key sets it to 1.
    /// Item is the number of one-item drags from the first item.
    /// </summary>
    [Theory]
    [InlineData("", 0, "FREE", "OPEN", "APPLY")]
    [InlineData("OBJECTBUY0", 0, "", "OPEN", "SET")]
    [InlineData("OBJECTBUY1", 1, "", "OPEN", "APPLY")]
    [InlineData("MONEY=100", 1, "100 CRYSTALS", "", "BUY")]
    [InlineData("MONEY=99", 1, "100 CRYSTALS", "", "NOT ENOUGH CRYSTALS")]
    [InlineData("HIGHTSCORE=20", 2, "20 HIGHSCORE", "OPEN", "APPLY")]
    [InlineData("HIGHTSCORE=19", 2, "20 HIGHSCORE", "YOUR HIGHSCORE 19", "NOT ENOUGH SCORE")]
    [InlineData("", 3, "COMING SOON", "", null)]
    public void EachItemShowsItsPriceStateAndButton(string pref, int item, string price, string state, string button)
    {
        if (pref.Contains('=')) PlayerPrefs.SetInt(pref.Split('=')[0], int.Parse(pref.Split('=')[1]));
        else if (pref != "") PlayerPrefs.SetInt(pref, 1);
        OpenShop();
        if (item > 0) Browse(item);
        string texts = Texts();
        // The newlines on both sides match one whole line of Show's output, so a longer text
        // fails. The price and its shade must read the same.
        Assert.Contains("\n  price: " + price + "\n", texts);
        Assert.Contains("\n  price shade: " + price + "\n", texts);
        Assert.Contains("\n  state: " + state + "\n", texts);
        // Run fails only on answers starting with "?", so this message is an ordinary answer.
        if (button == null) Assert.Equal("the button buy is not shown", Tap("buy"));
        else Assert.Contains("\n  buy text: " + button + "\n", texts);
    }

    /// <summary>
    /// The prefs column lists KEY=value pairs separated by spaces. Two drags reach the item whose
    /// keys use index 3. Leaves means the Game level is loaded afterwards.
    /// </summary>
    [Theory]
    [InlineData("", 0, "OBJECTBUY0=1 OBJECTSET=0 MONEY=0", false)]
    [InlineData("OBJECTBUY0", 0, "OBJECTBUY0=1 OBJECTSET=0", true)]
    [InlineData("MONEY=99", 1, "OBJECTBUY1=0 OBJECTSET=0 MONEY=99", false)]
    [InlineData("OBJECTBUY1", 1, "OBJECTBUY1=1 OBJECTSET=1", true)]
    [InlineData("HIGHTSCORE=20", 2, "OBJECTBUY3=1 OBJECTSET=3 MONEY=0", false)]
    [InlineData("HIGHTSCORE=19", 2, "OBJECTBUY3=0 OBJECTSET=0", false)]
    [InlineData("OBJECTBUY3", 2, "OBJECTBUY3=1 OBJECTSET=3", true)]
    public void BuyPaysUnlocksOrAppliesByTypeAndLeavesWhenAlreadyOwned(string pref, int item, string prefs, bool leaves)
    {
        if (pref.Contains('=')) PlayerPrefs.SetInt(pref.Split('=')[0], int.Parse(pref.Split('=')[1]));
        else if (pref != "") PlayerPrefs.SetInt(pref, 1);
        OpenShop();
        if (item > 0) Browse(item);
        Tap("buy");
        Frames(1);
        foreach (string expected in prefs.Split(' '))
            Assert.Equal(int.Parse(expected.Split('=')[1]), Pref(expected.Split('=')[0]));
        Assert.Equal(leaves ? "Game" : "ShopSkin", Application.loadedLevelName);
    }
}

public class GameOverRules : Play
{
    /// <summary>
    /// Fill is points over the old best: 1 of 4 gives 0.25, and a best of 0 gives 1. Two points
    /// over a best of 1 give 0, with the shade shown at 358 degrees.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 1f, false)]
    [InlineData(4, 1, 0.25f, false)]
    [InlineData(1, 2, 0f, true)]
    public void TheCircleFillsToTheShareOfTheOldBestOrWrapsPastIt(int best, int points, float fill, bool wraps)
    {
        Relaunch(("HIGHTSCORE", best));
        StartPlay();
        for (int i = 0; i < points; i++) Jump(true);
        Jump(false);
        Image circle = GameObject.FindWithTag("Player").GetComponent<InterfaceManager>().scoreCircleImage;
        // Comparing Find with wraps uses Unity's bool conversion, so the shade must be absent when
        // the fill does not wrap.
        Until(() => circle.fillAmount == fill && GameObject.Find("score circle shade") == wraps && (!wraps || GameObject.Find("score circle shade").transform.eulerAngles.z == 358));
        // After 300 more frames the fill must not have moved.
        Frames(300);
        Assert.Equal(fill, circle.fillAmount);
        // HIGHTSCORE keeps the larger of the old best and the run.
        Assert.Equal(System.Math.Max(best, points), Pref("HIGHTSCORE"));
    }

    [Fact]
    public void ARunUnderTheBestShowsBestScoreWithNoCrystalsSlide()
    {
        Relaunch(("HIGHTSCORE", 5), ("MONEY", 7));
        StartPlay();
        Jump(false);
        Until(() => Texts().Contains("game over best: BEST SCORE\\n5"));
        Frames(120);
        string texts = Texts();
        // A zero run shows this text in place of the count.
        Assert.Contains("game over score: 0?!\\nHOW!?", texts);
        Assert.Contains("game over crystals all: crystals\\n7", texts);
        Assert.DoesNotContain("new record", texts);
        Assert.DoesNotContain("crystals now", texts);
        Assert.Equal(5, Pref("HIGHTSCORE"));
    }
}

public class MenuRules : Play
{
    [Fact]
    public void PauseDoesNothingOutsidePlayOrWhileTimeEases()
    {
        // A pause tapped in the menu leaves the time scale at 1.
        Frames(30);
        Tap("pause");
        Frames(30);
        Assert.Equal(1, Time.timeScale);
        StartPlay();
        Tap("pause");
        Frames(1);
        Assert.True(Time.timeScale > 0 && Time.timeScale < 1);
        // This second tap falls while time is easing. Time still reaches 0 and pause is set.
        Tap("pause");
        Until(() => Time.timeScale == 0);
        Assert.True(JumpServer.pause);
    }

    [Fact]
    public void HelpPagesChangeOnlyPastAThirdAndBackTurnsTheButtonToBack()
    {
        Frames(30);
        Tap("help");
        Frames(30);
        ScrollUI pages = GameObject.Find("help").GetComponent<ScrollUI>();
        // A 100 px drag keeps page 0, and the page eases back to x 400. The 500 px drags each
        // change the page.
        Swipe(600, 500);
        Assert.Equal(0, pages.activeList);
        Assert.Equal(400, pages.listArr[0].position.x, 0);
        Swipe(600, 100);
        Swipe(600, 100);
        Swipe(600, 100);
        Assert.Equal(3, pages.activeList);
        Swipe(200, 700);
        Assert.Equal(2, pages.activeList);
        Assert.Contains("help choice text: BACK", Texts());
        // The active point is fully red and the others sit at 0.6.
        Assert.Equal(1, pages.pointArr[2].color.r);
        Assert.Equal(0.6f, pages.pointArr[3].color.r, 3);
    }

    [Fact]
    public void SearchUISkipsCode0TakesTheChildFor1AndItsChildrenToo()
    {
        InterfaceManager ui = GameObject.FindWithTag("Player").GetComponent<InterfaceManager>();
        // Codes of 0 skip a child and 1 takes it. With 2 the child's own children are taken too,
        // which adds the two count texts.
        Text[] some = (Text[])ui.SearchUI(ui.canvas, 6, new[] { 0, 0, 0, 1, 1, 1 });
        Assert.Equal(new[] { "start button", "crystals title", "best title" }, some.Select(t => t.name));
        Text[] all = (Text[])ui.SearchUI(ui.canvas, 6, new[] { 0, 0, 0, 2, 2, 2 });
        Assert.Equal(new[] { "start button", "crystals title", "crystals count", "best title", "best count" }, all.Select(t => t.name));
        Image[] images = (Image[])ui.SearchUI(ui.helpBackGroundImage.transform, 7, new[] { 1, 0, 0, 0, 0, 1, 1, 1, 1, 2 });
        Assert.Equal(5, images.Length);
    }
}

public class GiftRules : Play
{
    [Fact]
    public void FiveSecondsAfterOpeningTheGameOverFollowsWithoutClose()
    {
        OpenGiftsLevel();
        Tap("open");
        // Gifts is still loaded at 290 frames and gone within 30 more, which brackets 300 frames.
        Frames(290);
        Assert.Contains("Gifts", Host.Levels);
        Until(() => !Host.Levels.Contains("Gifts"), 30);
        Assert.True(GameObject.FindWithTag("Canvas"));
        // No close button remains, because the Gifts level has gone.
        Assert.Equal("no loaded level has a button close", Tap("close"));
    }
}
