/*
 * Plays the game end to end through host commands, after Scene's constructor has loaded the house
 * scene: key and pad commands for the cat players, vr and put commands for the headset hand, and
 * frames to advance time. StartRound joins cat 1 and starts the round. Use and Touch hold a
 * right-controller button at a point for three frames and then release it. Assertions find scene
 * objects by name, so each test relies on the names in the house scene.
 */
using System;
using Lornelia;
using Lornelia.Input;
using Lornelia.VR;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the game, played through the host on the house scene.</summary>
public class SceneTests : Scene
{
    /// <summary>
    /// Looked up on every use instead of being cached, so it follows the new Game after a reload.
    /// </summary>
    private static VRRigGameSystem Rig => Game.GetSystem<VRRigGameSystem>();

    /// <summary>
    /// A on pad 1 joins cat 1 and Space then starts the round; ACatJoinsWithAAndSpaceStartsTheRound
    /// checks that Space alone leaves the game in Start.
    /// </summary>
    private static void StartRound() => Run("pad 1 A down", "frames 1", "pad 1 A up", "key Space", "frames 1");

    /// <summary>Puts the right hand on a point, presses a controller button for a few frames and lets go.</summary>
    private static string Use(string button, Vector3 at) =>
        Run($"put right {at.x} {at.y} {at.z}", $"vr right {button} down", "frames 3", $"vr right {button} up", "frames 2");

    /// <summary>
    /// Aims at the object's current position. Although the trigger is held for three frames, the
    /// grab test counts one interaction per touch.
    /// </summary>
    private static string Touch(string name) => Use("PrimaryIndexTrigger", Find(name).transform.position);

    [Fact]
    public void StartLoadsTheOculusRigAndShowsTheStartScreen()
    {
        Assert.All(new IGameSystem[] { Game.GetSystem<InputGameSystem>(), Rig, Players, Game.GetSystem<DinnerTimerSystem>() },
            system => Assert.True(system.IsInitialized));
        // With the default Oculus device, the Oculus rig is active, the OpenVR rig stays hidden,
        // and the rig sits under the Human object.
        Assert.Equal(VRSDKType.Oculus, Rig.SDK.Type);
        Assert.Same(Get<VRRig>("OculusRig"), Rig.ActiveVRRig);
        Assert.False(Find("OpenVRRig").activeSelf);
        Assert.True(Rig.LeftController.IsConnected && Rig.RightController.IsTracking);
        Assert.Same(Rig.ActiveVRRig.transform.parent, Find("Human").transform);
        Assert.True(Find("StartScreen").activeSelf);
        Assert.False(Find("Checklist").activeSelf);
        Assert.Equal(GameState.Start, Players.GameState);
    }

    [Fact]
    public void ACatJoinsWithAAndSpaceStartsTheRound()
    {
        Run("key Space");
        Assert.Equal(GameState.Start, Players.GameState);
        StartRound();
        Assert.True(Find("Cat1Joined").activeSelf);
        Assert.False(Find("Cat2Joined").activeSelf);
        Assert.Equal(GameState.Playing, Players.GameState);
        Assert.All(Players.CatPlayers, cat => Assert.True(cat.Active));
        Assert.True(Find("Checklist").activeSelf);
        Assert.False(Find("StartScreen").activeSelf);
        Assert.Equal("300", Get<TextMeshProUGUI>("TimerScreen").text);
    }

    [Fact]
    public void TimeOutEndsTheRoundWithTheCatsVictory()
    {
        StartRound();
        Run("frames 1000");
        // 1000 frames take the display from 300 to 280, which is 20 per 1000 frames. At that rate
        // the 15000 frames in total bring it to zero and end the round in the cats' favour.
        Assert.Equal("280", Get<TextMeshProUGUI>("TimerScreen").text);
        Run("frames 14000");
        Assert.Equal(GameState.End, Players.GameState);
        Assert.True(Find("CatsWin").activeSelf);
        Assert.False(Find("HumanWins").activeSelf);
        Assert.All(Players.CatPlayers, cat => Assert.False(cat.Active));
        Assert.Equal("", Get<TextMeshProUGUI>("TimerScreen").text);
    }

    [Fact]
    public void RReloadsTheSceneAndHEndsTheRoundForTheHuman()
    {
        StartRound();
        Game oldGame = Get<Game>("Game");
        Run("key R", "frames 5");
        // Unity's overloaded == treats a destroyed object as null, which shows that R destroyed
        // the old Game.
        Assert.True(oldGame == null);
        Assert.Equal(GameState.Start, Players.GameState);
        Assert.False(Find("Cat1Joined").activeSelf);
        StartRound();
        Run("key H");
        Assert.Equal(GameState.End, Players.GameState);
        Assert.True(Find("HumanWins").activeSelf);
        // C is pressed after the human has won, and CatsWin stays hidden, so a finished round is
        // not won a second time.
        Run("key C");
        Assert.False(Find("CatsWin").activeSelf);
    }

    [Fact]
    public void TheLeftStickWalksAndTheRightStickSnapTurns()
    {
        Transform human = Find("Human").transform;
        Run("vr left PrimaryThumbstick 0 0.5", "frames 10", "vr left PrimaryThumbstick 0 0", "frames 1");
        // Stick Y 0.5 held for 10 frames moves the human 0.6 along z.
        Assert.Equal(0.6f, human.position.z, 3);
        Run("vr right PrimaryThumbstick 1 0", "frames 5");
        Assert.Equal(45f, human.eulerAngles.y, 1);
        // Returning the stick to 0 for a frame lets the -0.9 push snap back from 45 to 0 degrees.
        // The head keeps the walked z of 0.6.
        Run("vr right PrimaryThumbstick 0 0", "frames 1", "vr right PrimaryThumbstick -0.9 0.1", "frames 1");
        Assert.Equal(0f, human.eulerAngles.y, 1);
        Assert.Equal(0.6f, Find("OculusHead").transform.position.z, 3);
        Run("vr right PrimaryThumbstick 0 0");
    }

    [Fact]
    public void TheHandGrabsCarriesAndThrowsAndInteractsOncePerPress()
    {
        Transform book = Find("Book").transform;
        // With the grip held, raising the hand from y 1 to 1.5 carries the book to 1.5 and keeps
        // it kinematic. A +x move on the last held frame gives the released book a positive x
        // velocity.
        Run("put right 1 1 -2", "vr right PrimaryHandTrigger down", "frames 2");
        Run("put right 1 1.5 -2", "frames 2");
        Assert.Equal(1.5f, book.position.y, 3);
        Assert.True(Get<Rigidbody>("Book").isKinematic);
        Run("put right 1.2 1.5 -2", "frames 1", "vr right PrimaryHandTrigger up", "frames 1");
        Assert.False(Get<Rigidbody>("Book").isKinematic);
        Assert.True(Get<Rigidbody>("Book").velocity.x > 0);
        // The trigger is held three frames, yet the interaction line appears once.
        Assert.Equal(1, Count(Touch("TestCube"), "Player Interacting with TestCube"));
    }

    /// <summary>
    /// Splitting on the line gives one more piece than there are occurrences, so a log without the
    /// line gives 0.
    /// </summary>
    private static int Count(string log, string line) => log.Split(line).Length - 1;

    [Fact]
    public void TheCandleAndTheLightSwitchToggleByTouch()
    {
        Touch("Candle");
        Assert.False(Get<Light>("CandleLight").enabled);
        Assert.False(Get<ParticleSystem>("CandleFlame").emission.enabled);
        Touch("Candle");
        Assert.True(Get<Light>("CandleLight").enabled);
        Touch("LightSwitch");
        Assert.Equal(0.1f, Get<Light>("RoomLight").intensity);
        Assert.Equal(0.05f, RenderSettings.ambientLight.r);
        Touch("LightSwitch");
        Assert.Equal(1.2f, Get<Light>("RoomLight").intensity);
        // Holding the candle at (2, 1, 0) and moving the hand with the extra put values puts it
        // out. Once the values go back to 0 0 and the grip opens, the candle stands upright but
        // light and flame stay off.
        Run("put right 2 1 0", "vr right PrimaryHandTrigger down", "frames 2", "put right 2 1 0 0 85", "frames 2");
        Assert.False(Get<Light>("CandleLight").enabled);
        Run("put right 2 1 0 0 0", "frames 2", "vr right PrimaryHandTrigger up", "frames 1");
        Assert.Equal(0f, Vector3.Angle(Find("Candle").transform.up, Vector3.up), 1);
        Assert.False(Get<Light>("CandleLight").enabled || Get<ParticleSystem>("CandleFlame").emission.enabled);
    }

    [Fact]
    public void TheTurkeyGoesFromTheFridgeThroughTheStoveToTheDiningTable()
    {
        Turkey turkey = Get<Turkey>("Turkey");
        Touch("Fridge");
        Run("frames 60");
        Assert.True(turkey.gameObject.activeSelf);
        Touch("Stove");
        Run("frames 60");
        Vector3 inStove = Find("StoveZone").transform.position;
        Vector3 inFridge = turkey.transform.position;
        // While the turkey is held, only its next zone, the stove zone, is shown, and releasing it
        // hides that zone again.
        string held = Run($"put right {inFridge.x} {inFridge.y} {inFridge.z}", "vr right PrimaryHandTrigger down", "frames 3", "show");
        Assert.Contains("StoveZone at (3.00, 1.00, 3.60) yaw 0, shown", held);
        Assert.Contains("DiningTableZone at (-3.00, 0.90, 3.00) yaw 0, hidden", held);
        Assert.Contains("KitchenCounterZone at (-3.00, 1.00, -3.00) yaw 0, hidden", held);
        Assert.Contains("StoveZone at (3.00, 1.00, 3.60) yaw 0, hidden", Run("vr right PrimaryHandTrigger up", "frames 2", "show"));
        Run($"put right {inStove.x} {inStove.y} {inStove.z}", "vr right PrimaryHandTrigger down", "frames 2", "vr right PrimaryHandTrigger up", "frames 1");
        // The earlier grabs set HasBeenGrabbed, and putting the turkey at the stove zone position
        // makes IsInZone true.
        Run($"put Turkey {inStove.x} {inStove.y} {inStove.z}", "put right 0.3 1 0.3", "frames 2");
        Assert.True(turkey.HasBeenGrabbed && turkey.IsInZone());
        Touch("Stove");
        Run("frames 60");
        Assert.True(Find("StoveCooking").activeSelf);
        // Cooking shows within 60 frames and is done 260 frames later. The target then becomes the
        // dining table, whose zone position (-3, 0.9, 3) the final put uses.
        Run("frames 260");
        Assert.True(Find("StoveDone").activeSelf);
        Assert.False(Find("StoveCooking").activeSelf);
        Assert.Equal(TidyZone.ZoneType.DiningTable, turkey.TargetZone);
        Assert.False(turkey.IsTidy());
        Run("put Turkey -3 0.9 3", "frames 1");
        Assert.True(turkey.IsTidy());
    }

    [Fact]
    public void TheRadioCyclesChannelsAndDrivesItsTask()
    {
        AudioSource radio = Get<AudioSource>("Radio");
        // Touches go jazz, rock, then off. The task counts as complete while jazz plays and not
        // once the radio is off.
        Touch("Radio");
        Assert.Equal("JazzChannel", radio.clip.name);
        Assert.True(radio.isPlaying && Get<ParticleSystem>("RadioNotes").emission.enabled);
        Assert.True(Get<RadioTask>("RadioTask").IsComplete);
        Touch("Radio");
        Assert.Equal("RockChannel", radio.clip.name);
        Touch("Radio");
        Assert.False(radio.isPlaying);
        Assert.False(Get<RadioTask>("RadioTask").IsComplete);
    }

    [Fact]
    public void ACatWalksAndPutsOutTheCandle()
    {
        Transform cat = Find("Cat1").transform;
        Run("stick 1 1 0", "frames 10", "stick 1 0 0");
        Assert.Equal(3f, cat.position.x, 3);
        StartRound();
        Run("stick 1 1 0", "frames 10", "stick 1 0 0");
        // After the round starts, the same 10 frames of stick move the cat on x from 3 to 3.4.
        Assert.Equal(3.4f, cat.position.x, 3);
        // A candle at the cat's position stays lit until B on pad 1 puts it out, and a second B
        // does not relight it.
        Run($"put Candle {cat.position.x} 0.2 {cat.position.z}", "frames 2");
        Assert.True(Get<Light>("CandleLight").enabled);
        Run("pad 1 B down", "frames 2", "pad 1 B up", "frames 1");
        Assert.False(Get<Light>("CandleLight").enabled);
        Run("pad 1 B down", "frames 2", "pad 1 B up");
        Assert.False(Get<Light>("CandleLight").enabled);
    }

    [Fact]
    public void HeadsetPresenceRaisesOneEventOnEachChange()
    {
        int present = 0, absent = 0;
        Rig.HMD.OnUserPresentEvent += () => present++;
        Rig.HMD.OnUserNotPresentEvent += () => absent++;
        // Each change raises exactly one event even though three frames pass in that state.
        Run("headset off", "frames 3");
        Assert.False(Rig.HMD.IsUserPresent);
        Run("headset on", "frames 3");
        Assert.Equal((1, 1), (present, absent));
        Assert.True(Rig.HMD.IsUserPresent);
    }

    [Fact]
    public void TheDoormatSendsItsCommandsOnlyForTheCatLayer()
    {
        // The human standing on the doormat sends nothing, while Cat2 there sends Open and
        // Activate once each over three frames.
        Assert.DoesNotContain("received", Run("put Human 0 0 -5", "frames 3"));
        string log = Run("put Cat2 0 0.15 -5", "frames 3");
        Assert.Equal(1, Count(log, "DoormatReceiver received Open"));
        Assert.Equal(1, Count(log, "DoormatReceiver received Activate"));
    }
}
