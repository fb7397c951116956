/*
 * Boots the main menu scene and checks the app controller's lifetime, the splash-then-menu
 * sequence, screen navigation and overlay rules, music and mixer snapshots, the saved context and
 * options, and joystick input. Each test gets the controller from Boot, which loads the scene and
 * steps one frame before reading AppController.instance. FirstMenuVisit writes the static flag
 * read during that startup, so it has to run before Boot to have any effect. Time moves only
 * through Engine.Run in seconds, so each wait is sized to outlast the transition it covers.
 */
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The startup scene: the app controller, its parts, the menu screens.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The splash plays on the program's first menu visit only (a static flag, fresh in a new run).
    /// </summary>
    static void FirstMenuVisit(bool first)
    {
        // The flag is written as the inverse of first: passing false stores true, which marks the
        // menu as already visited and skips the splash. The field is non-public and static, so it
        // is reached by reflection, and the null target is accepted only because the field is
        // static.
        typeof(MainMenuController).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !first);
    }

    static AppController Boot()
    {
        Engine.LoadScene(ExampleScenes.MainMenu);
        // One frame lets the scene's startup run before the singleton is read.
        Engine.Step();
        return AppController.instance;
    }

    [Fact]
    public void BootKeepsTheAppControllerAndShowsTheSplashThenTheMainMenu()
    {
        FirstMenuVisit(true);
        AppController app = Boot();

        Assert.True(app.initialized);
        Assert.Equal("_AppController", app.name);
        Assert.NotNull(app.context.config);
        Assert.True(Active("SplashScreenUi"));

        // 4.5 seconds covers the whole splash. After it the menu must be active and the splash
        // gone.
        Engine.Run(4.5f);
        Assert.True(Active("MainMenuUi"));
        Assert.False(Active("SplashScreenUi"));
    }

    [Fact]
    public void ALaterMenuVisitGoesStraightToTheMenuAndASecondAppControllerIsDestroyed()
    {
        // The menu counts as already visited, so the splash must not show even 0.5 s in.
        FirstMenuVisit(false);
        AppController app = Boot();
        Engine.Run(0.5f);
        Assert.False(Active("SplashScreenUi"));

        // Reloading the menu scene brings in a second controller. After the loader screen's 2.5 s
        // only the original instance may remain, and the mixer must be back on the MainMenu
        // snapshot.
        app.scenes.LoadMainMenu();
        Engine.Run(0.5f);
        Assert.True(Active("GameLoaderUi"));
        Engine.Run(2f);

        Assert.Single(Object.FindObjectsOfType<AppController>());
        Assert.Same(app, AppController.instance);
        Assert.False(Active("GameLoaderUi"));
        Assert.Equal("MainMenu", app.sounds.mainMixer.currentSnapshot.name);
        Assert.True(Active("MainMenuUi"));
    }

    [Fact]
    public void ScreensNavigateAndBackReturnsToThePreviousOne()
    {
        FirstMenuVisit(false);
        Boot();
        Engine.Run(0.5f);

        MainMenuController.instance.ShowPreGame();
        Engine.Run(0.5f);
        Assert.True(Active("PreGameUi"));
        Assert.False(Active("MainMenuUi"));

        // Back from the pre-game screen returns to the screen shown before it.
        Device.Press("UIGoBack");
        Engine.Run(0.5f);
        Assert.True(Active("MainMenuUi"));
        Assert.False(Active("PreGameUi"));

        // The main menu has no back behaviour.
        Device.Press("UIGoBack");
        Engine.Run(0.5f);
        Assert.True(Active("MainMenuUi"));
    }

    [Fact]
    public void GoingToTheCurrentOrAnUnknownScreenOnlyWarns()
    {
        FirstMenuVisit(false);
        Boot();
        Engine.Run(0.5f);

        // Three bad requests follow: the current screen, an unknown screen id and an unknown
        // overlay. Each must log one warning and change nothing, so the main menu stays active.
        UiController.instance.GoToScreen(MainMenuUi.instance.identifier);
        UiController.instance.GoToScreen("NoSuchScreen");
        UiController.instance.ShowOverlayScreen("NoSuchScreen");
        Engine.Run(0.5f);

        Assert.Equal(3, warnings.Count);
        Assert.True(Active("MainMenuUi"));

        // A second overlay replaces the first.
        UiController.instance.ShowOverlayScreen(TechnicalUi.instance.identifier);
        UiController.instance.ShowOverlayScreen(GameLoaderUi.instance.identifier);
        // Hiding once after two overlays must leave TechnicalUi off, because the second overlay
        // replaced it instead of stacking on it.
        UiController.instance.HideOverlayScreen();
        Engine.Run(0.5f);
        Assert.False(Active("TechnicalUi"));
    }

    [Fact]
    public void MusicStartsAndTheMixerSwitchesSnapshotsAndVolumes()
    {
        AppController app = Boot();
        AppControllerSounds sounds = app.sounds;

        // At boot both a menu track and a gameplay track must be playing, each being the first
        // clip loaded from its Resources folder.
        var playing = app.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToList();
        Assert.Contains(Resources.LoadAll<AudioClip>("Audio/MenuMusic/")[0].name, playing);
        Assert.Contains(Resources.LoadAll<AudioClip>("Audio/GameplayMusic/")[0].name, playing);

        sounds.SwitchToPause();
        Assert.Equal("Pause", sounds.mainMixer.currentSnapshot.name);
        sounds.SwitchToSilent();
        Assert.Equal("Silent", sounds.mainMixer.currentSnapshot.name);

        sounds.SetMusicVolume(1f);
        sounds.mainMixer.GetFloat("MusicVolume", out float full);
        sounds.SetEffectsVolume(0f);
        sounds.mainMixer.GetFloat("EffectsVolume", out float silent);
        // A volume of 1 maps to 0 dB and a volume of 0 to -80 dB, each checked to three decimals.
        Assert.Equal(0f, full, 3);
        Assert.Equal(-80f, silent, 3);

        Engine.Run(1.5f);
        // Once the fade has settled, muting over 0.1 s must bring the first two sources to zero
        // within 0.5 s.
        app.GetComponent<CrossFader>().Mute(0.1f);
        Engine.Run(0.5f);
        Assert.All(app.GetComponents<AudioSource>().Take(2), s => Assert.Equal(0f, s.volume));
    }

    [Fact]
    public void TheNextGameplayTrackWrapsAroundTheLoops()
    {
        AppController app = Boot();
        AudioClip[] loops = Resources.LoadAll<AudioClip>("Audio/GameplayMusic/");
        Assert.True(loops.Length >= 2);

        // One advance per loop wraps the track index back round to the first clip.
        for (int i = 0; i < loops.Length; i++)
            app.sounds.StartNextGameplayTrack();
        Engine.Run(1f);

        // After a full round the first loop plays again.
        var playing = app.GetComponents<AudioSource>().Where(s => s.isPlaying && s.volume > 0.5f).Select(s => s.clip).ToList();
        Assert.Contains(loops[0], playing);
        Assert.All(app.GetComponents<AudioSource>(), s => Assert.InRange(s.volume, 0f, 1f));
    }

    [Fact]
    public void TheContextIsWrittenOnFirstRunAndKeepsFinishedLevels()
    {
        AppController app = Boot();
        // The context file must already exist after the first boot, with no save game offered yet.
        Assert.True(ES2.Exists("context.gc"));
        Assert.False(app.context.IsSaveGameAvailable());

        GameContext context = app.context.currentContext;
        context.MarkLevelAvailable("scn_episode");
        context.MarkLevelFinished("scn_episode");
        context.hubStateId = 3;
        context.Save();

        var reloaded = new GameContext();
        reloaded.Load();
        Assert.True(reloaded.IsLevelFinished("scn_episode"));
        // Finishing a level is expected to clear its available flag while the finished flag
        // persists through Save and Load.
        Assert.False(reloaded.IsLevelAvailable("scn_episode"));
        Assert.Equal(3, reloaded.hubStateId);

        // The reset must be written to storage, because a fresh GameContext loaded afterwards no
        // longer has the level finished.
        app.context.ResetGameContext();
        var reset = new GameContext();
        reset.Load();
        Assert.False(reset.IsLevelFinished("scn_episode"));
    }

    [Fact]
    public void SavedOptionsAreAppliedOnLoadAndAnEmptyResolutionFallsBackToTheScreen()
    {
        // The options are saved before Boot so that startup applies them.
        ES2.Save(0.5f, "options.ph2?tag=musicVolume");
        ES2.Save(1f, "options.ph2?tag=effectsVolume");
        ES2.Save("1280x720", "options.ph2?tag=resolution");
        ES2.Save(1, "options.ph2?tag=screenMode");
        AppController app = Boot();

        Assert.Equal(1280, Screen.width);
        // A screenMode of 1 is expected to give windowed mode at the saved 1280 width.
        Assert.False(Screen.fullScreen);
        app.sounds.mainMixer.GetFloat("MusicVolume", out float music);
        // A saved music volume of 0.5 must land strictly between the 0 dB and -80 dB ends.
        Assert.True(music < 0f && music > -80f);

        // With an empty resolution saved, Load falls back to the current screen, which is 1280x720
        // after the options applied above.
        ES2.Save("", "options.ph2?tag=resolution");
        var options = new Options();
        options.Load();
        Assert.Equal("1280x720", options.resolution);
        Assert.Contains("1920x1080", options.GetResolutionsAsStringList());
    }

    [Fact]
    public void AJoystickGoesToAPlayerAndBlockedGameInputReadsNothing()
    {
        AppController app = Boot();
        var player = Rewired.ReInput.players.GetPlayer(0);

        int id = Device.ConnectJoystick();
        Assert.True(Rewired.ReInput.controllers.IsJoystickAssigned(Rewired.ReInput.controllers.GetJoystick(id)));

        Device.Hold("Horizontal");
        Engine.Step();
        Assert.Equal(1f, player.GetAxis("Horizontal"));

        app.input.SetGameInputEnabled(false);
        // Blocking game input zeroes the axis at once, with no frame stepped, even though the axis
        // is still held.
        Assert.Equal(0f, player.GetAxis("Horizontal"));
        Device.DisconnectJoystick(id);
    }
}
