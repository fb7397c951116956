/*
 * Tests for an episode's start, its gameplay blocks, finish and arrest, tags, statistics and time
 * control. Each test builds or loads a scene through Engine, advances time with Engine.Run or
 * Engine.Step, and then checks EpisodeController.instance and its parts: characters, cameras,
 * save, statistics and timeMachine. Play, Small, Find and Idle are the shared setup helpers. Small
 * registers a scene built in code, and Play loads any scene and runs it long enough for startup to
 * finish before the controller is read.
 */
using System.Collections.Generic;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Episode start, gameplay block, finish and arrest, tags, statistics, time control.
/// </summary>
public class EpisodeTests : GameTest
{
    /// <summary>
    /// The half-second run comes before the static instance is read, so tests see a controller
    /// whose startup has already run in the loaded scene.
    /// </summary>
    internal static EpisodeController Play(string scene = ExampleScenes.Episode)
    {
        Engine.LoadScene(scene);
        Engine.Run(0.5f);
        return EpisodeController.instance;
    }

    /// <summary>A small startup episode: spawn at (3,0,2), a second entrance, whatever more adds.</summary>
    internal static EpisodeController Small(System.Action<Location> more = null)
    {
        // The scene is registered under the id "t" on every call, and the builder runs only when
        // Play loads it. The more callback runs after the location and episode core exist, so
        // anything it adds lands in the same scene.
        Engine.RegisterScene("t", () => {
            Location l = ExampleScenes.MakeLocation("Location", Vector3.zero, new Vector3(60, 1, 60), new Vector3(3, 0, 2), new Vector3(-5, 0, 0));
            ExampleScenes.MakeEpisodeCore(out _);
            more?.Invoke(l);
        });
        return Play("t");
    }

    /// <summary>
    /// GameObject.Find returns null when no object has that name, so a misspelt name throws a
    /// NullReferenceException here rather than returning null.
    /// </summary>
    internal static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// A single state with no tasks gives an actor a running FSMOwner that does nothing, so it
    /// cannot disturb positions or tags.
    /// </summary>
    static FSM Idle()
    {
        var fsm = ScriptableObject.CreateInstance<FSM>();
        fsm.AddState("Idle");
        return fsm;
    }

    [Fact]
    public void TheStartupEpisodeLaunchesItselfAndSpawnsThePlayerAtTheDefaultEntrance()
    {
        Actor a = null;
        EpisodeController ec = Small(l => {
            a = ExampleScenes.MakeActor("A", new Vector3(-3, 0, -3), Idle());
            // A second Location is placed under the active zones root, so the check below shows
            // that the first location still becomes current.
            ExampleScenes.Child(new GameObject("Other").AddComponent<Location>().gameObject, Location.ACTIVE_ZONES_ROOT);
        });
        PlayerCharacter p = ec.characters.playerCharacter;
        Location l = Location.current;

        Assert.Equal("Location", l.name);
        // Entrance index 1 is the second entrance passed to MakeLocation, and its parent lookup
        // must resolve back to the same location.
        Assert.Same(l, Location.GetParentLocation(l.GetEntrances()[1].transform));
        Assert.Equal(new Vector3(3, 0, 2), p.transform.position);
        // Single throws if the template was spawned next to another player, so exactly one player
        // must exist.
        Assert.Same(p, Object.FindObjectsOfType<PlayerCharacter>().Single());
        Assert.True(p.gameObject.HasTag("PLAYER"));
        Assert.Equal(new[] { a }, ec.characters.actorsList);
        // Actors come first in charactersList and the player last.
        Assert.Equal(new CharacterBase[] { a, p }, ec.characters.charactersList);
        Assert.True(a.GetComponent<FSMOwner>().isRunning);
        Assert.Same(l.locationCamera, ec.cameras.currentCamera);
        Assert.True(ec.cameras.currentCamera.cam.enabled);
        Assert.True(Active("IngameUi"));
    }

    [Fact]
    public void APlacedPlayerIsUsedInsteadOfTheTemplate()
    {
        PlayerCharacter placed = null;
        // Because the scene already contains a player, the template is not spawned and the placed
        // player keeps its own position.
        EpisodeController ec = Small(l => placed = ExampleScenes.MakePlayer(new Vector3(-2, 0, -2)));

        Assert.Same(placed, ec.characters.playerCharacter);
        Assert.Single(Object.FindObjectsOfType<PlayerCharacter>());
        Assert.Equal(new Vector3(-2, 0, -2), placed.transform.position);
    }

    [Fact]
    public void StartEpisodeShowsTheLoaderThenLaunchesTheEpisodeOnce()
    {
        Engine.LoadScene(ExampleScenes.MainMenu);
        // A single step is enough for AppController.instance to exist before StartEpisode is
        // called.
        Engine.Step();
        AppController app = AppController.instance;
        app.scenes.StartEpisode(ExampleScenes.Episode);
        // Straight after StartEpisode the current scene no longer counts as the startup scene,
        // before any time has passed.
        Assert.False(app.scenes.IsThisStartupScene());
        Engine.Run(0.5f);
        // Half a second in, the loader is still showing and the mixer is on the Silent snapshot.
        Assert.True(Active("GameLoaderUi"));
        Assert.Equal("Silent", app.sounds.mainMixer.currentSnapshot.name);

        Engine.Run(2f);
        Assert.False(Active("GameLoaderUi"));
        Assert.True(Active("IngameUi"));
        // The loader's progress bar ends at full scale once the episode has taken over.
        Assert.Equal(1f, GameLoaderUi.instance.progressBar.localScale.x);
        Assert.Equal("InGame", app.sounds.mainMixer.currentSnapshot.name);
        Assert.Equal(ExampleScenes.Episode, app.scenes.currentSceneId);
        // The scene change leaves exactly one AppController alive.
        Assert.Same(app, Object.FindObjectsOfType<AppController>().Single());
        // Kickstarter.Start in a loaded scene does not launch a second time.
        Assert.Equal(3, EpisodeController.instance.characters.actorsList.Count);
    }

    [Fact]
    public void GameInputStaysOffWhileAnyBlockIsHeldButJumpIsStillRead()
    {
        EpisodeController ec = Play();
        PlayerCharacter p = ec.characters.playerCharacter;
        // Blocks are keyed by name. After these four calls only "Dialogs" is still held, and
        // unblocking the never-blocked "Other" has no effect.
        ec.BlockGameplay("Actions");
        ec.BlockGameplay("Dialogs");
        ec.UnblockGameplay("Actions");
        ec.UnblockGameplay("Other");
        Device.Hold("Vertical");
        Engine.Run(0.5f);
        // With a block held, holding Vertical for half a second leaves z at 0 to three decimals.
        Assert.Equal(0f, p.transform.position.z, 3);

        Device.Press("Jump");
        Engine.Step();
        // Jump is read even while gameplay is blocked.
        Assert.True(p.input.IsJump());

        ec.UnblockGameplay("Dialogs");
        Engine.Run(0.5f);
        // Releasing the last block lets the still-held Vertical input move the player more than
        // one unit.
        Assert.True(p.transform.position.z > 1f);
    }

    [Fact]
    public void FinishGameStoresTheLevelAsFinishedAndLoadsTheMainMenu()
    {
        EpisodeController ec = Play();
        ec.FinishGame();
        // 2.5 seconds covers the whole transition back to the main menu.
        Engine.Run(2.5f);

        var context = new GameContext();
        // A fresh GameContext loads the stored state, so the check proves the finish was persisted
        // and not only held in memory.
        context.Load();
        Assert.True(context.IsLevelFinished(ExampleScenes.Episode));
        Assert.Equal(ExampleScenes.MainMenu, AppController.instance.scenes.currentSceneId);
        Assert.NotNull(Object.FindObjectOfType<MainMenuController>());
        Assert.Null(Object.FindObjectOfType<EpisodeController>());
        Assert.Equal("MainMenu", AppController.instance.sounds.mainMixer.currentSnapshot.name);

        // Played again, the episode is run by its new controller.
        AppController.instance.scenes.StartEpisode(ExampleScenes.Episode);
        Engine.Run(2.5f);
        // Replaying builds a new controller, and it starts with the same three actors.
        Assert.NotSame(ec, EpisodeController.instance);
        Assert.Equal(3, EpisodeController.instance.characters.actorsList.Count);
    }

    [Fact]
    public void AnArrestCountsAnAttemptAndRestartsFromTheLastSave()
    {
        EpisodeController ec = Play();
        PlayerCharacter p = ec.characters.playerCharacter;
        Door door = Find<Door>("StoreDoor");
        // The save happens before the door is opened and the player is moved, so the arrest must
        // undo both changes.
        ec.save.SaveState();
        door.ChangeState(Door.DoorState.OPENED);
        p.transform.position = new Vector3(-6, 0, 3);

        ec.characters.ProcessCharacterArrest(p);

        // The arrest raises the attempt count to 1 and restores the saved state, including the
        // closed door and visible visuals.
        Assert.Equal(1, ec.currentGameAttempt);
        Assert.Equal(Vector3.zero, p.transform.position);
        Assert.True(p.animations.visuals.gameObject.activeSelf);
        Assert.Equal(Door.DoorState.CLOSED, door.currentState);
        ec.save.SaveState();
        // Saving again resets the attempt count to 0.
        Assert.Equal(0, ec.currentGameAttempt);
    }

    [Fact]
    public void TagsNotifyOnlyRealChangesAndAListenerMayUndoATag()
    {
        var go = new GameObject("Tagged");
        var log = new List<string>();
        // The add listener removes "UNDO" while being notified of it, which checks that a tag can
        // be removed from inside its own add event.
        System.Action<GameObject, string> added = (g, t) => { log.Add("+" + t); if (t == "UNDO") g.RemoveTag(t); };
        System.Action<GameObject, string> removed = (g, t) => log.Add("-" + t);
        AllTheTags.onTagAdded += added;
        AllTheTags.onTagRemoved += removed;
        // The handlers are static events, so the finally block unsubscribes them even when an
        // assertion fails, keeping them out of other tests.
        try {
            go.AddTag("A");
            // Adding "A" a second time and removing the absent "C" raise no events, so only real
            // changes are logged.
            go.AddTag("A");
            go.AddTag("B");
            go.RemoveTag("C");
            Assert.True(go.HasTags(new List<string> { "A", "B" }));
            // HasTags is true only when every listed tag is present.
            Assert.False(go.HasTags(new List<string> { "A", "C" }));
            go.AddTag("UNDO");
            go.RemoveTag("A");
            go.RemoveTag("A");
        } finally {
            AllTheTags.onTagAdded -= added;
            AllTheTags.onTagRemoved -= removed;
        }
        // "-UNDO" comes straight after "+UNDO" because of the listener, and the second removal of
        // "A" logs nothing.
        Assert.Equal(new[] { "+A", "+B", "+UNDO", "-UNDO", "-A" }, log);
        Assert.False(go.HasTag("A"));
        Assert.False(go.HasTag("UNDO"));
        Assert.True(go.HasTag("B"));
    }

    [Fact]
    public void DeadCharactersMoveToTheDeadListAndBaggedBodiesAreNotReturned()
    {
        EpisodeController ec = Play();
        EpisodeControllerCharacters cs = ec.characters;
        Actor v = Find<Actor>("Victim");
        // 100 damage kills Victim, which moves it out of the live lists and into the dead bodies.
        v.health.DealDamage(100);

        Assert.DoesNotContain(v, cs.actorsList);
        Assert.DoesNotContain(v, cs.charactersList);
        Assert.Equal(new CharacterBase[] { v }, cs.GetAllDeadBodies());
        v.gameObject.AddTag("BODY_BAGGED");
        // A bagged body stays dead but GetAllDeadBodies leaves it out.
        Assert.Empty(cs.GetAllDeadBodies());
        v.gameObject.RemoveTag("DEAD");
        // Removing DEAD takes the body out of deadBodiesList, so the lists follow the tag itself.
        Assert.Empty(cs.deadBodiesList);

        PlayerCharacter p = cs.playerCharacter;
        // Tagging the player DEAD by hand moves it between the lists just as a kill does.
        p.gameObject.AddTag("DEAD");
        Assert.DoesNotContain(p, cs.charactersList);
        Assert.Contains(p, cs.deadBodiesList);
    }

    [Fact]
    public void TagTasksTagTheFoundCharacterOrTheOwnerAndAMissClearsTheVariable()
    {
        Actor a = null;
        Small(l => {
            var fsm = ScriptableObject.CreateInstance<FSM>();
            var t = new BBParameter<CharacterBase> { name = "targetCharacter" };
            // The first GetCharacterWithTag stores the player in targetCharacter, which AddTag
            // then tags through the bound parameter. RemoveTag without a target acts on the owner,
            // and the second GetCharacterWithTag finds nobody.
            fsm.AddState("S",
                new GetCharacterWithTag { tag = "PLAYER", intoVar = "targetCharacter" },
                new AddTag { target = t, tag = "MARKED" },
                new RemoveTag { tag = "GONE" },
                new GetCharacterWithTag { tag = "NOBODY", intoVar = "targetCharacter" },
                new RemoveTag { tag = "KEPT" });
            a = ExampleScenes.MakeActor("A", new Vector3(-3, 0, -3), fsm);
            // The actor is given GONE and KEPT, so the assertions can see which removal ran.
            a.gameObject.AddComponent<TagsAvailable>().tags.AddRange(new[] { "GONE", "KEPT" });
        });
        Engine.Run(0.2f);

        Assert.True(EpisodeController.instance.characters.playerCharacter.gameObject.HasTag("MARKED"));
        Assert.False(a.gameObject.HasTag("GONE"));
        Assert.True(a.gameObject.HasTag("KEPT"));
        // The failed lookup leaves targetCharacter null instead of keeping the player.
        Assert.Null(a.GetComponent<FSMOwner>().blackboard.GetValue<CharacterBase>("targetCharacter"));
    }

    [Fact]
    public void TheTagDealerTagsAllowedUnbannedCharactersWhileInside()
    {
        EpisodeController ec = Play();
        PlayerCharacter p = ec.characters.playerCharacter;
        TriggerTagDealer dealer = Object.FindObjectOfType<TriggerTagDealer>();
        // The outside point is 6 units back along z from the dealer.
        Vector3 inside = dealer.transform.position, outside = inside + new Vector3(0, 0, -6);

        Actor body = Find<Actor>("Victim");
        body.health.DealDamage(100);
        body.gameObject.AddTag("INTRUDER");
        p.transform.position = inside;
        Engine.Run(0.2f);
        Assert.True(p.gameObject.HasTag("INTRUDER"));
        // The player lifts the tagged dead body, so leaving the zone must clear INTRUDER from both
        // the carrier and the carried body.
        p.carrier.Lift(body.GetComponent<Liftable>());
        p.transform.position = outside;
        Engine.Run(0.2f);
        Assert.False(p.gameObject.HasTag("INTRUDER"));
        Assert.False(body.gameObject.HasTag("INTRUDER"));
        p.carrier.ForceDrop();

        // STAFF keeps the player from being tagged while inside.
        p.gameObject.AddTag("STAFF");
        p.transform.position = inside;
        Engine.Run(0.2f);
        Assert.False(p.gameObject.HasTag("INTRUDER"));
        p.transform.position = outside;
        Engine.Run(0.2f);

        // With both lists empty, any character inside gets tagged again.
        dealer.allowedTags.Clear();
        dealer.bannedTags.Clear();
        p.transform.position = inside;
        Engine.Run(0.2f);
        Assert.True(p.gameObject.HasTag("INTRUDER"));
    }

    [Fact]
    public void TimeEasesToStopSlowAndNormalWithThePauseWinning()
    {
        EpisodeController ec = Play();
        EpisodeControllerTimeMachine tm = ec.timeMachine;
        Transform fan = GameObject.Find("CeilingFan").transform;

        Quaternion r = fan.rotation;
        tm.StopTime();
        tm.SlowTime();
        // The pause wins over the slow: timeScale is 0 and the ceiling fan's rotation is
        // unchanged.
        Engine.Run(0.2f);
        Assert.True(tm.IsPaused());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(r, fan.rotation);

        tm.StartTime();
        // Releasing the pause leaves the slow in place, so after half a second the scale has eased
        // to 0.1 and the fan turns again.
        Engine.Run(0.5f);
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.NotEqual(r, fan.rotation);
        tm.MicroSlowTime(0.3f, 1f);
        // A micro slow requested during a full slow does not change the 0.1 scale.
        Assert.Equal(0.1f, Time.timeScale, 3);

        tm.UnslowTime();
        // Unslowing eases back to a scale of 1 within 0.2 seconds.
        Engine.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AMicroSlowLastsItsRealSeconds()
    {
        EpisodeController ec = Play();
        ec.timeMachine.MicroSlowTime(0.3f, 1f);
        Engine.Run(0.5f);
        // Half a second into a one-second micro slow, the scale reads 0.7.
        Assert.Equal(0.7f, Time.timeScale, 3);
        Engine.Run(0.6f);
        // After 1.1 seconds in total, past the one-second duration, the scale is back to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheFpsOverlayLabelsTheSmoothedFrameTime()
    {
        Small(l => new GameObject("FPSDisplay").AddComponent<FPSDisplay>());
        Engine.Run(3f);
        // 33.3 ms is 1000 / 30, so the smoothed frame time after three seconds matches 30 fps.
        Assert.Equal("33.3 ms (30 fps)", GUI.lastLabelText);
        Assert.Equal(21, GUI.lastLabelStyle.fontSize);
    }

    [Fact]
    public void StatisticsCountKillsOfMortalAndTargetActors()
    {
        Actor a = null, b = null;
        EpisodeController ec = Small(l => {
            a = ExampleScenes.MakeActor("A", new Vector3(-3, 0, -3), Idle());
            b = ExampleScenes.MakeActor("B", new Vector3(-3, 0, 3), Idle());
            // C is immortal, so it is left out of the initial count, which only includes A and B.
            ExampleScenes.MakeActor("C", new Vector3(3, 0, -3), Idle()).GetComponent<CharacterHealth>().immortal = true;
        });
        EpisodeControllerStatistics st = ec.statistics;
        st.AddTargetCharacter(a);
        st.AddTargetCharacter(b);
        a.health.DealDamage(100);

        Assert.Equal(2, st.initialCharactersAmount);
        Assert.Equal(1, st.killedInitialCharactersAmount);
        Assert.Equal(2, st.initialTargetCharactersAmount);
        Assert.Equal(1, st.killedTargetCharactersAmount);
        // levelStartTime is above 0 because Play has already run half a second before the level
        // start is recorded.
        Assert.True(ec.timeMachine.levelStartTime > 0f);
    }
}
