/*
 * Drives the whole game through Game's command strings and checks scene objects, the scripts'
 * static fields, PlayerPrefs and the console text. Reset sends console output to a fresh
 * StringWriter, so ad, audio and vibrate log lines can be asserted, and it clears state that
 * rebuilding the scene leaves untouched. Start resets and builds a new Game before running
 * commands. Run feeds more commands to the same game, so a test can change static fields between
 * steps. In these tests a "swipe 0 320" scores and a "swipe 0 360" misses.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests run one after another: the scripts' static fields outlive a scene.
public class GameTests
{
    StringWriter output;

    /// <summary>
    /// PlayerPrefs and the BallScript counters are static, and pausing leaves Time.timeScale at
    /// 0.001, so each of these must be put back by hand.
    /// </summary>
    void Reset()
    {
        Console.SetOut(output = new StringWriter());
        PlayerPrefs.DeleteAll();
        BallScript.scoreCount = 0;
        BallScript.BallLeft = 5;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Reset has to come before new Game, because the constructor's first frame already reads
    /// PlayerPrefs.
    /// </summary>
    Game Start(params string[] commands)
    {
        Reset();
        return Run(new Game(), commands);
    }

    static Game Run(Game game, params string[] commands)
    {
        foreach (var command in commands)
            game.Run(command);
        return game;
    }

    static bool Shown(Transform window) => window.gameObject.activeSelf;
    /// <summary>
    /// Counts active, non-kinematic bodies, that is, balls in flight.
    /// </summary>
    static int Flying() => UnityEngine.Object.FindObjectsOfType<Rigidbody>().Count(b => !b.isKinematic);

    [Fact]
    public void StartShowsTheModeScreenWithBestScoresBannerAndMusic()
    {
        // The best score is stored after Reset but before construction, because the first frame
        // fills the best-score texts.
        Reset();
        PlayerPrefs.SetInt("textLives", 7);
        var game = new Game();
        Assert.True(Shown(game.ui.UI_Mode));
        Assert.False(Shown(game.ui.UI_Home));
        Assert.Equal("7", game.ui.textLives.text);
        Assert.True(game.audio.mainSound.isPlaying);
        Assert.Contains("banner shown", output.ToString());
    }

    [Fact]
    public void EachModeShowsThePlayScreenAndTimeOnlyUnderAMinute()
    {
        // Each mode gets its own Reset and Game, so PlayerPrefs and the captured output hold only
        // that mode's run.
        foreach (var mode in new[] { "Tutorial", "UmissUloose", "UnderMin", "LivesRemain" })
        {
            var game = Start("tap " + mode);
            Assert.Equal("Selected", PlayerPrefs.GetString(mode));
            Assert.False(Shown(game.ui.UI_Mode));
            Assert.True(Shown(game.ui.UI_Play));
            Assert.Equal(mode == "UnderMin", game.ui.UI_Play.FindChild("Time").gameObject.activeSelf);
            Assert.True(Global.CAN_SWIPE);
            Assert.True(game.player.GetComponent<Animator>().GetBool("isIdle"));
            Assert.Contains("banner hidden", output.ToString());
        }
    }

    [Fact]
    public void SwipeShootsTheBallAndANewOneComesFromThePool()
    {
        // After the 0.2 s swipe the player is still aiming and the ball is kinematic. Within 0.4 s
        // the ball flies forward and up and the camera rises. 0.7 s later two BallScript objects
        // are active: the flying ball and its replacement.
        var game = Start("tap LivesRemain", "swipe 0 320");
        var ball = LevelManager.currentBall;
        float cameraHeight = game.view.transform.position.y;
        Assert.True(game.player.GetComponent<Animator>().GetBool("takeAim"));
        Assert.True(ball.rigidbody.isKinematic);
        Run(game, "wait 0.4");
        Assert.False(ball.rigidbody.isKinematic);
        Assert.True(ball.rigidbody.velocity.z > 0 && ball.rigidbody.velocity.y > 0);
        Assert.True(game.view.transform.position.y > cameraHeight);
        Run(game, "wait 0.7");
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<BallScript>().Length);
    }

    [Fact]
    public void BasketScoresSavesTheBestAndMovesThePlayer()
    {
        // The first basket moves the player from Spot 0 to Spot 1 at (3, 0, -9) and pushes Spot 0
        // back from z -10 to -11.
        var game = Start("tap UmissUloose", "swipe 0 320", "wait 4");
        Assert.Equal(1, BallScript.scoreCount);
        Assert.Equal(1, PlayerPrefs.GetInt("textMiss"));
        Assert.Contains("Hit sound plays", output.ToString());
        Assert.Equal(new Vector3(3, 0, -9), game.player.transform.position);
        Assert.Equal(-11, game.player.BBPlayerPositions[0].position.z);
        Assert.True(game.view.transform.position.z < -9);
    }

    [Fact]
    public void TwentiethBasketEndsTheTutorial()
    {
        var game = Start("tap Tutorial");
        // The count is set after Tutorial is tapped, so the one basket that follows is the
        // twentieth.
        BallScript.scoreCount = 19;
        Run(game, "swipe 0 320", "wait 4");
        Assert.True(game.ui.Tute_Window.activeSelf);
        Assert.False(Shown(game.ui.UI_Play));
    }

    [Fact]
    public void MissInLivesLosesABallAndTheLastOneEndsTheGame()
    {
        // This miss takes BallLeft from 5 to 4; setting it to 1 below makes the next miss the
        // last.
        var game = Start("tap LivesRemain", "swipe 0 360", "wait 5");
        Assert.Equal("4", game.level.BallLeft.text);
        Assert.False(LevelManager.currentBall.gameObject.activeSelf);
        BallScript.BallLeft = 1;
        Run(game, "swipe 0 360", "wait 4");
        Assert.True(Shown(game.ui.UI_GameComplete));
    }

    [Fact]
    public void UnderAMinuteCountsDownToGameOver()
    {
        // 1.5 s after the tap the countdown shows 58, and 59 more seconds run it out.
        var game = Start("tap UnderMin", "wait 1.5");
        Assert.Equal("58", game.level.TimerControl.text);
        Run(game, "wait 59");
        Assert.True(Shown(game.ui.UI_GameComplete));
    }

    [Fact]
    public void FirstMissEndsYouMissYouLose()
    {
        var game = Start("tap UmissUloose", "swipe 0 360", "wait 4");
        Assert.True(Shown(game.ui.UI_GameComplete));
        Assert.False(Shown(game.ui.UI_Play));
        Assert.False(game.audio.mainSound.isPlaying);
        Assert.False(Global.CAN_SWIPE);
        Assert.Contains("interstitial asked for", output.ToString());
    }

    [Fact]
    public void EscapePausesOnlyDuringPlayAndContinueGoesBack()
    {
        // Escape on the mode screen does nothing. Pausing slows time to 0.001, so each frame then
        // adds only 1/30000 s to Time.time.
        var game = Start("escape");
        Assert.False(Shown(game.ui.UI_Pause));
        Run(game, "tap LivesRemain", "tap Pause");
        Assert.True(Shown(game.ui.UI_Pause));
        Assert.Equal(0.001f, Time.timeScale);
        Run(game, "tap Continue");
        Assert.True(Shown(game.ui.UI_Play));
        Assert.Equal(1, Time.timeScale);
        Run(game, "escape");
        Assert.True(Shown(game.ui.UI_Pause));
    }

    [Fact]
    public void RestartKeepsTheModeAndResetsScoreBallsAndTimer()
    {
        // A basket and BallLeft 2 are set up before Restart, so the test can see both put back.
        var game = Start("tap UnderMin", "swipe 0 320", "wait 4", "tap Pause");
        BallScript.BallLeft = 2;
        Run(game, "tap Restart");
        Assert.True(Shown(game.ui.UI_Play));
        Assert.Equal("Selected", PlayerPrefs.GetString("UnderMin"));
        Assert.Equal("0", game.level.BallLeft.text);
        Assert.Equal(5, BallScript.BallLeft);
        Assert.Equal("59", game.level.TimerControl.text);
    }

    [Fact]
    public void MenuAndBackReloadTheModeScreen()
    {
        // A basket and then a miss end the game with a best of 1 before Menu; Back then reloads
        // the scene, so a new UIManager replaces the old one.
        var game = Start("tap UmissUloose", "swipe 0 320", "wait 4", "swipe 0 360", "wait 4", "tap Menu");
        Assert.True(Shown(game.ui.UI_Mode));
        Assert.Equal("1", game.ui.textMiss.text);
        Assert.Equal("NotSelected", PlayerPrefs.GetString("UmissUloose"));
        Assert.Equal(0, BallScript.scoreCount);
        var menu = game.ui;
        Run(game, "tap Back");
        Assert.NotSame(menu, game.ui);
        Assert.True(Shown(game.ui.UI_Mode));
    }

    [Fact]
    public void CameraShakesAndFollowsSmoothly()
    {
        var game = Start();
        float height = game.view.transform.position.y;
        // Shake vibrates only while the Vibration pref is not 1; the output is replaced between
        // the two calls so each call is checked alone.
        game.view.Shake();
        Assert.Contains("vibrate", output.ToString());
        PlayerPrefs.SetInt("Vibration", 1);
        Console.SetOut(output = new StringWriter());
        game.view.Shake();
        Assert.DoesNotContain("vibrate", output.ToString());
        game.view.SmoothFollow();
        Run(game, "wait 2");
        Assert.True(game.view.transform.position.y > height + 1);
    }

    [Fact]
    public void PlayerAnimationTriggers()
    {
        var game = Start();
        Test.Instance.OnIdle();
        Test.Instance.OnTakeAim();
        Test.Instance.OnShoot();
        var animator = game.player.GetComponent<Animator>();
        Assert.True(animator.GetBool("Idle") && animator.GetBool("TakeAim") && animator.GetBool("Shoot"));
    }

    [Fact]
    public void SwipesDoNothingWhenShortOrWhileSwipingIsOff()
    {
        // Four swipes that must not launch a ball: one before a mode is chosen, one only 20 long,
        // one made while paused, and one after the last ball is lost.
        var game = Start("swipe 0 320", "wait 1");
        Assert.Equal(0, Flying());
        Run(game, "tap LivesRemain", "swipe 0 20", "wait 1");
        Assert.Equal(0, Flying());
        Run(game, "tap Pause", "swipe 0 320", "tap Continue", "wait 1");
        Assert.Equal(0, Flying());
        BallScript.BallLeft = 1;
        Run(game, "swipe 0 360", "wait 4", "swipe 0 320", "wait 1");
        Assert.Equal(0, Flying());
    }

    [Fact]
    public void DragHeldPastASecondShootsByItself()
    {
        // The drag spans 45 frames before its release.
        Start("tap LivesRemain", "swipe 0 320 1.5");
        Assert.Equal(1, Flying());
    }

    [Fact]
    public void ShotsMissLongOrSidewaysAndOnlyLivesLosesBalls()
    {
        // A miss costs no ball in Tutorial. A sideways miss costs one in LivesRemain, and a basket
        // there costs none.
        var game = Start("tap Tutorial", "swipe 0 360", "wait 4");
        Assert.Equal(0, BallScript.scoreCount);
        Assert.Equal(5, BallScript.BallLeft);
        game = Start("tap LivesRemain", "swipe 150 320", "wait 4");
        Assert.Equal(0, BallScript.scoreCount);
        Assert.Equal(4, BallScript.BallLeft);
        Run(game, "swipe 0 320", "wait 4");
        Assert.Equal(1, BallScript.scoreCount);
        Assert.Equal(4, BallScript.BallLeft);
    }

    [Fact]
    public void BestScoreIsKeptOnlyWhenBeatenPerMode()
    {
        Reset();
        PlayerPrefs.SetInt("textMiss", 5);
        // The stored best of 5 survives a game that scores 1, and UnderMin and LivesRemain keep
        // bests of their own.
        var game = Run(new Game(), "tap UmissUloose", "swipe 0 320", "wait 4");
        Assert.Equal(5, PlayerPrefs.GetInt("textMiss"));
        Run(game, "tap Pause", "tap Menu", "tap UnderMin", "swipe 0 320", "wait 4");
        Assert.Equal(1, PlayerPrefs.GetInt("textUnder"));
        Assert.Equal(5, PlayerPrefs.GetInt("textMiss"));
        Assert.Equal(0, PlayerPrefs.GetInt("textLives"));
    }

    [Fact]
    public void NextShotWaitsUntilTheBallLands()
    {
        // The second swipe comes 1.2 s after the first; 0.5 s later exactly one ball is flying and
        // swiping is open again.
        Start("tap LivesRemain", "swipe 0 360", "wait 1.2", "swipe 0 320", "wait 0.5");
        Assert.True(Global.CAN_SWIPE);
        Assert.Equal(1, Flying());
    }
}
