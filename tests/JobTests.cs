/*
 * Each test loads one scene by name and sometimes seeds PlayerPrefs or Random first. It then
 * drives play with command strings sent to Host.Run: a script's method with an optional argument,
 * a drag between two screen points, or a key. Between commands, Engine.Play moves time on by the
 * given seconds. The tests then assert on script fields, shown texts read through Text, stored
 * PlayerPrefs and the Scene name. Several checks only hold because of the exact waits chosen, so
 * changing a wait or a seed can move an outcome across a boundary the test relies on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job that the game offers, played as a player would from the scene's start.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void SplashFadesInWaitsThenOpensTheMenu()
    {
        // The update panel starts hidden. After 1.5 s the screen's alpha has reached zero while
        // the scene is still Splash, and by 3 s the menu has replaced it.
        Load("Splash");
        SplashScreen splash = Script<SplashScreen>();
        Assert.False(splash.updatePanel.gameObject.activeSelf);
        Engine.Play(1.5f);
        Assert.True(splash.screen.color.a <= 0);
        Assert.Equal("Splash", Scene);
        Engine.Play(1.5f);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SplashLinkOpensTheUpdateAndCancelGoesOn()
    {
        Load("Splash");
        // Opening the link is checked by looking for an OpenURL line in the text that Printed
        // returns for the command.
        Assert.Contains("OpenURL https://example.com/update", Printed(() => Host.Run("SplashScreen.openLink")));
        Engine.Play(1.2f);
        Host.Run("SplashScreen.cancel");
        Engine.Play(0.5f);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void MenuShowsPaddedHighScoresAndStoresTheChosenMode()
    {
        // High scores are read from HIGHSCORE_ plus the mode name and shown with two digits: 7
        // gives "07", 12 stays "12", and Double, with nothing stored, gives "00".
        PlayerPrefs.SetInt("HIGHSCORE_Classic", 7);
        PlayerPrefs.SetInt("HIGHSCORE_Slow", 12);
        Load("Menu");
        Assert.Equal("07", Text("Classic"));
        Assert.Equal("12", Text("Slow"));
        Assert.Equal("00", Text("Double"));
        // Choosing a mode stores its name under GameMode and opens the Shop within half a second.
        Host.Run("GameModeManager.setGameMode Double");
        Engine.Play(0.5f);
        Assert.Equal("Double", PlayerPrefs.GetString("GameMode"));
        Assert.Equal("Shop", Scene);
    }

    [Fact]
    public void MenuTilesAnimateInTurnAndLoopAndOpenSceneLeaves()
    {
        Load("Menu");
        // Only one tile's Animator is enabled at a time. The first is enabled at start, the second
        // by 1.1 s and the third by 2.6 s, and by 4.6 s it is the first again, so the turn loops.
        Animator[] tiles = Script<TileAnimationManager>().objects.Select(t => t.GetComponent<Animator>()).ToArray();
        Assert.Equal(new[] { true, false, false }, tiles.Select(t => t.enabled));
        Engine.Play(1.1f);
        Assert.Equal(new[] { false, true, false }, tiles.Select(t => t.enabled));
        Engine.Play(1.5f);
        Assert.Equal(new[] { false, false, true }, tiles.Select(t => t.enabled));
        Engine.Play(2);
        Assert.Equal(new[] { true, false, false }, tiles.Select(t => t.enabled));
        Host.Run("GameModeManager.openScene Shop");
        Engine.Play(0.5f);
        Assert.Equal("Shop", Scene);
    }

    [Fact]
    public void ShopSwipesBetweenShapesAndShowsWhatEachCosts()
    {
        PlayerPrefs.SetInt("MONEY", 60);
        Load("Shop");
        Shop shop = Script<Shop>();
        Assert.True(shop.play.gameObject.activeSelf);
        // Dragging from x 800 to x 300 at the same height swipes left by 500 pixels and shows the
        // next shape.
        Host.Run("drag 800 960 300 960");
        Engine.Play(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("Current_Player"));
        // The holder moves 3 units left per shape: shape 1 sits at -3 here and shape 2 at -6
        // further down.
        Assert.Equal(-3, shop.playerHolder.position.x);
        // With 60 coins, the 50-coin shape offers a buy button. The next shape costs 100, which is
        // more than 60, so it shows the disabled one.
        Assert.True(shop.buy.gameObject.activeSelf);
        Assert.Equal("50", Text("Text"));
        Host.Run("drag 800 960 300 960");
        Engine.Play(0.5f);
        Assert.True(shop.buy_disabled.gameObject.activeSelf);
        Assert.Equal("100", Text("Text"));
        // The shape named Hexagon is seen turning in the shop, since its z angle is no longer 0.
        Assert.NotEqual(0, GameObject.Find("Hexagon").transform.rotation.eulerAngles.z);
        Host.Run("drag 800 960 300 960");
        Engine.Play(0.5f);
        // The third swipe shows the social button, yet Current_Player still reads 2, so that shape
        // is not stored as the current one; swiping back lands on shape 2 at -6.
        Assert.True(shop.social.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("Current_Player"));
        Host.Run("drag 300 960 800 960");
        Engine.Play(0.5f);
        Assert.True(shop.buy_disabled.gameObject.activeSelf);
        Assert.Equal(-6, shop.playerHolder.position.x);
    }

    [Fact]
    public void ShopBuysTheShownShape()
    {
        PlayerPrefs.SetInt("MONEY", 60);
        PlayerPrefs.SetInt("Current_Player", 1);
        Load("Shop");
        Shop shop = Script<Shop>();
        Assert.True(shop.buy.gameObject.activeSelf);
        // Buying takes 60 - 50 = 10 coins and marks PLAYER_1 as "BUYIED". The money text and
        // buttons change within the command itself, before any time is played, and the Flash
        // sprite is then more than half opaque.
        Host.Run("Shop.buyPlayer");
        Assert.Equal(10, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal("BUYIED", PlayerPrefs.GetString("PLAYER_1"));
        Assert.Equal("10", Text("money"));
        Assert.True(shop.play.gameObject.activeSelf);
        Assert.False(shop.buy.gameObject.activeSelf);
        Assert.True(Script<Flash>().GetComponent<SpriteRenderer>().color.a > 0.5f);
    }

    [Fact]
    public void ShopPaysTenCoinsForAFinishedAd()
    {
        // With no money stored, a finished ad raises the count to 10 and updates the text at once.
        Load("Shop");
        Assert.True(Script<Shop>().seeAd.gameObject.activeSelf);
        Host.Run("Shop.showAd");
        Assert.Equal(10, PlayerPrefs.GetInt("MONEY"));
        Assert.Equal("10", Text("money"));
    }

    [Fact]
    public void ShopPlaysTheShownShapeInClassicWhenNoModeWasChosen()
    {
        // Shape 2 is marked as bought and current. With no GameMode stored, the shop shows and
        // loads Classic, and the single shape in the round is the Hexagon.
        PlayerPrefs.SetString("PLAYER_2", "BUYIED");
        PlayerPrefs.SetInt("Current_Player", 2);
        Load("Shop");
        Assert.Equal("Classic", Text("gameMode"));
        Assert.Contains("OpenURL https://example.com/social", Printed(() => Host.Run("Shop.openUrl https://example.com/social")));
        // The Escape key only sets Application.quitRequested, which the test reads.
        Host.Run("key Escape");
        Assert.True(Application.quitRequested);
        Host.Run("Shop.go");
        Engine.Play(0.5f);
        Assert.Equal("Classic", Scene);
        Assert.Equal("Hexagon", Shapes().Single().gameObject.name);
    }

    [Fact]
    public void ClassicScoresMatchingItemsPaysTheirCoinsAndEndsOnAWrongColour()
    {
        // Seeding makes the random draws repeat, so the scores, the coin and the game over below
        // come at the same times on every run.
        Random.InitState(35);
        Load("Classic");
        Controller controller = Script<Controller>();
        // No item falls before the first tap, even after 3 s. That tap starts the round without
        // turning the shape, so z stays 0.
        Engine.Play(3);
        Assert.Empty(Items());
        Host.Run("ClassicController.Rotate");
        Assert.Equal(States.Running, controller.getGameState());
        Assert.Equal(0, Shapes()[0].getZRotation());
        Engine.Play(7.5f);
        Assert.Equal("02", Text("score"));
        Host.Run("ClassicController.Rotate");
        // Right after the second tap the shape is mid-turn at about 20 degrees (to one decimal
        // place); 2 s later it rests at 90.
        Assert.Equal(20, Shapes()[0].getZRotation(), 1);
        Engine.Play(2);
        Assert.Equal(90, Shapes()[0].getZRotation());
        Assert.Equal("03", Text("score"));
        // Reaching a score of 03 pays one coin: "+1" is shown, and both the money text and the
        // stored MONEY read 1.
        Assert.Equal("+1", Text("moneyInc"));
        Assert.Equal("1", Text("money"));
        Assert.Equal(1, PlayerPrefs.GetInt("MONEY"));
        Engine.Play(2.5f);
        Assert.Equal(States.Gameover, controller.getGameState());
        // The game over slows time to a tenth.
        Assert.Equal(0.1f, Time.timeScale);
        Engine.Play(1);
        Assert.Equal(12, Object.FindObjectsOfType<TrailRenderer>().Length);
    }

    [Fact]
    public void GameOverOffersTheAdThenShowsScoreHighScoreAndCoins()
    {
        PlayerPrefs.SetString("GameMode", "Classic");
        // GameMode is set to Classic so that the score is kept under HIGHSCORE_Classic, which the
        // menu then shows as "01".
        PlayClassicToTheAdOffer();
        Controller controller = Script<Controller>();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(controller.adsMenu.activeSelf);
        // Declining the ad closes its menu and removes the Gameplay object. It then shows the
        // score "01", the high score "1" and the star.
        Host.Run("Controller.cancelAd");
        Assert.False(controller.adsMenu.activeSelf);
        Assert.Null(GameObject.Find("Gameplay"));
        Assert.Equal("01", Text("currentScore"));
        Assert.Equal("1", Text("HighScoreText"));
        Assert.True(controller.star.activeSelf);
        Assert.Equal("0", Text("money"));
        Host.Run("Controller.loadScene Menu");
        Engine.Play(0.5f);
        Assert.Equal("01", Text("Classic"));
    }

    [Fact]
    public void AFinishedAdContinuesTheRoundOnceWithTheScoreKept()
    {
        PlayClassicToTheAdOffer();
        Controller controller = Script<Controller>();
        // A finished ad hides the offer and resumes with the score of 01 kept. The next loss,
        // within 30 s, goes straight to the game-over menu with no second offer.
        Host.Run("Controller.showAd");
        Assert.False(controller.adsMenu.activeSelf);
        Assert.Equal(States.Running, controller.getGameState());
        Assert.Equal("01", Text("score"));
        Engine.Play(30);
        Assert.Equal(States.Gameover, controller.getGameState());
        Assert.False(controller.adsMenu.activeSelf);
        Assert.True(controller.gameOverMenu.activeSelf);
    }

    [Fact]
    public void PauseFreezesTheItemsAndResumeSetsThemGoing()
    {
        Load("Classic");
        Controller controller = Script<Controller>();
        Host.Run("ClassicController.Rotate");
        Engine.Play(3);
        Rigidbody2D item = Items().Single().GetComponent<Rigidbody2D>();
        // While paused, the item's y stays the same over a whole second. After resume its body is
        // Dynamic again and it falls at least as fast as before (velocity.y <= speed, both
        // downward) and is lower.
        Host.Run("Controller.pause");
        Assert.True(controller.pauseMenu.activeSelf);
        float y = item.transform.position.y;
        float speed = item.velocity.y;
        Engine.Play(1);
        Assert.Equal(y, item.transform.position.y);
        Host.Run("Controller.resume");
        Assert.False(controller.pauseMenu.activeSelf);
        Assert.Equal(RigidbodyType2D.Dynamic, item.bodyType);
        Assert.True(item.velocity.y <= speed);
        Assert.True(item.transform.position.y < y);
        Random.InitState(4);
        controller.spawnTime = 1;
        Engine.Play(3);
        Host.Run("Controller.pause");
        Engine.Play(2);
        // The lambda uses the stub's tolerant Color ==, so a border colour counts as a match if it
        // is within that tolerance of one of Scenes.colors.
        Assert.Contains(Scenes.colors, c => c == controller.borderLeft.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void SoundAndMusicTogglesSwapTheButtonsMuteAndAreKept()
    {
        Load("Classic");
        // Index 5 is the sound button and index 4 the music button, in the order that
        // GetComponentsInChildren returns: this object first, then active children depth first.
        // Hiding or reordering children shifts these indices.
        Image[] buttons = Script<Controller>().pauseMenu.GetComponentsInChildren<Image>();
        Assert.Equal("soundOn", buttons[5].sprite.name);
        Assert.Equal("musicOn", buttons[4].sprite.name);
        AudioManager music = Script<AudioManager>();
        // Turning both off swaps the sprites, mutes the shape's AudioSource, makes getAudioStatus
        // true and stores "FALSE" under SOUND and MUSIC.
        Host.Run("Controller.toggleSound");
        Host.Run("Controller.toggleMusic");
        Assert.Equal("soundOff", buttons[5].sprite.name);
        Assert.Equal("musicOff", buttons[4].sprite.name);
        Assert.True(Shapes()[0].GetComponent<AudioSource>().mute);
        Assert.True(music.getAudioStatus());
        Assert.Equal("FALSE", PlayerPrefs.GetString("SOUND"));
        Assert.Equal("FALSE", PlayerPrefs.GetString("MUSIC"));
        // After Classic is reloaded, exactly one AudioManager is found and it is the same object.
        // The new scene's sound sprite and mute come back off, matching the stored settings.
        Host.Run("Controller.loadScene Classic");
        Engine.Play(0.5f);
        Assert.Equal(new[] { music }, Object.FindObjectsOfType<AudioManager>());
        Assert.Equal("soundOff", Script<Controller>().pauseMenu.GetComponentsInChildren<Image>()[5].sprite.name);
        Assert.True(Shapes()[0].GetComponent<AudioSource>().mute);
        Assert.True(music.getAudioStatus());
    }

    [Fact]
    public void AlternateTurnsOneWayOnAnEvenScoreAndTheOtherOnAnOdd()
    {
        Load("Alternate");
        // The first tap only starts the round. Each later tap turns the shape 90 degrees within
        // 0.3 s: 90, 180, 270, then 0.
        Host.Run("AlternateController.Rotate");
        for (int tap = 0; tap < 4; tap++)
        {
            Host.Run("AlternateController.Rotate");
            Engine.Play(0.3f);
            Assert.Equal(90 * (tap + 1) % 360, Shapes()[0].getZRotation());
        }
        Engine.Play(5);
        Assert.Equal("01", Text("score"));
        // With the score at 01, which is odd, the tap turns the other way: from 0 to 270, that is
        // -90 wrapped.
        Host.Run("AlternateController.Rotate");
        Engine.Play(0.3f);
        Assert.Equal(270, Shapes()[0].getZRotation());
    }

    [Fact]
    public void DoubleStartsOnceBothSidesAreTappedAndTurnsEachShapeOnItsOwn()
    {
        Load("Double");
        DoubleController controller = Script<DoubleController>();
        Box[] shapes = Shapes();
        Assert.Equal(new[] { -1.5f, 1.5f }, shapes.Select(s => s.transform.position.x));
        Assert.True(controller.tap.masterBlink && controller.tapRight.masterBlink);
        // Tapping only the left side keeps the state Idle; the round runs only once the right side
        // is tapped as well.
        Host.Run("DoubleController.RotateLeft");
        Assert.Equal(States.Idle, controller.getGameState());
        Host.Run("DoubleController.RotateRight");
        Assert.Equal(States.Running, controller.getGameState());
        // The extra right tap turns only the right shape, giving angles of 0 and 90. The items
        // fall at both shapes' x positions, -1.5 and 1.5.
        Host.Run("DoubleController.RotateRight");
        Engine.Play(2.2f);
        Assert.Equal(new[] { 0f, 90f }, shapes.Select(s => s.getZRotation()));
        Assert.Equal(new[] { -1.5f, 1.5f }, Items().Select(i => i.transform.position.x).OrderBy(x => x));
        Assert.Equal(600.2f, shapes[1].velocity, 3);
        Engine.Play(3.5f);
        Assert.Equal("01", Text("score"));
        Assert.Equal(States.Gameover, controller.getGameState());
    }

    [Fact]
    public void ReverseTurnsTheViewUpsideDown()
    {
        Load("Reverse");
        Assert.Equal(180, Camera.main.transform.rotation.eulerAngles.z);
        Host.Run("ReverseController.Rotate");
        Assert.Equal(States.Running, Script<Controller>().getGameState());
        Engine.Play(5.5f);
        Assert.Equal("01", Text("score"));
    }

    [Fact]
    public void SlowSpinsByItselfAndHoldingSlowsAndZooms()
    {
        // Once startGame has run, the tap object can no longer be found. A single frame turns the
        // shape 10 degrees, wrapped at 360.
        Load("Slow");
        Box shape = Shapes()[0];
        Host.Run("SlowController.startGame");
        Assert.Equal(States.Running, Script<Controller>().getGameState());
        Assert.Null(GameObject.Find("tap"));
        float z = shape.getZRotation();
        Engine.Frame();
        Assert.Equal((z + 10) % 360, shape.getZRotation(), 3);
        // Holding halves the velocity from 600 to 300, and within 0.5 s the camera zooms below
        // 4.9. Releasing restores 600, a size of exactly 5 and an enabled ViewportHandler.
        Host.Run("SlowController.slowMotionStart");
        Assert.Equal(300, shape.velocity);
        Engine.Play(0.5f);
        Assert.True(Camera.main.orthographicSize < 4.9f);
        Host.Run("SlowController.slowMotionEnds");
        Assert.Equal(600, shape.velocity);
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.True(Camera.main.GetComponent<ViewportHandler>().enabled);
    }

    [Fact]
    public void SwitchRecoloursItemsAndChangesItsColourWhileTheRoundRuns()
    {
        Load("Switch");
        SpriteRenderer colorSwitch = Script<ColorSwitch>().GetComponent<SpriteRenderer>();
        Color first = colorSwitch.color;
        Engine.Play(4);
        // The switch keeps its colour during 4 s before the first tap.
        Assert.Equal(first, colorSwitch.color);
        Host.Run("SwitchController.Rotate");
        Engine.Play(5);
        // These checks use the stub's tolerant Color operators, so a change smaller than that
        // tolerance would count as no change.
        Assert.True(first != colorSwitch.color);
        // The lowest item, below y 1.5, has the switch's current colour.
        Collectable passed = Items().OrderBy(i => i.transform.position.y).First();
        Assert.True(passed.transform.position.y < 1.5f);
        Assert.True(colorSwitch.color == passed.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void GiftShowsOnTheFirstGameAndAddsItsCoins()
    {
        Load("Classic");
        Host.Run("Gift.open");
        Engine.Play(3);
        int coins = PlayerPrefs.GetInt("MONEY");
        // The gift adds between 10 and 29 coins, both ends included. The shown money equals the
        // stored amount, and oldDate is no longer empty.
        Assert.InRange(coins, 10, 29);
        Assert.Equal("" + coins, Text("money"));
        Assert.NotEqual("", PlayerPrefs.GetString("oldDate"));
        // GameObject.Find skips inactive objects, so null means the Gift is hidden or gone.
        Assert.Null(GameObject.Find("Gift"));
    }

    [Fact]
    public void ScreenAdjustCentresAndStretchesTheBackground()
    {
        Load("Menu");
        Transform background = GameObject.Find("Background").transform;
        // The background's centre is half its scale on each axis: 540 = 1080 / 2 and 960 = 1920 /
        // 2.
        Assert.Equal((540f, 960f), (background.position.x, background.position.y));
        Assert.Equal((1080f, 1920f), (background.localScale.x, background.localScale.y));
    }
}
