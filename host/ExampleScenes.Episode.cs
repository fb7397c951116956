using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using StandIn;
using UnityEngine;

/// <summary>
/// The example episode, "scn_episode": a west room (the spawn, a knife, the target, a dumpster, a
/// door and the other items) behind a wall that blocks sight, and an east hall (a patrolling guard,
/// a dancer, the bar, the parking row where the police and the ambulance stop).
/// </summary>
public static partial class ExampleScenes
{
    public const string Episode = "scn_episode";

    static void BuildEpisode()
    {
        // Location: spawn in the west room, a back entrance in the east hall.
        Location location = MakeLocation("Location", new Vector3(15, 0, 2), new Vector3(70, 1, 50), new Vector3(0, 0, 0), new Vector3(26, 0, 8));
        MakeWall("Wall", new Vector3(9, 0, 0), new Vector3(0.5f, 3, 12), location.gameObject);
        LocationNode bar = MakeNode(location, "BarNode", new Vector3(6, 0, 0));
        LocationNode dance = MakeNode(location, "DanceNode", new Vector3(18, 0, 0));
        LocationNode patrolA = MakeNode(location, "PatrolA", new Vector3(14, 0, -3));
        LocationNode patrolB = MakeNode(location, "PatrolB", new Vector3(14, 0, 5));
        bar.gameObject.AddComponent<TagsAvailable>().tags.Add("BAR");
        dance.gameObject.AddComponent<TagsAvailable>().tags.Add("DANCE");

        // Zones: the bar's roof hides while the player is under it, a close-up camera in the west
        // room's corner, the staff-only backstage makes the player an intruder, the room hider.
        GameObject roof = MakeWall("BarRoof", new Vector3(20, 3, 4), new Vector3(6, 0.2f, 6));
        MakeVisibilityZone(location, new Vector3(20, 0, 4), new Vector3(6, 4, 6), roof);
        CameraHandler closeUp = MakeCameraHandler("CloseUpHandler", 1, new Vector3(0, 8, -4), 65);
        MakeCameraZone(location, new Vector3(-4, 0, 4), new Vector3(3, 4, 3), closeUp);
        MakeTagDealerZone(location, new Vector3(26, 0, 4), new Vector3(3, 4, 3), "STAFF", "INTRUDER", "PLAYER");
        GameObject inside = MakeWall("StoreShelves", new Vector3(-4, 0, -8), new Vector3(1, 1, 1));
        GameObject outside = MakeWall("StoreRoof", new Vector3(-4, 3, -8), new Vector3(3, 0.2f, 3));
        MakeRoomHider(location, new Vector3(-4, 0, -8), new Vector3(3, 4, 3), inside, outside);
        Zone(location, "TransferZone", new Vector3(26, 0, 10), new Vector3(2, 4, 2)).AddComponent<LocationTransferZone>().entrancePoint = new Vector3(0, 0, -2);
        ActiveZone evac = MakeActiveZone(location, "EvacZone", new Vector3(-7, 0, 4), new Vector3(2, 4, 2));
        evac.gameObject.AddComponent<EvacZone>().pointerIcon = new Sprite();
        AudioFilterTrigger muffle = Box(Child(location.gameObject, "BarSound", new Vector3(20, 0, 4)), new Vector3(6, 4, 6), true).gameObject.AddComponent<AudioFilterTrigger>();
        muffle.layerMask = 1 << PlayerLayer;
        muffle.mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("Audio/MainMixer");
        muffle.enterCutoffFreq = 800;
        muffle.exitCutoffFreq = 22000;
        muffle.transitionTime = 0.5f;

        PlayerCharacter player;
        EpisodeController ec = MakeEpisodeCore(out player);

        // The cast: the target at the bar, a dancer and a guard in the east hall.
        Actor target = MakeActor("Victim", new Vector3(5, 0, -1), BarGoerGraph("BAR", CharacterAnimations.ActionAnimationId.SMOKE));
        target.gameObject.AddComponent<TagsAvailable>().tags.Add("TARGET");
        MakeActor("Dancer", new Vector3(18, 0, -1), BarGoerGraph("DANCE", CharacterAnimations.ActionAnimationId.DANCE));
        MakeActor("Guard", new Vector3(14, 0, -3), GuardGraph(patrolA, patrolB)).gameObject.AddComponent<TagsAvailable>().tags.Add("BOUNCER");

        // Things to use.
        MakeKnife(new Vector3(2, 0, 0));
        MakeBooze(new Vector3(-2, 0, 2));
        MakeBearTrap(new Vector3(14, 0, 3.5f));
        MakeCanister(new Vector3(-7, 0, -3));
        MakeBodyContainer(new Vector3(2, 0, -4));
        Door door = MakeDoor("StoreDoor", new Vector3(-4, 0, -5), Door.DoorState.CLOSED);
        MakeDelayedTrap(new Vector3(24, 0, -5));
        MakeElectroTrap(new Vector3(14, 0, 6));
        LevelShortcut vent = MakeShortcut(new Vector3(16, 0, 1.5f), new Vector3(-6, 0, -1));
        vent.lockable = MakeWall("VentGrate", new Vector3(-6, 0, -1.5f), new Vector3(1, 0.5f, 0.2f), vent.gameObject).AddComponent<Lockable>();
        SoundEffectPlayer djSounds = MakeDjConsole(new Vector3(20, 0, 6)).gameObject.AddComponent<SoundEffectPlayer>();
        djSounds.soundEffects = new[] { new SoundEffectPlayer.SoundEffectEntry { audioClipId = "Beat", audioClip = Clip("Beat", 4) } };
        djSounds.idleLoopId = "Beat";
        MakeToilet(new Vector3(-7, 0, -6));

        // Ambient motion and screen helpers.
        var fan = new GameObject("CeilingFan");
        fan.transform.position = new Vector3(20, 0, 4);
        fan.AddComponent<Rotator>().rotationSpeedY = 90;
        GameObject lamp = Child(fan, "Lamp", new Vector3(0, 3, 0));
        lamp.AddComponent<KeepOriginalRotation>();
        lamp.AddComponent<Light>().intensity = 2;
        lamp.AddComponent<LightShake>();
        lamp.AddComponent<KeepZPosition>().zPos = 3;
        lamp.AddComponent<MeshRenderer>();
        lamp.AddComponent<UVRotator>();
        new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
        var spot = new GameObject("PlayerSpotlight");
        spot.AddComponent<Light>();
        spot.AddComponent<CameraFollow>().shift = new Vector3(0, 6, 0);
        spot.GetComponent<CameraFollow>().speed = 5;
        var music = new GameObject("MusicController");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicController>().tracks = new[] { new MusicController.MusicTrackEntry { audioClip = Clip("radio", 30) } };
        GameObject cam = location.locationCamera.transform.Find("Camera").gameObject;
        cam.AddComponent<XrayGrayscaleCamera>();
        cam.AddComponent<SmoothBlur>();
        GameObject xray = Child(cam, "XrayCamera");
        xray.AddComponent<CameraFloating>().force = 0.1f;
        xray.AddComponent<Camera>();
        xray.AddComponent<XrayMaskCamera>();
        xray.AddComponent<XrayReplacementCamera>();
        xray.AddComponent<XrayMaskEffect>().ScannerOrigin = cam.transform;

        // Objectives: kill the target, hide a body (then a checkpoint), get to the exit, leave.
        var speaker = ScriptableObject.CreateInstance<DialogCharacter>();
        player.GetComponent<CharacterDialogs>().dialogCharacter = speaker;
        var dialogs = new GameObject(EpisodeControllerDialogs.DIALOGS_ROOT);
        Dialog intro = MakeDialog("Intro", dialogs, speaker, "Find the one with the cigarette.", "Nobody must see.");
        var kill = MakeObjective<KillActorsWithTagObjective>(ec, "Kill", "Kill the target ({0}/{1})");
        kill.tag = "TARGET";
        AddAction<StartDialogAction>(kill.onActivated).dialog = intro;
        AddAction<CameraShakeAction>(kill.onDone).amount = 0.5f;
        var hide = MakeObjective<HideBodyObjective>(ec, "Hide", "Hide the body", kill);
        AddAction<SaveAction>(hide.onDone);
        var escape = MakeObjective<GoToLocationObjective>(ec, "Escape", "Get to the back door", hide);
        escape.zone = evac;
        ActivateDeactivateGameObjectAction show = AddAction<ActivateDeactivateGameObjectAction>(escape.onActivated);
        show.go = evac.gameObject;
        show.newState = true;
        var leave = MakeObjective<ManualObjective>(ec, "Leave", "Leave", escape);
        SendMessageAction finish = AddAction<SendMessageAction>(escape.onDone);
        finish.activatedGameObject = leave.gameObject;
        finish.methodToCall = "Finish";
        AddAction<FinishEpisodeAction>(leave.onDone);

        // A scripted scene the host can start: gameplay blocked, the store door shuts, a shake.
        ActionList cutscene = MakeActionList("Cutscene");
        AddAction<BlockGameplayAction>(cutscene);
        ChangeDoorStateAction close = AddAction<ChangeDoorStateAction>(cutscene);
        close.door = door;
        close.newState = Door.DoorState.CLOSED;
        AddAction<CameraShakeAction>(cutscene).amount = 0.3f;
        AddAction<UnblockGameplayAction>(cutscene);
    }

    /// <summary>
    /// What the example episode holds besides its location and cast: "_AppController" (so the scene
    /// also starts on its own), the episode controller (default chase camera; a transport queue
    /// along z = -8 from x = 50 through slots at x = 28 and 22 to x = -20; the police event bringing
    /// one officer, the ambulance event one paramedic), "pref_Kickstarter" with the player template
    /// (spawned at the default entrance), "_GameSoundManager" and the A* graph. Needs a root Location.
    /// </summary>
    public static EpisodeController MakeEpisodeCore(out PlayerCharacter playerTemplate)
    {
        new GameObject("AppController").AddComponent<AppController>();
        TransportQueue queue = MakeTransportQueue(new Vector3(50, 0, -8), new Vector3(-20, 0, -8), new Vector3(28, 0, -8), new Vector3(22, 0, -8));
        GameObject officer = Engine.NewPrefab("Officer");
        MakeActor("Officer", Vector3.zero, OfficerGraph(), officer).gameObject.AddComponent<TagsAvailable>().tags.Add("POLICE");
        PoliceEvent police = MakeTransportEvent<PoliceEvent>("PoliceEvent", MakeCar("PoliceCar", Color.blue), officer);
        police.policePointerIcon = new Sprite();
        GameObject medic = Engine.NewPrefab("Paramedic");
        MakeActor("Paramedic", Vector3.zero, ParamedicGraph(), medic);
        TransportEvent ambulance = MakeTransportEvent<TransportEvent>("AmbulanceEvent", MakeCar("Ambulance", Color.red), medic);

        CameraHandler chase = MakeCameraHandler("DefaultHandler", 0, new Vector3(0, 14, -8), 60);
        EpisodeController ec = MakeEpisodeController(chase, queue, police.gameObject, ambulance.gameObject);
        playerTemplate = MakePlayer(Vector3.zero, Engine.NewPrefab("Player"));
        new GameObject("pref_Kickstarter").AddComponent<Kickstarter>().playerCharacterPrefab = playerTemplate;
        MakeSoundManager();
        new GameObject("AstarPath").AddComponent<AstarPath>();
        return ec;
    }

    static BBParameter<CharacterBase> Var(string name)
    {
        return new BBParameter<CharacterBase> { name = name };
    }

    static BBParameter<float> Cooldown()
    {
        return new BBParameter<float> { name = "cooldown" };
    }

    /// <summary>Walks to a free node tagged nodeTag (locking it on the way), then acts there.</summary>
    public static FSM BarGoerGraph(string nodeTag, CharacterAnimations.ActionAnimationId action)
    {
        var fsm = ScriptableObject.CreateInstance<FSM>();
        fsm.AddState("Party", new BehaviourTree {
            primeNode = new Sequencer(
                new ActionNode(new GroupGoTo { tag = nodeTag }),
                new ActionNode(new PerformAction { action = action, minTime = 3f, maxTime = 5f }))
        });
        return fsm;
    }

    /// <summary>
    /// Patrols between two nodes. A dead body in sight is reported (REPORTED), the suspect near it
    /// identified, tagged SUSPECT and the police called; once it knows the player, it walks up to the
    /// player it notices (and marks him SUSPECT, so it notices him once until the police clear it).
    /// </summary>
    public static FSM GuardGraph(LocationNode a, LocationNode b)
    {
        var fsm = ScriptableObject.CreateInstance<FSM>();
        NestedBTState patrol = fsm.AddState("Patrol", new BehaviourTree {
            primeNode = new Sequencer(
                new ActionNode(new GoToPosition { targetPosition = a }),
                new ActionNode(new GoToPosition { targetPosition = b }))
        });
        ActionState report = fsm.AddState("Report",
            new AddTag { target = Var("deadBody"), tag = "REPORTED" },
            new GetSuspect { body = Var("deadBody"), intoVar = "suspectedCharacter", sound = Sound("Whistle") },
            new AddTag { target = Var("suspectedCharacter"), tag = "SUSPECT" },
            new CallPolice { suspect = Var("suspectedCharacter") });
        ActionState confront = fsm.AddState("Confront",
            new GetCharacterWithTag { tag = "PLAYER", intoVar = "targetCharacter" },
            new AddTag { target = Var("targetCharacter"), tag = "SUSPECT" },
            new GoToCharacter { target = Var("targetCharacter") });
        fsm.AddTransition(patrol, report, new DeadBodyInSight());
        fsm.AddTransition(patrol, confront, new PlayerInSight { sound = Sound("Huh") });
        fsm.AddTransition(report, patrol);
        fsm.AddTransition(confront, patrol);
        return fsm;
    }

    /// <summary>
    /// Walks up to the reported suspect and phones in for "cooldown" seconds (set by the police
    /// event), raises the next cooldown, looks for an expired shortcut, then returns to the car.
    /// </summary>
    public static FSM OfficerGraph()
    {
        var fsm = ScriptableObject.CreateInstance<FSM>();
        ActionState hunt = fsm.AddState("Hunt",
            new GetReportedSuspect(),
            new GoToCharacter { target = Var("suspectedCharacter") },
            new PerformAction { action = CharacterAnimations.ActionAnimationId.CALL, minTime = Cooldown(), maxTime = Cooldown() },
            new IncreaseNextCopCooldown());
        ActionState check = fsm.AddState("CheckShortcuts", new GetNearestExpiredShortcut());
        ActionState back = fsm.AddState("Back", new GetBackInCar { leave = true });
        fsm.AddTransition(hunt, check);
        fsm.AddTransition(check, back);
        return fsm;
    }

    /// <summary>Claims the nearest reported body, carries it, bags it and takes it to the ambulance.</summary>
    public static FSM ParamedicGraph()
    {
        var fsm = ScriptableObject.CreateInstance<FSM>();
        ActionState collect = fsm.AddState("Collect",
            new GetNearestReportedBody(),
            new AddTag { target = Var("currentBody"), tag = "LOCKED" },
            new PickObject { characterPick = Var("currentBody") },
            new PutBagOnBody { target = Var("currentBody") });
        ActionState back = fsm.AddState("Back", new GetBackInCar { leave = true });
        fsm.AddTransition(collect, back);
        return fsm;
    }
}
