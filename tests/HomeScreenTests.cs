/*
 * Starts most tests on the home screen, scene 0, and checks the play and continue buttons against
 * network state and the save, the thief's door animation, the rate-us prompt, and the intro video
 * of scene 2 that leads into the level.
 */
using UnityEngine;
using Xunit;

public class HomeScreenTests
{
    [Fact]
    public void NewGameLoadsTheLevelOnlyWhenOnline()
    {
        using (Game game = new Game(0))
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            game.Do("HomeScreen onPlayBtnClick 0");
            game.Wait(2);
            Assert.True(game["InternetPannel"].activeSelf);
            Assert.Equal(0, game.Scene);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Left by a continued game: a new game starts without the save.
            PlayerPrefs.SetInt("isloadGame", 1);
            int shown = adManager.Instance.shown;
            game.Do("HomeScreen onPlayBtnClick 0");
            // The level does not load at once: at 0.5 seconds scene 0 is still active, by 2
            // seconds scene 1 is, with one ad shown on the way.
            game.Wait(0.5f);
            Assert.Equal(0, game.Scene);
            game.Wait(1.5f);
            Assert.Equal(1, game.Scene);
            Assert.Equal(shown + 1, adManager.Instance.shown);
            Assert.Equal(0, PlayerPrefs.GetInt("isloadGame"));
        }
    }

    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        using (Game game = new Game(0))
        {
            // A fresh Game has empty prefs, so there is no save and the continue button is hidden.
            Assert.False(game["LoadBtn"].activeSelf);

            game.Load(1);
            game.Do("Cash PickUpItem", "StealManager SaveData", "LevelManager HomebtnClick");
            game.Wait(0.1f);
            Assert.Equal(0, game.Scene);
            Assert.True(game["LoadBtn"].activeSelf);

            // Argument 1 continues the save made above, so the cash picked before saving is back
            // as 500 and hidden.
            game.Do("HomeScreen onPlayBtnClick 1");
            game.Wait(3);
            Assert.Equal(1, game.Scene);
            Assert.Equal("500", game.Get<UnityEngine.UI.Text>("moneyText").text);
            Assert.False(game["Cash"].activeSelf);
        }
    }

    [Fact]
    public void TheThievesDoorOpensThenCloses()
    {
        using (Game game = new Game(0))
        {
            game.Do("HomeScreenTheif OpenDoor");
            Assert.True(game.Get<AudioSource>("DoorOpenSound").isPlaying);
            game.Wait(1.2f);
            float opened = game["TheifDoor"].transform.localRotation.eulerAngles.y;
            // 1.2 seconds into opening, the door's local yaw is expected between 25 and 50
            // degrees; closing must bring it lower.
            Assert.InRange(opened, 25, 50);

            game.Do("HomeScreenTheif CloseDoor");
            game.Wait(1.2f);
            Assert.True(game.Get<AudioSource>("DoorCloseSound").isPlaying);
            Assert.True(game["TheifDoor"].transform.localRotation.eulerAngles.y < opened);

            game.Do("HomeScreenTheif AnimationEnd");
            Assert.False(game.Get<Animator>("HomeScreenTheif").applyRootMotion);
        }
    }

    [Fact]
    public void RateUsAsksUntilAnswered()
    {
        using (Game game = new Game(0))
        {
            game.Do("RateUs ShowRateUs");
            Assert.True(game["RateUsPrompt"].activeSelf);
            // The test hides the prompt itself, so the next ShowRateUs shows that answering yes,
            // stored as rateUs 1, stops the prompt.
            game["RateUsPrompt"].SetActive(false);

            game.Do("RateUs yes", "RateUs ShowRateUs");
            Assert.False(game["RateUsPrompt"].activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("rateUs"));
        }
    }

    [Fact]
    public void RateUsNeverAndOfflineKeepThePromptHidden()
    {
        using (Game game = new Game(0))
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            game.Do("RateUs ShowRateUs");
            Assert.False(game["RateUsPrompt"].activeSelf);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            game.Do("RateUs Never", "RateUs ShowRateUs");
            Assert.False(game["RateUsPrompt"].activeSelf);
        }
    }

    [Fact]
    public void TheIntroVideoEndsInTheLevel()
    {
        using (Game game = new Game(2))
        {
            // Game(2) already waited 0.1 seconds, so the intro still plays at 2.1 seconds and has
            // handed over to scene 1 by 3.6.
            game.Wait(2);
            Assert.Equal(2, game.Scene);
            game.Wait(1.5f);
            Assert.Equal(1, game.Scene);
        }
    }
}
