/*
 * Checks Gamemanager through the scene GameplayScene builds: level choice from the saved level,
 * dialogs that pause time, the countdown, win and lose payouts and unlocks, the alarm, pause-menu
 * scene changes and the player buttons. Each test restarts with the base class's Start and
 * advances frames with PlayerLoop.Run, each 0.02 s of scaled time. Finding an object by name
 * counts as seeing it shown, because Find skips inactive objects.
 */
using UnityEngine;
using Xunit;
using static Gamemanager;

public class GamemanagerTests : SceneTest
{
    [Fact]
    public void SavedLevelPicksItsEntry()
    {
        Start(3, pressObjectiveOK: false);
        // Index 3 gives scale 1 + 3/10 = 1.3 and start point 10 × 3 = 30 on x.
        Assert.Equal(new Vector3(1.3f, 1.3f, 1), GameObject.Find("Player Map Mark").transform.localScale);
        Assert.Equal(new Vector3(30, 0, 0), Player.transform.position);
        Assert.True(Open(Dialogs.Objective));
        Assert.Equal("Get out of cell block 4 before the guards count heads", GameplayScene.Label("Objective Text"));
        Assert.Equal(0, Time.timeScale);
        // Index 3's limit is 60.5 + 30 × 3 = 150.5, shown as "150".
        Assert.Equal("150", GameplayScene.Label("Countdown"));
        Assert.True(GameObject.Find("Level4(Clone)"));
        Assert.True(GameObject.Find("Next Button"));

        // Index 14 is the last of fifteen levels, so there is no next one to offer.
        Start(14);
        Assert.False(GameObject.Find("Next Button"));
    }

    [Fact]
    public void DialogsPauseAndEachOKResumes()
    {
        Start();
        Assert.False(Open(Dialogs.Objective));
        Assert.Equal(1, Time.timeScale);
        // The objective OK pressed by Start plays one click.
        Assert.Equal(new[] { "Click" }, GameplayScene.Played("Game Manager"));

        Game.displayNotificaitonDialog("A guard heard you");
        Assert.Equal("A guard heard you", GameplayScene.Label("Notification Text"));
        Assert.True(Open(Dialogs.Notification));
        Assert.Equal(0, Time.timeScale);
        Game.OnNotificationOK();
        Assert.False(Open(Dialogs.Notification));
        Assert.Equal(1, Time.timeScale);
        // The notification OK adds the second click.
        Assert.Equal(2, GameplayScene.Played("Game Manager").Length);

        Game.setEnemyKillCountText("3");
        Assert.Equal("3", GameplayScene.Label("Kill Count"));
    }

    [Fact]
    public void CountdownRunsOnlyWhilePlayingAndLosesUnderOneSecond()
    {
        Start();
        PlayerLoop.Run(51);
        // About one second has gone from level 0's 60.5 s, which shows as "059".
        Assert.Equal("059", GameplayScene.Label("Countdown"));

        var camera = Camera.main;
        Game.OnPickLocking();
        Assert.Equal(256, camera.cullingMask);
        // Lock picking stops the countdown for these 100 frames.
        PlayerLoop.Run(100);
        Assert.Equal("059", GameplayScene.Label("Countdown"));
        Game.OnPickLockingComplete();
        Assert.Equal(-1, camera.cullingMask);

        Game.OnPause();
        // Paused, timeScale 0 makes deltaTime 0, so these frames add no time.
        PlayerLoop.Run(100);
        Game.OnResume();
        // 2910 frames are 58.2 s, leaving about 1.3 s, still "001"; 30 more frames (0.6 s) take it
        // under one second and open Lose.
        PlayerLoop.Run(2910);
        Assert.Equal("001", GameplayScene.Label("Countdown"));
        Assert.False(Open(Dialogs.Lose));
        PlayerLoop.Run(30);
        Assert.Equal("000", GameplayScene.Label("Countdown"));
        Assert.True(Open(Dialogs.Lose));

        Start();
        Game.OnGameDecision(GameStates.Win);
        Game.OnResume();
        // Once the game is decided the countdown stays at 60.5, shown as "060", even after
        // resuming.
        PlayerLoop.Run(100);
        Assert.Equal("060", GameplayScene.Label("Countdown"));
    }

    [Fact]
    public void WinPaysAndUnlocksOnceAndLoseOpensLose()
    {
        Start(2);
        PlayerPrefs.SetInt("Unlock Levels", 3);
        Game.OnGameDecision(GameStates.Win);
        Assert.True(Open(Dialogs.Win));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(250, PlayerPrefs.GetInt("Cash", 0));
        // Winning index 2 with 3 unlocked raises the count to 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Unlock Levels", 1));
        Game.OnGameDecision(GameStates.Lose);
        // A lose after a win opens no Lose dialog: the first decision holds.
        Assert.False(Open(Dialogs.Lose));

        Start(1);
        PlayerPrefs.SetInt("Unlock Levels", 4);
        Game.OnGameDecision(GameStates.Win);
        // Winning index 1 with 4 unlocked leaves 4, so the count never drops.
        Assert.Equal(4, PlayerPrefs.GetInt("Unlock Levels", 1));

        Start();
        Game.OnGameDecision(GameStates.Lose);
        Assert.True(Open(Dialogs.Lose));
        Assert.False(GameObject.Find("Gameplay Buttons"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cash", 0));
    }

    [Fact]
    public void AlarmPulsesTheLightAndLosesOnlyWithTheCameraFlagOnAnAlarmLevel()
    {
        // Index 2 is an alarm-loss level, since 2 % 3 == 2.
        Start(2);
        Game.setAlarm(true);
        var light = GameObject.Find("Prison Light").GetComponent<Light>();
        Assert.Equal(Color.red, light.color);
        Assert.Equal(new[] { "Siren" }, GameplayScene.Played("Alarm"));
        PlayerLoop.Run(1);
        float before = light.intensity;
        PlayerLoop.Run(90);
        // The light pulses within 0 to _alertIntensityMax, which the scene sets to 2.
        Assert.InRange(light.intensity, 0, 2);
        Assert.NotEqual(before, light.intensity);
        Assert.False(Open(Dialogs.Lose));
        PlayerLoop.Run(20);
        // No loss after 91 frames of alarm, a loss after 111.
        Assert.True(Open(Dialogs.Lose));

        Start(2);
        // Without the camera flag the alarm causes no loss, and index 0 (0 % 3 is not 2) causes
        // none even with it.
        Game.setAlarm();
        PlayerLoop.Run(150);
        Assert.False(Open(Dialogs.Lose));
        Start(0);
        Game.setAlarm(true);
        PlayerLoop.Run(150);
        Assert.False(Open(Dialogs.Lose));
    }

    [Fact]
    public void PauseMenuButtons()
    {
        Start();
        Game.OnPause();
        Assert.True(Open(Dialogs.Pause));
        Assert.Equal(0, Time.timeScale);
        Game.OnResume();
        Assert.False(Open(Dialogs.Pause));
        Assert.Equal(1, Time.timeScale);
        Game.OnRestart();
        Assert.Equal("Gameplay", Application.loadedLevelName);

        Start();
        Game.OnMainMenu();
        Assert.Equal(0, PlayerPrefs.GetInt("justads", -1));
        Assert.Equal("Splash", Application.loadedLevelName);

        Start();
        // Cleared first so the assertion shows OnNext itself set the flag.
        _nextLevel = false;
        Game.OnNext();
        Assert.Equal(1, PlayerPrefs.GetInt("justads", -1));
        Assert.True(_nextLevel);
        Assert.Equal("Splash", Application.loadedLevelName);
    }

    [Fact]
    public void PlayerButtonsSwitchWeaponsAttackCrouchAndRun()
    {
        Start();
        Game.OnSwitchWeapon();
        // The scene equips the gun, so the first switch moves to fists.
        Assert.True(States._fistEquipped && !States._gunEquipped);
        Assert.False(GameObject.Find("Punch Button"));
        Assert.True(GameObject.Find("Bat Button"));

        Game.OnCrouching();
        Assert.True(States._crouching);
        Assert.Equal(Color.red, GameObject.Find("Crouching Button").GetComponent<UIButton>().defaultColor);
        Game.OnWeapon();
        // A weapon press while crouching sets no punch combo; after standing it does.
        Assert.False(PlayerAnimator.GetBool(AnimatorHashes._punchCombo));
        Game.OnCrouching();
        Assert.False(States._crouching);
        Assert.Equal(Color.white, GameObject.Find("Crouching Button").GetComponent<UIButton>().defaultColor);
        Game.OnWeapon();
        Assert.True(PlayerAnimator.GetBool(AnimatorHashes._punchCombo));

        Game.OnSwitchWeapon();
        Assert.True(States._batEquipped && !States._fistEquipped);
        Assert.True(GameObject.Find("Punch Button"));
        Assert.False(GameObject.Find("Bat Button"));
        Game.OnWeapon();
        Assert.True(PlayerAnimator.GetBool(AnimatorHashes._batCombo));

        var running = GameObject.Find("Running Button").GetComponent<UIButton>();
        Game.OnRunning();
        // Running toggles walking: white while walking, red while running.
        Assert.True(States._walk);
        Assert.Equal(Color.white, running.defaultColor);
        Game.OnRunning();
        Assert.False(States._walk);
        Assert.Equal(Color.red, running.defaultColor);
    }
}
