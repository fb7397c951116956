using System;
using System.Collections.Generic;
using System.Linq;
using MeltaRa.AllTheTags.Internal;
using NodeCanvas.StateMachines;
using share;
using StandIn;
using UnityEngine;
using Xunit;
using static ExampleScenes;
using Object = UnityEngine.Object;

/// <summary>Police, ambulance and transport events, the parking queue, sounds.</summary>
public class EventTests : GameTest
{
    static EpisodeController Ec => EpisodeController.instance;
    static PlayerCharacter P => Ec.characters.playerCharacter;

    /// <summary>The episode core with the player at (18,0,-5), beside the parking row (z = -8, slots x = 28, 22).</summary>
    static void Load(Action extra = null)
    {
        // The extra callback runs inside the scene builder, so actors it creates exist before the
        // first frame and the callers' captured variables are set by the time Load returns.
        Engine.RegisterScene("t", () => {
            Location l = MakeLocation("L", new Vector3(15, 0, 2), new Vector3(70, 1, 50), new Vector3(18, 0, -5));
            MakeEpisodeCore(out _);
            extra?.Invoke();
        });
        Engine.LoadScene("t");
        // One second of play lets the episode core and every spawned actor finish starting before
        // a test asserts anything.
        Engine.Run(1f);
    }

    /// <summary>
    /// An FSM with a single state and no transitions keeps an actor in place, so only the event
    /// under test moves it.
    /// </summary>
    static FSM Idle()
    {
        var g = ScriptableObject.CreateInstance<FSM>();
        g.AddState("Idle");
        return g;
    }

    static Actor Npc(string name, Vector3 pos) => MakeActor(name, pos, Idle());

    /// <summary>A car event bringing n idle passengers.</summary>
    static TransportEvent Bus(bool wait, int n)
    {
        // Each passenger gets its own prefab, and the actor is built onto that prefab in the same
        // call.
        var ps = new GameObject[n];
        for (int i = 0; i < n; i++)
            MakeActor("P", Vector3.zero, Idle(), ps[i] = Engine.NewPrefab("P" + i));
        TransportEvent e = MakeTransportEvent<TransportEvent>("Bus", MakeCar("Bus", Color.red), ps);
        e.waitForCharactersTorReturn = wait;
        return e;
    }

    static void Until(Func<bool> done, float max = 15)
    {
        // Steps one frame at a time until the condition holds or max seconds of game time pass.
        // With the 15-second default and, say, a 0.02 s frame, that is at most 750 steps.
        for (float t = 0; !done() && t < max; t += Engine.frameTime)
            Engine.Step();
        // Checks the condition once more so that running out of time fails the test rather than
        // passing silently.
        Assert.True(done());
    }

    /// <summary>
    /// Looks only at the AudioSources on the episode controller itself, so sounds played by other
    /// objects are not counted.
    /// </summary>
    static bool Playing(string clip) => Ec.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);

    /// <summary>
    /// Allows half a unit either way around the slot's x, so a car counts as parked at 22 anywhere
    /// from 21.5 to 22.5.
    /// </summary>
    static void Parked(CarTransport c, float x) => Assert.InRange(c.transform.position.x, x - 0.5f, x + 0.5f);

    static CarTransport[] Cars => Object.FindObjectsOfType<CarTransport>();

    [Fact]
    public void CallPoliceBringsOfficersOnceAndTheyLeaveWithoutAmbulanceForAnUnreportedBody()
    {
        Actor x = null;
        Load(() => x = Npc("X", new Vector3(20, 0, -3)));
        EpisodeControllerEvents ev = Ec.events;
        // Killing X leaves a body without the REPORTED tag, which is what later rules out an
        // ambulance.
        x.health.DealDamage(100);
        P.gameObject.AddTag("SUSPECT");

        // The second call, with another suspect and cooldown 9, must not create a second event or
        // change the first one's cooldown of 2.
        ev.CallPolice(P, 2);
        ev.CallPolice(x, 9);
        Assert.Single(Object.FindObjectsOfType<PoliceEvent>());
        Assert.Equal("_Events", ev.policeEvent.transform.parent.name);
        Assert.Equal(2, ev.policeEvent.cooldown);
        Assert.True(Playing("PoliceSiren"));
        Assert.True(Ec.cameras.currentCamera.policePresenceCameraEffect.isEnabled);
        // A null suspect is ignored and P stays the suspect; a real actor replaces it.
        ev.SetSuspect(null);
        Assert.Same(P, ev.GetSuspect());
        ev.SetSuspect(x);
        Assert.Same(x, ev.GetSuspect());

        // 2.2 seconds is enough for the police car to reach the free slot at x = 22 and let its
        // officer out.
        Engine.Run(2.2f);
        CarTransport car = Cars.Single();
        Parked(car, 22);
        Actor o = car.spawnedActors.Single();
        Assert.Same(car, o.sourceTransport);
        Assert.Contains(o, Ec.characters.actorsList);
        Assert.Contains(Object.FindObjectsOfType<PointerUi>(), u => u.toFollow == o.transform);
        // The cooldown passed to CallPolice reaches each officer's blackboard as the float
        // "cooldown".
        Assert.Equal(2f, o.GetComponent<FSMOwner>().blackboard.GetValue<float>("cooldown"));
        var colors = new HashSet<Color>();
        // Samples the light once per frame over 20 frames, so the set collects every colour the
        // siren shows in that time.
        for (int i = 0; i < 20; i++, Engine.Step())
            colors.Add(car.GetComponentInChildren<Light>().color);
        Assert.Equal(new HashSet<Color> { Color.blue, Color.white }, colors);

        // The police event clears itself to null once the officers and the car are gone.
        Until(() => ev.policeEvent == null);
        Assert.Null(ev.ambulanceEvent);
        Assert.False(Ec.cameras.currentCamera.policePresenceCameraEffect.isEnabled);
    }

    [Fact]
    public void PoliceLeavingClearsSuspectsAndTheAmbulanceBagsAndTakesTheReportedBody()
    {
        Actor b = null, x = null;
        Load(() => { b = Npc("Body", new Vector3(20, 0, -4)); x = Npc("X", new Vector3(16, 0, -2)); });
        EpisodeControllerEvents ev = Ec.events;
        b.health.DealDamage(100);
        // REPORTED marks the body that the ambulance should fetch once the police have left.
        b.gameObject.AddTag("REPORTED");
        P.gameObject.AddTag("SUSPECT");
        x.gameObject.AddTag("SUSPECT");

        ev.CallPolice(P, 1);
        // After three seconds the police have already dropped the SUSPECT tag from X but not from
        // P, whom they were called for.
        Engine.Run(3f);
        Assert.False(x.gameObject.HasTag("SUSPECT"));
        Assert.True(P.gameObject.HasTag("SUSPECT"));
        // The player keeps SUSPECT only until the police event ends.
        Until(() => ev.policeEvent == null);
        Assert.Empty(Object.FindObjectsOfType<PoliceEvent>());
        Assert.False(P.gameObject.HasTag("SUSPECT"));
        EventBase amb = ev.ambulanceEvent;
        Assert.NotNull(amb);
        // While an ambulance event exists, calling again must not add a second TransportEvent.
        ev.CallAmbulance();
        Assert.Single(Object.FindObjectsOfType<TransportEvent>());

        // Bagging the body swaps its REPORTED tag for BODY_BAGGED; when the ambulance leaves, the
        // body is destroyed and no car remains.
        Until(() => b.gameObject.HasTag("BODY_BAGGED"));
        Assert.False(b.gameObject.HasTag("REPORTED"));
        Until(() => ev.ambulanceEvent == null);
        Assert.True(b == null);
        Assert.Empty(Cars);

        ev.CallPolice(P);
        // With no cooldown given, a police call made after an earlier one has finished starts at
        // copDefaultCooldown plus one copCooldownIncrement.
        Assert.Equal(ev.copDefaultCooldown + ev.copCooldownIncrement, ev.policeEvent.cooldown);
    }

    [Fact]
    public void CarsWaitForASlotDropPassengersRoundRobinAndLeaveFrontFirst()
    {
        Load();
        TransportEvent bus = Bus(false, 3);
        // Starts the same bus three times, half a second apart, so the cars arrive one after
        // another and queue up.
        for (int i = 0; i < 3; i++, Engine.Run(0.5f))
            Ec.events.StartEvent(bus.gameObject);
        // Each started event sits under the controller's _Events child until it finishes.
        Assert.Equal(3, Ec.transform.Find("_Events").childCount);

        // Going by the queue rules tested below, the first car takes slot 1 at x = 22 and the
        // second takes slot 0 at x = 28. By now the first car has dropped its passengers and is
        // driving off, while the third waits at x = 50.
        Engine.Run(1.1f);
        CarTransport[] c = Cars.OrderBy(v => v.transform.position.x).ToArray();
        Assert.True(c[0].transform.position.x < 20);
        Parked(c[1], 28);
        // The third car stays at 50 even after slot 1 frees up, because the queue offers no slot
        // while slot 0 in front of it is taken.
        Assert.Equal(50, c[2].transform.position.x);
        var a = c[0].spawnedActors.Select(v => v.transform.position).ToArray();
        // Three passengers over two drop points alternate between them: the first and third land
        // on the same spot, and the second lands 2 units away.
        Assert.Equal(a[0], a[2]);
        Assert.Equal(2, Vector3.Distance(a[0], a[1]), 3);

        Engine.Run(1.2f);
        Parked(c[1], 28);
        Assert.Equal(50, c[2].transform.position.x);
        // Once the front car has gone, the car at 28 may leave and the third can come in; the test
        // waits up to 10 seconds for every event to end.
        Until(() => Ec.transform.Find("_Events").childCount == 0, 10);
        Assert.Empty(Cars);
    }

    [Fact]
    public void AWaitingCarLeavesWhenItsPassengersAreDeadOrBack()
    {
        Load();
        // With waitForCharactersTorReturn set, the car stays until each of its two passengers is
        // dead or back on board.
        Ec.events.StartEvent(Bus(true, 2).gameObject);
        Engine.Run(2.2f);
        CarTransport car = Cars.Single();
        Actor a = car.spawnedActors[0], b = car.spawnedActors[1];

        a.health.DealDamage(100);
        Engine.Run(1f);
        // One passenger is dead and the other is still out, so the car must stay in its slot.
        Parked(car, 22);
        // Getting back in destroys the passenger and removes it from the actor list within one
        // step.
        car.EnterTransport(b);
        Engine.Step();
        Assert.True(b == null);
        Assert.DoesNotContain(b, Ec.characters.actorsList);
        // Once one passenger is dead and the other is aboard, the event finishes within three
        // seconds.
        Until(() => Ec.transform.Find("_Events").childCount == 0, 3);
    }

    [Fact]
    public void AnExplodedCarCountsAsLeftAndFreesItsSlotButStays()
    {
        Load();
        GameObject bus = Bus(true, 1).gameObject;
        Ec.events.StartEvent(bus);
        Engine.Run(1f);
        CarTransport car = Cars.Single();
        // Leave is called after only one second; the test expects the car to be parked at 22 after
        // another 1.2 seconds anyway.
        car.Leave();
        Engine.Run(1.2f);
        Parked(car, 22);

        GameObject wreck = car.gameObject;
        // The explosion destroys the CarTransport component, so its Unity-style null check is
        // true, while the wreck GameObject stays in the scene.
        wreck.GetComponent<Explodable>().ExplodeIfPossible();
        Engine.Step();
        Assert.True(car.IsDestroyed);
        Assert.True(car == null);
        Assert.True(wreck != null);
        Assert.Equal(0, Ec.transform.Find("_Events").childCount);
        // The destroyed car ends its event and frees slot 1, so the test expects a new car from
        // the same bus to park at 22 again.
        Assert.True(Ec.events.transportQueue.parkingSlots[1].IsFree());

        Ec.events.StartEvent(bus);
        Engine.Run(2.2f);
        Parked(Cars.Single(), 22);
    }

    [Fact]
    public void QueueGivesTheLastFreeSlotBeforeATakenOneAndOnlyTheFrontCarMayLeave()
    {
        // Builds the queue with every point at the origin, since only slot order matters here.
        TransportQueue q = MakeTransportQueue(Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero);
        q.Init();
        var s = q.parkingSlots;
        var t = new[] { 0, 1, 2 }.Select(i => new GameObject().AddComponent<CarTransport>()).ToArray();
        // With every slot free, the highest index, slot 2, is offered first.
        Assert.Same(s[2], q.GetFreeParkingSlot());
        s[2].transport = t[0];
        s[1].transport = t[1];
        // The free slot offered is the last free one before the first taken slot when scanning up
        // from 0. Here 2 and 1 are taken, so the answer is 0.
        Assert.Same(s[0], q.GetFreeParkingSlot());
        // A car may leave only when every higher-index slot is free: t0 in slot 2 may leave, but
        // t1 in slot 1 is blocked by it.
        Assert.True(q.IsCanLeave(t[0]));
        Assert.False(q.IsCanLeave(t[1]));
        s[0].transport = t[2];
        Assert.Null(q.GetFreeParkingSlot());
        s[2].transport = null;
        // Freeing slot 2 still yields null because slot 0 is taken and no free slot comes before
        // it.
        Assert.Null(q.GetFreeParkingSlot());
        // With slot 2 empty, t1 becomes the front car; t2 in slot 0 is still blocked by slot 1.
        Assert.True(q.IsCanLeave(t[1]));
        Assert.False(q.IsCanLeave(t[2]));
    }

    [Fact]
    public void SpawnListsLaunchesAndRegistersTheActor()
    {
        Load();
        GameObject pf = Engine.NewPrefab("N");
        MakeActor("N", Vector3.zero, Idle(), pf);
        // Spawn instantiates the prefab at the given point and registers the result as an actor, a
        // character and an interactable, with its FSM already running.
        Actor a = Ec.characters.Spawn(pf, new Vector3(3, 0, 3));
        Assert.Equal(new Vector3(3, 0, 3), a.transform.position);
        Assert.Contains(a, Ec.characters.actorsList);
        Assert.Contains(a, Ec.characters.charactersList);
        Assert.Contains(a.GetComponent<InteractableObject>(), Ec.interactables.GetAllObjects<InteractableObject>());
        Assert.True(a.ai.owner.isRunning);
    }

    [Fact]
    public void SoundsPlayByIdAndAnUnknownIdPlaysNothing()
    {
        Load();
        EpisodeControllerSounds s = Ec.sounds;
        s.StopAllSounds();
        // An id with no sound entry starts no AudioSource.
        s.PlaySoundById("Nope");
        Assert.DoesNotContain(Ec.GetComponents<AudioSource>(), a => a.isPlaying);
        s.PlaySoundById("KnifeHit");
        // A loop started by id plays with loop set, unlike a one-shot played by id.
        s.PlayLoopById("BodyLift");
        Assert.True(Playing("KnifeHit"));
        Assert.True(Ec.GetComponents<AudioSource>().Single(a => a.clip.name == "BodyLift").loop);
        Assert.False(Ec.GetComponents<AudioSource>().Single(a => a.clip.name == "KnifeHit").loop);
        s.StopSoundById("KnifeHit");
        // Toggling a playing loop stops it, and toggling again restarts it.
        s.ToggleLoopById("BodyLift");
        Assert.False(Playing("KnifeHit") || Playing("BodyLift"));
        s.ToggleLoopById("BodyLift");
        Assert.True(Playing("BodyLift"));
        s.StopAllSounds();
        Assert.False(Playing("BodyLift"));
    }

    [Fact]
    public void PositionalVolumeFallsOffFromRadiusToTwiceItAndLeavesTheEntryAlone()
    {
        Load();
        // Sound builds an entry whose volume starts at 1.
        var e = Sound("Buzz");
        float Vol(float d)
        {
            Ec.sounds.StopAllSounds();
            // Plays the sound d units to the player's side on the x axis and reads the volume of
            // the only source left playing.
            Ec.sounds.PlayOneShot(e, P.transform.position + new Vector3(d, 0, 0));
            return Ec.GetComponents<AudioSource>().Single(a => a.isPlaying).volume;
        }
        // The results fit a radius of 10: full volume at 5, halfway at 15 as (20 − 15) / 10 = 0.5,
        // and silent at 25.
        Assert.Equal(1f, Vol(5), 3);
        Assert.Equal(0.5f, Vol(15), 3);
        // Repeating the 15-unit call gives the same 0.5, and the entry's own volume stays 1, so
        // the falloff is never written back into the entry.
        Assert.Equal(0.5f, Vol(15), 3);
        Assert.Equal(0f, Vol(25), 3);
        Assert.Equal(1f, e.soundVolume);
    }

    [Fact]
    public void TheAudioFilterFadesTheCutoffForCrossingsOnItsNearSideOnly()
    {
        AudioFilterTrigger f = null;
        Load(() => {
            var go = new GameObject("F");
            go.transform.position = new Vector3(18, 0, -1);
            f = go.AddComponent<AudioFilterTrigger>();
            // The 4-unit box around z = −1 spans z from −3 to 1; the player starts outside it at z
            // = −5.
            go.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
            // Only the player's layer triggers the filter.
            f.layerMask = 1 << PlayerLayer;
            f.mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("Audio/MainMixer");
            f.enterCutoffFreq = 800;
            f.exitCutoffFreq = 22000;
        });
        float Cut(float z)
        {
            // Teleports the player, then waits 1.2 s so that a fade with the default transition
            // time has finished before the mixer's cutoffFreq is read.
            P.transform.position = new Vector3(18, 0, z);
            Engine.Run(1.2f);
            f.mixer.GetFloat("cutoffFreq", out float v);
            return v;
        }
        // The results fit a rule where only crossings made on the low-z side of the centre take
        // effect. Entering at −2.6 sets 800, leaving at 3.5 or re-entering at 0.5 changes nothing,
        // leaving at −5 restores 22000, and entering at 0.5 keeps 22000.
        Assert.Equal(800, Cut(-2.6f), 1);
        Assert.Equal(800, Cut(3.5f), 1);
        Assert.Equal(800, Cut(0.5f), 1);
        Assert.Equal(22000, Cut(-5), 1);
        Assert.Equal(22000, Cut(0.5f), 1);
        // With a 2-second transition, 1.2 s after entering at −2.6 the cutoff is still between the
        // two targets.
        f.transitionTime = 2;
        Cut(-5);
        Assert.InRange(Cut(-2.6f), 801, 21999);
    }

    [Fact]
    public void TheDjConsolePlaysTheNextTrackAndTheToiletFlushesOncePerThreeSeconds()
    {
        SoundEffectPlayer sfx = null;
        Load(() => {
            // The console is 1.5 units from the player at (18, 0, −5), so pressing Use reaches it.
            sfx = MakeDjConsole(new Vector3(19.5f, 0, -5)).gameObject.AddComponent<SoundEffectPlayer>();
            sfx.soundEffects = new[] { new SoundEffectPlayer.SoundEffectEntry { audioClipId = "Beat", audioClip = Clip("Beat", 4) } };
            // The idle loop id makes the player start Beat looping as soon as the scene runs.
            sfx.idleLoopId = "Beat";
            MakeToilet(new Vector3(10, 0, -5));
        });
        AudioSource beat = sfx.GetComponents<AudioSource>().Single(a => a.clip.name == "Beat");
        Assert.True(beat.isPlaying && beat.loop);
        sfx.ToggleLoopById("Beat");
        Assert.False(beat.isPlaying);

        var loops = Resources.LoadAll<AudioClip>("Audio/GameplayMusic/");
        Device.Press("Use");
        Engine.Run(1f);
        // Using the console starts the next gameplay track, loops[1], on the app controller at a
        // volume above 0.5.
        Assert.Contains(AppController.instance.GetComponents<AudioSource>(), a => a.isPlaying && a.volume > 0.5f && a.clip == loops[1]);

        // Moves the player beside the toilet at x = 10 so that Use now reaches it.
        P.transform.position = new Vector3(11, 0, -5);
        int Flushes()
        {
            Device.Press("Use");
            Engine.Run(0.1f);
            return Ec.GetComponents<AudioSource>().Count(a => a.isPlaying && a.clip.name == "Flush");
        }
        // A second press 0.4 s after the first still leaves one Flush playing, and so does a press
        // more than three seconds later.
        Assert.Equal(1, Flushes());
        Engine.Run(0.3f);
        Assert.Equal(1, Flushes());
        Engine.Run(3f);
        Assert.Equal(1, Flushes());
    }

    [Fact]
    public void TheMusicControllerPlaysTheNextTrackOnOAndMutesOnP()
    {
        AudioSource radio = null;
        Load(() => {
            radio = new GameObject("Radio").AddComponent<AudioSource>();
            radio.gameObject.AddComponent<MusicController>().tracks = new[] {
                new MusicController.MusicTrackEntry { audioClip = Clip("A", 30) },
                new MusicController.MusicTrackEntry { audioClip = Clip("B", 30), soundVolume = 0.5f } };
        });
        // O moves to the next track and applies its own soundVolume of 0.5; a second O wraps from
        // B back to A.
        Program.Play("key O");
        Assert.Equal("B", radio.clip.name);
        Assert.Equal(0.5f, radio.volume);
        Program.Play("key O");
        Assert.Equal("A", radio.clip.name);
        Assert.True(radio.isPlaying);
        // P mutes the source rather than stopping it.
        Program.Play("key P");
        Assert.True(radio.mute);
    }

    /// <summary>
    /// The attribute lets the graph deliver OnCustomEvent calls to this condition, which records
    /// the name of the last event heard.
    /// </summary>
    [ParadoxNotion.Design.EventReceiver("OnCustomEvent")]
    class Ear : NodeCanvas.Framework.ConditionTask
    {
        public static string heard;
        public void OnCustomEvent(ParadoxNotion.EventData e) => heard = e.name;
        /// <summary>
        /// Always false, so the transition never fires and the graph stays in Idle while it
        /// listens.
        /// </summary>
        protected override bool OnCheck() => false;
    }

    [Fact]
    public void SendEventToFsmOwnersReachesEveryRunningGraph()
    {
        Load(() => {
            FSM g = Idle();
            // Hangs the listening condition on a transition out of the start state, so it is
            // active while the graph runs.
            g.AddTransition(g.primeNode as FSMState, g.AddState("B"), new Ear());
            MakeActor("E", Vector3.zero, g);
        });
        Ear.heard = null;
        Ec.events.SendEventToFsmOwners("PING", 1);
        Assert.Equal("PING", Ear.heard);
    }

}
