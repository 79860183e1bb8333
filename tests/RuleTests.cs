/*
 * Each test starts from the empty, seeded world that Play builds, loads one scene, drives it
 * through controller calls, host commands or frame steps, and then checks label texts, PlayerPrefs
 * keys and which objects are active. Tests run one at a time because they all share the engine's
 * scene and stored prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Theory]
    [InlineData(350, "red")]
    [InlineData(10, "red")]
    [InlineData(90, "yellow")]
    [InlineData(45, null)]
    public void TheShapeMatchesTheColourOfTheWindowAtItsAngle(float angle, string colour)
    {
        Load("Classic");
        Box square = Shapes()[0];
        square.transform.rotation = Quaternion.Euler(0, 0, angle);
        // The expected sequence is true only at the palette entry equal to colour, so the
        // 45-degree case expects checkCollision to match no window colour at all.
        Assert.Equal(Scenes.palette.Select(p => p == colour), Scenes.colors.Select(c => square.checkCollision(c)));
    }

    [Fact]
    public void ScoreIsPaddedBelowTenAndZeroCoinsChangeNothing()
    {
        Load("Classic");
        Controller controller = Script<Controller>();
        controller.incScore(7);
        Assert.Equal("07", Text("score"));
        controller.incScore(3);
        Assert.Equal("10", Text("score"));
        // Zero coins must not even write MONEY, which is why the key is checked for absence rather
        // than for a value of 0.
        controller.incMoney(0);
        Assert.Equal("", Text("moneyInc"));
        Assert.False(PlayerPrefs.all.ContainsKey("MONEY"));
        controller.incMoney(2);
        Assert.Equal("+2", Text("moneyInc"));
        Assert.Equal(2, PlayerPrefs.GetInt("MONEY"));
    }

    [Fact]
    public void BuyStatusIsOwnedForShapeZeroOrABoughtShapeElseByTheCoins()
    {
        PlayerPrefs.SetInt("MONEY", 50);
        PlayerPrefs.SetString("PLAYER_2", "BUYIED");
        Load("Shop");
        PlayerManager shapes = Script<PlayerManager>();
        // Status 1 means owned, 0 affordable and -1 too dear. With 50 coins shape 1 is affordable
        // but with 49 it is not, so its price lies between 50 and 49 exclusive of 49.
        Assert.Equal(1, shapes.playerBuyStatus(0));
        Assert.Equal(0, shapes.playerBuyStatus(1));
        Assert.Equal(1, shapes.playerBuyStatus(2));
        PlayerPrefs.SetInt("MONEY", 49);
        Assert.Equal(-1, shapes.playerBuyStatus(1));
    }

    [Theory]
    [InlineData(5, false)]
    [InlineData(6, true)]
    [InlineData(26, true)]
    public void TheGiftWaitsSixHoursAfterTheLastOne(int hours, bool shown)
    {
        // The last gift time is stored as DateTime binary text; 5 hours ago hides the gift and 6
        // hours shows it.
        PlayerPrefs.SetString("oldDate", DateTime.Now.AddHours(-hours).ToBinary().ToString());
        Load("Classic");
        Assert.Equal(shown, GameObject.Find("Gift") != null);
    }

    [Fact]
    public void ADiagonalSwipeMovesNoShape()
    {
        Load("Shop");
        // From (800,700) to (300,1200) the drag moves 500 on each axis, so it is neither
        // horizontal nor vertical.
        Host.Run("drag 800 700 300 1200");
        Engine.Play(0.5f);
        Assert.Equal(0, PlayerPrefs.GetInt("Current_Player"));
        Assert.Equal(0, Script<Shop>().playerHolder.position.x);
    }

    [Fact]
    public void MusicAndSoundDefaultToOnAndAStoredChoiceOtherThanTrueMutes()
    {
        Load("Menu");
        // getAudioStatus reads false while audio is on and true once it is muted.
        Assert.False(Script<AudioManager>().getAudioStatus());
        Assert.Equal("TRUE", PlayerPrefs.GetString("MUSIC"));
        Assert.Equal("TRUE", PlayerPrefs.GetString("SOUND"));
        Engine.Reset();
        PlayerPrefs.SetString("MUSIC", "off");
        PlayerPrefs.SetString("SOUND", "off");
        Load("Menu");
        Assert.True(Script<AudioManager>().getAudioStatus());
        // Only MUSIC is rewritten to FALSE; SOUND keeps the stored off.
        Assert.Equal("FALSE", PlayerPrefs.GetString("MUSIC"));
        Assert.Equal("off", PlayerPrefs.GetString("SOUND"));
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void AnAdThatDoesNotFinishPaysNothingAndDoesNotContinue(ShowResult result)
    {
        Advertisement.result = result;
        Load("Shop");
        Host.Run("Shop.showAd");
        Assert.Equal(0, PlayerPrefs.GetInt("MONEY"));
        PlayClassicToTheAdOffer();
        // An unfinished ad leaves the round over with the offer still open.
        Host.Run("Controller.showAd");
        Assert.Equal(States.Gameover, Script<Controller>().getGameState());
        Assert.True(Script<Controller>().adsMenu.activeSelf);
    }

    [Fact]
    public void WithNoAdReadyTheShopHidesItsButtonAndTheRoundEndsWithoutTheOffer()
    {
        Advertisement.ready = false;
        Load("Shop");
        Assert.False(Script<Shop>().seeAd.gameObject.activeSelf);
        PlayClassicToTheAdOffer();
        Assert.False(Script<Controller>().adsMenu.activeSelf);
        Assert.True(Script<Controller>().gameOverMenu.activeSelf);
    }
}
