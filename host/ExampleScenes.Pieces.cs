using System.Collections.Generic;
using FastDecalsInternal;
using Kino;
using NodeCanvas.StateMachines;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The pieces of an episode scene, one builder each, as a scene file or a prefab would hold them.
/// Call them inside a scene builder (Engine.RegisterScene), where Awake waits until the scene is
/// built, or on a template (Engine.NewPrefab). Each returns the component a caller sets up further.
/// </summary>
public static partial class ExampleScenes
{
    /// <summary>Layers of the example scenes: the mask of a zone is 1 &lt;&lt; layer.</summary>
    public const int PlayerLayer = 8, WallLayer = 9, ActorLayer = 10;

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = Child(parent, name);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject NewObject(string name, Vector3 position, GameObject parent)
    {
        if (parent != null)
            return Child(parent, name, position);
        var go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A placeholder clip (no data) of the given length.</summary>
    public static AudioClip Clip(string name, float seconds = 1)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static EpisodeControllerSounds.SoundEffectEntry Sound(string id)
    {
        return new EpisodeControllerSounds.SoundEffectEntry { audioClipId = id, audioClip = Clip(id) };
    }

    // ---------------------------------------------------------------- location

    /// <summary>
    /// A root Location with "_Entrances" (one LocationEntrance per point, the first is the spawn),
    /// "_ActiveZones", "_Nodes", borders (localScale = the playable box) and its GameCamera.
    /// </summary>
    public static Location MakeLocation(string name, Vector3 bordersCenter, Vector3 bordersSize, params Vector3[] entrances)
    {
        var go = new GameObject(name);
        Location location = go.AddComponent<Location>();
        GameObject entrancesRoot = Child(go, Location.ENTRANCES_ROOT);
        for (int i = 0; i < entrances.Length; i++)
            Child(entrancesRoot, "Entrance" + i, entrances[i]).AddComponent<LocationEntrance>().name = "Entrance" + i;
        Child(go, Location.ACTIVE_ZONES_ROOT);
        Child(go, Location.NODES_ROOT);

        GameObject borders = Child(go, "Borders", bordersCenter);
        borders.transform.localScale = bordersSize;
        location.locationBorders = borders.AddComponent<LocationBorders>();
        location.locationCamera = MakeGameCamera(go);
        return location;
    }

    /// <summary>
    /// The location camera: the rig follows the camera handler, its child "Camera" (tagged
    /// MainCamera, so Camera.main is the game view) carries the screen effects.
    /// </summary>
    public static GameCamera MakeGameCamera(GameObject location)
    {
        GameObject rig = Child(location, "GameCamera");
        rig.AddComponent<VisibilityCameraEffect>().appearCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        rig.AddComponent<PolicePresenseCameraEffect>();
        GameObject cam = Child(rig, "Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Bokeh>();
        cam.AddComponent<ShadowDanceCameraEffect>();
        cam.AddComponent<OutlineEffect>();
        cam.AddComponent<DepthOfField>();
        cam.AddComponent<DepthOfFieldInitializer>();
        return rig.AddComponent<GameCamera>();
    }

    public static LocationNode MakeNode(Location location, string name, Vector3 position)
    {
        GameObject go = Child(location.transform.Find(Location.NODES_ROOT).gameObject, name, position);
        return go.AddComponent<LocationNode>();
    }

    static GameObject Zone(Location location, string name, Vector3 position, Vector3 size)
    {
        GameObject go = Child(location.transform.Find(Location.ACTIVE_ZONES_ROOT).gameObject, name, position);
        Box(go, size, true);
        return go;
    }

    /// <summary>Hides the renderers below the given objects while the player is inside.</summary>
    public static VisibilityZone MakeVisibilityZone(Location location, Vector3 position, Vector3 size, params GameObject[] objectsToDisable)
    {
        VisibilityZone zone = Zone(location, "VisibilityZone", position, size).AddComponent<VisibilityZone>();
        zone.objectsToDisable = new List<GameObject>(objectsToDisable);
        zone.layerMask = 1 << PlayerLayer;
        zone.actorsMask = 1 << ActorLayer;
        return zone;
    }

    public static CameraSwitchActiveZone MakeCameraZone(Location location, Vector3 position, Vector3 size, CameraHandler handler)
    {
        CameraSwitchActiveZone zone = Zone(location, "CameraZone", position, size).AddComponent<CameraSwitchActiveZone>();
        zone.layerMask = 1 << PlayerLayer;
        zone.cameraHandler = handler;
        return zone;
    }

    /// <summary>
    /// Tags the player with appliedTag while inside when he has allowedTag (e.g. PLAYER) and not
    /// bannedTag; the tag goes on the way out.
    /// </summary>
    public static TriggerTagDealer MakeTagDealerZone(Location location, Vector3 position, Vector3 size, string bannedTag, string appliedTag, string allowedTag)
    {
        TriggerTagDealer zone = Zone(location, "TagDealerZone", position, size).AddComponent<TriggerTagDealer>();
        zone.layerMask = 1 << PlayerLayer;
        zone.bannedTags = new List<string> { bannedTag };
        zone.appliedTags = new List<string> { appliedTag };
        zone.allowedTags = new List<string> { allowedTag };
        return zone;
    }

    public static ActiveZone MakeActiveZone(Location location, string name, Vector3 position, Vector3 size)
    {
        ActiveZone zone = Zone(location, name, position, size).AddComponent<ActiveZone>();
        zone.layerMask = 1 << PlayerLayer;
        return zone;
    }

    /// <summary>A room whose roof object shows from outside and whose furniture shows from inside.</summary>
    public static TriggerRoomHider MakeRoomHider(Location location, Vector3 position, Vector3 size, GameObject inside, GameObject outside)
    {
        TriggerRoomHider hider = Zone(location, "RoomHider", position, size).AddComponent<TriggerRoomHider>();
        hider.insideRoomSceneery = new List<Renderer> { inside.GetComponent<Renderer>() };
        hider.insideRoomObjects = new List<GameObject> { inside };
        hider.outsideRoomScenery = new List<Renderer> { outside.GetComponent<Renderer>() };
        hider.outsideRoomObjects = new List<GameObject> { outside };
        return hider;
    }

    /// <summary>A wall that blocks sight (layer 9, Configuration.sightBlockers).</summary>
    public static GameObject MakeWall(string name, Vector3 position, Vector3 size, GameObject parent = null)
    {
        GameObject go = NewObject(name, position, parent);
        go.layer = WallLayer;
        Box(go, size);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // ---------------------------------------------------------------- episode controller

    /// <summary>
    /// The episode controller with all its parts: the default camera handler, the sound ids of the
    /// game with the "Effects" mixer group, the transport queue, the police and ambulance event
    /// prefabs, "_Objectives" and the decal renderer.
    /// </summary>
    public static EpisodeController MakeEpisodeController(CameraHandler defaultHandler, TransportQueue queue, GameObject policeEvent, GameObject ambulanceEvent)
    {
        var go = new GameObject("EpisodeController");
        EpisodeController ec = go.AddComponent<EpisodeController>();
        Child(go, "_Objectives");
        Child(go, "Decals").AddComponent<FastDecalsRenderer>();

        var cameras = go.GetComponent<EpisodeControllerCameras>();
        cameras.defaultHandler = defaultHandler;
        cameras.activeHandlers = new List<CameraHandler>();

        var sounds = go.GetComponent<EpisodeControllerSounds>();
        var ids = new[] { "NpcDeath", "BodyAnnihilate", "KnifeHit", "BearTrapAction", "ItemPick", "ItemDrop", "BodyLift", "BodyDrop", "PoliceSiren" };
        sounds.soundEffects = new EpisodeControllerSounds.SoundEffectEntry[ids.Length];
        for (int i = 0; i < ids.Length; i++)
            sounds.soundEffects[i] = Sound(ids[i]);
        sounds.mixerGroup = Resources.Load<AudioMixer>("Audio/MainMixer").FindMatchingGroups("Effects")[0];

        var events = go.GetComponent<EpisodeControllerEvents>();
        events.transportQueue = queue;
        events.policeEventPrefabs = new List<GameObject> { policeEvent };
        events.ambulanceEventPrefabs = new List<GameObject> { ambulanceEvent };
        return ec;
    }

    /// <summary>A camera handler (the view a camera moves to) with a chase motor on the player.</summary>
    public static CameraHandler MakeCameraHandler(string name, int priority, Vector3 shift, float pitch)
    {
        var go = new GameObject(name);
        go.transform.rotation = Quaternion.Euler(pitch, 0, 0);
        CameraHandler handler = go.AddComponent<CameraHandler>();
        handler.priority = priority;
        PlayerChaseCameraMotor motor = go.AddComponent<PlayerChaseCameraMotor>();
        motor.speed = 15;
        motor.shift = shift;
        return handler;
    }

    /// <summary>Cars drive along x from the entrance through the slots (nearest the entrance first) to the exit.</summary>
    public static TransportQueue MakeTransportQueue(Vector3 entrance, Vector3 exit, params Vector3[] slots)
    {
        var go = new GameObject("TransportQueue");
        TransportQueue queue = go.AddComponent<TransportQueue>();
        queue.entrance = Child(go, "Entrance", entrance).transform;
        queue.exit = Child(go, "Exit", exit).transform;
        for (int i = 0; i < slots.Length; i++)
            queue.parkingSlots.Add(new TransportQueue.ParkingSlot { position = Child(go, "Slot" + i, slots[i]).transform });
        return queue;
    }

    /// <summary>
    /// A car template: drives in along x, drops its characters at two doors, damages what it runs
    /// over while moving, blows up when hit by an explosion, flashes its light.
    /// </summary>
    public static CarTransport MakeCar(string name, Color flash)
    {
        GameObject go = Engine.NewPrefab(name);
        Box(go, new Vector3(4, 2, 2), true);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Explodable>();
        CarTransport car = go.AddComponent<CarTransport>();
        car.enterTime = car.leaveTime = 2;
        car.enterCurve = car.leaveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        car.GetComponent<DamageTrigger>().onEnterDamageAmount = 50;
        car.charactersEntrances = new List<Transform> { Child(go, "DoorL", new Vector3(-1, 0, -2)).transform, Child(go, "DoorR", new Vector3(1, 0, -2)).transform };
        CarFlasher flasher = Child(go, "Flasher", new Vector3(0, 2, 0)).AddComponent<CarFlasher>();
        flasher.gameObject.AddComponent<Light>();
        flasher.firstColor = flash;
        flasher.secondColor = Color.white;
        flasher.delay = 0.25f;
        return car;
    }

    /// <summary>An event template (PoliceEvent or TransportEvent) bringing the characters by car.</summary>
    public static T MakeTransportEvent<T>(string name, CarTransport car, params GameObject[] characters) where T : TransportEvent
    {
        T ev = Engine.NewPrefab(name).AddComponent<T>();
        ev.transportPrefab = car.gameObject;
        ev.charactersToSpawn = new List<GameObject>(characters);
        ev.waitForCharactersTorReturn = true;
        return ev;
    }

    // ---------------------------------------------------------------- characters

    static void CharacterParts(CharacterBase c, string controller)
    {
        GameObject go = c.gameObject;
        GameObject visuals = Child(go, "Visuals");
        visuals.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/" + controller);
        visuals.AddComponent<MeshRenderer>();
        visuals.AddComponent<CharacterAnimatorRelay>();
        Child(Child(Child(Child(visuals, "skeleton"), "SkeletonUtility-Root"), "root"), "HudPosition", new Vector3(0, 3, 0));
        Child(go, "SightLine").AddComponent<LineRenderer>();
        c.GetComponent<CharacterAnimations>().visuals = visuals.transform;
        var inventory = c.GetComponent<CharacterInventory>();
        inventory.inventoryRoot = Child(go, "Inventory").transform;
        inventory.dropHook = Child(go, "DropHook", new Vector3(0, 0, 1)).transform;
        var health = c.GetComponent<CharacterHealth>();
        health.maxHealth = 100;
        health.maxConciousness = 100;
        Box(go, new Vector3(1, 2.5f, 1));
    }

    /// <summary>
    /// The player: character parts, visuals with the Player animator, inventory root and drop hook,
    /// sight line, and the ShadowDanceSkill (with its particles). On a template when root is a
    /// prefab (Kickstarter.playerCharacterPrefab), else placed in the scene.
    /// </summary>
    public static PlayerCharacter MakePlayer(Vector3 position, GameObject root = null)
    {
        GameObject go = root ?? new GameObject("Player");
        go.transform.position = position;
        go.tag = "PlayerCharacter";
        go.layer = PlayerLayer;
        PlayerCharacter player = go.AddComponent<PlayerCharacter>();
        CharacterParts(player, "Player");
        go.GetComponent<Liftable>().liftContextHelp = "Arrest";

        GameObject skill = Child(go, "Skill");
        ShadowDanceSkill dance = skill.AddComponent<ShadowDanceSkill>();
        dance.maxRadius = 8;
        dance.blockingLayers = 1 << WallLayer;
        Child(skill, "Particles").AddComponent<ParticleSystem>();
        return player;
    }

    /// <summary>
    /// An actor running the graph (FSMOwner), with the actor parts, a Liftable body and an
    /// InteractableObject. A template when root is a prefab (transport passengers).
    /// </summary>
    public static Actor MakeActor(string name, Vector3 position, FSM graph, GameObject root = null)
    {
        GameObject go = root ?? new GameObject(name);
        go.transform.position = position;
        go.layer = ActorLayer;
        Actor actor = go.AddComponent<Actor>();
        actor.activated = true;
        CharacterParts(actor, "Actor");
        Liftable liftable = go.AddComponent<Liftable>();
        liftable.liftContextHelp = "Lift";
        liftable.dropContextHelp = "Drop";
        go.AddComponent<InteractableObject>();
        go.GetComponent<FSMOwner>().behaviour = graph;
        return actor;
    }

    public static GameSoundManager MakeSoundManager()
    {
        return new GameObject("GameSoundManager").AddComponent<GameSoundManager>();
    }

    // ---------------------------------------------------------------- items and props

    static T Item<T>(string name, Vector3 position, string pickup) where T : ItemBase
    {
        var go = new GameObject(name);
        go.transform.position = position;
        Box(go, new Vector3(0.5f, 0.5f, 0.5f));
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Outline>();
        go.AddComponent<InteractableObject>();
        T item = go.AddComponent<T>();
        item.pickupContextHelp = pickup;
        return item;
    }

    public static KnifeItem MakeKnife(Vector3 position)
    {
        KnifeItem knife = Item<KnifeItem>("Knife", position, "Take knife");
        knife.attackContextHelp = "Stab";
        knife.damage = 100;
        knife.GetComponent<InteractableObject>().icon = new Sprite();
        return knife;
    }

    /// <summary>Booze: makes the nearest actor drunk (a DrunkCharacterEffect template).</summary>
    public static BoozeItem MakeBooze(Vector3 position)
    {
        BoozeItem booze = Item<BoozeItem>("Booze", position, "Take booze");
        booze.useContextHelp = "Spike drink";
        GameObject effect = Engine.NewPrefab("DrunkEffect");
        DrunkCharacterEffect drunk = effect.AddComponent<DrunkCharacterEffect>();
        drunk.emotionName = "drunk";
        drunk.time = 10;
        booze.characterEffect = drunk;
        return booze;
    }

    public static BearTrapItem MakeBearTrap(Vector3 position)
    {
        BearTrapItem trap = Item<BearTrapItem>("BearTrap", position, "Take trap");
        trap.setTrapContextHelp = "Set trap";
        trap.trigger = trap.GetComponent<BoxCollider>();
        Child(trap.gameObject, "Jaws").AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Trap");
        return trap;
    }

    /// <summary>A canister: lit, it explodes after a second with a blast of radius 4.</summary>
    public static CanisterItem MakeCanister(Vector3 position)
    {
        CanisterItem canister = Item<CanisterItem>("Canister", position, "Take canister");
        canister.fireContextHelp = "Light";
        canister.firePs = Child(canister.gameObject, "Fire").AddComponent<ParticleSystem>();
        canister.explosionDelayMin = canister.explosionDelayMax = 1;
        canister.gameObject.AddComponent<Explodable>();
        GameObject blast = Engine.NewPrefab("Blast");
        blast.AddComponent<RadiusDamageDealer>().radius = 4;
        canister.damageDealerPrefab = blast;
        return canister;
    }

    /// <summary>A door with one hinged leaf (with its Outline) in the given state; its save id comes from its name.</summary>
    public static Door MakeDoor(string name, Vector3 position, Door.DoorState state)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        GameObject leafGo = Child(go, "Leaf");
        leafGo.AddComponent<MeshRenderer>();
        leafGo.AddComponent<Outline>();
        HingedDoorMovingPart leaf = leafGo.AddComponent<HingedDoorMovingPart>();
        leaf.openedAngle = 90;
        leaf.speed = 180;
        leaf.movementShakeAmount = 0.05f;
        Door door = go.AddComponent<Door>();
        door.GetComponent<UniqueId>().guidAsString = "door-" + name;
        door.currentState = state;
        door.activeZoneScale = new Vector3(2, 2, 2);
        return door;
    }

    public static BodyContainer MakeBodyContainer(Vector3 position)
    {
        var go = new GameObject("Dumpster");
        go.transform.position = position;
        Box(go, new Vector3(1.5f, 1, 1));
        go.AddComponent<InteractableObject>();
        BodyContainer bin = go.AddComponent<BodyContainer>();
        bin.hideBodyContextHelp = "Hide body";
        return bin;
    }

    /// <summary>A bomb: armed with USE, it explodes after two seconds (radius 4) and alerts around.</summary>
    public static DelayedExplosiveTrap MakeDelayedTrap(Vector3 position)
    {
        var go = new GameObject("Bomb");
        go.transform.position = position;
        Box(go, new Vector3(0.5f, 0.5f, 0.5f));
        go.AddComponent<RadiusDamageDealer>().radius = 4;
        DelayedExplosiveTrap trap = go.AddComponent<DelayedExplosiveTrap>();
        trap.contextHelp = "Arm bomb";
        trap.explosionDelay = 2;
        trap.panicRadius = 8;
        trap.damagePs = Child(go, "Fuse").AddComponent<ParticleSystem>();
        return trap;
    }

    /// <summary>A live wire on the floor: switched on, its trigger box shocks non-player characters.</summary>
    public static InstantElectroTrap MakeElectroTrap(Vector3 position)
    {
        var go = new GameObject("FuseBox");
        go.transform.position = position;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<InteractableObject>();
        InstantElectroTrap trap = go.AddComponent<InstantElectroTrap>();
        trap.useContext = "Short circuit";
        trap.disableTime = 10;
        trap.trigger = Box(go, new Vector3(3, 2, 3), true);
        trap.attackPs = Child(go, "Sparks").AddComponent<ParticleSystem>();
        trap.clips = new[] { Sound("Buzz") };
        return trap;
    }

    /// <summary>Two linked entrances (USE moves the player to the other one).</summary>
    public static LevelShortcut MakeShortcut(Vector3 a, Vector3 b)
    {
        var go = new GameObject("Vent");
        LevelShortcut shortcut = go.AddComponent<LevelShortcut>();
        shortcut.contextHelp = "Crawl";
        shortcut.entranceA = ShortcutEntrance(go, "VentA", a);
        shortcut.entranceB = ShortcutEntrance(go, "VentB", b);
        return shortcut;
    }

    static LevelShortcutEntrance ShortcutEntrance(GameObject shortcut, string name, Vector3 position)
    {
        GameObject go = Child(shortcut, name, position);
        Box(go, new Vector3(0.5f, 0.5f, 0.5f));
        go.AddComponent<InteractableObject>();
        return go.AddComponent<LevelShortcutEntrance>();
    }

    public static DjConsole MakeDjConsole(Vector3 position)
    {
        var go = new GameObject("DjConsole");
        go.transform.position = position;
        go.AddComponent<InteractableObject>();
        DjConsole dj = go.AddComponent<DjConsole>();
        dj.contextHelp = "Next track";
        return dj;
    }

    public static ToiletFlush MakeToilet(Vector3 position)
    {
        var go = new GameObject("Toilet");
        go.transform.position = position;
        go.AddComponent<InteractableObject>();
        ToiletFlush toilet = go.AddComponent<ToiletFlush>();
        toilet.contextHelp = "Flush";
        toilet.clip = Sound("Flush");
        return toilet;
    }

    // ---------------------------------------------------------------- objectives, actions, dialogs

    /// <summary>An objective under "_Objectives" with its two (empty) action lists; its save id comes from its name.</summary>
    public static T MakeObjective<T>(EpisodeController ec, string name, string text, params ObjectiveBase[] dependsOn) where T : ObjectiveBase
    {
        GameObject go = Child(ec.transform.Find("_Objectives").gameObject, name);
        T objective = go.AddComponent<T>();
        objective.GetComponent<UniqueId>().guidAsString = "objective-" + name;
        objective.contextHelp = text;
        objective.dependsOn = new List<ObjectiveBase>(dependsOn);
        objective.onActivated = MakeActionList("_onActivatedAL", go);
        objective.onDone = MakeActionList("_onDoneAL", go);
        return objective;
    }

    public static ActionList MakeActionList(string name, GameObject parent = null)
    {
        return NewObject(name, Vector3.zero, parent).AddComponent<ActionList>();
    }

    /// <summary>Appends an action as the list's next child.</summary>
    public static T AddAction<T>(ActionList list) where T : ActionBase
    {
        return Child(list.gameObject, typeof(T).Name).AddComponent<T>();
    }

    /// <summary>A dialog (under parent, e.g. "_Dialogs") with one variation of lines shown one second each.</summary>
    public static Dialog MakeDialog(string name, GameObject parent, DialogCharacter speaker, params string[] lines)
    {
        Dialog dialog = NewObject(name, Vector3.zero, parent).AddComponent<Dialog>();
        var variation = new Dialog.DialogVariation();
        foreach (string line in lines)
            variation.entries.Add(new Dialog.DialogEntry { source = speaker, text = line, time = 1 });
        dialog.variations.Add(variation);
        return dialog;
    }
}
