/*
 * Tests for the episode scripting layer: objectives, action lists, interactable reactions,
 * dialogs, and saving and restoring state. Each test calls Load, which registers scene "t", loads
 * it and runs one second of game time. The scene builds a location, the episode core and a player
 * template whose dialog speaker is a fresh DialogCharacter stored in Me, then runs the test's own
 * builder. Tests advance time with Engine.Run and Engine.Step and fake input with Device.Hold and
 * Device.Press. Gameplay blocking is read through the Rewired player's "NextItem" button. The
 * warnings, errors and allowErrors members come from GameTest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.StateMachines;
using share;
using StandIn;
using UnityEngine;
using Xunit;
using static ExampleScenes;
using Object = UnityEngine.Object;
using S = ObjectiveBase.ObjectiveState;

/// <summary>Objectives, action lists, reactions, dialogs, save and restore.</summary>
public class ScriptTests : GameTest
{
    /// <summary>
    /// Re-reads the singleton on every access, so it always points at the core built by the most
    /// recent Load.
    /// </summary>
    static EpisodeController Ec => EpisodeController.instance;
    /// <summary>
    /// The live player is reached through the character registry, not the tpl template from Load;
    /// tests move and read this object.
    /// </summary>
    static PlayerCharacter P => Ec.characters.playerCharacter;
    /// <summary>
    /// Static and replaced on every Load. Lines spoken by Me show on the player's HUD, which is
    /// where Said reads them.
    /// </summary>
    static DialogCharacter Me;

    /// <summary>The episode core with the player at the origin, then the test's own pieces.</summary>
    static void Load(Action<EpisodeController, Location> extra = null)
    {
        // The builder is a closure that runs only when the scene loads. Tests therefore capture
        // the objects it makes through outer variables assigned inside their extra callback.
        Engine.RegisterScene("t", () => {
            Location l = MakeLocation("L", Vector3.zero, new Vector3(80, 1, 80), Vector3.zero);
            EpisodeController ec = MakeEpisodeCore(out PlayerCharacter tpl);
            // Chained assignment: the new speaker becomes both Me and the template's dialog
            // character.
            tpl.GetComponent<CharacterDialogs>().dialogCharacter = Me = ScriptableObject.CreateInstance<DialogCharacter>();
            // Runs after the core exists, so a test's objectives can be attached to ec.
            extra?.Invoke(ec, l);
        });
        Engine.LoadScene("t");
        // The second of run time lets start-of-episode behaviour settle; the first test, for
        // example, expects objective A to be ACTIVE straight after Load.
        Engine.Run(1f);
    }

    static Actor Npc(string name, Vector3 pos)
    {
        // A single "Idle" state gives each actor a graph that does nothing on its own, so only
        // scripted actions or damage change it.
        var g = ScriptableObject.CreateInstance<FSM>();
        g.AddState("Idle");
        return MakeActor(name, pos, g);
    }

    static T Point<T>(string name, Vector3 pos) where T : Component
    {
        // Creates a bare marker object at pos and returns the added component. Actions use these
        // markers as teleport, movement and look targets.
        var go = new GameObject(name);
        go.transform.position = pos;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Passes null for both middle arguments, unlike the dialog tests, which pass Me as the
    /// speaker.
    /// </summary>
    static Dialog Talk(string name, params string[] lines) => MakeDialog(name, null, null, lines);

    [Fact]
    public void ObjectivesRunTheirLifecycleInDependencyOrderAndPauseWhileAListRuns()
    {
        ManualObjective a = null, b = null, c = null;
        GameObject m = null;
        Load((ec, l) => {
            m = new GameObject("M");
            a = MakeObjective<ManualObjective>(ec, "A", "a");
            // The fifth argument makes B depend on A, so B stays NOT_ACTIVE until A is FINISHED.
            b = MakeObjective<ManualObjective>(ec, "B", "b", null, a);
            c = MakeObjective<ManualObjective>(ec, "C", "c");
            AddAction<ActivateDeactivateGameObjectAction>(a.onActivated).go = m;
            AddAction<StartDialogAction>(a.onDone).dialog = Talk("D", "x");
        });
        // One ObjectiveUi is expected per objective, three here.
        Assert.Equal(3, Object.FindObjectsOfType<ObjectiveUi>().Length);
        Assert.Equal(S.ACTIVE, a.GetState());
        Assert.False(m.activeSelf);
        Assert.Equal(S.NOT_ACTIVE, b.GetState());

        // A and C are finished together. A has an onDone list that plays a dialog, so A enters
        // FINALIZING first.
        a.Finish();
        c.Finish();
        Engine.Run(0.5f);
        Assert.Equal(S.FINALIZING, a.GetState());
        // At 0.5 s A's list is still running and objectives are paused, so C stays ACTIVE even
        // though Finish was called on it.
        Assert.Equal(S.ACTIVE, c.GetState());
        Assert.Equal(S.NOT_ACTIVE, b.GetState());
        // After 1.7 s in total the dialog and list are done: A is FINISHED, C finishes once the
        // pause ends, and B, freed by A, becomes ACTIVE.
        Engine.Run(1.2f);
        Assert.Equal(S.FINISHED, a.GetState());
        Assert.Equal(S.FINISHED, c.GetState());
        Assert.Equal(S.ACTIVE, b.GetState());
    }

    [Fact]
    public void EachObjectiveKindFinishesOnItsOwnCondition()
    {
        var o = new List<ObjectiveBase>();
        Actor v = null, t1 = null, t2 = null;
        Door door = null;
        BodyContainer bin = null;
        CanisterItem can = null;
        ActiveZone zone = null;
        KillActorsWithTagObjective kill = null;
        ObjectiveBase never1 = null, never2 = null;
        Load((ec, l) => {
            v = Npc("V", new Vector3(5, 0, 5));
            t1 = Npc("T1", new Vector3(6, 0, 5));
            t2 = Npc("T2", new Vector3(7, 0, 5));
            // Both targets carry the tag, so the kill objective starts with a total of 2 and its
            // text fills "Kill {0}/{1}" as "Kill 0/2".
            t1.gameObject.AddComponent<TagsAvailable>().tags.Add("TARGET");
            t2.gameObject.AddComponent<TagsAvailable>().tags.Add("TARGET");
            door = MakeDoor("Door", new Vector3(-10, 0, 10), Door.DoorState.CLOSED);
            bin = MakeBodyContainer(new Vector3(-10, 0, -10));
            can = MakeCanister(new Vector3(10, 0, -10));
            zone = MakeActiveZone(l, "Z", new Vector3(20, 0, 0), new Vector3(2, 4, 2));
            // The actor is set after MakeObjective returns; the test still expects the objective
            // to be ACTIVE once the scene has loaded.
            o.Add(MakeObjective<ActorDeathObjective>(ec, "O1", ""));
            ((ActorDeathObjective)o[0]).actor = v;
            o.Add(kill = MakeObjective<KillActorsWithTagObjective>(ec, "O2", "Kill {0}/{1}"));
            kill.tag = "TARGET";
            var go = MakeObjective<GoToLocationObjective>(ec, "O3", "");
            go.zone = zone;
            o.Add(go);
            var ds = MakeObjective<DoorStateObjective>(ec, "O4", "");
            ds.door = door;
            ds.desiredState = Door.DoorState.OPENED;
            ds.showDirections = false;
            o.Add(ds);
            o.Add(MakeObjective<HideBodyObjective>(ec, "O5", ""));
            o.Add(MakeObjective<ExplodeCanisterObjective>(ec, "O6", ""));
            o.Add(MakeObjective<HubStateObjective>(ec, "O7", ""));
            ((HubStateObjective)o[6]).requiredState = 2;
            var lvl = ScriptableObject.CreateInstance<LevelMeta>();
            lvl.sceneName = "lvl";
            var fl = MakeObjective<FinishLevelObjective>(ec, "O8", "");
            fl.level = lvl;
            fl.levelFinished = true;
            o.Add(fl);
            // O9 keeps levelFinished at its default and is kept out of o. The test expects it to
            // be FINISHED right after load, while "lvl" is not yet marked finished.
            var nf = MakeObjective<FinishLevelObjective>(ec, "O9", "");
            nf.level = lvl;
            var use = MakeObjective<UseObjective>(ec, "O10", "");
            use.interactable = can.GetComponent<InteractableObject>();
            o.Add(use);
            // N1 has no actor, N2 has no interactable and N3 has no zone. N1 and N2 stay ACTIVE to
            // the end, and N3 is expected to raise a warning naming it.
            never1 = MakeObjective<ActorDeathObjective>(ec, "N1", "");
            never2 = MakeObjective<UseObjective>(ec, "N2", "");
            MakeObjective<GoToLocationObjective>(ec, "N3", "");
        });
        Assert.Contains(warnings, w => w.Contains("N3"));
        Assert.All(o, x => Assert.Equal(S.ACTIVE, x.GetState()));
        Assert.Equal(S.FINISHED, Ec.transform.Find("_Objectives/O9").GetComponent<ObjectiveBase>().GetState());
        Assert.Equal("Kill 0/2", kill.GetText());
        var dirs = Object.FindObjectsOfType<ObjectiveDirection>();
        Assert.True(dirs.Single(d => d.toFollow == zone.transform).activated);
        Assert.DoesNotContain(dirs, d => d.toFollow == door.transform);

        // Killing V finishes O1, and killing T1 moves the kill text to "Kill 1/2" after one step.
        v.health.DealDamage(100);
        t1.health.DealDamage(100);
        Engine.Step();
        Assert.Equal("Kill 1/2", kill.GetText());
        Ec.characters.RemoveFromGame(t2);
        P.transform.position = zone.transform.position;
        door.ChangeState(Door.DoorState.OPENED);
        bin.onBodyContained();
        can.onExploded();
        // Uses the canister through its first interaction offered to the player, which satisfies
        // the UseObjective O10.
        can.GetComponent<InteractableObject>().GetActiveInteractions(P).First().ActivateInteraction(P.gameObject);
        // Hub state 2 matches O7's requiredState; marking "lvl" finished satisfies O8, whose
        // levelFinished is true.
        AppController.instance.context.currentContext.hubStateId = 2;
        AppController.instance.context.currentContext.MarkLevelFinished("lvl");
        Engine.Run(0.5f);
        Assert.All(o, x => Assert.Equal(S.FINISHED, x.GetState()));
        Assert.Equal("Kill 2/2", kill.GetText());
        // The zone's direction arrow is switched off once the go-to objective finishes.
        Assert.False(dirs.Single(d => d.toFollow == zone.transform).activated);
        Assert.Equal(S.ACTIVE, never1.GetState());
        Assert.Equal(S.ACTIVE, never2.GetState());
    }

    [Fact]
    public void AuthoringRefusesDuplicateDependenciesAndMissingAdviceWarns()
    {
        ManualObjective a = null, b = null;
        Load((ec, l) => {
            a = MakeObjective<ManualObjective>(ec, "A", "Go");
            b = MakeObjective<ManualObjective>(ec, "B", "");
            b.advice = Talk("Tip", "x");
        });
        // AddDependency returns true only for a new dependency, and RemoveDependency true only
        // when one was present.
        Assert.True(a.AddDependency(b));
        Assert.False(a.AddDependency(b));
        Assert.True(a.RemoveDependency(b));
        Assert.False(a.RemoveDependency(b));
        // A and B already exist, and the test expects the next generated name to be "_Objective3".
        Assert.Equal("_Objective3", Ec.objectives.CreateObjectiveGo().name);
        var go = new GameObject("N").AddComponent<ManualObjective>();
        // EditorInit gives a bare objective its two action lists, named "_onActivatedAL" and
        // "_onDoneAL".
        go.EditorInit();
        Assert.Equal(new[] { "_onActivatedAL", "_onDoneAL" }, new[] { go.onActivated.name, go.onDone.name });
        Assert.Equal("Go", a.GetText());
        // A has no advice dialog, so ShowAdvice returns false and logs exactly one warning. B's
        // advice starts playing and returns true.
        Assert.False(a.ShowAdvice());
        Assert.Single(warnings);
        Assert.True(b.ShowAdvice());
        Assert.True(Ec.dialogs.DialogIsPlaying());
    }

    [Fact]
    public void EvacZoneGetsItsPointerAtLoadAndStaysHiddenUntilEnabled()
    {
        EvacZone z = null;
        // The test expects the evac zone to be inactive after load and its PointerUi to already
        // exist, even though the zone is switched on later.
        Load((ec, l) => z = MakeActiveZone(l, "E", new Vector3(5, 0, 5), Vector3.one).gameObject.AddComponent<EvacZone>());
        Assert.False(z.gameObject.activeSelf);
        z.gameObject.SetActive(true);
        Engine.Step();
        Assert.True(z.gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<PointerUi>(), p => p.toFollow == z.transform);
    }

    [Fact]
    public void AListRunsItsActionsInOrderPausingObjectivesThenCallsBackAndAnEmptyListEndsAtOnce()
    {
        ActionList list = null, empty = null;
        GameObject m = null;
        Load((ec, l) => {
            m = new GameObject("M");
            list = MakeActionList("List");
            AddAction<StartDialogAction>(list).dialog = Talk("D", "x");
            AddAction<ActivateDeactivateGameObjectAction>(list).go = m;
            empty = MakeActionList("Empty");
        });
        int calls = 0;
        // An empty list finishes synchronously: the callback has run before Execute returns.
        empty.Execute(() => calls++);
        Assert.Equal(1, calls);
        Assert.True(empty.IsFinished());

        list.Execute(() => calls++);
        // At 0.5 s the one-line dialog, the list's first action, is still playing. M is therefore
        // unchanged and objectives are paused.
        Engine.Run(0.5f);
        Assert.True(m.activeSelf);
        Assert.True(Ec.objectives.pauseObjectives);
        // After 1.5 s the toggle has run, the callback has fired once more (2 in total), and the
        // objective pause is released.
        Engine.Run(1f);
        Assert.False(m.activeSelf);
        Assert.Equal(2, calls);
        Assert.True(list.IsFinished());
        Assert.False(Ec.objectives.pauseObjectives);
    }

    [Fact]
    public void EveryActionDoesWhatItNamesWhenItsListRuns()
    {
        ActionList list = null, unblock = null;
        GameObject m = null;
        MeshRenderer r = null;
        AudioSource au = null;
        Actor a = null, b = null, d = null, f = null;
        Door door = null;
        Dialog dlg = null;
        var lvl = ScriptableObject.CreateInstance<LevelMeta>();
        lvl.sceneName = "next";
        Load((ec, l) => {
            m = new GameObject("M");
            r = new GameObject("R").AddComponent<MeshRenderer>();
            au = new GameObject("Au").AddComponent<AudioSource>();
            au.clip = Clip("Au", 9);
            a = Npc("A", new Vector3(5, 0, 5));
            b = Npc("B", new Vector3(6, 0, 5));
            d = Npc("D", new Vector3(8, 0, 5));
            f = Npc("F", new Vector3(9, 0, 7));
            door = MakeDoor("Door", new Vector3(-10, 0, 10), Door.DoorState.CLOSED);
            dlg = Talk("Dlg", "x");
            dlg.variations[0].entries[0].time = 9;
            list = MakeActionList("List");
            AddAction<ActivateDeactivateGameObjectAction>(list).go = m;
            AddAction<ActivateDeactivateRendererAction>(list).render = r;
            AddAction<PlayAudioClipAction>(list).clip = au;
            var ta = AddAction<TeleportActorAction>(list);
            ta.actor = a;
            ta.teleportPosition = Point<MovementPoint>("TA", new Vector3(-5, 0, 5));
            var la = AddAction<ActorLookAtAction>(list);
            la.actor = a;
            la.lookPoint = Point<Transform>("LA", new Vector3(-5, 0, 9));
            var ma = AddAction<MoveActorAction>(list);
            ma.actor = b;
            ma.movementPoint = Point<MovementPoint>("MA", new Vector3(6, 0, 8));
            var at = AddAction<ActorAttackAction>(list);
            at.actor = d;
            at.target = f.gameObject;
            AddAction<TeleportPlayerAction>(list).teleportPosition = Point<MovementPoint>("TP", new Vector3(0, 0, -5));
            AddAction<MovePlayerAction>(list).movementPoint = Point<MovementPoint>("MP", new Vector3(2, 0, -5));
            AddAction<PlayerLookAtAction>(list).lookPoint = Point<Transform>("LP", new Vector3(2, 0, 5));
            var cd = AddAction<ChangeDoorStateAction>(list);
            cd.door = door;
            cd.newState = Door.DoorState.OPENED;
            var sm = AddAction<SendMessageAction>(list);
            sm.activatedGameObject = dlg.gameObject;
            sm.methodToCall = "Play";
            AddAction<SaveAction>(list);
            var hub = AddAction<SetHubStateAction>(list);
            hub.newStateId = 3;
            hub.checkpointStateId = 4;
            AddAction<UnblockLevelAction>(list).levelMeta = lvl;
            AddAction<CompleteObjectiveKillAllSorters>(list);
            AddAction<BlockGameplayAction>(list);
            unblock = MakeActionList("Unblock");
            AddAction<UnblockGameplayAction>(unblock);
            AddAction<CameraShakeAction>(unblock).amount = 1;
        });
        var logs = new List<string>();
        Engine.onLog += (t, s) => logs.Add(s);
        Vector3 rest = Ec.cameras.currentCamera.cam.transform.localPosition;
        // "NextItem" is held for the whole test. GetButton reads false while gameplay is blocked
        // and true again after unblocking.
        Device.Hold("NextItem");
        list.Execute();
        Engine.Run(3f);
        Assert.True(list.IsFinished());

        Assert.False(m.activeSelf);
        Assert.False(r.enabled);
        Assert.True(au.isPlaying);
        Assert.Equal(new Vector3(-5, 0, 5), a.transform.position);
        // A stands at (-5,0,5) after the teleport and looks at (-5,0,9), straight along +z, so its
        // forward vector is within 1 degree of Vector3.forward.
        Assert.Equal(0, Vector3.Angle(Vector3.forward, a.transform.forward), 1);
        Assert.True(Vector3.Distance(b.transform.position, new Vector3(6, 0, 8)) < 1);
        Assert.True(f.health.currentHealth < 100);
        // The teleport to (0,0,-5) is followed by the move to (2,0,-5), so the final position is
        // the move target. Looking at (2,0,5) then faces +z.
        Assert.Equal(new Vector3(2, 0, -5), P.transform.position);
        Assert.Equal(0, Vector3.Angle(Vector3.forward, P.transform.forward), 1);
        Assert.Equal(Door.DoorState.OPENED, door.currentState);
        Assert.True(Ec.dialogs.DialogIsPlaying());
        // SaveAction writes the "t.gs" file named after the scene. A fresh GameContext loaded from
        // disk shows hub state 3, checkpoint 4 and "next" unblocked.
        Assert.True(ES2.Exists("t.gs"));
        var ctx = new GameContext();
        ctx.Load();
        Assert.Equal(3, ctx.hubStateId);
        Assert.Equal(4, ctx.hubCheckpointStateId);
        Assert.True(ctx.IsLevelAvailable("next"));
        Assert.Contains("ALL SORTERS ARE KILLED", logs);
        Assert.False(Rewired.ReInput.players.GetPlayer(0).GetButton("NextItem"));
        // The unblock list restores the button and shakes the camera; one step is enough for both
        // to show.
        unblock.Execute();
        Engine.Step();
        Assert.True(Rewired.ReInput.players.GetPlayer(0).GetButton("NextItem"));
        Assert.True(Vector3.Distance(rest, Ec.cameras.currentCamera.cam.transform.localPosition) > 0.1f);
    }

    [Fact]
    public void UsingAnInteractableRunsEveryReactionOnIt()
    {
        Door d1 = null, d2 = null;
        ManualObjective o1 = null, o2 = null;
        GameObject go = null;
        Load((ec, l) => {
            d1 = MakeDoor("D1", new Vector3(-20, 0, 20), Door.DoorState.CLOSED);
            d2 = MakeDoor("D2", new Vector3(20, 0, 20), Door.DoorState.LOCKED);
            o1 = MakeObjective<ManualObjective>(ec, "O1", "");
            o2 = MakeObjective<ManualObjective>(ec, "O2", "");
            go = new GameObject("Lever");
            // The lever sits one unit from the player at the origin, close enough for the "Use"
            // press to reach it.
            go.transform.position = new Vector3(1, 0, 0);
            go.AddComponent<InteractableObject>();
            go.AddComponent<Animator>();
            go.AddComponent<AnimatorInteractableReaction>();
            go.AddComponent<AudioSource>().clip = Clip("Clack");
            go.AddComponent<GameSoundInteractableReaction>().audioSource = go.GetComponent<AudioSource>();
            go.AddComponent<CloseOpenDoorInteractableReaction>().door = d1;
            go.AddComponent<UnlockDoorInteractableReaction>().door = d2;
            var cm = go.AddComponent<CallMethodInteractableReaction>();
            cm.go = o1.gameObject;
            cm.methodName = "Finish";
            var sm = go.AddComponent<SendMessageInteractableReaction>();
            sm.objectToSend = o2.gameObject;
            sm.methodName = "Finish";
            go.AddComponent<DialogInteractableReaction>().dialog = Talk("Dlg", "x");
            go.AddComponent<PickUpInteractableReaction>();
        });
        Device.Press("Use");
        Engine.Run(0.2f);
        Assert.True(go.GetComponent<Animator>().GetBool("Open"));
        Assert.True(go.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(Door.DoorState.OPENED, d1.currentState);
        // Unlocking moves D2 from LOCKED to CLOSED, not to OPENED. D1, which is closed, is opened
        // by the toggle reaction.
        Assert.Equal(Door.DoorState.CLOSED, d2.currentState);
        // O1 is finished by a method call and O2 by a message; both reactions name "Finish".
        Assert.Equal(S.FINISHED, o1.GetState());
        Assert.Equal(S.FINISHED, o2.GetState());
        Assert.True(Ec.dialogs.DialogIsPlaying());
    }

    static string Said()
    {
        // Finds the HUD that follows the player's hook and returns its text only while the panel
        // is shown. A null result means nothing is on screen.
        CharacterHudUi u = Object.FindObjectsOfType<CharacterHudUi>().First(h => h.toFollow == P.hud.hudHook);
        return u.textPanel.activeSelf ? u.text : null;
    }

    [Fact]
    public void ABlockingDialogBlocksGameplayAdvancesOnJumpThenUnblocksAndCallsBack()
    {
        Dialog d = null;
        Load((ec, l) => {
            d = MakeDialog("D", null, Me, "one", "two");
            d.blocking = true;
        });
        Device.Hold("NextItem");
        int calls = 0;
        d.Play(() => calls++);
        Engine.Run(2f);
        Assert.Equal("one", Said());
        // The blocking dialog stops the held "NextItem" from reading as pressed.
        Assert.False(Rewired.ReInput.players.GetPlayer(0).GetButton("NextItem"));
        // Each "Jump" press advances one entry. After the second entry, the next press ends the
        // dialog, fires the callback once and lifts the block.
        Device.Press("Jump");
        Engine.Run(0.5f);
        Assert.Equal("two", Said());
        Device.Press("Jump");
        Engine.Run(0.5f);
        Assert.Null(Said());
        Assert.Equal(1, calls);
        Assert.False(Ec.dialogs.DialogIsPlaying());
        Assert.True(Rewired.ReInput.players.GetPlayer(0).GetButton("NextItem"));
    }

    [Fact]
    public void DialogsPickTheVariationByAttemptAndSkipPastTheLastWhenNotRepeating()
    {
        Dialog d = null;
        Load((ec, l) => {
            d = MakeDialog("D", null, Me, "first");
            d.variations.Add(new Dialog.DialogVariation { entries = { new Dialog.DialogEntry { source = Me, text = "second", time = 1 } } });
            d.doNotRepeatOnEnd = true;
        });
        int calls = 0;
        // Attempt 1 selects the second variation (index 1), which has a one-second entry. After
        // 1.5 s it is done and the callback has fired.
        Ec.currentGameAttempt = 1;
        d.Play(() => calls++);
        Engine.Run(0.5f);
        Assert.Equal("second", Said());
        Engine.Run(1f);
        Assert.Equal(1, calls);
        Assert.Null(Said());

        // Attempt 2 is past the last of the two variations. With doNotRepeatOnEnd set, Play calls
        // back immediately and starts nothing.
        Ec.currentGameAttempt = 2;
        d.Play(() => calls++);
        Assert.Equal(2, calls);
        Assert.False(Ec.dialogs.DialogIsPlaying());
    }

    [Fact]
    public void ASingleLineIsIgnoredWhileADialogPlaysAndStopPlayingEndsTheDialog()
    {
        Dialog d = null;
        Load((ec, l) => {
            d = MakeDialog("D", null, Me, "long");
            d.blocking = true;
        });
        Device.Hold("NextItem");
        var line = new Dialog.DialogEntry { source = Me, text = "line", time = 1 };
        int calls = 0;
        d.Play(() => calls++);
        Engine.Step();
        // A single line sent while a dialog is playing is dropped; the HUD still shows "long".
        Ec.dialogs.PlayDialogEntry(line);
        Engine.Step();
        Assert.Equal("long", Said());
        Assert.False(Rewired.ReInput.players.GetPlayer(0).GetButton("NextItem"));
        // StopPlaying ends the dialog synchronously: the callback fires, the HUD clears and
        // gameplay is unblocked.
        Ec.dialogs.StopPlaying();
        Assert.Equal(1, calls);
        Assert.False(Ec.dialogs.DialogIsPlaying());
        Assert.Null(Said());
        Assert.True(Rewired.ReInput.players.GetPlayer(0).GetButton("NextItem"));
        // With nothing playing, the same line shows and disappears after its one-second time.
        Ec.dialogs.PlayDialogEntry(line);
        Engine.Step();
        Assert.Equal("line", Said());
        Engine.Run(1f);
        Assert.Null(Said());
    }

    /// <summary>
    /// A Saveable whose Restore writes a new save, so the restore test also runs a save from inside
    /// a restore.
    /// </summary>
    class Resaver : MonoBehaviour, Saveable
    {
        public void Save() { }
        public void Restore() => EpisodeController.instance.save.SaveState();
        public string GetUid() => "";
    }

    [Fact]
    public void SaveWritesGuidKeyedValuesAndRestoreBringsBackDoorsObjectivesTransformsAndRenderers()
    {
        Door door = null;
        GoToLocationObjective o = null;
        ManualObjective f = null;
        ActiveZone z = null;
        SaveTransform st = null;
        MeshRenderer r = null;
        GameObject junk = null;
        Load((ec, l) => {
            door = MakeDoor("Door", new Vector3(-20, 0, 20), Door.DoorState.CLOSED);
            o = MakeObjective<GoToLocationObjective>(ec, "O", "");
            o.zone = z = MakeActiveZone(l, "Z", new Vector3(9, 0, -9), Vector3.one);
            f = MakeObjective<ManualObjective>(ec, "F", "");
            AddAction<StartDialogAction>(f.onDone).dialog = Talk("D", "x");
            st = Point<SaveTransform>("Crate", new Vector3(3, 0, 3));
            st.GetComponent<UniqueId>().guidAsString = "crate";
            r = Point<MeshRenderer>("Sign", Vector3.zero);
            r.gameObject.AddComponent<SaveRendererState>().GetComponent<UniqueId>().guidAsString = "sign";
            (junk = new GameObject("Junk")).AddComponent<DestroyOnRestoreSave>();
            new GameObject("Resaver").AddComponent<Resaver>();
        });
        f.Finish();
        Engine.Step();
        // F's onDone list is still playing its dialog, so the save below captures F in FINALIZING.
        Assert.Equal(S.FINALIZING, f.GetState());
        Ec.currentGameAttempt = 3;
        // A stale key in the save file; the test expects SaveState to remove it.
        ES2.Save(1, "t.gs?tag=stale");
        Ec.save.SaveState();
        Assert.False(ES2.Exists("t.gs?tag=stale"));
        // SaveState resets the attempt counter from 3 to 0.
        Assert.Equal(0, Ec.currentGameAttempt);
        Assert.Equal(new Vector3(3, 0, 3), ES2.Load<Vector3>("t.gs?tag=crate_transform.position"));

        // Everything saved is now changed: F finishes, the door opens, the player reaches the
        // zone, the crate moves and the sign is hidden.
        Engine.Run(1.5f);
        door.ChangeState(Door.DoorState.OPENED);
        P.transform.position = z.transform.position;
        st.transform.position = new Vector3(9, 0, 9);
        r.enabled = false;
        Engine.Step();
        Assert.Equal(S.FINISHED, o.GetState());
        Ec.currentGameAttempt = 2;
        Ec.save.RestoreState();
        Engine.Step();
        // The DestroyOnRestoreSave object is destroyed by the restore.
        Assert.True(junk == null);
        Assert.Equal(Door.DoorState.CLOSED, door.currentState);
        Assert.Equal(S.ACTIVE, o.GetState());
        Assert.True(Object.FindObjectsOfType<ObjectiveDirection>().Single(d => d.toFollow == z.transform).activated);
        // F was saved as FINALIZING but is expected to come back FINISHED. O, by contrast, returns
        // to ACTIVE with its direction arrow on again.
        Assert.Equal(S.FINISHED, f.GetState());
        Assert.Equal(new Vector3(3, 0, 3), st.transform.position);
        Assert.True(r.enabled);
        Assert.Equal(2, Ec.currentGameAttempt);
    }

    [Fact]
    public void RestoreWithoutAFileReturnsAndSavingStillWorksButABrokenFileIsDeleted()
    {
        allowErrors = true;
        Load((ec, l) => Point<SaveTransform>("Crate", Vector3.one));
        // Restoring with no save file present returns without error, and a later save still writes
        // the file.
        Ec.save.RestoreState();
        Ec.save.SaveState();
        Assert.True(ES2.Exists("t.gs"));
        // A file holding only "{}" makes RestoreState delete the file and log exactly one error;
        // allowErrors lets that error through.
        File.WriteAllText(Path.Combine(Engine.dataPath, "t.gs"), "{}");
        Ec.save.RestoreState();
        Assert.False(ES2.Exists("t.gs"));
        Assert.Single(errors);
    }

    [Fact]
    public void TwoSaveablesWithOneIdAreReportedAndQuit()
    {
        allowErrors = true;
        Load((ec, l) => {
            // Two saveables share the guid "crate". Loading reports an error containing "NOT
            // UNIQUE" and requests a quit.
            Point<SaveTransform>("Crate", Vector3.one).GetComponent<UniqueId>().guidAsString = "crate";
            Point<SaveTransform>("Crate", Vector3.zero).GetComponent<UniqueId>().guidAsString = "crate";
        });
        Assert.True(Engine.quitRequested);
        Assert.Contains(errors, e => e.Contains("NOT UNIQUE"));
    }
}
