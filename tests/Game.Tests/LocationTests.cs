/*
 * Plays the example episode through EpisodeTests and checks locations in it: node locking,
 * visibility zones and room hiders, camera borders, handlers, motion, shake and screen effects,
 * active zones, vent shortcuts and ambient motion. Most tests move the player by setting its
 * position and then running the engine briefly so triggers and followers react before the asserts.
 */
using MeltaRa.AllTheTags.Internal;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Locations, zones, shortcuts, cameras and their effects in a running episode.
/// </summary>
public class LocationTests : GameTest
{
    static EpisodeController Play() => EpisodeTests.Play();

    static PlayerCharacter Player => EpisodeController.instance.characters.playerCharacter;

    static T Find<T>(string name) where T : Component => EpisodeTests.Find<T>(name);

    /// <summary>
    /// Teleports the component's object, then runs the engine so triggers and followers react
    /// before the caller asserts.
    /// </summary>
    static void MoveTo(Component c, Vector3 position, float seconds = 0.2f)
    {
        c.transform.position = position;
        Engine.Run(seconds);
    }

    [Fact]
    public void NodesAreLockedByOneActorOfTheirFractionAndFreedByUnlock()
    {
        Play();
        LocationNodes nodes = Location.current.nodes;
        LocationNode a = Find<LocationNode>("PatrolA"), b = Find<LocationNode>("PatrolB");
        // Unlocks every node first so locks taken by the scene's actors cannot affect the checks.
        foreach (LocationNode n in nodes.GetAllNodes())
            n.Unlock();
        Actor guard = Find<Actor>("Guard"), dancer = Find<Actor>("Dancer");
        b.fraction = (ActorFraction)1;

        // A null owner takes no lock. A node held by the guard ignores the dancer, and b, set to
        // fraction 1, refuses the guard; the rejected attempts leave exactly two warnings.
        a.LockBy(null);
        Assert.False(a.IsLocked());
        a.LockBy(guard);
        a.LockBy(dancer);
        b.LockBy(guard);
        Assert.Same(guard, a.currentOwner);
        Assert.False(b.IsLocked());
        Assert.Equal(2, warnings.Count);
        // Passing true lets the dancer take b despite its fraction.
        b.LockBy(dancer, true);
        Assert.Same(dancer, b.currentOwner);

        Assert.DoesNotContain(a, nodes.GetAllFreeNodes());
        Assert.DoesNotContain(b, nodes.GetAllFreeNodesOfType(LocationNodeType.GENERIC));
        b.Unlock();
        // After unlock, b is the only free GENERIC node of fraction 1.
        Assert.Equal(new[] { b }, nodes.GetAllFreeNodesOfTypeAndFraction(LocationNodeType.GENERIC, (ActorFraction)1));
        a.SelfDestruct();
        Assert.DoesNotContain(a, nodes.GetAllNodes());
    }

    [Fact]
    public void AVisibilityZoneHidesItsRenderersAndTheActorsAboveWhileThePlayerIsInside()
    {
        Play();
        Renderer roof = Find<Renderer>("BarRoof");
        Actor dancer = Find<Actor>("Dancer");
        Vector3 zone = Object.FindObjectOfType<VisibilityZone>().transform.position;
        // Raising the dancer 5 units puts it above the zone, so it should be hidden while the
        // guard stays visible.
        dancer.transform.position += new Vector3(0, 5, 0);

        MoveTo(Player, zone);
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly, roof.shadowCastingMode);
        Assert.False(dancer.animations.visuals.gameObject.activeSelf);
        Assert.True(Find<Actor>("Guard").animations.visuals.gameObject.activeSelf);

        // Eight units back from the zone is outside it, so shadows and visuals come back.
        MoveTo(Player, zone + new Vector3(0, 0, -8));
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, roof.shadowCastingMode);
        Assert.True(dancer.animations.visuals.gameObject.activeSelf);
    }

    [Fact]
    public void TheRoomHiderSwapsInsideAndOutsideForThePlayerOnly()
    {
        Play();
        GameObject shelves = GameObject.Find("StoreShelves"), roof = GameObject.Find("StoreRoof");
        Vector3 room = Object.FindObjectOfType<TriggerRoomHider>().transform.position;

        // An NPC entering the room changes nothing; only the player swaps the room's objects.
        MoveTo(Find<Actor>("Victim"), room);
        Assert.True(roof.activeSelf);
        MoveTo(Player, room);
        Assert.True(shelves.activeSelf);
        Assert.False(roof.activeSelf);

        // Half a second after leaving, the shelves are hidden at almost zero alpha and the roof is
        // back at full alpha.
        MoveTo(Player, room + new Vector3(0, 0, 4), 0.5f);
        Assert.False(shelves.activeSelf);
        Assert.True(roof.activeSelf);
        Assert.True(shelves.GetComponent<Renderer>().material.color.a < 0.01f);
        Assert.True(roof.GetComponent<Renderer>().material.color.a > 0.99f);

        // With the shelves destroyed, entering still hides the roof.
        Object.Destroy(shelves);
        MoveTo(Player, room);
        Assert.False(roof.activeSelf);
    }

    [Fact]
    public void TheCameraStopsAtTheLocationBorders()
    {
        EpisodeController ec = Play();
        LocationBorders borders = Location.current.locationBorders;
        // Stands one unit inside the right border and waits three seconds for the camera to
        // settle.
        MoveTo(Player, new Vector3(borders.GetMaxX() - 1, 0, 0), 3f);

        Camera cam = Camera.main;
        var ground = new Plane(Vector3.up, Vector3.zero);
        // Casts from the screen's bottom-right corner onto the ground plane; that point lands on
        // the border's x, and the camera stays more than 5 units left of the player.
        Ray ray = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, 0, 800));
        ground.Raycast(ray, out float enter);
        Assert.Equal(borders.GetMaxX(), ray.GetPoint(enter).x, 1);
        Assert.True(ec.cameras.currentCamera.transform.position.x < Player.transform.position.x - 5);
    }

    [Fact]
    public void AnActiveZoneReportsEntriesAndExitsOfItsLayersWhileActivated()
    {
        Play();
        var go = new GameObject("Zone");
        go.transform.position = new Vector3(0, 0, -4);
        ActiveZone zone = go.AddComponent<ActiveZone>();
        zone.layerMask = 1 << ExampleScenes.PlayerLayer;
        var log = new System.Collections.Generic.List<string>();
        zone.Subscribe(g => log.Add("in " + g.name));
        zone.SubscribeExit(g => log.Add("out " + g.name));

        MoveTo(Player, go.transform.position);
        MoveTo(Player, Vector3.zero);
        // While deactivated the zone reports nothing. After switching to the actor layer it
        // ignores the player, so only the first entry and exit are logged.
        zone.activated = false;
        MoveTo(Player, go.transform.position);
        MoveTo(Player, Vector3.zero);
        zone.activated = true;
        zone.layerMask = 1 << ExampleScenes.ActorLayer;
        MoveTo(Player, go.transform.position);

        Assert.Equal(new[] { "in Player(Clone)", "out Player(Clone)" }, log);
    }

    /// <summary>The player uses the vent entrance he stands next to.</summary>
    static void Crawl(LevelShortcutEntrance from)
    {
        // Stands one unit in front of the entrance, presses Use, then waits two seconds for the
        // crawl to end.
        MoveTo(Player, from.transform.position + new Vector3(0, 0, -1));
        Device.Press("Use");
        Engine.Run(2f);
    }

    [Fact]
    public void AShortcutMovesThePlayerAndExpiresWhenThePoliceSuspectHim()
    {
        EpisodeController ec = Play();
        LevelShortcut vent = Object.FindObjectOfType<LevelShortcut>();
        Crawl(vent.entranceA);
        Assert.Equal(vent.entranceB.transform.position, Player.transform.position);
        Assert.False(vent.beingUsed);
        Assert.False(vent.expired);

        Actor guard = Find<Actor>("Guard");
        guard.gameObject.AddTag("POLICE");
        // Makes the guard a police officer who suspects the player, so the call counts as the
        // police suspecting him.
        guard.GetComponent<NodeCanvas.StateMachines.FSMOwner>().blackboard.SetValue("suspectedCharacter", Player);
        ec.events.CallPolice(Player);
        // The crawl in progress still completes, but the shortcut is expired afterwards.
        Crawl(vent.entranceB);
        Assert.Equal(vent.entranceA.transform.position, Player.transform.position);
        Assert.True(vent.expired);
    }

    [Fact]
    public void ALockedShortcutIgnoresUseAndAnActorCannotUseIt()
    {
        Play();
        LevelShortcut vent = Object.FindObjectOfType<LevelShortcut>();
        // An actor activating the entrance does not start a use.
        vent.entranceA.GetInteractions(null)[0].ActivateInteraction(Find<Actor>("Guard").gameObject);
        Assert.False(vent.beingUsed);
        // Ten damage to the lockable leaves the shortcut locked, so the player's Use moves him
        // nowhere.
        vent.lockable.DealDamage(10);
        Assert.True(vent.locked);
        Crawl(vent.entranceA);
        Assert.NotEqual(vent.entranceB.transform.position, Player.transform.position);
    }

    [Fact]
    public void ABrokenShortcutIsRemoved()
    {
        Destructable grate = null;
        EpisodeTests.Small(l => {
            LevelShortcut s = ExampleScenes.MakeShortcut(new Vector3(-4, 0, 0), new Vector3(4, 0, 0));
            grate = s.destructable = ExampleScenes.Child(s.gameObject, "Grate").AddComponent<Destructable>();
        });
        // One point of damage to the grate removes the shortcut and both of its entrances.
        grate.DealDamage(1);
        Engine.Step();
        Assert.Null(Object.FindObjectOfType<LevelShortcut>());
        Assert.Null(Object.FindObjectOfType<LevelShortcutEntrance>());
    }

    [Fact]
    public void TheCameraFollowsTheHighestPriorityHandlerAndFallsBackToTheDefault()
    {
        EpisodeController ec = Play();
        EpisodeControllerCameras cams = ec.cameras;
        CameraHandler closeUp = Object.FindObjectOfType<CameraSwitchActiveZone>().cameraHandler;
        CameraHandler low = ExampleScenes.MakeCameraHandler("Low", 0, new Vector3(0, 30, 0), 90);
        Transform rig = cams.currentCamera.transform;

        MoveTo(Player, Object.FindObjectOfType<CameraSwitchActiveZone>().transform.position);
        // With both handlers active, the list keeps the close-up first and the rig settles on it.
        cams.ActivateCameraHandler(low);
        Engine.Run(3f);
        Assert.Equal(new[] { closeUp, low }, cams.activeHandlers);
        Assert.True(Vector3.Distance(rig.position, closeUp.transform.position) < 0.1f);

        // Leaving the switch zone drops the close-up; once low is deactivated too, the rig returns
        // to the default handler.
        MoveTo(Player, new Vector3(0, 0, -2));
        Assert.Equal(new[] { low }, cams.activeHandlers);
        cams.DeactivateCameraHandler(low);
        Engine.Run(3f);
        Assert.True(Vector3.Distance(rig.position, cams.defaultHandler.transform.position) < 0.1f);
    }

    [Fact]
    public void TheChaseMotorKeepsItsShiftFromThePlayerAndLeansWithSideMoves()
    {
        EpisodeController ec = Play();
        Transform handler = ec.cameras.defaultHandler.transform;
        // Half a second of side input leans the camera by between 0.1 and 3 degrees of yaw.
        Device.Hold("Horizontal");
        Engine.Run(0.5f);
        float yaw = handler.rotation.eulerAngles.y;
        Device.Release("Horizontal");
        Engine.Run(1f);

        Assert.True(yaw > 0.1f && yaw <= 3f);
        // One second after release, the handler sits at the player's position plus (0, 14, −8).
        Assert.Equal(Player.transform.position + new Vector3(0, 14, -8), handler.position);

        // Its step is speed per second.
        Vector3 from = handler.position;
        // A 5-unit jump is large enough that one frame moves the handler by exactly speed ×
        // frameTime.
        Player.transform.position += new Vector3(5, 0, 0);
        Engine.Step();
        Assert.Equal(handler.GetComponent<PlayerChaseCameraMotor>().speed * Engine.frameTime, (handler.position - from).magnitude, 3);
    }

    [Fact]
    public void AShakeDecaysAndAConstantShakeLastsUntilRemoved()
    {
        EpisodeController ec = Play();
        GameCamera cam = ec.cameras.currentCamera;
        Transform lens = cam.cam.transform;
        Vector3 rest = lens.localPosition;

        // A one-shot shake moves the lens at once and dies out within a second.
        cam.Shake(1f);
        Engine.Step();
        Assert.NotEqual(rest, lens.localPosition);
        Engine.Run(1f);
        Assert.True((lens.localPosition - rest).magnitude < 0.001f);

        // Constant shakes are removed by value. After removing 0.1, the 0.2 shake keeps the lens
        // moving until it is removed as well.
        cam.AddConstantShake(0.2f);
        cam.AddConstantShake(0.1f);
        cam.RemoveConstantShake(0.1f);
        Engine.Run(1f);
        Assert.True((lens.localPosition - rest).magnitude > 0.001f);
        cam.RemoveConstantShake(0.2f);
        Engine.Run(1f);
        Assert.True((lens.localPosition - rest).magnitude < 0.001f);
    }

    [Fact]
    public void TheScreenEffectsFadeInAndOut()
    {
        EpisodeController ec = Play();
        GameCamera cam = ec.cameras.currentCamera;
        Kino.Ramp ramp = cam.cam.GetComponent<Kino.Ramp>();

        cam.visibilityCameraEffect.SetEnabled(true);
        cam.policePresenceCameraEffect.SetEnabled(true);
        // After two seconds, the visibility power equals its appearCurve at 0.2 and the police
        // ramp reaches 0.3 opacity.
        Engine.Run(2f);
        Assert.Equal(cam.visibilityCameraEffect.appearCurve.Evaluate(0.2f), cam.visibilityCameraEffect.power, 3);
        Assert.Equal(0.3f, ramp.opacity, 3);

        cam.visibilityCameraEffect.SetEnabled(false);
        cam.policePresenceCameraEffect.SetEnabled(false);
        // Disabling both effects brings the power and the ramp back to zero within a second.
        Engine.Run(1f);
        Assert.Equal(0f, cam.visibilityCameraEffect.power);
        Assert.Equal(0f, ramp.opacity, 3);
    }

    [Fact]
    public void AmbientMotionTurnsTheFanButKeepsTheLampsHeightAndRotation()
    {
        Play();
        Transform fan = GameObject.Find("CeilingFan").transform, lamp = GameObject.Find("Lamp").transform;
        // Raising the fan must not stop its turn; it turns 45° in 0.5 s, or 90° per second.
        fan.position += new Vector3(0, 5, 0);
        float yaw = fan.rotation.eulerAngles.y;
        Engine.Run(0.5f);

        Assert.Equal(45f, fan.rotation.eulerAngles.y - yaw, 1);
        // The lamp keeps height 3 and no rotation while its light varies within 0 to 4 without
        // sitting at 2.
        Assert.Equal(3f, lamp.position.y);
        Assert.True(Quaternion.Angle(Quaternion.identity, lamp.rotation) < 0.01f);
        float light = lamp.GetComponent<Light>().intensity;
        Assert.True(light >= 0f && light <= 4f && light != 2f);
        Assert.Equal(0.1f, GameObject.Find("XrayCamera").transform.localPosition.magnitude, 3);
    }
}
