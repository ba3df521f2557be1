// One short test for each job the game offers, played from the start as a user would.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game's jobs from launch through the Play base class's helpers. Relaunch seeds saved
/// preferences, and Frames and Until run frames on the stub host. Tap, Jump, Swipe and Run feed
/// input, while Texts, Show, Pref and log read back shown texts, object positions, saved values and
/// console output. Checks combine those texts, stored preferences and the static state of
/// JumpServer and the shop scroller. With the stub's fixed 1/60 s frames and 800 by 480 screen,
/// frame counts and pixel positions give the same results on every run.
/// </summary>
public class MenuAtLaunch : Play
{
    [Fact]
    public void FloorsSpinInTheSkinStandsAndTheMenuAlternatesBestAndCrystals()
    {
        Frames(1);
        FloorServer spawned = GameObject.Find("floor(Clone)").GetComponent<FloorServer>();
        Assert.True(spawned.Anim.isPlaying);
        Frames(60);
        // Sixty frames at the menu are enough for the spawner to build at least three floors
        // ahead.
        Assert.True(JumpServer.floorArr.length >= 3);
        // Before play the cube is held by the first floor's top, so it moves with that floor.
        Assert.Equal(GameObject.Find("first floor top").transform, Cube.parent);
        Assert.Contains(AnimSart.AnimName(), new[] { "idle 1", "idle 2", "idle 3" });
        Assert.True(GameObject.Find("play button").transform.position.y > -1);
        Assert.Contains("start button: TAP TO START", Texts());
        Assert.Contains("crystals title: CRYSTALS", Texts());
        // The menu's title cycles: it shows the best score while the crystals title is gone.
        Until(() => Texts().Contains("best title: BEST SCORE") && !Texts().Contains("crystals title"));
    }
}

public class StartPlaying : Play
{
    [Fact]
    public void StartBeginsPlayShowsTheScoreAndRampsTheWorldToMinus3()
    {
        StartPlay();
        float firstFloor = GameObject.Find("first floor").transform.position.z;
        // Starting play ramps the world speed until it settles at exactly -3.
        Until(() => JumpServer.speedArr[0] == -3);
        Assert.Contains("score: 0", Texts());
        // The floors move toward negative z once play starts: the first floor ends more than one
        // unit behind where it began.
        Assert.True(GameObject.Find("first floor").transform.position.z < firstFloor - 1);
    }
}

public class Jumping : Play
{
    [Theory]
    [InlineData(0, typeof(JumpDefault))]
    [InlineData(1, typeof(JumpNoRotate))]
    [InlineData(2, typeof(JumpRandomRotate))]
    [InlineData(3, typeof(JumpTeleport))]
    public void TheRightJumpLandsOnTheNextFloorAndScores(int skin, System.Type script)
    {
        // OBJECTSET picks the skin, and each skin index from 0 to 3 brings its own jump script,
        // listed in the InlineData.
        Relaunch(("OBJECTSET", skin));
        Assert.NotNull(Cube.GetComponent(script));
        StartPlay();
        // floorArr[0] is taken before the jump, so it is the floor the cube should land on.
        Transform next = (Transform)JumpServer.floorArr[0];
        Jump(true);
        // After landing, the cube hangs one transform below the floor, hence parent.parent.
        Assert.Equal(next, Cube.parent.parent);
        Assert.Equal(next.position.z, Cube.position.z, 3);
        // The landing height is fixed at -0.702, compared to three decimals like z above.
        Assert.Equal(-0.702f, Cube.position.y, 3);
        Assert.Contains("score: 1", Texts());
        Jump(true);
        Assert.Contains("score: 2", Texts());
    }
}

public class GameOver : Play
{
    [Fact]
    public void TheWrongJumpFallsBrakesTheWorldAndShowsTheNewRecord()
    {
        StartPlay();
        Jump(true);
        Jump(false);
        // A wrong jump drops the cube until it is at least five units down.
        Until(() => Cube.position.y <= -5);
        Until(() => JumpServer.speedArr[0] == 0);
        // The interstitial ad is only printed, so the console log is checked for it.
        Assert.Contains("ad: an interstitial ad would show now", log.ToString());
        // The pattern holds a backslash and an n, not a line break.
        Until(() => Texts().Contains("game over score: SCORE\\n1"));
        string texts = Texts();
        Assert.Contains("game over best: LAST RECORD\\n0", texts);
        Assert.Contains("game over new record: NEW RECORD!", texts);
        Assert.Contains("game over crystals all: crystals\\n0", texts);
        // With the best at 0 before this run, one scored jump makes 1 the new record, saved under
        // HIGHTSCORE.
        Assert.Equal(1, Pref("HIGHTSCORE"));
    }
}

public class Crystals : Play
{
    [Fact]
    public void ACrystalOnTheNextFloorIsTakenOnLandingAndReachesTheTotal()
    {
        Relaunch(("MONEY", 10));
        StartPlay();
        Transform next = (Transform)JumpServer.floorArr[0];
        // The spawner may have put one there already; else one is added as it would.
        MoneyServer spawned = Host.Live().Select(g => g.GetComponent<MoneyServer>()).FirstOrDefault(m => m && m.transform.position.z == next.position.z);
        GameObject crystal = spawned ? spawned.gameObject : UnityEngine.Object.Instantiate(GameObject.FindWithTag("Player").GetComponent<JumpServer>().moneyPerfab, new Vector3(0, -0.91f, next.position.z), Quaternion.identity);
        Frames(2);
        Jump(true);
        Assert.Equal(1, JumpServer.money);
        // Taking the crystal hides its first child at once, and the crystal object itself is
        // destroyed later.
        Assert.False(crystal.transform.GetChild(0).gameObject.activeSelf);
        Until(() => Texts().Contains("crystal text: +1"));
        // The stub's bool conversion turns false once the crystal has been destroyed.
        Until(() => !crystal);
        Jump(false);
        // The 10 crystals seeded by Relaunch plus the one taken give 11 saved.
        Until(() => Pref("MONEY") == 11);
        Until(() => Texts().Contains("game over crystals now: crystals\\n+1"));
        Until(() => Texts().Contains("game over crystals all: crystals\\n11"));
        // The run's count moves into the total: it shows +1, then +0 once the total reaches 11.
        Assert.Contains("game over crystals now: crystals\\n+0", Texts());
    }
}

public class Gift : Play
{
    [Fact]
    public void AGiftJumpedThroughOpensTheGiftsLevelAtTheNextDeath()
    {
        OpenGiftsLevel();
        // The gifts level replaces the game canvas, so no Canvas tag is found and the conversion
        // gives false.
        Assert.False(GameObject.FindWithTag("Canvas"));
        Assert.Contains("gifts button text: OPEN", Texts());
    }
}

public class Pausing : Play
{
    [Fact]
    public void PauseEasesTimeToZeroIgnoresJumpsAndResumes()
    {
        StartPlay();
        Tap("pause");
        // Pause eases timeScale down to exactly 0 rather than setting it at once.
        Until(() => Time.timeScale == 0);
        Assert.Contains("pause menu text: MENU", Texts());
        Assert.Contains("pause play text: PLAY", Texts());
        // Taps on the jump buttons while paused must not start a jump.
        Tap("min");
        Tap("max");
        Assert.False(JumpServer.inJump);
        Tap("pause");
        Until(() => Time.timeScale == 1);
        Jump(true);
        // Only the jump after resuming scores, so the score is 1.
        Assert.Equal(1, JumpServer.score);
    }
}

public class Helping : Play
{
    [Fact]
    public void HelpPagesSwipeToGoWhichStartsPlay()
    {
        Frames(30);
        Tap("help");
        Frames(30);
        Assert.Contains("help choice text: BACK", Texts());
        // Three leftward swipes of 500 pixels reach the last help page, where the choice button
        // reads GO !.
        for (int i = 0; i < 3; i++) Swipe(600, 100);
        Assert.Contains("help choice text: GO !", Texts());
        Tap("choice");
        Until(() => JumpServer.isPlay);
    }

    [Fact]
    public void BackReturnsToTheMenuAndHelpOpensAgain()
    {
        Frames(30);
        Tap("help");
        Frames(30);
        Tap("choice");
        Until(() => !GameObject.Find("help"));
        Assert.True(JumpServer.isGMenu);
        Assert.Contains("start button: TAP TO START", Texts());
        Tap("help");
        Frames(30);
        Assert.Contains("help choice text: BACK", Texts());
    }
}

public class Settings : Play
{
    [Fact]
    public void SettingsOpenItsLinksAndCloseAgain()
    {
        Frames(30);
        Tap("settings");
        Frames(30);
        Assert.Contains("settings title: SETTINGS", Texts());
        Tap("pay");
        Tap("share");
        Tap("site");
        // Each of pay, share and site opens one https link, which the stub prints as an "open URL"
        // line.
        Assert.Equal(3, log.ToString().Split('\n').Count(l => l.StartsWith("open URL https://")));
        Tap("settings");
        Until(() => !GameObject.Find("settings"));
        // Tap returns a message instead of failing when the button is not on screen.
        Assert.Equal("the button pay is not shown", Tap("pay"));
        Tap("settings");
        Frames(30);
        Assert.Contains("settings title: SETTINGS", Texts());
    }

    [Fact]
    public void LeftDuringTheCrystalsFadeInTheMenuRunsOneScoreCycleOnItsReturn()
    {
        // This waits for the best phase, then for the crystals phase to begin, so settings opens
        // mid-fade.
        Until(() => Texts().Contains("best title: BEST SCORE") && !Texts().Contains("crystals title"));
        Until(() => Texts().Contains("crystals title"));
        Tap("settings");
        Frames(300);
        Tap("settings");
        Text crystals = GameObject.Find("crystals count").GetComponent<Text>();
        // After returning, the test waits for a full fade in before counting the frames of one
        // fade out.
        Until(() => crystals.color.a == 1);
        Until(() => crystals.color.a < 1);
        int frames = 0;
        for (; crystals.color.a > 0; frames++) Frames(1);
        // One cycle fades 4% of the way a frame, over about 96 frames; a second cycle doubles it.
        Assert.InRange(frames, 90, 100);
    }
}

public class ExitDialog : Play
{
    [Fact]
    public void EscapeOpensNoClosesYesQuits()
    {
        Frames(30);
        Run("key Escape");
        Frames(30);
        Assert.Contains("exit title: EXIT?", Texts());
        Tap("exit-no");
        Until(() => !GameObject.Find("exit"));
        Tap("exit");
        Frames(30);
        // Opening the dialog does not quit; only exit-yes sets Host.Quit through Application.Quit.
        Assert.False(Host.Quit);
        Tap("exit-yes");
        Assert.True(Host.Quit);
    }
}

public class Restart : Play
{
    [Fact]
    public void RestartPlaysAtOnceAndMenuReturnsToTheMenu()
    {
        StartPlay();
        Jump(false);
        Until(() => GameObject.Find("game over"));
        Tap("restart");
        Frames(1);
        Until(() => JumpServer.isPlay);
        // The restart flag saved for the reload is cleared once play has begun.
        Assert.Equal(0, Pref("RESTART"));
        Jump(false);
        Tap("menu");
        Frames(60);
        Assert.False(JumpServer.isPlay);
        Assert.True(JumpServer.isGMenu);
        Assert.Contains("start button: TAP TO START", Texts());
    }
}

public class Axe : Play
{
    [Fact]
    public void OneAxeIsAddedFarAhead()
    {
        // The axe may take up to 5000 frames to appear.
        Until(() => GameObject.FindWithTag("Axe"), 5000);
        // Show prints name and position to two decimals: centred at x 0, just below the floor at y
        // -2.81 and 30 ahead.
        Assert.Contains("axe(Clone) 0.00 -2.81 30.00", Show());
        Frames(1000);
        // After a further 1000 frames there is still exactly one live Axe.
        Assert.Single(Host.Live(), g => g.tag == "Axe");
    }
}

public class ShopOpens : Play
{
    [Fact]
    public void TheFirstItemRisesWithItsPriceAndTheCrystals()
    {
        // Before the shop loads, Tap reports that no loaded level has the buy button.
        Assert.Equal("no loaded level has a button buy", Tap("buy"));
        OpenShop();
        Assert.Equal("free cube", ScrolItemShopExperemental1.itemActive.name);
        Until(() => ScrolItemShopExperemental1.itemActive.position.y > 3.7f);
        Assert.True(ScrolItemShopExperemental1.itemActive.GetComponent<Animation>().isPlaying);
        // The title panel's pivot is 1 on the first item and 0 once another item is active.
        Assert.Equal(1, GameObject.Find("title panel").GetComponent<RectTransform>().pivot.y);
        string texts = Texts();
        Assert.Contains("crystalsCount Text: 0 CRYSTALS", texts);
        Assert.Contains("price: FREE", texts);
        Assert.Contains("buy text: APPLY", texts);
    }
}

public class ShopBrowse : Play
{
    [Fact]
    public void DraggingMakesTheNextItemActiveAndReleasingShowsItsPrice()
    {
        OpenShop();
        Run("mouse down 100 240");
        Frames(2);
        // From x 100 to x 244 is a 144-pixel drag on the 800-pixel screen, at mid height, enough
        // to make the next item active.
        Run("mouse move 244 240");
        Frames(30);
        Assert.Equal("crystals cube", ScrolItemShopExperemental1.itemActive.name);
        Assert.Equal(0, GameObject.Find("title panel").GetComponent<RectTransform>().pivot.y);
        Run("mouse up");
        Frames(2);
        Assert.Contains("price: 100 CRYSTALS", Texts());
        Until(() => ScrolItemShopExperemental1.itemActive.position.y > 3.7f);
        // The item left behind drops back to height 0.
        Assert.Equal(0, GameObject.Find("free cube").transform.position.y);
    }
}

public class ShopBuy : Play
{
    [Fact]
    public void CrystalsBuyTheSkinWhichStandsOnTheFirstFloorAfterATap()
    {
        Relaunch(("MONEY", 150));
        OpenShop();
        Browse(1);
        Tap("buy");
        // 150 seeded crystals less the 100-crystal price leaves 50; the cube is marked bought and
        // set as skin 1.
        Assert.Equal(50, Pref("MONEY"));
        Assert.Equal(1, Pref("OBJECTBUY1"));
        Assert.Equal(1, Pref("OBJECTSET"));
        Frames(1);
        Assert.Contains("crystalsCount Text: 50 CRYSTALS", Texts());
        Assert.True(GameObject.Find("ray"));
        Until(() => GameObject.Find("ray").GetComponent<SpriteRenderer>().color.a == 1);
        Frames(30);
        Assert.Equal("ShopSkin", Application.loadedLevelName);
        // A press at the screen centre, 400 by 240, leaves the skin level for the game.
        Run("mouse down 400 240");
        Until(() => Application.loadedLevelName == "Game");
        Run("mouse up");
        Frames(1);
        // Skin 1 brings JumpNoRotate, as in the Jumping theory.
        Assert.NotNull(Cube.GetComponent<JumpNoRotate>());
    }
}

public class ShopLeave : Play
{
    [Fact]
    public void EscapeOrBackReturnsToTheGame()
    {
        OpenShop();
        Run("key Escape");
        Until(() => Application.loadedLevelName == "Game");
        OpenShop();
        Tap("back");
        Until(() => Application.loadedLevelName == "Game");
        Until(() => Texts().Contains("start button: TAP TO START"));
    }
}

public class GiftOpens : Play
{
    [Fact]
    public void OpeningAddsAHundredCrystalsAndClosingShowsTheGameOver()
    {
        OpenGiftsLevel();
        Tap("open");
        // MONEY starts at 0 here, so opening adds exactly 100.
        Assert.Equal(100, Pref("MONEY"));
        Frames(1);
        Assert.Contains("close text: CLOSE", Texts());
        Assert.DoesNotContain("gifts button text", Texts());
        Until(() => Texts().Contains("MoneyText: +100 CRYSTALS"));
        Tap("close");
        // Closing unloads the Gifts level, and the game canvas and game over for the run's one
        // point come back.
        Until(() => !Host.Levels.Contains("Gifts"));
        Assert.True(GameObject.FindWithTag("Canvas"));
        Until(() => Texts().Contains("game over score: SCORE\\n1"));
    }
}
