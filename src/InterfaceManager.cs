/*
 * Drives every screen on the game's UI canvas: the start menu, pause, help, settings and exit
 * panels, and the game-over summary. Most changes are coroutines that fade Text and Image alpha or
 * slide RectTransforms a little each frame. Static state on JumpServer (isGMenu, isPlay, pause,
 * score, money, floorArr) is shared with the game code, and many loops check isGMenu each frame,
 * so flipping that flag is what stops the menu animations. Scores and crystals persist in
 * PlayerPrefs. Start reads the RESTART key to choose between showing the menu and going straight
 * into play, and RestartGame sets that key before reloading the scene. SearchUI picks child
 * elements by a per-child code array and passes them to the alphaUI overloads, while
 * positionMenuButton moves the menu buttons outward from the index in glNumb.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// The component sits on a scene object. The public Text, Image and RectTransform fields and canvas
/// are never assigned in this code, so they come from the inspector. Objects tagged TitleText, CUBE
/// and the buttons are found at runtime instead.
/// </summary>
[System.Serializable]
public class InterfaceManager : MonoBehaviour {

    /// <summary>
    /// Found by tag in Start. GameOver sends it a message, so it must be set before a run ends.
    /// </summary>
    public GameObject Odeal;

    // Main
    public Text scoreText, scoreShadeText, menuText, playText, hightscoreText, newRecordText, moneyDeadNowText, moneyDeadAllText;
    /// <summary>
    /// These are fade targets. Their alpha is the only property the methods here change, apart from
    /// scoreCircleImage, which is also filled and moved.
    /// </summary>
    public Image lineDaedImage, pauseImage, menuImage, backGroundImage, backGroundDeadImage, scoreCircleImage, settingsBackGroundImage, helpBackGroundImage, exitBackGroundImage;
    /// <summary>
    /// Shown and rotated by filledCircle only when a score passes the previous best, to mark the
    /// part beyond one full lap.
    /// </summary>
    public RectTransform scoreCircleShadeImage;
    /// <summary>
    /// Five slots; positionMenuButton indexes them directly, so every slot must be assigned.
    /// </summary>
    public RectTransform[] menuButton = new RectTransform[5];
    /// <summary>
    /// Index of the button that moves first in positionMenuButton; the others follow outward from
    /// it. This code sets it to 0, 2 or 3.
    /// </summary>
    public byte glNumb;
    /// <summary>
    /// Child indices of the canvas are fixed in code (3, 4 and 5 in SearchUI calls, 4 and 5 in
    /// StartScoreMenuShow), so reordering its children changes what gets faded.
    /// </summary>
    public Transform canvas;


    // Use this for initialization
    public void Start () {

        // Looked up on every scene load, because RestartScene and RestartGame reload the whole
        // level.
        Odeal = GameObject.FindWithTag("Appodeal");
        // RESTART is 1 only when RestartGame reloaded the scene. The menu is then skipped: the
        // start sequence runs, the play buttons become clickable and the start button stops
        // catching clicks.
        if (PlayerPrefs.GetInt("RESTART") == 1)
        {
            StartCoroutine (YieldStartG());
            ((Image)GameObject.FindWithTag("minButton").GetComponent(typeof(Image))).raycastTarget = true;
            ((Image)GameObject.FindWithTag("maxButton").GetComponent(typeof(Image))).raycastTarget = true;
            ((Image)GameObject.FindWithTag("pauseButton").GetComponent(typeof(Image))).raycastTarget = true;
            ((Text)GameObject.FindWithTag("startButton").GetComponent(typeof(Text))).raycastTarget = false;

            // Clearing isGMenu stops the menu loops: StartScoreMenuShow's cycle and the menu-side
            // alphaUI fades check it.
            JumpServer.isGMenu = false;

        }

        else
        {
            // The menu path: the stats cycle starts, canvas children 3 and 4 and their children
            // fade in, and the buttons move outward from index 2.
            StartCoroutine(StartScoreMenuShow());
            // Codes per child: 0 skips it, 1 takes it, 2 takes it and its direct children.
            // Capacity 4 must cover the Images and, separately, the Texts collected.
            SearchUI(canvas, 4, new int[] { 0, 0, 0, 2, 2 }, 1);
            glNumb = 2;
            StartCoroutine(positionMenuButton(glNumb));
        }

        // Cleared on every start, so only the load right after RestartGame skips the menu.
        PlayerPrefs.SetInt ("RESTART", 0);
	}
		
    public void UpdateScore()
    {
        // The score and its shadow copy are kept in step; the empty-string concatenation turns the
        // int into text.
        scoreText.text = JumpServer.score + "";
        scoreShadeText.text = JumpServer.score + "";
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Alternates two labels on the menu: best score and crystal total cross-fade every few seconds
    /// for as long as isGMenu stays true.
    /// </summary>
    public System.Collections.IEnumerator StartScoreMenuShow()
    {
        // Canvas child 5 holds the best-score title and child 4 the crystals title; the number
        // label of each is its first child.
        Text hightscoreScoreText = (Text)canvas.GetChild(5).GetChild(0).GetComponent(typeof(Text));
        Text moneyScoreText = (Text)canvas.GetChild(4).GetChild(0).GetComponent(typeof(Text));

        Text hightscoreTitleText = (Text)canvas.GetChild(5).GetComponent(typeof(Text));
        Text moneyTitleText = (Text)canvas.GetChild(4).GetComponent(typeof(Text));

        // Values are read once from PlayerPrefs here and are not refreshed while the cycle runs.
        hightscoreScoreText.text = PlayerPrefs.GetInt("HIGHTSCORE") + "";
        moneyScoreText.text = PlayerPrefs.GetInt("MONEY") + "";

        // Each half re-checks the flag, and each wait for a fade ends once the flag is cleared, so
        // leaving the menu ends the cycle.
        while (JumpServer.isGMenu)
        {
            // First half: best score fades out and crystals fade in, at 4% of the remaining gap
            // per frame.
            StartCoroutine(alphaUI(new Text[] { hightscoreScoreText,hightscoreTitleText}, 0.04f, 0));
            StartCoroutine(alphaUI(new Text[] { moneyScoreText, moneyTitleText }, 0.04f,1));
            // The wait compares alpha with exactly 1. That works because alphaUI snaps to its
            // target at the end, but it skips the snap once the menu closes, so the flag is
            // checked too.
            if(JumpServer.isGMenu)
            {
                while (moneyScoreText.color.a != 1 && JumpServer.isGMenu) yield return new WaitForSeconds(0.5f);
                // Holds the finished fade for two seconds before swapping back.
                yield return new WaitForSeconds(2);
            }

            // Second half reverses the pair, with the same wait on the crystals label reaching
            // exactly 0.
            StartCoroutine(alphaUI(new Text[] { hightscoreScoreText, hightscoreTitleText }, 0.04f,1));
            StartCoroutine(alphaUI(new Text[] { moneyScoreText, moneyTitleText }, 0.04f,0));

            if (JumpServer.isGMenu)
            {
                while (moneyScoreText.color.a != 0 && JumpServer.isGMenu) yield return new WaitForSeconds(0.5f);
                yield return new WaitForSeconds(2);
            }
        }

    }

    /// <summary>
    /// Start button handler. It begins the intro, then clears isGMenu, so positionMenuButton takes
    /// its non-menu branch and moves the buttons back toward y 0 from index 2.
    /// </summary>
    public void StartG()
    {
        // YieldStartG runs synchronously up to its first yield, which is before isGMenu is cleared
        // on the next line.
        StartCoroutine(YieldStartG());
        
        JumpServer.isGMenu = false;
        glNumb = 2;
        StartCoroutine(positionMenuButton(glNumb));
    }

    /// <summary>
    /// Shared start sequence for Start, StartG and Help(true). It waits for the level's CUBE to
    /// exist, swaps the menu UI for the play UI, waits for the intro animation to end, then hands
    /// control to JumpServer.
    /// </summary>
    public System.Collections.IEnumerator YieldStartG ()
    {
        // Polled every 0.1 seconds, so the object tagged CUBE may be created after this coroutine
        // starts.
        while(GameObject.FindWithTag("CUBE") == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The cube's parent must carry an Animation component; the wait below reads it.
        Transform cube = GameObject.FindWithTag("CUBE").transform;

        StartCoroutine(alphaUI(new Text[] { scoreText, scoreShadeText }, 1));

        // Fades out canvas children 3 to 5 with their children. With mod 0, any Image on the
        // canvas itself also goes to alpha 0.
        SearchUI(canvas, 6, new int[] { 0, 0, 0, 2, 2, 2}, 0);

        StartCoroutine(alphaUI(pauseImage, 1));
        // Polls every 0.1 seconds until the clip named by AnimSart.AnimName() stops playing on the
        // cube's parent.
        while (((Animation)cube.parent.GetComponent(typeof(Animation))).IsPlaying(AnimSart.AnimName()))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // isPlay turns on only here, and Pause requires it, so pause taps during the intro do
        // nothing.
        JumpServer.isPlay = true;
        StartCoroutine (JumpServer.StartG());
    }

    /// <summary>
    /// Pause toggle keyed on Time.timeScale being exactly 0 or 1. The time coroutine lands on those
    /// values only when it finishes, so taps during a ramp match neither branch and are ignored.
    /// </summary>
    public void Pause()
    {
        // Resuming: the pause icon and score fade back in, the menu and background fade out, and
        // time ramps up to 1.
        if (JumpServer.isPlay && Time.timeScale == 0)
        {
            JumpServer.pause = false;

            StartCoroutine(alphaUI(pauseImage, 1));

            StartCoroutine(alphaUI(new Text[] { scoreText, scoreShadeText }, 1));

            StartCoroutine(alphaUI(new Text[] { menuText, playText}, 0));
            // Both go to 0 together here, while pausing sets them separately, with the background
            // at half alpha.
            StartCoroutine(alphaUI(new Image[] { menuImage, backGroundImage }, 0));
            StartCoroutine(time(1));
        }

        // Not an else: the branch above starts time(1), which sets timeScale to 0.3 before its
        // first yield, so this test fails within the same call.
        if (JumpServer.isPlay && Time.timeScale == 1)
        {
            JumpServer.pause = true;
            
            StartCoroutine(alphaUI(pauseImage, 0));

            StartCoroutine(alphaUI(new Text[] { scoreText, scoreShadeText }, 0));

            StartCoroutine(alphaUI(new Text[] { menuText, playText}, 1));
            StartCoroutine(alphaUI(menuImage, 1));
            // Half alpha keeps the paused game visible behind the menu.
            StartCoroutine(alphaUI(backGroundImage, 0.5f));
            StartCoroutine(time(0));
        }
        
    }

    public void Shop()
    {
        // The current scene name is stored under LEVEL before the ShopSkin scene replaces it.
        PlayerPrefs.SetString("LEVEL", Application.loadedLevelName);
		Application.LoadLevel ("ShopSkin");
    }

    /// <summary>
    /// Closes the help panel. With text true it goes into play, as Start does after a restart; with
    /// false it returns to the menu.
    /// </summary>
    public void Help(bool text)
    {
        // Ten codes mean the help panel needs at least ten children; capacity 7 bounds each of the
        // Image and Text lists.
        SearchUI(helpBackGroundImage.gameObject.transform, 7, new int[] { 1, 0, 0, 0, 0, 1, 1, 1, 1, 2 }, 0);
        
        HideTitleText(false);

        if (text)
        {
            // isGMenu is left false here, as Help() set it, so the StartScoreMenuShow that yieldUI
            // starts later ends its loop at once.
            StartCoroutine(YieldStartG());

            ((Image)GameObject.FindWithTag("minButton").GetComponent(typeof(Image))).raycastTarget = true;
            ((Image)GameObject.FindWithTag("maxButton").GetComponent(typeof(Image))).raycastTarget = true;
            ((Image)GameObject.FindWithTag("pauseButton").GetComponent(typeof(Image))).raycastTarget = true;
            ((Text)GameObject.FindWithTag("startButton").GetComponent(typeof(Text))).raycastTarget = false;
        }
        
        else
        {
            // isGMenu is set before positionMenuButton starts, because the coroutine reads it to
            // choose the direction of the move.
            JumpServer.isGMenu = true;
            glNumb = 3;
            StartCoroutine(positionMenuButton(glNumb));
            SearchUI(canvas, 4, new int[] { 0,0,0,2,2}, 1);
            ((Text)GameObject.FindWithTag("startButton").GetComponent(typeof(Text))).raycastTarget = true;
        }
        // Once the panel's first Text has faded to 0, yieldUI deactivates the panel and restarts
        // the menu cycle.
        StartCoroutine(yieldUI((Text)helpBackGroundImage.gameObject.transform.GetChild(0).GetComponent(typeof(Text))));
    }

    /// <summary>
    /// Opens help: the panel is activated before its fade-in, because fades on an inactive object
    /// would not be seen. The menu elements, title and buttons are cleared.
    /// </summary>
    public void Help()
    {
        helpBackGroundImage.gameObject.SetActive(true);
        // mod 1 fades the selected children to 1, and the panel's own Image to 0.6 rather than 1.
        SearchUI(helpBackGroundImage.gameObject.transform, 7, new int[] { 1, 0, 0, 0, 0, 1, 1, 1, 1, 2 }, 1);
        JumpServer.isGMenu = false;
        SearchUI(canvas, 6, new int[] { 0, 0, 0, 2, 2,2 }, 0);
        glNumb = 3;
        HideTitleText(true);
        StartCoroutine(positionMenuButton(glNumb));
    }

    /// <summary>
    /// Opens the exit confirmation. The start button stops catching clicks while the panel is up,
    /// and the menu is cleared as in Help().
    /// </summary>
    public void ExitMenuOpen()
    {
        exitBackGroundImage.gameObject.SetActive(true);

        ((Text)GameObject.FindWithTag("startButton").GetComponent(typeof(Text))).raycastTarget = false;

        JumpServer.isGMenu = false;
        glNumb = 2;
        HideTitleText(true);
        // Four codes: children 0 to 2 alone and child 3 with its children, capacity 5 each for
        // Images and Texts.
        SearchUI(exitBackGroundImage.gameObject.transform, 5, new int[] { 1, 1, 1, 2 }, 1);
        SearchUI(canvas, 6, new int[] { 0,0,0,2,2,2}, 0);
        StartCoroutine(positionMenuButton(glNumb));
    }

    /// <summary>
    /// Reverses ExitMenuOpen. The panel stays active until yieldUI sees its first Text reach alpha
    /// 0.
    /// </summary>
    public void ExitMenuClose()
    {
        SearchUI(exitBackGroundImage.gameObject.transform, 5, new int[] { 1, 1, 1, 2 },0);

        HideTitleText(false);
        JumpServer.isGMenu = true;
        glNumb = 2;
        StartCoroutine(positionMenuButton(glNumb));
        SearchUI(canvas, 4, new int[] { 0, 0,0, 2, 2 }, 1);
        StartCoroutine(yieldUI((Text)exitBackGroundImage.gameObject.transform.GetChild(0).GetComponent(typeof(Text))));
    }

    /// <summary>
    /// Settings toggle. isGMenu flips first, so the button move and the branch below both follow
    /// the new state.
    /// </summary>
    public void Menu()
    {
        JumpServer.isGMenu = !JumpServer.isGMenu;
        // Index 0 makes the move start at the first button and run down the row, one 0.05 second
        // step per button: button 4 starts 0.2 seconds after button 0.
        glNumb = 0;

        StartCoroutine(positionMenuButton(glNumb));
        

        if (!JumpServer.isGMenu)
        {
            settingsBackGroundImage.gameObject.SetActive(true);
            SearchUI(canvas, 6, new int[] { 0,0,0,2,2,2}, 0);
            HideTitleText(true);
            // Codes {1,2,2,2,2} take settings child 0 and children 1 to 4 with their children,
            // bounded by capacity 11.
            SearchUI(settingsBackGroundImage.gameObject.transform, 11, new int[] { 1,2,2,2,2 }, 1);

        }
        else
        {
            SearchUI(canvas, 4, new int[] { 0, 0,0, 2, 2 }, 1);
            HideTitleText(false);
            SearchUI(settingsBackGroundImage.gameObject.transform, 11, new int[] { 1, 2, 2, 2, 2 }, 0);

            // The settings panel is deactivated by yieldUI only after its first Text finishes
            // fading out.
            StartCoroutine(yieldUI((Text)settingsBackGroundImage.gameObject.transform.GetChild(0).GetComponent(typeof(Text))));
        }
    }

    /// <summary>
    /// Sets the alpha of the TitleText object and its direct children to 0 or 1 at once, with no
    /// fade. Each one must have a TextMesh or a SpriteRenderer; anything without a TextMesh is
    /// treated as a SpriteRenderer.
    /// </summary>
    public void HideTitleText(bool mode)
    {
        Transform parentTitleText = GameObject.FindWithTag("TitleText").transform;

        // One extra slot so the parent itself is handled with its children.
        Transform[] arrayTitle = new Transform[parentTitleText.childCount + 1];
        arrayTitle[0] = parentTitleText; 

        for (byte i = 0; i < arrayTitle.Length - 1; i++) arrayTitle[i + 1] = parentTitleText.GetChild(i);

        if(mode)
        {
            foreach(Transform i in arrayTitle) if (i.GetComponent(typeof(TextMesh))) { Color c = ((TextMesh)i.GetComponent(typeof(TextMesh))).color; c.a = 0; ((TextMesh)i.GetComponent(typeof(TextMesh))).color = c; } else { Color c = ((SpriteRenderer)i.GetComponent(typeof(SpriteRenderer))).color; c.a = 0; ((SpriteRenderer)i.GetComponent(typeof(SpriteRenderer))).color = c; }
        }

        else
        {
            foreach (Transform i in arrayTitle) if (i.GetComponent(typeof(TextMesh))) { Color c = ((TextMesh)i.GetComponent(typeof(TextMesh))).color; c.a = 1; ((TextMesh)i.GetComponent(typeof(TextMesh))).color = c; } else { Color c = ((SpriteRenderer)i.GetComponent(typeof(SpriteRenderer))).color; c.a = 1; ((SpriteRenderer)i.GetComponent(typeof(SpriteRenderer))).color = c; }
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds until the sample's alpha is exactly 0, which alphaUI's final snap
    /// makes reachable. It then deactivates the sample's parent panel and restarts the menu stats
    /// cycle.
    /// </summary>
    public System.Collections.IEnumerator yieldUI (Text sample)
    {
        while(sample.color.a != 0) yield return new WaitForSeconds(0.1f);

        sample.gameObject.transform.parent.gameObject.SetActive(false);

        StartCoroutine(StartScoreMenuShow());
    }

    /// <summary>
    /// Game-over sequence. It shows the death panel, banks this run's crystals, shows the score
    /// against the record, then, if crystals were earned, animates them moving into the total.
    /// </summary>
    public System.Collections.IEnumerator GameOver()
    {
        // With default options, Unity logs an error if nothing on Odeal has a method of that name.
        Odeal.SendMessage("Deads");

        // Death panel layout: child 2's first child is the score text, child 3 a text, child 4 the
        // menu button and child 5 the restart button with its icon.
        Image menuDeadImage = (Image)backGroundDeadImage.gameObject.transform.GetChild(4).GetComponent(typeof(Image));
        Image restartImage = (Image)backGroundDeadImage.gameObject.transform.GetChild(5).GetComponent(typeof(Image));
        Image restartIconDeadImage = (Image)restartImage.gameObject.transform.GetChild(0).GetComponent(typeof(Image));
        Text menuDeadText = (Text)menuDeadImage.gameObject.transform.GetChild(0).GetComponent(typeof(Text));
        Text scoreDeadText = (Text)backGroundDeadImage.gameObject.transform.GetChild(2).GetChild(0).GetComponent(typeof(Text));



        // Activated before any fade so the fades are visible.
        backGroundDeadImage.gameObject.SetActive(true);
       

        yield return new WaitForSeconds(0.5f);

        // The label shows the total before this run's crystals are added. The count-up below works
        // from that starting value.
        moneyDeadAllText.text = "crystals\n" + PlayerPrefs.GetInt("MONEY");
        // Saved right away, so the crystals are kept even if the player leaves before the
        // animation ends.
        PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") + JumpServer.money);

        StartCoroutine(alphaUI(pauseImage, 0));
        StartCoroutine(alphaUI(new Text[] { scoreText, scoreShadeText }, 0));

        StartCoroutine(alphaUI(new Text[] { (Text)backGroundDeadImage.gameObject.transform.GetChild(3).GetComponent(typeof(Text)), menuDeadText }, 1));

        StartCoroutine(alphaUI(backGroundDeadImage, 0.5f));
        StartCoroutine(alphaUI(new Image[] { menuDeadImage, restartImage, restartIconDeadImage}, 1));

        yield return new WaitForSeconds(0.5f);

        // The best-score label shows the previous record; the saved record is raised later, in
        // filledCircle.
        if (JumpServer.score > PlayerPrefs.GetInt("HIGHTSCORE"))
        {
            
            hightscoreText.text = "LAST RECORD\n" + PlayerPrefs.GetInt("HIGHTSCORE");
            StartCoroutine(alphaUI(newRecordText, 1));
        }
        else
        {
            
            hightscoreText.text = "BEST SCORE\n" + PlayerPrefs.GetInt("HIGHTSCORE");
        }
        // Fades start together; the half-second waits above only space out the stages.
        StartCoroutine(alphaUI(lineDaedImage, 0.5f));

        StartCoroutine(alphaUI(new Text[] {scoreDeadText,hightscoreText, moneyDeadAllText}, 1));
        StartCoroutine(alphaUI(scoreCircleImage, 1));
        // Slides the circle vertically to mid-screen at 4% of the gap per frame.
        StartCoroutine(positionObject((RectTransform)scoreCircleImage.gameObject.GetComponent(typeof(RectTransform)), Screen.height/2));
        // Started after the record text is set, because filledCircle raises the saved best on its
        // first step.
        StartCoroutine(filledCircle(scoreCircleImage, JumpServer.score));

        StartCoroutine(filledScore(scoreDeadText, JumpServer.score));
        // The slide and count-up run only when crystals were earned; otherwise the panel stays as
        // set above.
        if (JumpServer.money != 0)
        {
            moneyDeadNowText.text = "crystals\n+" + JumpServer.money;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(alphaUI(moneyDeadNowText, 1));

            RectTransform trnsM = (RectTransform)moneyDeadNowText.gameObject.GetComponent(typeof(RectTransform));
            RectTransform trnsS = (RectTransform)scoreCircleImage.gameObject.GetComponent(typeof(RectTransform));

            // Only the crystal label's x ends the loop: it eases toward Screen.width while the
            // circle eases toward a third of the width, and both are snapped afterward. If the
            // label already sits at or left of Screen.width + 0.2, the loop is skipped and the
            // snap moves them at once.
            while (trnsM.position.x > (Screen.width + 0.2f))
            {
                trnsM.position = new Vector3(Mathf.Lerp(trnsM.position.x, Screen.width, 0.04f), trnsM.position.y, trnsM.position.z);
                trnsS.position = new Vector3(Mathf.Lerp(trnsS.position.x, Screen.width / 3, 0.04f), trnsS.position.y, trnsS.position.z);
                yield return new WaitForEndOfFrame();
            }
            trnsM.position = new Vector3(Screen.width, trnsM.position.y, trnsM.position.z);
            trnsS.position = new Vector3(Screen.width/3, trnsS.position.y, trnsS.position.z);

            // Counts the earned amount down by 2% per frame while the total shows the saved sum
            // minus the rest. From 50 it takes about 194 frames to reach 1 or less. Amounts of 1
            // or less skip the loop.
            float moneyTemp = JumpServer.money;

            while (moneyTemp > 1)
            {
                moneyTemp = Mathf.Lerp(moneyTemp, 0, 0.02f);
                moneyDeadNowText.text = "crystals\n+" + Mathf.Round(moneyTemp);
                moneyDeadAllText.text = "crystals\n" + (PlayerPrefs.GetInt("MONEY")- Mathf.Round(moneyTemp));
                
                yield return new WaitForEndOfFrame();
            }

            moneyDeadNowText.text = "crystals\n" + "+0";
            moneyDeadAllText.text = "crystals\n" + PlayerPrefs.GetInt("MONEY");

            // Eases the circle back to centre while moving the crystal label's pivot x to 0.
            // Because position marks the pivot, the label's left edge ends at Screen.width.
            while(trnsS.position.x < Screen.width / 2 - 0.2f)
            {
                trnsM.pivot = new Vector2(Mathf.Lerp(trnsM.pivot.x, 0, 0.04f), trnsM.pivot.y);
                trnsS.position = new Vector3(Mathf.Lerp(trnsS.position.x, Screen.width / 2, 0.04f), trnsS.position.y, trnsS.position.z);
                yield return new WaitForEndOfFrame();
            }

            
            trnsS.position = new Vector3(Screen.width / 2, trnsS.position.y, trnsS.position.z);
        }
    }

    /// <summary>
    /// Time.timeScale and statics such as floorArr survive a scene load, so both are reset first,
    /// since a pause leaves timeScale at 0. RESTART stays 0, so Start shows the menu.
    /// </summary>
    public void RestartScene()
    {
        Time.timeScale = 1;
        JumpServer.floorArr = new UnityScript.Lang.Array();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Same reset as RestartScene, but RESTART 1 makes the reloaded Start skip the menu and begin
    /// play.
    /// </summary>
    public void RestartGame()
    {
        Time.timeScale = 1;
        JumpServer.floorArr = new UnityScript.Lang.Array();
        PlayerPrefs.SetInt("RESTART", 1);
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Eases timeScale 30% of the gap per frame and stops within 0.1 of the target before snapping
    /// to it. 1 to 0 runs 0.7, 0.49, 0.343, 0.24, 0.168, 0.118, 0.082, then sets 0.
    /// WaitForEndOfFrame still fires at timeScale 0.
    /// </summary>
    public System.Collections.IEnumerator time(float i)
    {
        if (i < Time.timeScale) { while(Time.timeScale > i + 0.1f) { Time.timeScale = Mathf.Lerp(Time.timeScale,i,0.3f); yield return new WaitForEndOfFrame(); }  }
        else { while(Time.timeScale < i -0.1f) { Time.timeScale = Mathf.Lerp(Time.timeScale, i, 0.3f); yield return new WaitForEndOfFrame(); } }  
        
        Time.timeScale = i;
    }

	/// <summary>
	/// Moves one button, after starting its outward neighbours. With glNumb 2: 2 starts 1 and 3, 1
	/// starts 0, 3 starts 4. Each button starts once, and a button two steps away waits 0.1
	/// seconds.
	/// </summary>
	public System.Collections.IEnumerator positionMenuButton(byte numb)
    {
        // Only the first button moves at once; each step away adds 0.05 seconds, because
        // neighbours are started after this wait.
        if (numb != glNumb) yield return new WaitForSeconds(0.05f);

        // The checks compare against glNumb, so indices below it spread down and indices above it
        // spread up, and none is started twice.
        if (numb - 1 < glNumb && numb - 1 >= 0) RecpositionMenuButton((byte)(numb-1));
        if (numb + 1 > glNumb && numb + 1 <= menuButton.Length - 1) RecpositionMenuButton((byte)(numb + 1));

        if (JumpServer.isGMenu)
        {
            menuButton[numb].pivot = new Vector2(menuButton[numb].pivot.x, 0);
            // In menu mode a negative y shrinks by 15% per frame toward 0: -200, -170, -144.5. It
            // stops once y is -1 or above, without snapping.
            while ((JumpServer.isGMenu || JumpServer.isPlay) && menuButton[numb].position.y < - 1)
            {
                menuButton[numb].position = new Vector3(menuButton[numb].position.x, menuButton[numb].position.y - (menuButton[numb].position.y) * 0.15f, menuButton[numb].position.z);
                yield return new WaitForEndOfFrame();
            }
        }

        else
        {
            menuButton[numb].pivot = new Vector2(menuButton[numb].pivot.x, 1);
            // The other direction: a y above 1 shrinks by 15% per frame until it is 1 or less. The
            // loop stops early if isGMenu turns back on.
            while (!JumpServer.isGMenu && menuButton[numb].position.y > 1)
            {
                menuButton[numb].position = new Vector3(menuButton[numb].position.x, menuButton[numb].position.y - (menuButton[numb].position.y) * 0.15f, menuButton[numb].position.z);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Starts the move as a separate coroutine, so each neighbour runs its own wait and loop.
    /// </summary>
    public void RecpositionMenuButton(byte numb)
    {
        StartCoroutine(positionMenuButton(numb));
    }

    /// <summary>
    /// Fades selected children of parentUI to alpha mod. Codes per child index: 0 skips, 1 takes
    /// the child, 2 takes the child and its direct children. An element with an Image goes to the
    /// Image list and any other is read as a Text; a selected element with neither adds null, which
    /// the fade then dereferences.
    /// </summary>
    public void SearchUI(Transform parentUI, int countUI, int[] countUIArr, byte mod)
    {
        // countUI is the capacity of each list, so more than countUI Images or Texts would overrun
        // it.
        Image[] imageArr = new Image[countUI];
        Text[] textArr = new Text[countUI];

        int arrCountImage = 0; int arrCountText = 0;

        for (var i = 0; i < countUIArr.Length; i++)
        {
            if(countUIArr[i] != 0)
            {
                if (parentUI.GetChild(i).GetComponent(typeof(Image)) != null)
                {
                    imageArr[arrCountImage] = (Image)parentUI.GetChild(i).GetComponent(typeof(Image));
                    arrCountImage++;
                }
                else
                {
                    textArr[arrCountText] = (Text)parentUI.GetChild(i).GetComponent(typeof(Text));
                        arrCountText++;
                }

                if (countUIArr[i] == 2)
                {
                    for (var j = 0; j < parentUI.GetChild(i).childCount; j++)
                    {
                        if (parentUI.GetChild(i).GetChild(j).GetComponent(typeof(Image)) != null)
                        {
                            imageArr[arrCountImage] = (Image)parentUI.GetChild(i).GetChild(j).GetComponent(typeof(Image));
                            arrCountImage++;
                        }
                        else
                        {
                            textArr[arrCountText] = (Text)parentUI.GetChild(i).GetChild(j).GetComponent(typeof(Text));
                            arrCountText++;
                        }
                    }
                }
            }
        }

        // Trimmed to the filled length, because the array overloads of alphaUI walk every entry.
        Image[] temp = new Image[arrCountImage]; for (var i = 0; i < arrCountImage; i++) temp[i] = imageArr[i]; imageArr = temp;
        Text[] tempt = new Text[arrCountText]; for (var i = 0; i < arrCountText; i++) tempt[i] = textArr[i]; textArr = tempt;

        // Empty lists are skipped, because the array overloads read element 0 first.
        if (arrCountImage != 0) if (arrCountImage == 1) StartCoroutine(alphaUI(imageArr[0], mod)); else StartCoroutine(alphaUI(imageArr, mod));
        if (arrCountText != 0) if (arrCountText == 1) StartCoroutine(alphaUI(textArr[0], mod)); else StartCoroutine(alphaUI(textArr, mod));
        // The parent's own Image uses a different target from the children: 0 when hiding and 0.6
        // when showing.
        if (parentUI.GetComponent(typeof(Image)) != null) if(mod == 0) StartCoroutine(alphaUI((Image)parentUI.GetComponent(typeof(Image)), 0)); else StartCoroutine(alphaUI((Image)parentUI.GetComponent(typeof(Image)), 0.6f));

    }

    /// <summary>
    /// Collects elements by the same codes without fading them. It returns the Image array if any
    /// Image was found, otherwise the Text array, so callers must check the type.
    /// </summary>
    public System.Object SearchUI(Transform parentUI, int countUI, int[] countUIArr)
    {
        Image[] imageArr = new Image[countUI];
        Text[] textArr = new Text[countUI];

        int arrCountImage = 0; int arrCountText = 0;

        for (var i = 0; i < countUIArr.Length; i++)
        {
            if (countUIArr[i] != 0)
            {
                if (parentUI.GetChild(i).GetComponent(typeof(Image)) != null)
                {
                    imageArr[arrCountImage] = (Image)parentUI.GetChild(i).GetComponent(typeof(Image));
                    arrCountImage++;
                }
                else
                {
                    textArr[arrCountText] = (Text)parentUI.GetChild(i).GetComponent(typeof(Text));
                    arrCountText++;
                }

                if (countUIArr[i] == 2)
                {
                    for (var j = 0; j < parentUI.GetChild(i).childCount; j++)
                    {
                        if (parentUI.GetChild(i).GetChild(j).GetComponent(typeof(Image)) != null)
                        {
                            imageArr[arrCountImage] = (Image)parentUI.GetChild(i).GetChild(j).GetComponent(typeof(Image));
                            arrCountImage++;
                        }
                        else
                        {
                            textArr[arrCountText] = (Text)parentUI.GetChild(i).GetChild(j).GetComponent(typeof(Text));
                            arrCountText++;
                        }
                    }
                }
            }
        }

        Image[] temp = new Image[arrCountImage]; for (var i = 0; i < arrCountImage; i++) temp[i] = imageArr[i]; imageArr = temp;
        Text[] tempt = new Text[arrCountText]; for (var i = 0; i < arrCountText; i++) tempt[i] = textArr[i]; textArr = tempt;

        if (arrCountImage != 0) return imageArr; else return textArr;

    }

    /// <summary>
    /// Fades every Image toward alpha i at 40% of the gap per frame, using only element 0's alpha
    /// to decide when to stop. From 1 to 0 it takes eight frames to fall below 0.02, then all
    /// elements snap to exactly i.
    /// </summary>
    public System.Collections.IEnumerator alphaUI (Image[] image, float i)
    {
        if (i < image[0].color.a) { while (image[0].color.a > i + 0.02f) { foreach(Image j in image) j.color = new Color(j.color.r, j.color.g, j.color.b, Mathf.Lerp(j.color.a,i,0.4f)); yield return new WaitForEndOfFrame(); } }
        else { while (image[0].color.a < i - 0.02f) { foreach (Image j in image) j.color = new Color(j.color.r, j.color.g, j.color.b, Mathf.Lerp(j.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }
        
        foreach (Image j in image) j.color = new Color(j.color.r, j.color.g, j.color.b, i);
    }

    /// <summary>
    /// Text version of the fade above, with the same 0.4 rate, element-0 stop test and final snap.
    /// </summary>
    public System.Collections.IEnumerator alphaUI(Text[] texts, float i)
    {
        if (i < texts[0].color.a) { while (texts[0].color.a > i + 0.02f) { foreach (Text j in texts) j.color = new Color(j.color.r, j.color.g, j.color.b, Mathf.Lerp(j.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }
        else { while (texts[0].color.a < i - 0.02f) { foreach (Text j in texts) j.color = new Color(j.color.r, j.color.g, j.color.b, Mathf.Lerp(j.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }

        foreach (Text j in texts) j.color = new Color(j.color.r, j.color.g, j.color.b, i);
    }

    /// <summary>
    /// Menu-only fade with a caller-set rate t. If isGMenu clears, the loop stops and the final
    /// snap is skipped, leaving the labels mid-fade. At t 0.04 a full fade takes about 96 frames.
    /// </summary>
    public System.Collections.IEnumerator alphaUI(Text[] texts, float t,float i)
    {
        if (i < texts[0].color.a) { while (texts[0].color.a > i + 0.02f && JumpServer.isGMenu) { foreach (Text j in texts) j.color = new Color(j.color.r, j.color.g, j.color.b, Mathf.Lerp(j.color.a, i, t)); yield return new WaitForEndOfFrame(); } }
        else { while (texts[0].color.a < i - 0.02f && JumpServer.isGMenu) { foreach (Text j in texts) j.color = new Color(j.color.r, j.color.g, j.color.b, Mathf.Lerp(j.color.a, i, t)); yield return new WaitForEndOfFrame(); } }

        if (JumpServer.isGMenu) foreach (Text j in texts) j.color = new Color(j.color.r, j.color.g, j.color.b, i);
    }

    /// <summary>
    /// Single-Image fade, 40% of the gap per frame until within 0.02, then snapped to i.
    /// </summary>
    public System.Collections.IEnumerator alphaUI(Image image, float i)
    {
        if (i < image.color.a) { while (image.color.a > i + 0.02f) { image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(image.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }
        else { while (image.color.a < i - 0.02f) { image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(image.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }

        image.color = new Color(image.color.r, image.color.g, image.color.b, i);
    }

    /// <summary>
    /// Single-Text fade with the same rate and snap, which lets yieldUI and StartScoreMenuShow
    /// compare alpha exactly.
    /// </summary>
    public System.Collections.IEnumerator alphaUI(Text text, float i)
    {
        if (i < text.color.a) { while (text.color.a > i + 0.02f) { text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(text.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }
        else { while (text.color.a < i - 0.02f) { text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(text.color.a, i, 0.4f)); yield return new WaitForEndOfFrame(); } }

        text.color = new Color(text.color.r, text.color.g, text.color.b, i);
    }

    /// <summary>
    /// Eases the world y toward pos at 4% per frame, stops within 0.02 and snaps, leaving x and z
    /// unchanged.
    /// </summary>
    public System.Collections.IEnumerator positionObject(RectTransform trns, float pos)
    {
        if (pos < trns.position.y) { while (trns.position.y > pos + 0.02f) { trns.position = new Vector3(trns.position.x, Mathf.Lerp(trns.position.y, pos, 0.04f), trns.position.z); yield return new WaitForEndOfFrame(); } }
        else { while (trns.position.y < pos - 0.02f) { trns.position = new Vector3(trns.position.x, Mathf.Lerp(trns.position.y, pos, 0.04f), trns.position.z); yield return new WaitForEndOfFrame(); } }

        trns.position = new Vector3(trns.position.x, pos, trns.position.z);
    }

    /// <summary>
    /// Fills the score circle in proportion to the previous best, read before this call raises the
    /// saved best. No saved best (0) fills it completely. A beaten record fills one lap and then
    /// turns the shade for the excess.
    /// </summary>
    public System.Collections.IEnumerator filledCircle (Image image, float score)
    {
        int hgscr = PlayerPrefs.GetInt("HIGHTSCORE");

        if (JumpServer.score > PlayerPrefs.GetInt("HIGHTSCORE")) PlayerPrefs.SetInt("HIGHTSCORE", JumpServer.score);

        if (hgscr != 0)
        {
            // Ratio rounded up: score 60 with best 100 gives 1 and a partial fill; 150 gives 2 and
            // the lap branch. A score equal to the best gives 1 and a full fill.
            byte count = (byte)Mathf.Ceil(score / hgscr);

            if (count >1)
            {
                while (image.fillAmount < 0.996f)
                {
                    image.fillAmount += 0.01f;
                    yield return new WaitForEndOfFrame();
                }
                scoreCircleShadeImage.gameObject.SetActive(true);
                image.fillAmount = 0;
                // If the shade starts at z 0, this one-degree nudge makes eulerAngles.z read back
                // as 359. Without it, 360 minus 0 would already exceed the target and the turning
                // loop would never run.
                scoreCircleShadeImage.eulerAngles = new Vector3(scoreCircleShadeImage.eulerAngles.x, scoreCircleShadeImage.eulerAngles.y, scoreCircleShadeImage.eulerAngles.z - 1);

                // Turns the shade until its angle covers the remainder past the old best. The
                // divisor is the stored best, which filledCircle has already raised to this score
                // when beaten. With score 150 and old best 100: 150 % 100 = 50, 50 / 150 * 360 =
                // 120 degrees, plus a 2 degree margin.
                while (score % hgscr * 10f / 10 / PlayerPrefs.GetInt("HIGHTSCORE") * 360 + 2 > 360 - scoreCircleShadeImage.eulerAngles.z)
                {
                    scoreCircleShadeImage.eulerAngles = new Vector3(scoreCircleShadeImage.eulerAngles.x, scoreCircleShadeImage.eulerAngles.y, scoreCircleShadeImage.eulerAngles.z - 1);
                    yield return new WaitForEndOfFrame();
                }
                
            }
            else
            {
                // score is a float, so score / hgscr is a real ratio: 60 / 100 gives 0.6, eased in
                // at 6% per frame and snapped once within 0.004.
                while (image.fillAmount < score/hgscr - 0.004f)
                {
                    image.fillAmount = Mathf.Lerp(image.fillAmount, score/hgscr, 0.06f);
                    yield return new WaitForEndOfFrame();
                }
                image.fillAmount = score/hgscr;
            }
        }
        else
        {
            // No record to compare against, so the circle is simply filled.
            while (image.fillAmount < 0.996f)
            {
                image.fillAmount = Mathf.Lerp(image.fillAmount, 1, 0.06f);
                yield return new WaitForEndOfFrame();
            }
            image.fillAmount = 1;
        }
    }

    /// <summary>
    /// Counts the shown score up at 5% of the gap per frame. Rounding makes the label show i once
    /// the gap is under 0.5. A zero score shows a fixed message instead.
    /// </summary>
    public System.Collections.IEnumerator filledScore(Text text, int i)
    {
        float cnt = 0;
        if (i != 0)
        {
            while(cnt < i)
            {
                cnt = Mathf.Lerp(cnt, i, 0.05f);
                text.text = "SCORE\n"+ Mathf.Round(cnt);
                yield return new WaitForEndOfFrame();
            }
        }
        else text.text = "0?!\nHOW!?";
    }

    /// <summary>
    /// Opens a fixed web address in the system browser.
    /// </summary>
    public void openPayPage()
    {
        Application.OpenURL("https://community.example/game");
    }

    public void openSharePage()
    {
        // Opens the same fixed address as openPayPage.
        Application.OpenURL("https://community.example/game");
    }

    public void openMainPage()
    {
        // Opens the same fixed address as the two methods above.
        Application.OpenURL("https://community.example/game");
    }
	}
