// The scenes "Menu" and "Level_1" to "Level_20", built in code from the game's own scripts, wired as the Unity
// scenes wire them. Art and sound are blank placeholders: a name and a length.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builders for the scene table that Host.Start fills: LoadLevel clears the old objects and calls
/// one, so the scene exists on return, while Awake and Start wait for the next frame.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        var canvas = Make("Canvas");
        var menu = Make("MenuControl").AddComponent<MenuControl>();
        menu.soundImage = new[] { new Sprite { name = "sound_on" }, new Sprite { name = "sound_off" } };
        // The sound button's own Image is what the "sound icon" line of Host.Screen reports, via
        // _imgSound.
        menu._imgSound = new[] { MakeButton("ButtonSound", canvas, menu.soundButtonClick).GetComponent<Image>() };
        MakeButton("ButtonStore", canvas, menu.storeButtonClick);
        MakeButton("ButtonPlay", canvas, menu.playButtonClick);
        MakeButton("ButtonHelp", canvas, menu.helpButtonClick);
        MakeButton("ButtonEndless", canvas, menu.endlessGameClick);

        var levelSelect = Make("LevelSelect", canvas);
        var levels = levelSelect.AddComponent<GameLevelControl>();
        var panel = Make("panel_button", levelSelect);
        for (int id = 1; id <= 20; id++)
        {
            // A for loop shares one id across passes, so capturing it would give every button
            // level 21; the copy gives Button_7 level 7.
            int level = id;
            var button = MakeButton("Button_" + id, panel, () => levels.buttonClick(level)).gameObject;
            // These are children, so the button's own Image, added first by MakeButton, stays the
            // one GetComponent finds on it.
            Make("Image_Hold", button).AddComponent<Image>();
            Make("Label", button).AddComponent<Text>();
        }
        MakeButton("ButtonLetsPlay", levelSelect, levels.letsPlayButton);

        var animal = Make("Animal");
        var animation = animal.AddComponent<Animation>();
        var menuAnimation = animal.AddComponent<menuAnimation>();
        menuAnimation.anim = new[] { Motion("Graze", 2), Motion("Kick", 1), Motion("Shake", 2) };
        foreach (var clip in menuAnimation.anim)
            animation.AddClip(clip, clip.name);
        menuAnimation.blood = new GameObject("blood");
        // Outside Engine.Objects it escapes Find, frames and the LoadLevel sweep, yet Instantiate
        // can still copy it.
        Engine.Objects.Remove(menuAnimation.blood); // a prefab: not in the scene

        var ads = Make("AdManager").AddComponent<AdManager>();
        ads.testMode = true;
        ads.testDeviceId = "TEST_DEVICE_ID";
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
    }

    /// <summary>
    /// One builder serves every "Level_" name, so nothing built here differs by level.
    /// </summary>
    public static void Level()
    {
        var game = Make("Game");
        var script = game.AddComponent<GameScript>();
        var panels = game.AddComponent<gamePanelControl>();
        // The pause clip sits on Game and the music on a child, so GetComponent<AudioSource>() on
        // Game gives the pause source.
        game.AddComponent<AudioSource>().clip = Sound("pause", 60);
        var music = Make("gameBackGroundSound", game).AddComponent<AudioSource>();
        music.clip = Sound("music", 600);
        // Playing during the build puts "sound: music" in Engine.Output, so the first screen of a
        // level lists it.
        music.Play();

        var canvas = Make("Canvas");
        var canvasControl = canvas.AddComponent<CanvasControl>();
        // Run, jump, pause and the joystick hang under Controls, so hiding it takes them all out
        // of Find and taps.
        script.controlObj = Make("Controls", canvas);
        MakeButton("ButtonRun", script.controlObj, canvasControl.runButton);
        MakeButton("ButtonJump", script.controlObj, canvasControl.jumpButton);
        MakeButton("ButtonPause", script.controlObj, script.pauseGame);
        Make("CNJoystickMovement", script.controlObj).AddComponent<CNJoystick>();

        // All eight panels start active: 0 holds the in-game texts, 1 pause, 5 the finish texts
        // and image, 6 and 7 only the shared buttons.
        panels.panels = Enumerable.Range(0, 8).Select(i => Make("Panel_" + i, canvas)).ToArray();
        script.cntrl = new GameScript.controlVariable();
        script.timeText = Make("TextTime", panels.panels[0]).AddComponent<Text>();
        script.levelText = new[] { Make("TextLevel", panels.panels[0]).AddComponent<Text>(), Make("TextPauseLevel", panels.panels[1]).AddComponent<Text>() };
        panels.GameMain_Text_Level = Make("GameMain_Text_Level", panels.panels[0]).AddComponent<Text>();
        panels.GameFinish_Text_Level = Make("GameFinish_Text_Level", panels.panels[5]).AddComponent<Text>();
        script.finishDeletageTime = Make("TextFinishTime", panels.panels[5]).AddComponent<Text>();
        script.finishImage = Make("FinishImage", panels.panels[5]);
        panels.FinishPanelSound = Sound("finish", 2);
        MakeButton("ButtonResume", panels.panels[1], script.pauseGame);
        // These buttons share names, and GameObject.Find returns the first active match, so a tap
        // reaches the first shown panel's copy.
        foreach (var panel in new[] { 1, 5, 6, 7 }.Select(i => panels.panels[i]))
        {
            MakeButton("ButtonMenu", panel, panels.MenuButton);
            MakeButton("ButtonRestart", panel, panels.restartButton);
            MakeButton("ButtonLevels", panel, panels.levelPanel);
        }

        var player = Make("Player", tag: "Player");
        var controls = player.AddComponent<PlayerControls>();
        controls.walk = new[] { Sound("walk1", 0.3f), Sound("walk2", 0.3f), Sound("walk3", 0.3f) };
        controls.run = new[] { Sound("run1", 0.2f), Sound("run2", 0.2f), Sound("run3", 0.2f) };
        var animation = player.AddComponent<Animation>();
        // Each name the script's tarsus, trot, gallop and idle arrays hold, plus "Jump", gets a
        // one-second clip that Animation.Play accepts.
        foreach (var name in controls.tarsus.Concat(controls.trot).Concat(controls.gallop).Concat(controls.idle).Append("Jump"))
            animation.AddClip(Motion(name, 1), name);
        player.AddComponent<AudioSource>();
        player.AddComponent<CharacterController>();

        // z = 2 + 4 * number + 2 * coinNumber puts coins at 2 and 4 on Platform_1 and 6 and 8 on
        // Platform_2.
        for (int number = 0; number < 2; number++)
        {
            var platform = Make("Platform_" + (number + 1), tag: "platform");
            platform.AddComponent<rootObjeCoin>();
            for (int coinNumber = 0; coinNumber < 2; coinNumber++)
            {
                var coin = Make("Coin", platform);
                coin.transform.position = new Vector3(0, 0.5f, 2 + 4 * number + 2 * coinNumber);
                coin.AddComponent<coinScript>().coinGiveSound = new[] { Sound("coin1", 0.5f), Sound("coin2", 0.5f) };
                // With radius 0.5 on both sides, CharacterController.Move reaches a coin within 1
                // of the player and calls its OnTriggerEnter.
                coin.AddComponent<Collider>();
            }
        }
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        // Setting parent fills the parent's child list, which Transform.Find,
        // GetComponentInChildren and activeInHierarchy walk.
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        var gameObject = Make(name, parent);
        // Host.Screen reads the colour of every shown button's Image, so each button gets one.
        gameObject.AddComponent<Image>();
        var button = gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// AudioSource logs the name and times isPlaying by length: a 0.3 s clip started at 5 plays
    /// until 5.3.
    /// </summary>
    static AudioClip Sound(string name, float length) => new AudioClip { name = name, length = length };

    static AnimationClip Motion(string name, float length) => new AnimationClip { name = name, length = length };
}
