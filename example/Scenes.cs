using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, wired with the values that the editor would have saved.
/// Art and sounds are blank named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// colors is read by index in Shape and ShopScene, so reordering it recolours the shapes and
    /// the shop glow.
    /// </summary>
    public static readonly string[] palette = { "red", "orange", "yellow", "green", "blue", "purple" };
    public static readonly Color[] colors = { new Color(1, 0, 0), new Color(1, 0.5f, 0), new Color(1, 1, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(0.5f, 0, 1) };
    /// <summary>
    /// One high-score label is made per entry and named after it. Any scene name other than Splash,
    /// Menu or Shop is built as a game scene.
    /// </summary>
    public static readonly string[] gameModes = { "Classic", "Alternate", "Double", "Reverse", "Slow", "Switch" };

    /// <summary>
    /// Hands the builder to the engine, so that SceneManager.LoadScene builds these scenes.
    /// </summary>
    public static void Register()
    {
        SceneManager.sceneBuilder = Build;
    }

    static void Build(string scene)
    {
        // Built first in every scene. GameScene's Slow case reaches this camera through
        // Camera.main, which needs the MainCamera tag.
        Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        // Each load makes a new AudioManager, and the sound test expects only the first one to
        // remain after a reload.
        GameObject audio = Make("AudioManager");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();
        switch (scene)
        {
            case "Splash":
                SplashScene();
                break;
            case "Menu":
                MenuScene();
                break;
            case "Shop":
                ShopScene();
                break;
            // Any other name, a misspelt one included, goes to GameScene, which throws only after
            // most of its objects exist.
            default:
                GameScene(scene);
                break;
        }
    }

    static void SplashScene()
    {
        SplashScreen splash = Make("SplashScreen").AddComponent<SplashScreen>();
        splash.screen = Picture("screen", splash.transform);
        // Starts opaque black, and the splash test expects its alpha at 0 or below after 1.5 s.
        splash.screen.color = new Color(0, 0, 0);
        splash.delay = 1;
        splash.updatePanel = Picture("UpdatePanel", splash.transform);
        Label("updateText", splash.updatePanel.transform, "A new version is out");
        splash.updatePanel.gameObject.SetActive(false);
        splash.sceneToLoad = "Menu";
        splash.link = "https://example.com/update";
    }

    static void MenuScene()
    {
        GameObject canvas = Make("Canvas", rect: true);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        canvas.AddComponent<Canvas>();
        GameObject menu = Make("GameModeManager", canvas.transform);
        menu.AddComponent<AudioSource>();
        GameModeManager manager = menu.AddComponent<GameModeManager>();
        manager.fade = Fade(canvas.transform);
        manager.scrollView = (RectTransform)Make("ScrollView", canvas.transform, rect: true).transform;
        manager.gameModes = gameModes;
        // Each label carries its mode's name, which is how the menu test finds the high score of
        // Classic, Slow or Double.
        manager.highScores = gameModes.Select(mode => Label(mode, manager.scrollView, "")).ToArray();
        manager.clickSound = Sound("click");
        manager.gameModeSound = Sound("gameMode");

        TileAnimationManager tiles = Make("Tiles").AddComponent<TileAnimationManager>();
        tiles.objects = new[] { "Tile1", "Tile2", "Tile3" }.Select(name => Make(name, tiles.transform)).ToArray();
        foreach (GameObject tile in tiles.objects)
        {
            // All start disabled, and the tile test expects them to be enabled one at a time.
            tile.AddComponent<Animator>().enabled = false;
        }
        // Clip lengths of 1, 1.5 and 2 s set how long each tile stays enabled. The tile test steps
        // by 1.1, 1.5 and 2 s.
        tiles.animations = new[] { 1f, 1.5f, 2f }.Select(length => new AnimationClip { name = "tile", length = length }).ToArray();
        Make("Background").AddComponent<ScreenAdjust>().matchScreen = true;
    }

    static void ShopScene()
    {
        GameObject holder = Make("PlayerHolder");
        Box[] shapes = Shapes();
        for (int i = 0; i < shapes.Length; i++)
        {
            shapes[i].transform.parent = holder.transform;
            // Shapes sit 3 apart (x = 0, 3, 6), so the shop test expects the holder at -3 for
            // shape 1 and -6 for shape 2.
            shapes[i].transform.localPosition = new Vector3(3 * i, 0);
        }
        SpriteRenderer glow = Make("Glow").AddComponent<SpriteRenderer>();
        GameObject shopObject = Make("Shop");
        shopObject.AddComponent<AudioSource>();
        Players(shopObject, shapes);
        shopObject.AddComponent<Advert>();
        Shop shop = shopObject.AddComponent<Shop>();
        shop.playerHolder = holder.transform;
        shop.glow = glow;
        shop.glowColors = new[] { colors[0], colors[2], colors[4], colors[5] };
        shop.rotateDelay = 1;
        shop.play = Press("play", shop.transform, "PLAY");
        // Left empty because the price goes into the child Text, which the shop test reads as 50
        // for shape 1.
        shop.buy = Press("buy", shop.transform, "");
        shop.buy_disabled = Press("buy_disabled", shop.transform, "");
        shop.social = Make("Social", shop.transform, rect: true);
        Label("socialText", shop.social.transform, "Follow us");
        shop.money = Label("money", shop.transform, "");
        shop.clickSound = Sound("click");
        shop.coinSound = Sound("coin");
        shop.fade = Fade(shop.transform);
        shop.seeAd = Press("seeAd", shop.transform, "+10");
        shop.gameModeText = Label("gameMode", shop.transform, "");
        Make("SwipeManager").AddComponent<SwipeManager>();
        MakeFlash();
    }

    /// <summary>
    /// The six game modes share one scene; Double moves the shape and the spawn point to the left.
    /// </summary>
    static void GameScene(string mode)
    {
        // Double puts the spawn point and the player position at x = -1.5. The Double test expects
        // the two shapes at -1.5 and +1.5.
        float x = mode == "Double" ? -1.5f : 0;
        if (mode == "Slow")
        {
            // Camera.main resolves only because Build tagged the camera before calling this.
            Camera.main.gameObject.AddComponent<ViewportHandler>();
        }
        Box[] shapes = Shapes();
        foreach (Box shape in shapes)
        {
            // All shapes start hidden. After the shop, the test expects a single shape, the chosen
            // one, to show.
            shape.gameObject.SetActive(false);
        }

        GameObject gameplay = Make("Gameplay");
        Text score = Label("score", gameplay.transform, "00");
        Text money = Label("money", gameplay.transform, "");
        Label("moneyInc", gameplay.transform, "");
        Image coinTarget = Picture("coinTarget", gameplay.transform, 140, 1820);
        coinTarget.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        // 540, 960 is the centre of the 1080 by 1920 screen that the background test measures.
        Gift gift = Make("Gift", gameplay.transform, 540, 960, true).AddComponent<Gift>();
        Label("giftLabel", gift.transform, "FREE GIFT");
        gift.container = Picture("giftContainer", gift.transform);
        gift.coinText = Label("giftCoins", gift.container.transform, "");
        gift.coinImage = Picture("giftCoin", gift.container.transform);
        gift.targetCoinImage = coinTarget;
        gift.money = money;
        gift.timeToWait = 1;
        gift.growFactor = 1;
        gift.sound = Sound("gift");
        gift.coinSplatter = Sound("coinSplatter");

        GameObject borderLeft = Make("BorderLeft", null, -2.8f);
        borderLeft.AddComponent<SpriteRenderer>();
        GameObject borderRight = Make("BorderRight", null, 2.8f);
        borderRight.AddComponent<SpriteRenderer>();
        MakeFlash();
        Image pauseMenu = Picture("PauseMenu", null);
        // Keep this order: the menu's own Image is index 0, so the sound test reads music at index
        // 4 and sound at index 5.
        foreach (string button in new[] { "resume", "home", "restart", "music", "sound" })
        {
            Picture(button, pauseMenu.transform);
        }
        Label("pauseText", pauseMenu.transform, "PAUSED");
        Image adsMenu = Picture("AdsMenu", null);
        Label("adText", adsMenu.transform, "Watch an ad to play on?");
        adsMenu.gameObject.SetActive(false);
        GameObject gameOverMenu = Make("GameOverMenu", rect: true);
        GameObject container = Make("Container", gameOverMenu.transform, rect: true);
        Label("currentScore", container.transform, "");
        Label("HighScoreText", container.transform, "");
        Image star = Picture("star", container.transform);
        Label("money", gameOverMenu.transform, "");
        gameOverMenu.SetActive(false);

        GameObject particle = Make("Particle");
        particle.AddComponent<SpriteRenderer>();
        particle.AddComponent<TrailRenderer>();
        particle.AddComponent<Rigidbody2D>();
        particle.SetActive(false);
        Explode explode = Make("Explode").AddComponent<Explode>();
        explode.particle = particle;
        explode.delay = 0.01f;
        explode.numberOfParticles = 12;
        explode.size = new Vector2(0.1f, 0.3f);
        explode.forceX = new Vector2(-300, 300);
        explode.forceY = new Vector2(-100, 400);
        explode.destroyTime = 2;
        explode.gameObject.SetActive(false);
        GameObject item = Make("Collectable");
        item.tag = "Collectable";
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Rigidbody2D>();
        item.AddComponent<Collider2D>().radius = 0.3f;
        Collectable collectable = item.AddComponent<Collectable>();
        collectable.score = 1;
        collectable.trail = Make("Trail", item.transform).AddComponent<ParticleSystem>();
        collectable.glow = Make("Glow", item.transform).AddComponent<SpriteRenderer>();
        collectable.explodeParticle = explode.gameObject;
        collectable.coinParticle = Make("Coin").AddComponent<ParticleSystem>();
        collectable.coinParticle.gameObject.SetActive(false);
        collectable.collectSound = Sound("collect");
        collectable.explosion = Sound("explosion");
        collectable.coinSound = Sound("coin");
        item.SetActive(false);

        GameObject controllerObject = Make("GameController");
        controllerObject.AddComponent<AudioSource>();
        Players(controllerObject, shapes);
        controllerObject.AddComponent<Advert>();
        Controller controller = mode switch
        {
            "Classic" => controllerObject.AddComponent<ClassicController>(),
            "Alternate" => controllerObject.AddComponent<AlternateController>(),
            "Double" => controllerObject.AddComponent<DoubleController>(),
            "Reverse" => controllerObject.AddComponent<ReverseController>(),
            "Slow" => controllerObject.AddComponent<SlowController>(),
            "Switch" => controllerObject.AddComponent<SwitchController>(),
            _ => throw new ArgumentException("There is no scene " + mode),
        };
        // Items spawn at y = 6 and the player sits at y = -3, both at the same x.
        controller.spawnPoint = Make("SpawnPoint", null, x, 6).transform;
        controller.collectables = new[] { collectable };
        controller.spawnTime = 2;
        controller.obsSpeedFactor = 0.001f;
        controller.playerPosition = new Vector3(x, -3);
        controller.velocity = 0.15f;
        controller.slowness = 10;
        controller.score = score;
        controller.money = money;
        controller.borderLeft = borderLeft;
        controller.borderRight = borderRight;
        controller.pauseMenu = pauseMenu.gameObject;
        controller.disableSoundSprite = new Sprite { name = "soundOff" };
        controller.enabledSoundSprite = new Sprite { name = "soundOn" };
        controller.disableMusicSprite = new Sprite { name = "musicOff" };
        controller.enabledMusicSprite = new Sprite { name = "musicOn" };
        controller.adsMenu = adsMenu.gameObject;
        controller.gameOverMenu = gameOverMenu;
        controller.star = star.gameObject;
        controller.clickSound = Sound("click");
        controller.fade = Fade(null);
        controller.tap = Tap("tap", gameplay.transform);
        if (controller is DoubleController doubleController)
        {
            doubleController.tapRight = Tap("tapRight", gameplay.transform);
        }
        if (controller is SlowController slowController)
        {
            // Halves the shape's velocity from 600 to the 300 that the Slow test expects while the
            // hold lasts.
            slowController.slowMotionSpeed = 2;
        }
        if (controller is SwitchController switchController)
        {
            // Placed at y = 1.5, between spawn and player. The Switch test expects an item below
            // 1.5 to carry the switch's colour.
            GameObject switchObject = Make("ColorSwitch", null, 0, 1.5f);
            switchObject.AddComponent<SpriteRenderer>();
            Collider2D trigger = switchObject.AddComponent<Collider2D>();
            trigger.radius = 0.3f;
            trigger.isTrigger = true;
            switchController.colorSwitch = switchObject.AddComponent<ColorSwitch>();
            switchController.colorSwitch.trail = Make("Trail", switchObject.transform).AddComponent<ParticleSystem>();
            switchController.colorSwitch.changeSeconds = 3;
        }
    }

    /// <summary>
    /// Square, Triangle and Hexagon, in the order of the shop.
    /// </summary>
    static Box[] Shapes()
    {
        return new[]
        {
            Shape("Square", 90, new[] { 0, 2, 3, 4 }, 45, 315, 45, 135, 135, 225, 225, 315),
            Shape("Triangle", 120, new[] { 0, 2, 4 }, 60, 300, 60, 180, 180, 300),
            Shape("Hexagon", 60, new[] { 0, 1, 2, 3, 4, 5 }, 30, 330, 30, 90, 90, 150, 150, 210, 210, 270, 270, 330),
        };
    }

    static Box Shape(string name, float rotation, int[] colours, params float[] ranges)
    {
        GameObject shape = Make(name);
        shape.tag = "Player";
        shape.AddComponent<AudioSource>();
        shape.AddComponent<Collider2D>().radius = 1;
        shape.AddComponent<SpriteRenderer>();
        Box box = shape.AddComponent<Box>();
        box.rotation = rotation;
        box.velocity = 600;
        // These are indices into colors. For the Square, {0, 2, 3, 4} gives red, yellow, green and
        // blue.
        box.colors = colours.Select(c => colors[c]).ToArray();
        // Pairs up the flat list, so the Square's eight values give (45,315), (45,135), (135,225)
        // and (225,315). An odd count drops the last value.
        box.ranges = Enumerable.Range(0, ranges.Length / 2).Select(i => new Vector2(ranges[2 * i], ranges[2 * i + 1])).ToArray();
        box.rotationSound = Sound("rotate");
        return box;
    }

    static void Players(GameObject owner, Box[] shapes)
    {
        PlayerManager players = owner.AddComponent<PlayerManager>();
        players.players = shapes;
        // Prices go by shape index: the Square is free, the Triangle costs 50 and the Hexagon 100.
        // With 60 coins, the shop test buys the Triangle and is left with 10.
        players.prices = new[] { 0, 50, 100 };
    }

    static void MakeFlash()
    {
        GameObject flash = Make("flash");
        // Starts white but fully transparent, and the buy test expects its alpha above 0.5 after a
        // purchase.
        flash.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        flash.AddComponent<Flash>();
    }

    static Blink Tap(string name, Transform parent)
    {
        Blink tap = Picture(name, parent).gameObject.AddComponent<Blink>();
        tap.time = 0.5f;
        return tap;
    }

    static Image Fade(Transform parent)
    {
        Image fade = Picture("fade", parent);
        fade.color = new Color(0, 0, 0, 0);
        fade.gameObject.SetActive(false);
        return fade;
    }

    /// <summary>
    /// A button with its label in a child named "Text", as the editor makes it.
    /// </summary>
    static Button Press(string name, Transform parent, string text)
    {
        Button button = Make(name, parent, rect: true).AddComponent<Button>();
        Label("Text", button.transform, text);
        return button;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent, rect: true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, float x = 0, float y = 0)
    {
        return Make(name, parent, x, y, true).AddComponent<Image>();
    }

    static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool rect = false)
    {
        GameObject made = new GameObject(name);
        if (rect)
        {
            made.AddComponent<RectTransform>();
        }
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }
}
