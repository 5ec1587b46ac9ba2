// The game's jobs and the rules they rest on, played through the example's scenes and commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test reads and writes static state (PlayerPrefs, Engine.quit, Time.timeScale,
/// Application.platform and the console), so the assembly attribute above makes tests run one at a
/// time, and the constructor below resets that state before each test.
/// </summary>
public class GameTests
{
    /// <summary>
    /// A static constructor runs once, before the first instance is built, so Program.AddScenes is
    /// called a single time for the whole class and not once per test.
    /// </summary>
    static GameTests() => Program.AddScenes();

    /// <summary>
    /// Holds everything printed since this test began. Play measures its length before running
    /// commands, so each call can return only its own part.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and a test
    /// never starts with another test's saved prefs, quit flag, time scale or platform.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        // With all prefs cleared, a missing key reads as 0. The failure test relies on this when
        // it expects CashPref to still be 0.
        PlayerPrefs.DeleteAll();
        Engine.quit = false;
        Time.timeScale = 1;
        // Android is the default because Escape leaves the pickers only on that platform.
        // EscapeLeavesThePickersOnlyOnAndroid switches to WindowsEditor and then back.
        Application.platform = RuntimePlatform.Android;
    }

    // Loads the scene (null: stays in this one), runs the player's commands and returns what they printed.
    string Play(string scene, params string[] commands)
    {
        // The writer is never cleared within a test, so the text from earlier Play calls is cut
        // off by starting the substring at this length.
        int start = output.GetStringBuilder().Length;
        // A null scene keeps the current one, so a test can carry on from the state its previous
        // Play call left.
        if (scene != null)
        {
            Application.LoadLevel(scene);
            // One frame runs right after the load, before the first command is given.
            Engine.Frame(Program.Step);
        }
        foreach (string command in commands)
        {
            // Commands run in order. The forms used here are "click", "wait", "key", "enter",
            // "leave" and "bump", each followed by a name, a number of seconds or a key.
            Program.Command(command);
        }
        return output.ToString().Substring(start);
    }

    static bool Shown(string name) => Program.Find(name) != null;
    /// <summary>
    /// True when the button's first child is active. With MissionOpen at 2, Mission2's child is
    /// inactive and Mission3's is active.
    /// </summary>
    static bool Locked(string button) => Program.Find(button).transform.GetChild(0).gameObject.activeSelf;
    /// <summary>
    /// The first child of a parking spot is the object the arrow's LookAt target is compared
    /// against.
    /// </summary>
    static Transform Marker(string spot) => Program.Find(spot).transform.GetChild(0);
    static T Part<T>(string name) where T : class => Program.Find(name).GetComponent<T>();

    [Fact]
    public void MenuStartGivesCashOnceSetsUpAdsAndShowsAnInterstitialOnReturn()
    {
        string first = Play("MainMenu", "wait 0.1");
        Assert.Contains("ad: initBanner banner TopLeft", first);
        Assert.Contains("ad: showBanner banner", first);
        Assert.Equal(200, PlayerPrefs.GetInt("CashPref"));
        // Cash is lowered to 50 before going to the missions and back. Reading 50 afterwards shows
        // the 200 is granted only on the first start and not again on return.
        PlayerPrefs.SetInt("CashPref", 50);
        string back = Play(null, "click btn_play", "click OnBtnBack", "wait 0.1");
        Assert.Equal(50, PlayerPrefs.GetInt("CashPref"));
        Assert.Contains("ad: showAd interstitialOnGpEnd", back);
    }

    [Fact]
    public void ExitShowsTheDialogueAndAnInterstitialNoClosesItAndYesQuits()
    {
        Assert.Contains("ad: showAd interstitialOnExit", Play("MainMenu", "key Escape"));
        Assert.True(Shown("exitDialogue"));
        Play(null, "click btn_no");
        Assert.False(Shown("exitDialogue"));
        Assert.True(Shown("play"));
        // The Exit button reopens the same dialogue. Its yes button prints "quit" and sets
        // Engine.quit.
        Assert.Contains("quit", Play(null, "click Exit", "click btn_yes"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PlayGoesToTheMissionsAndBeginToTheLevelPicker()
    {
        Play("MainMenu", "click btn_play");
        Assert.Equal("MissionSelection", Application.loadedLevelName);
        // Loading the menu again resets the scene, so "begin" is clicked on a fresh menu.
        Play("MainMenu", "click begin");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void FeedbackOpensAMailAndMoreAppsTheStorePage()
    {
        string opened = Play("MainMenu", "click feedback", "click more_apps");
        Assert.Contains("open url: mailto:", opened);
        Assert.Contains("open url: https://play.google.com/store/apps/developer", opened);
    }

    [Fact]
    public void RemoveAdsTakesDiamondsOnYesAndNoClosesTheDialogue()
    {
        Play("MainMenu", "click removeAds");
        Assert.True(Shown("removeAdsDialogue"));
        Play(null, "click RemoveAdNo");
        Assert.False(Shown("removeAdsDialogue"));
        Assert.True(Shown("play"));
        // With 150 diamonds, removing ads leaves 50, so the yes button costs 100. The label then
        // reads "Ads are removed".
        PlayerPrefs.SetInt("Diamonds", 150);
        Play(null, "click removeAds", "click RemoveAdYes");
        Assert.False(Shown("removeAdsDialogue"));
        Assert.Equal(50, PlayerPrefs.GetInt("Diamonds"));
        Assert.Equal("Ads are removed", Part<TextMesh>("RemoveAdText").text);
    }

    [Fact]
    public void MissionsOpenFromTheSavedCountRecordThePickAndGoBack()
    {
        // A saved count of 2 opens Mission1 and Mission2 and keeps Mission3 locked. OnLoading
        // swaps the background for the loading screen.
        PlayerPrefs.SetInt("MissionOpen", 2);
        Play("MissionSelection", "wait 0.1", "click OnLoading");
        Assert.False(Locked("Mission2"));
        Assert.True(Locked("Mission3"));
        Assert.True(Shown("loading"));
        Assert.False(Shown("bg"));
        // Choosing Mission3 stores 3 in MissionSelection.MissionSelect and moves on to the level
        // picker.
        Play(null, "click ChangeScene Mission3");
        Assert.Equal(3, MissionSelection.MissionSelect);
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Play("MissionSelection", "click OnBtnBack");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MissionFourPickerOpensFromItsCountLoadsLevelsSixteenToTwentyAndGoesBack()
    {
        // A count of 2 opens Level1 and Level2 only. The third button loads level18, which is 15 +
        // 3, matching the sixteen-to-twenty range in the test name.
        PlayerPrefs.SetInt("mission4", 2);
        Play("LevelSelection", "wait 0.1");
        Assert.False(Locked("Level2"));
        Assert.True(Locked("Level3"));
        Play(null, "click OnBtnLevel3");
        Assert.Equal("level18", Application.loadedLevelName);
        Play("LevelSelection", "click OnBtnBack");
        Assert.Equal("MissionSelection", Application.loadedLevelName);
    }

    [Fact]
    public void LevelStartTypesTheStatementThenPlayStartsTheClockAndHidesTheSwipeHint()
    {
        // One second in, the statement is still being typed and the play button is hidden. By
        // three seconds the full GameSetup.statement is shown.
        Play("level1", "wait 1");
        Assert.False(Shown("btn_Play"));
        Play(null, "wait 2");
        Assert.Equal(Part<GameSetup>("GameSetup").statement, Part<UnityEngine.UI.Text>("levelInstruction").text);
        // One second after play the clock reads 99 and the swipe hint is still up. Another 1.1
        // seconds, 2.1 in all, hides it.
        Play(null, "click btn_Play", "wait 1");
        Assert.False(Shown("missionStatementDialogue"));
        Assert.True(Shown("swipeSprite"));
        Assert.Equal("99", Part<UnityEngine.UI.Text>("timeText").text);
        Play(null, "wait 1.1");
        Assert.False(Shown("swipeSprite"));
    }

    [Fact]
    public void PauseStopsTheClockAndResumeBringsItBack()
    {
        // Escape is pressed one second after play and five more seconds pass while paused. The
        // clock still reads 99, then 98 one second after Resume, so paused time is not counted.
        Play("level1", "wait 3", "click btn_Play", "wait 1", "key Escape", "wait 5");
        Assert.True(Shown("pauseDialogue"));
        Assert.False(Shown("pauseButton"));
        Assert.Equal("99", Part<UnityEngine.UI.Text>("timeText").text);
        Play(null, "click Resume", "wait 1");
        Assert.False(Shown("pauseDialogue"));
        Assert.True(Shown("pauseButton"));
        Assert.Equal("98", Part<UnityEngine.UI.Text>("timeText").text);
    }

    [Fact]
    public void TimeRunningOutAlarmsThenFailsOnce()
    {
        // At 80.5 seconds after play the alarm animator is on. Twenty more seconds, 100.5 in all,
        // brings the time-up dialogue.
        Play("level1", "wait 3", "click btn_Play", "wait 80.5");
        Assert.True(Part<Animator>("_TimeAlarm").enabled);
        string failed = Play(null, "wait 20");
        Assert.True(Shown("timeUpDialogue"));
        // Each line is expected exactly once across the 20-second window, so the failure sound and
        // ad are not repeated on later frames.
        Assert.Single(failed.Split('\n'), line => line == "sound: levelFailed");
        Assert.Single(failed.Split('\n'), line => line == "ad: showAd interstitialOnGpEnd");
        // After time is up, Escape no longer opens the pause dialogue.
        Play(null, "key Escape");
        Assert.False(Shown("pauseDialogue"));
    }

    [Fact]
    public void SuccessShowsTheDialoguePaysAndOpensTheNextLevel()
    {
        // Starting from cleared prefs, winning level3 pays 100 cash and sets LevelOpen to 4, one
        // past the level just won.
        Play("level3", "key S");
        Assert.True(Shown("successDialogue"));
        Assert.Equal(100, PlayerPrefs.GetInt("CashPref"));
        Assert.Equal(4, PlayerPrefs.GetInt("LevelOpen"));
    }

    [Fact]
    public void NextRestartMainMenuAndChangeSceneLoadTheirScenesAndCoinsDeductionTakesCash()
    {
        // LevelSelect is read first because its value carries over from earlier tests. Next must
        // raise it by exactly one.
        int selected = LevelSelection.LevelSelect;
        Play("level1", "click btn_next");
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.Equal(selected + 1, LevelSelection.LevelSelect);
        // Reaching a spot raises reachCount. Restarting reloads level2 and sets the count back to
        // 0.
        Play(null, "enter TyreParking", "click btn_restart", "wait 0.1");
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.Equal(0, GamePlay.reachCount);
        Play(null, "click btn_main");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Play("level1", "click ChangeScene 2");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        PlayerPrefs.SetInt("CashPref", 300);
        // Deducting 120 from 300 leaves 180.
        Play("level1", "click CoinsDeduction 120");
        Assert.Equal(180, PlayerPrefs.GetInt("CashPref"));
    }

    [Fact]
    public void SpotsSnapTheMechanicShowTheirButtonsAndKnockItDown()
    {
        // Entering a spot moves the Mechanic to the spot's second child, turns off the joystick,
        // shows that spot's button and counts one reach.
        Play("level1", "enter HeadParking");
        Transform mechanic = Program.Find("Mechanic").transform;
        Assert.Equal(Program.Find("HeadParking").transform.GetChild(1).position, mechanic.position);
        Assert.False(Part<EasyJoystick>("JoyStick").enabled);
        Assert.True(Shown("HeadButton"));
        Assert.Equal(1, GamePlay.reachCount);
        Play(null, "enter ToolParking");
        Assert.True(Shown("ToolBoxButton"));
        // The flag is set by hand so that leaving ToolParking can be seen to clear it along with
        // hiding the button.
        ToolBoxHandler.Toolkiton = true;
        Play(null, "leave ToolParking");
        Assert.False(Shown("ToolBoxButton"));
        Assert.False(ToolBoxHandler.Toolkiton);
        // The bump turns off the mechanic's animation, hands its first child to physics by
        // clearing isKinematic, and hides the joystick.
        Play(null, "bump tyre");
        Assert.False(mechanic.GetComponent<Animation>().enabled);
        Assert.False(mechanic.GetChild(0).GetComponent<Rigidbody>().isKinematic);
        Assert.False(Part<EasyJoystick>("JoyStick").visible);
        // After 5.1 seconds, entering HitCollider hides it while the mechanic stays down. After
        // another 5.1 seconds, 10.2 in all, the animation and joystick come back.
        Play(null, "wait 5.1", "enter HitCollider");
        Assert.False(Shown("HitCollider"));
        Assert.False(mechanic.GetComponent<Animation>().enabled);
        Play(null, "wait 5.1");
        Assert.True(mechanic.GetComponent<Animation>().enabled);
        Assert.True(Part<EasyJoystick>("JoyStick").visible);
    }

    [Fact]
    public void PaintSwapsTheHalfThenTheCleanMaterialOverTwoSpots()
    {
        // On the first visit, two presses 15 seconds apart set material slot 2 to HalfCrash. A
        // second visit with the same presses sets CompleteClean and wins. Level2 uses the Dumper
        // buttons and removes _TweenScale.
        Play("level1", "enter PaintParking", "click PaintButtonPressed", "wait 15", "click PaintButtonPressed", "wait 15");
        Assert.Equal("HalfCrash", Part<Renderer>("Car").materials[2].name);
        Play(null, "enter PaintParking", "click PaintButtonPressed", "wait 15", "click PaintButtonPressed", "wait 15.1");
        Assert.Equal("CompleteClean", Part<Renderer>("Car").materials[2].name);
        Assert.True(Shown("successDialogue"));
        Play("level2", "enter PaintParking", "click PaintButtonPressedDumper", "wait 15", "click PaintButtonPressedDumper", "wait 15.1");
        Assert.False(Shown("_TweenScale"));
        Assert.True(Shown("successDialogue"));
    }

    [Fact]
    public void HeadLightFinishesAfterFourPressesOrOneLightCheck()
    {
        // Four presses with waits of 4.2, 6.7, 6.7 and 12.7 seconds, 30.3 in all, light Spotlight
        // and win. In level2 and level3 a single light check lit for 8.6 seconds wins instead.
        Play("level1", "enter HeadParking", "click HeadButtonPressed", "wait 4.2", "click HeadButtonPressed", "wait 6.7",
            "click HeadButtonPressed", "wait 6.7", "click HeadButtonPressed", "wait 12.7");
        Assert.True(Shown("Spotlight"));
        Assert.True(Shown("successDialogue"));
        Play("level2", "enter HeadParking", "click LightButtonPressed", "wait 8.6");
        Assert.True(Shown("SpotlightRight"));
        Assert.True(Shown("successDialogue"));
        Play("level3", "enter HeadParking", "click LightButtonPressedDumper", "wait 8.6");
        Assert.True(Shown("SpotlightNext"));
        Assert.True(Shown("successDialogue"));
    }

    [Fact]
    public void BonnetAndEngineCheckGiveTheMechanicBack()
    {
        // 2.4 seconds after the bonnet press, fire shows and the bonnet rotates. An engine check 4
        // seconds later puts the fire out after 9.1 seconds and swaps AdvanceCharacter back to
        // model with the joystick and ToolParking.
        Play("level1", "enter BonnetParking", "click BonnetButtonPressed", "wait 2.4");
        Assert.True(Shown("Fire"));
        Assert.True(Part<TweenRotation>("CarBonnet").enabled);
        Play(null, "wait 4", "click EngineCheckButtonPressed", "wait 9.1");
        Assert.False(Shown("Fire"));
        Assert.False(Shown("AdvanceCharacter"));
        Assert.True(Shown("model"));
        Assert.True(Part<EasyJoystick>("JoyStick").enabled);
        Assert.True(Shown("ToolParking"));
    }

    [Fact]
    public void OilChangePoursOpensTheBonnetAndFinishes()
    {
        // At 3.6 seconds the bonnet animation is on but the level is not won. By 7.1 seconds it
        // is.
        Play("level1", "enter OilChangeParking", "click OilButtonPressed", "wait 3.6");
        Assert.True(Part<Animation>("CarBonnet").enabled);
        Assert.False(Shown("successDialogue"));
        Play(null, "wait 3.5");
        Assert.True(Shown("successDialogue"));
    }

    [Fact]
    public void TyreChangeCarriesTheFlatAwayAndTheNewTyreToTheCar()
    {
        // The list is "enter TyreParking", five rounds of a press and 4.1 seconds, then a sixth
        // press and 5.6 seconds: 13 commands and 26.1 seconds of waiting.
        Play("level1", new[] { "enter TyreParking" }.Concat(Enumerable.Repeat(new[] { "click TyreButtonPressed", "wait 4.1" }, 5).SelectMany(c => c))
            .Concat(new[] { "click TyreButtonPressed", "wait 5.6" }).ToArray());
        Assert.True(JoyStickHandler.istyreinhand);
        Assert.True(Shown("puncturetyreinhand"));
        Assert.False(Shown("puncturetyreincar"));
        // The flat is dropped at TyreDropParking, then the new tyre is picked up at
        // TyrePickParking. The final drop then fits it by the car.
        Play(null, "enter TyreDropParking", "click TyreDropButtonPressed", "wait 7.6", "enter TyrePickParking", "click TyrePickButtonPressed", "wait 5.6");
        Assert.True(Shown("puncturetyreonfloornearStop"));
        Assert.True(Shown("CompleteTyreinhand"));
        Play(null, "enter TyreFinalDropParking", "click TyreFinalDropButtonPressed", "wait 7.1");
        Assert.True(Shown("Completetyrenearcar"));
        Assert.True(Shown("successDialogue"));
    }

    [Fact]
    public void CameraEasesBehindTheMechanicAndLooksAtIt()
    {
        Play("level1", "enter OilChangeParking");
        Transform camera = Program.Find("MainCamera").transform;
        // Just after the spot is entered, the yaw is between 1 and 10 degrees, not yet 90, so the
        // camera turns gradually.
        Assert.InRange(camera.eulerAngles.y, 1, 10);
        Play(null, "wait 5");
        Vector3 stand = Program.Find("OilChangeParking").transform.GetChild(1).position;
        Assert.Equal(stand.x - 6.4f, camera.position.x, 0.01);
        Assert.Equal(stand.y + 1.4f, camera.position.y, 0.01);
        Assert.Equal(stand.z, camera.position.z, 0.01);
        Assert.Equal(90, camera.eulerAngles.y, 0.01);
        // After 5 seconds the camera sits 6.4 behind and 1.4 above the stand at a yaw of 90. The
        // pitch is atan2(1.4, 6.4), about 12.34 degrees, looking down at the mechanic.
        Assert.Equal(Math.Atan2(1.4, 6.4) * 180 / Math.PI, camera.eulerAngles.x, 0.01);
    }

    [Fact]
    public void ArrowPointsAtTheNextMarkerUntilItsCountIsReached()
    {
        Play("level1", "wait 0.1");
        LookAt arrow = Part<LookAt>("_arrow");
        Assert.Same(Marker("TyreParking"), arrow.target);
        // atan2(20, 10) is about 63.43 degrees of yaw toward the first marker.
        Assert.Equal(Math.Atan2(20, 10) * 180 / Math.PI, arrow.transform.eulerAngles.y, 0.01);
        Play(null, "enter TyreParking");
        // The arrow is made active again by hand before the next frame checks where it points.
        arrow.gameObject.SetActive(true);
        Play(null, "wait 0.1");
        Assert.Same(Marker("TyreDropParking"), arrow.target);
        // Three more spots are entered, yet the target stays on TyreDropParking's marker.
        Play(null, "enter PaintParking", "enter HeadParking", "enter TyreDropParking");
        arrow.gameObject.SetActive(true);
        Play(null, "wait 0.1");
        Assert.Same(Marker("TyreDropParking"), arrow.target);
    }

    [Fact]
    public void PickersKeepTheirSavedCountsInOneToFive()
    {
        // A saved 0 is raised to 1 and a saved 7 is lowered to 5, and the corrected value is
        // written back by both pickers.
        foreach (int saved in new[] { 0, 7 })
        {
            PlayerPrefs.SetInt("MissionOpen", saved);
            PlayerPrefs.SetInt("mission4", saved);
            Play("MissionSelection", "wait 0.1");
            Play("LevelSelection", "wait 0.1");
            Assert.Equal(saved == 0 ? 1 : 5, PlayerPrefs.GetInt("MissionOpen"));
            Assert.Equal(saved == 0 ? 1 : 5, PlayerPrefs.GetInt("mission4"));
        }
    }

    [Fact]
    public void ALevelEndsOnceCrashBeforeGameOverAndAFailureNeverPays()
    {
        Play("level1", "wait 0.1");
        // With gameOver set, a win key shows the game-over dialogue, not success, and pays
        // nothing.
        GameSetup.gameOver = true;
        Play(null, "wait 0.1", "key S");
        Assert.True(Shown("gameOverDialogue"));
        Assert.False(Shown("successDialogue"));
        Assert.Equal(0, PlayerPrefs.GetInt("CashPref"));
        Play("level1", "wait 0.1");
        // When crash and game over are both set, the crash dialogue is the one shown.
        GameSetup.isCrashed = GameSetup.gameOver = true;
        Play(null, "wait 0.1");
        Assert.True(Shown("crashDialogue"));
        Assert.False(Shown("gameOverDialogue"));
        // Two win keys give one levelComplete sound and 100 cash, not 200.
        Assert.Single(Play("level1", "key S", "key S").Split('\n'), line => line == "sound: levelComplete");
        Assert.Equal(100, PlayerPrefs.GetInt("CashPref"));
    }

    [Fact]
    public void LevelOpenIsOnlyRaisedAndMissionOpenOnlyOnEveryFifthLevel()
    {
        // Winning level4 in Mission2 leaves LevelOpen at 9, not lowered to 5, and MissionOpen at
        // 1. Winning level5 sets MissionOpen to 3, one past mission 2.
        PlayerPrefs.SetInt("LevelOpen", 9);
        Play("MissionSelection", "click ChangeScene Mission2");
        Play("level4", "key S");
        Assert.Equal(9, PlayerPrefs.GetInt("LevelOpen"));
        Assert.Equal(1, PlayerPrefs.GetInt("MissionOpen"));
        Play("level5", "key S");
        Assert.Equal(3, PlayerPrefs.GetInt("MissionOpen"));
    }

    [Fact]
    public void EscapeLeavesThePickersOnlyOnAndroid()
    {
        // On WindowsEditor, Escape only plays the button sound and the picker stays loaded. On
        // Android, each picker goes back one scene.
        Application.platform = RuntimePlatform.WindowsEditor;
        Assert.Contains("sound: buttonSound", Play("MissionSelection", "key Escape"));
        Play("LevelSelection", "key Escape");
        Assert.Equal("LevelSelection", Application.loadedLevelName);
        Application.platform = RuntimePlatform.Android;
        Play("MissionSelection", "key Escape");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Play("LevelSelection", "key Escape");
        Assert.Equal("MissionSelection", Application.loadedLevelName);
    }
}
