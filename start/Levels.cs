// Builds the game's three levels as a Unity scene would hold them: only the objects that the
// scripts of src/ look up or are handed, their fields set as the inspector would. Models, sprites
// and clips are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each build method only creates and wires objects; Host.Build wakes the new root trees after the
/// method returns. So the fields set here are what the behaviours find in their Awake and Start.
/// Every tappable control is also recorded in buttons under the name the tap command uses.
/// </summary>
public static class Levels
{
    /// <summary>A button on screen: the object that takes the tap and what its onClick does.</summary>
    public class Button
    {
        public GameObject target;
        public Action click;
    }

    /// <summary>
    /// Nothing clears this map, so after another level loads, the old entries remain with destroyed
    /// targets, which Commands.Tap tests for; rebuilding a level overwrites its entries with the
    /// new objects.
    /// </summary>
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    /// <summary>Registers the levels in build order: 0 Game, 1 ShopSkin, 2 Gifts.</summary>
    public static void Register()
    {
        // The call order sets the build indices that Host.Load and the index form of LoadLater
        // use; swapping two lines would make Load(0) build a different level.
        Host.Level("Game", BuildGame);
        Host.Level("ShopSkin", BuildShop);
        Host.Level("Gifts", BuildGifts);
    }

    /// <summary>Loads level 0 and runs one frame, as the game's launch does.</summary>
    public static void Launch()
    {
        Register();
        // Load builds the level and wakes its objects, and the frame that follows runs their
        // Start, FixedUpdate and Update once, so the first command already sees a started game.
        Host.Load(0);
        Host.Frame();
    }

    static void OnClick(string name, Component target, Action click)
    {
        // Only the component's GameObject is kept, because Tap checks whether that object is
        // active before calling click.
        buttons[name] = new Button { target = target.gameObject, click = click };
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        // The position is set after the parent and is a world position, so every child below is
        // given absolute coordinates, mostly repeating its parent's.
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static RectTransform Rect(string name, Transform parent, float x, float y)
    {
        var g = new GameObject(name);
        RectTransform rect = g.AddComponent<RectTransform>();
        rect.parent = parent;
        rect.position = new Vector3(x, y, 0);
        return rect;
    }

    static Text Label(string name, Transform parent, string text, float alpha, float x, float y)
    {
        // Labels carry a RectTransform, so Commands.Show lists them under texts and never under
        // objects; an alpha of 0 keeps a label out of the texts list until its colour changes.
        Text label = Rect(name, parent, x, y).gameObject.AddComponent<Text>();
        label.text = text;
        label.color = new Color(1, 1, 1, alpha);
        return label;
    }

    static Image Picture(string name, Transform parent, float alpha, float x, float y)
    {
        Image image = Rect(name, parent, x, y).gameObject.AddComponent<Image>();
        image.color = new Color(1, 1, 1, alpha);
        return image;
    }

    static AnimationClip Clip(string name, float length)
    {
        return new AnimationClip { name = name, length = length };
    }

    static Animation Animated(GameObject g, params AnimationClip[] clips)
    {
        Animation animation = g.AddComponent<Animation>();
        foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
        // The first clip becomes the default clip, the one a plain Play() starts.
        if (clips.Length > 0) animation.clip = clips[0];
        return animation;
    }

    // ---------------------------------------------------------------- Game

    static readonly AnimationClip[] spinClips = { Clip("floor spin 1", 1.5f), Clip("floor spin 2", 1.5f), Clip("floor spin 3", 1.5f) };
    /// <summary>
    /// These arrays are shared instances: floors put them into their Animation components, while
    /// the cube skins only hand them to AnimSart and the jump behaviours, so both sides refer to
    /// the same clip objects and names.
    /// </summary>
    static readonly AnimationClip[] landClips = { Clip("land 1", 0.5f), Clip("land 2", 0.5f), Clip("land 3", 0.5f) };
    static readonly AnimationClip[] idleClips = { Clip("idle 1", 1), Clip("idle 2", 1), Clip("idle 3", 1) };

    static GameObject Floor(string name, float z)
    {
        GameObject floor = Make(name, null, 0, -2.82f, z);
        Animation spin = Animated(floor, spinClips);
        var top = Make(name + " top", floor.transform, 0, -2.82f, z);
        // The top, the floor's only child, gets the land clips first and then the idle clips, so
        // "land 1" is its default clip.
        var clips = new List<AnimationClip>(landClips);
        clips.AddRange(idleClips);
        Animated(top, clips.ToArray());
        // FloorServer gets the root's Animation and the spin clip array; MoveServer then carries
        // the floor along z at the world speed.
        FloorServer server = floor.AddComponent<FloorServer>();
        server.Anim = spin;
        server.animStart = spinClips;
        floor.AddComponent<MoveServer>();
        return floor;
    }

    /// <summary>
    /// Builds one cube skin prefab tagged CUBE: AnimSart with the idle clips, and the jump
    /// behaviour T with the land clips; the teleport skin also gets a new Material and a child
    /// transform named point.
    /// </summary>
    static GameObject Skin<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject cube = Make(name, null, 0, -0.702f, 0);
        cube.tag = "CUBE";
        cube.AddComponent<AnimSart>().animArr = idleClips;
        T jump = cube.AddComponent<T>();
        // The casts go through object because C# does not convert a type parameter straight to an
        // unrelated class type.
        if (jump is JumpDefault) ((JumpDefault)(object)jump).animStart = landClips;
        if (jump is JumpNoRotate) ((JumpNoRotate)(object)jump).animStart = landClips;
        if (jump is JumpRandomRotate) ((JumpRandomRotate)(object)jump).animStart = landClips;
        if (jump is JumpTeleport)
        {
            JumpTeleport teleport = (JumpTeleport)(object)jump;
            teleport.animStart = landClips;
            teleport.material = new Material();
            teleport.point = Make(name + " point", cube.transform, 0, -0.702f, 0).transform;
        }
        // Host.Prefab pulls the cube and any point child out of the level, so the skin is neither
        // found nor updated unless an instance is made from it.
        Host.Prefab(cube);
        return cube;
    }

    static void BuildGame()
    {
        GameObject floorPrefab = Floor("floor", 0);
        // The floor prefab, top child included, leaves the level here; JumpServer receives it
        // below as floorPerfab.
        Host.Prefab(floorPrefab);

        GameObject crystal = Make("crystal", null, 0, -0.91f, 0);
        crystal.transform.localScale = new Vector3(0, 0, 0);
        Make("crystal model", crystal.transform, 0, -0.91f, 0);
        TextMesh crystalText = Make("crystal text", crystal.transform, 0, -0.91f, 0).AddComponent<TextMesh>();
        crystalText.text = "+1";
        // Alpha 0 keeps the +1 text out of Commands.Show until its colour changes.
        crystalText.color = new Color(1, 1, 1, 0);
        MoneyServer money = crystal.AddComponent<MoneyServer>();
        money.particalMoney = crystal.AddComponent<ParticleSystem>();
        money.text = crystalText;
        crystal.AddComponent<MoveServer>();
        // Crystal, gift box, axe and best score mark are all prefabs, so none of them is in the
        // level itself; only instances made from them can be.
        Host.Prefab(crystal);

        GameObject gift = Make("gift box", null, 0, 0, 0);
        Make("gift box model", gift.transform, 0, 0, 0);
        gift.AddComponent<GiftServer>().particalMoney = gift.AddComponent<ParticleSystem>();
        gift.AddComponent<MoveServer>();
        Host.Prefab(gift);

        GameObject axe = Make("axe", null, 0, 0, 0);
        axe.tag = "Axe";
        Host.Prefab(axe);

        GameObject mark = Make("best score mark", null, 0, 0, 0);
        mark.AddComponent<MoveServer>();
        Host.Prefab(mark);

        // The array order is the skin index: 0 orange (JumpDefault), 1 steady (JumpNoRotate), 2
        // spinning (JumpRandomRotate), 3 teleport (JumpTeleport). The numb of each shop item
        // indexes this order.
        GameObject[] skins = { Skin<JumpDefault>("orange cube"), Skin<JumpNoRotate>("steady cube"), Skin<JumpRandomRotate>("spinning cube"), Skin<JumpTeleport>("teleport cube") };

        // Unlike the floor prefab, this floor is a live object at z 0, and it becomes the player's
        // lastFloor below.
        GameObject firstFloor = Floor("first floor", 0);
        FloorServer first = firstFloor.GetComponent<FloorServer>();
        first.d = true;
        first.isRider = true;
        SetSkin setSkin = firstFloor.AddComponent<SetSkin>();
        setSkin.skinArr = skins;
        // GetChild(0) is "first floor top", the only child Floor gives a floor, so skinSet is the
        // top and not the root.
        setSkin.skinSet = firstFloor.transform.GetChild(0);

        GameObject title = Make("title", null, 0, 3, 6);
        title.tag = "TitleText";
        title.AddComponent<TextMesh>().text = "TITLE";
        Make("title logo", title.transform, 0, 4, 6).AddComponent<SpriteRenderer>();

        // At z -100 the ads object lies outside the -10 to 40 range that Commands.Show lists, so
        // it never appears there.
        GameObject ads = Make("ads", null, 0, 0, -100);
        ads.tag = "Appodeal";
        ads.AddComponent<AdService>();

        RectTransform canvas = Rect("canvas", null, 400, 240);
        canvas.gameObject.tag = "Canvas";
        // The in-game labels and pictures start at alpha 0, so Show lists no score or start text
        // until their alpha is raised; the shade sits 2 right of and 2 below the score.
        Text score = Label("score", canvas, "0", 0, 400, 420);
        Text scoreShade = Label("score shade", canvas, "0", 0, 402, 418);
        Image pause = Picture("pause button", canvas, 0, 760, 440);
        pause.gameObject.tag = "pauseButton";
        Text start = Label("start button", canvas, "TAP TO START", 0, 400, 120);
        start.gameObject.tag = "startButton";
        Text crystalsTitle = Label("crystals title", canvas, "CRYSTALS", 0, 400, 330);
        Label("crystals count", crystalsTitle.transform, "", 0, 400, 300);
        Text bestTitle = Label("best title", canvas, "BEST SCORE", 0, 400, 330);
        Label("best count", bestTitle.transform, "", 0, 400, 300);
        Image shortJump = Picture("short jump button", canvas, 0, 200, 240);
        shortJump.gameObject.tag = "minButton";
        Image longJump = Picture("long jump button", canvas, 0, 600, 240);
        longJump.gameObject.tag = "maxButton";
        string[] menuNames = { "settings button", "shop button", "play button", "help button", "exit button" };
        var menuButton = new RectTransform[menuNames.Length];
        // Menu buttons are visible from the start, 160 apart along x at y -60: 0 settings at 80, 1
        // shop at 240, 2 play at 400, 3 help at 560, 4 exit at 720. The taps below use these
        // indices, and play gets no tap.
        for (int i = 0; i < menuNames.Length; i++) menuButton[i] = Picture(menuNames[i], canvas, 1, 80 + 160 * i, -60).transform as RectTransform;

        Image pauseBack = Picture("pause background", canvas, 0, 400, 240);
        Image pauseMenu = Picture("pause menu", canvas, 0, 300, 240);
        Text pauseMenuText = Label("pause menu text", pauseMenu.transform, "MENU", 0, 300, 240);
        Text playText = Label("pause play text", pauseBack.transform, "PLAY", 0, 500, 240);

        Image dead = Picture("game over", canvas, 0, 400, 240);
        Image line = Picture("game over line", dead.transform, 0, 400, 200);
        Text moneyNow = Label("game over crystals now", dead.transform, "", 0, 1000, 240);
        Image circle = Picture("score circle", dead.transform, 0, 400, 0);
        circle.fillAmount = 0;
        Label("game over score", circle.transform, "", 0, 400, 0);
        Image shade = Picture("score circle shade", circle.transform, 1, 400, 0);
        shade.gameObject.SetActive(false);
        Label("game over title", dead.transform, "GAME OVER", 0, 400, 440);
        Image deadMenu = Picture("game over menu", dead.transform, 0, 250, 60);
        Label("game over menu text", deadMenu.transform, "MENU", 0, 250, 60);
        Image restart = Picture("game over restart", dead.transform, 0, 550, 60);
        Picture("game over restart icon", restart.transform, 0, 550, 60);
        Text best = Label("game over best", dead.transform, "", 0, 150, 240);
        Text newRecord = Label("game over new record", dead.transform, "NEW RECORD!", 0, 400, 380);
        Text moneyAll = Label("game over crystals all", dead.transform, "", 0, 650, 240);
        // The game over panel, with everything hung under it, starts switched off;
        // InterfaceManager gets it as backGroundDeadImage.
        dead.gameObject.SetActive(false);

        Image settings = Picture("settings", canvas, 0, 400, 240);
        Label("settings title", settings.transform, "SETTINGS", 0, 400, 400);
        var links = new List<Image>();
        foreach (string link in new[] { "SUPPORT", "SHARE", "SITE", "BACK" })
        {
            // Buttons are placed by the count before each Add: SUPPORT at y 320, SHARE 260, SITE
            // 200, BACK 140. links keeps that order for the taps below, and BACK gets none.
            Image linkButton = Picture(link.ToLower() + " button", settings.transform, 0, 400, 320 - 60 * links.Count);
            Label(link.ToLower() + " label", linkButton.transform, link, 0, 400, 320 - 60 * links.Count);
            links.Add(linkButton);
        }
        settings.gameObject.SetActive(false);

        Image help = Picture("help", canvas, 0, 400, 240);
        Label("help title", help.transform, "HOW TO PLAY", 0, 400, 440);
        var pages = new RectTransform[4];
        var dots = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // Pages are visible pictures at x 1200, right of every other control; the dots sit 40
            // apart, from x 340 to 460.
            pages[i] = (RectTransform)Picture("help page " + (i + 1), help.transform, 1, 1200, 240).transform;
            Label("help page text " + (i + 1), pages[i], "HELP " + (i + 1) + "/4", 1, 1200, 240);
        }
        for (int i = 0; i < 4; i++) dots[i] = Picture("help dot " + (i + 1), help.transform, 0, 340 + 40 * i, 60);
        Image choice = Picture("help choice", help.transform, 0, 400, 20);
        Text choiceText = Label("help choice text", choice.transform, "BACK", 0, 400, 20);
        ScrollUI scroll = help.gameObject.AddComponent<ScrollUI>();
        scroll.listArr = pages;
        scroll.pointArr = dots;
        scroll.ChoiceButton = choiceText;
        // ScrollUI already holds the four pages, the four dots and the BACK label when the help
        // panel is switched off.
        help.gameObject.SetActive(false);

        Image exit = Picture("exit", canvas, 0, 400, 240);
        Label("exit title", exit.transform, "EXIT?", 0, 400, 300);
        Image yes = Picture("exit yes", exit.transform, 0, 300, 200);
        Image no = Picture("exit no", exit.transform, 0, 500, 200);
        Image labels = Picture("exit labels", exit.transform, 0, 400, 200);
        Label("exit yes text", labels.transform, "YES", 0, 300, 200);
        Label("exit no text", labels.transform, "NO", 0, 500, 200);
        exit.gameObject.SetActive(false);

        // The player object carries both JumpServer and InterfaceManager; the prefab fields point
        // at the prefabs made above, while lastFloor is the live first floor.
        GameObject player = Make("player", null, 0, 0, 0);
        player.tag = "Player";
        JumpServer jumps = player.AddComponent<JumpServer>();
        jumps.floorPerfab = floorPrefab;
        jumps.moneyPerfab = crystal;
        jumps.giftPerfab = gift;
        jumps.axePerfab = axe;
        jumps.canvas = canvas.gameObject;
        jumps.lastFloor = firstFloor.transform;
        jumps.highscoreMark = mark;
        InterfaceManager ui = player.AddComponent<InterfaceManager>();
        ui.scoreText = score;
        ui.scoreShadeText = scoreShade;
        ui.menuText = pauseMenuText;
        ui.playText = playText;
        ui.hightscoreText = best;
        ui.newRecordText = newRecord;
        ui.moneyDeadNowText = moneyNow;
        ui.moneyDeadAllText = moneyAll;
        ui.lineDaedImage = line;
        ui.pauseImage = pause;
        ui.menuImage = pauseMenu;
        ui.backGroundImage = pauseBack;
        ui.backGroundDeadImage = dead;
        ui.scoreCircleImage = circle;
        ui.settingsBackGroundImage = settings;
        ui.helpBackGroundImage = help;
        ui.exitBackGroundImage = exit;
        ui.scoreCircleShadeImage = (RectTransform)shade.transform;
        ui.menuButton = menuButton;
        ui.canvas = canvas;

        // Each method group binds to the instances of this build, so reloading Game records fresh
        // delegates for the new objects; the first argument is the name the tap command takes.
        OnClick("start", start, ui.StartG);
        OnClick("min", shortJump, jumps.MINJUMP);
        OnClick("max", longJump, jumps.MAXJUMP);
        OnClick("pause", pause, ui.Pause);
        OnClick("shop", menuButton[1], ui.Shop);
        OnClick("help", menuButton[3], ui.Help);
        // The choice tap goes through SendMessage, so every behaviour on the help object that has
        // a Send method gets it, and Host logs a missing receiver rather than throwing.
        OnClick("choice", choice, () => scroll.SendMessage("Send"));
        OnClick("settings", menuButton[0], ui.Menu);
        OnClick("exit", menuButton[4], ui.ExitMenuOpen);
        OnClick("exit-no", no, ui.ExitMenuClose);
        OnClick("exit-yes", yes, ui.Exit);
        // The menu tap targets the pause menu picture and calls RestartScene; the game over MENU
        // picture has no tap of its own.
        OnClick("menu", pauseMenu, ui.RestartScene);
        OnClick("restart", restart, ui.RestartGame);
        OnClick("pay", links[0], ui.openPayPage);
        OnClick("share", links[1], ui.openSharePage);
        OnClick("site", links[2], ui.openMainPage);
    }

    // ---------------------------------------------------------------- ShopSkin

    static void BuildShop()
    {
        // Tagged MainCamera so Camera.main finds it; the selector gets its transform as cameraPos
        // below.
        GameObject cameraObject = Make("camera", null, 0, 5, -8);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        Transform fogUp = Make("fog up", null, 0, -1.47f, 0).transform;
        Transform fogDown = Make("fog down", null, 0, 0, 0).transform;

        // One item per skin: numb is the skin's index in the Game level's skinArr.
        var items = new[]
        {
            new { name = "free cube", price = 0, type = 0, numb = 0 },
            new { name = "crystals cube", price = 100, type = 0, numb = 1 },
            new { name = "best score cube", price = 20, type = 1, numb = 3 },
            new { name = "coming soon cube", price = -1, type = 0, numb = 2 },
        };
        // Items sit 3 units apart along x, at 0, 3, 6 and 9, and only the first is tagged
        // shopItemStart.
        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = Make(items[i].name, null, 3 * i, 0, 0);
            if (i == 0) item.tag = "shopItemStart";
            ShopChild child = item.AddComponent<ShopChild>();
            child.price = items[i].price;
            child.type = (byte)items[i].type;
            child.numb = (byte)items[i].numb;
            // Even items get the idle and turn clips, odd ones a hop clip as well; "item idle" is
            // the default for each, and every item makes its own clip objects.
            if (i % 2 == 0) Animated(item, Clip("item idle", 1), Clip("item turn", 1));
            else Animated(item, Clip("item idle", 1), Clip("item turn", 1), Clip("item hop", 1));
            Make(items[i].name + " model", item.transform, 3 * i, 0, 0);
            // Each item's collider keeps the default radius 0.5 and is no trigger, so Host only
            // pairs it with the scroller's trigger at the origin. Touching needs centres closer
            // than 0.5 + 0.5 = 1, which at the start holds for the free cube alone.
            item.AddComponent<SphereCollider>();
        }

        GameObject scroller = Make("scroller", null, 0, 0, 0);
        ScrolItemShopExperemental drag = scroller.AddComponent<ScrolItemShopExperemental>();
        ScrolItemShopExperemental1 select = scroller.AddComponent<ScrolItemShopExperemental1>();
        // As the inspector holds it: the first item rises before any press.
        select.isGoodZone = true;
        scroller.AddComponent<SphereCollider>().isTrigger = true;

        GameObject ray = Make("ray", null, 0, 0, 0);
        SpriteRenderer raySprite = ray.AddComponent<SpriteRenderer>();
        raySprite.color = new Color(1, 1, 1, 0);
        ray.SetActive(false);

        RectTransform canvas = Rect("shop canvas", null, 400, 240);
        canvas.gameObject.tag = "Canvas";
        RectTransform titlePanel = Rect("title panel", canvas, 400, 480);
        Label("crystalsCount Text", titlePanel, "", 1, 400, 450);
        Image back = Picture("back button", titlePanel, 1, 60, 450);
        Label("back text", back.transform, "BACK", 1, 60, 450);
        RectTransform bottomPanel = Rect("bottom panel", canvas, 400, 0);
        Text price = Label("price", bottomPanel, "", 1, 400, 100);
        Label("price shade", price.transform, "", 1, 402, 98);
        Text state = Label("state", bottomPanel, "", 1, 400, 140);
        RectTransform buyPanel = Rect("buy panel", canvas, 400, 0);
        Image buy = Picture("buy button", buyPanel, 1, 400, 40);
        Text buyText = Label("buy text", buy.transform, "", 1, 400, 40);

        // The shop interface lives on the canvas and receives the three panels, the three texts,
        // the ray, both scroller behaviours as bhv1 and bhv2, and a new buy clip.
        InterfaceShopExperemental shop = canvas.gameObject.AddComponent<InterfaceShopExperemental>();
        shop.titlePath = titlePanel;
        shop.bottomPath = bottomPanel;
        shop.booleanPath = buyPanel;
        shop.priceText = price;
        shop.setText = state;
        shop.buttonText = buyText;
        shop.ray = ray.transform;
        shop.bhv1 = drag;
        shop.bhv2 = select;
        shop.buyAnim = Clip("buy", 1);

        select.cameraPos = cameraObject.transform;
        select.fogUp = fogUp;
        select.fogDown = fogDown;
        select.canvas = canvas;

        OnClick("buy", buy, shop.Buy);
        OnClick("back", back, shop.Exit);
    }

    // ---------------------------------------------------------------- Gifts

    static void BuildGifts()
    {
        Make("gift", null, 0, 0, 5).AddComponent<Animator>();
        Make("Money", null, 0, 1, 5).transform.localScale = new Vector3(0, 0, 0);
        TextMesh moneyText = Make("MoneyText", null, 0, 2, 5).AddComponent<TextMesh>();
        moneyText.text = "+100 CRYSTALS";
        // Alpha 0 keeps the reward text out of Show's texts until its colour changes.
        moneyText.color = new Color(1, 1, 1, 0);

        RectTransform canvas = Rect("gifts canvas", null, 400, 240);
        GiftsScen scene = canvas.gameObject.AddComponent<GiftsScen>();
        scene.backGround = Picture("gifts background", canvas, 1, 400, 240).transform;
        scene.img = Picture("gifts shield", canvas, 0, 400, 240);
        scene.img.raycastTarget = false;
        Image open = Picture("Gifts button", canvas, 1, 400, 120);
        Label("gifts button text", open.transform, "OPEN", 1, 400, 120);
        Image close = Picture("close button", canvas, 1, 740, 440);
        Label("close text", close.transform, "CLOSE", 1, 740, 440);
        // CLOSE starts switched off, so a close tap is refused until closeBut is activated again.
        close.gameObject.SetActive(false);
        scene.closeBut = close.gameObject;

        OnClick("open", open, scene.OpenGift);
        OnClick("close", close, scene.closeScen);
    }
}
