/*
 * Tests that drive the game through Host (Start, Tap, Stick, Wait, Escape) and then check scene
 * objects, PlayerPrefs and the lines logged to Engine.Output. Each test begins either with
 * Host.Start on the menu or with EnterLevel, which seeds the saved open levels before starting and
 * tapping a level button. PlayerPrefs, the loaded scene and the output log are global, so parallel
 * runs are switched off and saved data is wiped before every test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the game, each started as the game starts and run through the example's scenes and frames.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this wipe gives each test default saved data.
    /// </summary>
    public GameTests() => PlayerPrefs.DeleteAll();

    /// <summary>
    /// A slash path such as "Button_1/Label" reaches a child; a missing object makes the
    /// GetComponent call throw.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// GameObject.Find skips inactive objects, and the implicit bool of a Unity object is false for
    /// null, so a hidden panel counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name);

    /// <summary>
    /// The lookup runs again on each read, so it follows the player after a scene load.
    /// </summary>
    static PlayerControls Player => GameObject.FindWithTag("Player").GetComponent<PlayerControls>();

    /// <summary>Starts the game with levels 1 to level open, as a player would have them, and taps the level's button.</summary>
    static void EnterLevel(int level)
    {
        // Index 0 is level 1; for level 3 the array is three trues followed by seventeen falses.
        PlayerPrefsX.SetBoolArray("levelOpen", Enumerable.Range(1, 20).Select(n => n <= level).ToArray());
        Host.Start();
        // Tap must report success, so the level's button has to be interactable.
        Assert.True(Host.Tap("Button_" + level));
    }

    [Fact]
    public void LevelSelectOpensTheSavedLevelsAndLoadsThem()
    {
        Host.Start();
        // With default saved data only level 1 is open: it shows its number, hides the lock image
        // and accepts taps.
        Assert.Equal(("1", false, true), (Find<Text>("Button_1/Label").text, Shown("Button_1/Image_Hold"), Find<Button>("Button_1").interactable));
        Assert.Equal(("", true, false), (Find<Text>("Button_2/Label").text, Shown("Button_2/Image_Hold"), Find<Button>("Button_2").interactable));
        // A locked button refuses the tap and the menu stays loaded.
        Assert.False(Host.Tap("Button_2"));
        Assert.Equal("Menu", Application.loadedLevelName);

        PlayerPrefsX.SetBoolArray("levelOpen", Enumerable.Range(1, 20).Select(n => n <= 3).ToArray());
        Host.Start();
        Assert.Equal("3", Find<Text>("Button_3/Label").text);
        // ButtonLetsPlay loads the highest open level and saves its id.
        Host.Tap("ButtonLetsPlay");
        Assert.Equal(("Level_3", 3), (Application.loadedLevelName, PlayerPrefs.GetInt("openLevelId")));
        Host.Start();
        Host.Tap("Button_2");
        Assert.Equal(("Level_2", 2), (Application.loadedLevelName, PlayerPrefs.GetInt("openLevelId")));
    }

    [Fact]
    public void SoundSwitchFlipsTheSavedChoiceTheIconAndTheListener()
    {
        // Zeroing the timeout first proves that starting the menu sets NeverSleep itself.
        Screen.sleepTimeout = 0;
        Host.Start();
        Assert.Equal(("sound_on", false, SleepTimeout.NeverSleep), (Find<Image>("ButtonSound").sprite.name, AudioListener.pause, Screen.sleepTimeout));
        Host.Tap("ButtonSound");
        // The default of true makes the check fail unless false was actually saved.
        Assert.Equal(("sound_off", true, false), (Find<Image>("ButtonSound").sprite.name, AudioListener.pause, PlayerPrefsX.GetBool("systemSound", true)));
        // A restart reads the saved choice back, so the muted icon and paused listener persist.
        Host.Start();
        Assert.Equal(("sound_off", true), (Find<Image>("ButtonSound").sprite.name, AudioListener.pause));
        Host.Tap("ButtonSound");
        Assert.Equal(("sound_on", false), (Find<Image>("ButtonSound").sprite.name, AudioListener.pause));
    }

    [Fact]
    public void LevelClockCountsDownFromTheLevelsTime()
    {
        EnterLevel(5);
        // After one second level 5 shows 00:01:09, so it counts down from 70 seconds, while the
        // finish text counts up from zero.
        Host.Wait(1);
        Assert.Equal(("00:01:09", "00:00:01"), (Find<Text>("TextTime").text, Find<GameScript>("Game").finishDeletageTime.text));
        Assert.Equal(("Level 05", "Level 5"), (Find<Text>("TextLevel").text, Find<Text>("GameMain_Text_Level").text));
    }

    [Fact]
    public void PauseStopsTheClockHidesTheControlsAndSwapsTheSounds()
    {
        EnterLevel(1);
        Host.Wait(0.5f);
        var game = Find<GameScript>("Game");
        var pauseSound = game.GetComponent<AudioSource>();
        // Escape both pauses and resumes, while the buttons use separate pause and resume
        // controls.
        var routes = new (Action pause, Action resume)[] { (Host.Escape, Host.Escape), (() => Host.Tap("ButtonPause"), () => Host.Tap("ButtonResume")) };
        foreach (var (pause, resume) in routes)
        {
            pause();
            Host.Wait(0.1f);
            // Sampling after 0.1 s lets the pause settle, so the clock must not move during the
            // next 0.5 s.
            float stopped = game.gameTime;
            Host.Wait(0.5f);
            Assert.Equal((stopped, true, false, true, false), (game.gameTime, Shown("Panel_1"), Shown("Controls"), pauseSound.isPlaying, game.gameBackGroundSound.isPlaying));
            resume();
            Host.Wait(0.1f);
            // Time left shrinks again once the game resumes.
            Assert.True(game.gameTime < stopped);
            Assert.Equal((true, false, true, false, true), (Shown("Panel_0"), Shown("Panel_1"), Shown("Controls"), pauseSound.isPlaying, game.gameBackGroundSound.isPlaying));
        }
    }

    [Fact]
    public void RunningOutOfTimeOpensTheGameOverPanel()
    {
        EnterLevel(1);
        // Level 1 allows 30 seconds: the game over panel is absent at 29.9 s and shown by 30.1 s.
        Host.Wait(29.9f);
        Assert.False(Shown("Panel_6"));
        Host.Wait(0.2f);
        Assert.Equal((true, false), (Shown("Panel_6"), Shown("Controls")));
    }

    [Fact]
    public void CollectingEveryCoinFinishesTheLevelAndOpensTheNext()
    {
        EnterLevel(1);
        // Holding the stick fully forward for one second finishes the first platform and leaves
        // two coins active.
        Host.Stick(0, 1);
        Host.Wait(1);
        var platforms = GameObject.FindGameObjectsWithTag("platform").Select(p => p.GetComponent<rootObjeCoin>()).ToArray();
        Assert.Equal((true, false, 2), (platforms[0].platformFinish, platforms[1].platformFinish, Engine.Objects.Count(o => o.name == "Coin" && o.activeSelf)));
        Assert.Equal(2, Engine.Output.Count(line => line.StartsWith("sound: coin")));
        Assert.False(Shown("Panel_5"));
        Host.Wait(1);
        // Index 1 of the saved array is level 2, now opened.
        Assert.Equal((true, false, true), (Shown("Panel_5"), Shown("Controls"), PlayerPrefsX.GetBoolArray("levelOpen", false, 20)[1]));
        Assert.Contains("sound: finish", Engine.Output);
        Host.Tap("ButtonMenu");
        // One short wait lets the menu load before its buttons are read.
        Host.Wait(0.02f);
        Assert.Equal(("2", true), (Find<Text>("Button_2/Label").text, Find<Button>("Button_2").interactable));
    }

    [Fact]
    public void JoystickPicksTheGaitTurnsGoesBackAndJumps()
    {
        EnterLevel(1);
        var player = Player;
        Host.Stick(0, 0.3f);
        Host.Wait(2);
        var steps = Engine.Output.Where(line => line.StartsWith("sound: walk")).ToList();
        // Consecutive repeats are dropped, leaving the cycle of step sounds walk1, walk2, walk3
        // and back to walk1.
        Assert.Equal(new[] { "sound: walk1", "sound: walk2", "sound: walk3", "sound: walk1" }, steps.Where((step, i) => i == 0 || step != steps[i - 1]).Take(4));

        // Expected distance is |vertical| × speed × 0.2 s, e.g. 0.3 × 3.5 × 0.2 = 0.21. The dot
        // product with the old forward gives forward or back. The y part of cross(old, new) gives
        // the turn, positive meaning right in Unity's left-handed axes.
        void Check(float horizontal, float vertical, string clip, float speed)
        {
            Host.Stick(horizontal, vertical);
            Host.Wait(0.1f);
            Vector3 position = player.transform.position, forward = player.transform.forward;
            Host.Wait(0.2f);
            Vector3 moved = player.transform.position - position, now = player.transform.forward;
            Assert.Equal(clip, player.animationClipName);
            Assert.Equal(Math.Abs(vertical) * speed * 0.2f, moved.magnitude, 0.01f);
            Assert.Equal(Math.Sign(vertical), Math.Sign(moved.x * forward.x + moved.z * forward.z));
            Assert.Equal(Math.Sign(horizontal), Math.Sign(forward.z * now.x - forward.x * now.z));
        }
        Check(0, 0.3f, "Tarsus", 3.5f);
        Check(0, 0.6f, "Trot", 5);
        // Run shifts every gait up one step: light stick trots and strong stick gallops.
        Host.Tap("ButtonRun");
        Check(0, 0.3f, "Trot", 5);
        Check(0, 0.6f, "Gallop", 7.5f);
        Check(1, 0.6f, "GallopTurnR", 7.5f);
        Host.Stick(0, 0);
        // Two seconds with the stick released let the run end before gait checks resume without
        // it.
        Host.Wait(2);
        Check(1, 0.6f, "TrotTurnR", 5);
        Check(-1, 0.3f, "TarsusTurnL", 3.5f);
        // Full back stick walks backwards at 1.5 units per second.
        Check(0, -1, "Tarsus", 1.5f);

        Host.Stick(0, 0);
        // Fixing the clip length gives a known jump duration to wait out.
        player.GetComponent<Animation>().GetClip("Jump").length = 1.5f;
        Host.Tap("ButtonJump");
        Host.Wait(0.3f);
        Assert.Equal(("Jump", true), (player.animationClipName, player.transform.position.y > 0));
        Host.Wait(2);
        // After landing the clip returns to "Idlle" and height is exactly zero.
        Assert.Equal(("Idlle", 0f), (player.animationClipName, player.transform.position.y));
        Host.Tap("ButtonJump");
        Host.Wait(0.3f);
        Assert.Equal(("Jump", true), (player.animationClipName, player.transform.position.y > 0));
    }

    [Fact]
    public void RunAndJumpButtonsCoolDownForTwoSeconds()
    {
        EnterLevel(1);
        foreach (var name in new[] { "ButtonRun", "ButtonJump" })
        {
            var button = Find<Button>(name);
            Assert.True(Host.Tap(name));
            // A tapped button is dimmed to alpha 0.5 and disabled; only Run sets isRun.
            Assert.Equal((false, 0.5f, name == "ButtonRun"), (button.interactable, button.GetComponent<Image>().color.a, Player.isRun));
            Assert.False(Host.Tap(name));
            // The cooldown ends between 1.9 s and 2.1 s, restoring the button and clearing isRun.
            Host.Wait(1.9f);
            Assert.False(button.interactable);
            Host.Wait(0.2f);
            Assert.Equal((true, 1f, false), (button.interactable, button.GetComponent<Image>().color.a, Player.isRun));
        }
    }

    [Fact]
    public void PanelButtonsOpenTheLevelsRestartAndGoToTheMenu()
    {
        EnterLevel(1);
        Host.Wait(1);
        Host.Escape();
        Host.Wait(0.02f);
        Host.Tap("ButtonLevels");
        Assert.Equal((true, false), (Shown("Panel_7"), Shown("Panel_1")));
        Host.Tap("ButtonRestart");
        Host.Wait(0.02f);
        // The reloaded level has run one 0.02 s step from its 30 seconds: 30 − 0.02 = 29.98.
        Assert.Equal(("Level_1", 29.98f), (Application.loadedLevelName, Find<GameScript>("Game").gameTime));
        Host.Escape();
        Host.Wait(0.02f);
        Host.Tap("ButtonMenu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void MenuAnimationLoopsItsClipsAndSpawnsBlood()
    {
        Host.Start();
        var animation = Find<Animation>("Animal");
        var clips = Find<menuAnimation>("Animal").anim;
        // Waits add up to 1, 2.5, 4, 6 and 7.5 s. The clips cycle 0, 1, 2, 0, 1 while blood clones
        // build up.
        foreach (var (wait, clip, blood) in new[] { (1f, 0, 0), (1.5f, 1, 1), (1.5f, 2, 1), (2f, 0, 1), (1.5f, 1, 2) })
        {
            Host.Wait(wait);
            Assert.Equal((true, blood), (animation.IsPlaying(clips[clip].name), Engine.Objects.Count(o => o.name == "blood(Clone)")));
        }
    }

    [Fact]
    public void MenuRequestsOneTopBannerAndItsAdManagerOutlivesTheLevel()
    {
        Host.Start();
        // The menu logs exactly one banner request.
        var banner = Assert.Single(Engine.Output, line => line.StartsWith("ad: banner"));
        Assert.Equal((true, true), (banner.Contains("at Top"), banner.Contains("[TEST_DEVICE_ID]")));
        var manager = Find<AdManager>("AdManager");
        Assert.Same(manager, AdManager.Instance);
        Host.Tap("Button_1");
        Host.Wait(0.1f);
        // Loading a level keeps the same AdManager object and singleton.
        Assert.Equal((true, manager), (Shown("AdManager"), AdManager.Instance));
    }

    [Fact]
    public void RandomAdShowsSevenInterstitialsThenARewardedVideo()
    {
        EnterLevel(1);
        Host.Wait(0.1f);
        var panels = Find<gamePanelControl>("Game");
        // AdCount is already 1 on entering the level and rises by one per RandomAd call.
        for (int count = 1; count <= 8; count++)
        {
            Assert.Equal(count, PlayerPrefs.GetInt("AdCount"));
            Engine.Output.Clear();
            panels.RandomAd();
            var shown = count < 8 ? "ad: interstitial PUT_YOUR_INTERSTITIAL shown" : "ad: rewarded video PUT_YOUR_REWARDED_VIDEO shown";
            Host.Wait(0.86f);
            // At 0.86 s an interstitial has not yet shown, but the eighth call's rewarded video
            // already has.
            Assert.Equal(count == 8, Engine.Output.Contains(shown));
            Host.Wait(0.06f);
            // By 0.92 s exactly one ad has shown for this call.
            Assert.Equal(shown, Assert.Single(Engine.Output, line => line.EndsWith(" shown")));
        }
        Assert.Equal(9, PlayerPrefs.GetInt("AdCount"));
    }

    [Fact]
    public void StoreButtonShowsARewardedVideo()
    {
        Host.Start();
        Engine.Output.Clear();
        Host.Tap("ButtonStore");
        // The store's print line comes before the rewarded video line.
        Assert.Equal(new[] { "print: Store button click", "ad: rewarded video PUT_YOUR_REWARDED_VIDEO shown" }, Engine.Output.Take(2));
    }
}
