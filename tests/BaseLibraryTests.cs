/*
 * Exercises the callback list, the game-system lifecycle, input mapping and VR SDK loading on the
 * house scene that the Scene base constructor loads before each test. Time moves only through
 * Frames, so each assertion reads state after whole frames have run. Map builds a new controller
 * from the given mappings and registers it with the running input system, and Press sets raw
 * left-controller buttons that the next frame turns into action states. The action assets are
 * created once for the whole run, and Dispose zeroes the axes and restores an enabled Oculus
 * headset after every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Lornelia;
using Lornelia.Input;
using Lornelia.VR;
using UnityEngine;
using UnityEngine.XR;
using Xunit;
using Mapping = Lornelia.Input.OculusInputConfig.Mapping;
using Button = OVRInput.Button;

public class BaseLibraryTests : Scene, IDisposable
{
    /// <summary>
    /// Every callback test registers in the Update phase, and each test expects one Frames call to
    /// call each registered callback once.
    /// </summary>
    const EUnityCallback Phase = EUnityCallback.Update;
    const OVRInput.Controller Left = OVRInput.Controller.LTouch;
    const OVRInput.Axis1D Trigger = OVRInput.Axis1D.PrimaryIndexTrigger, Grip = OVRInput.Axis1D.PrimaryHandTrigger;
    const OVRInput.Axis2D Stick = OVRInput.Axis2D.PrimaryThumbstick;
    /// <summary>
    /// Shared log of lifecycle calls: "+Name" on Initialize and "-Name" on Dispose. It is static so
    /// the components can write to it without a reference to the test, so a test must clear it
    /// before use.
    /// </summary>
    static readonly List<string> order = new List<string>();
    static ButtonInputAction TestButton, SecondButton;
    static Axis1DInputAction TestAxis1D;
    static Axis2DInputAction TestAxis2D;

    /// <summary>
    /// The four action assets are made once, in the static constructor. Their names are what
    /// InputAction.Get matches later, so "TestAxis1D" must agree with the lookup in
    /// GetFindsActionByNameAndType.
    /// </summary>
    static BaseLibraryTests() => EngineLoop.Load(() =>
    {
        TestButton = Asset<ButtonInputAction>("TestButton");
        SecondButton = Asset<ButtonInputAction>("TestButton2");
        TestAxis1D = Asset<Axis1DInputAction>("TestAxis1D");
        TestAxis2D = Asset<Axis2DInputAction>("TestAxis2D");
    });

    /// <summary>
    /// CreateInstance returns an unnamed asset, so the name is set before returning it, because the
    /// lookups by name depend on it.
    /// </summary>
    static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// Systems report ready at once and only record their lifecycle calls, so order shows how the
    /// game sequenced Initialize and Dispose.
    /// </summary>
    abstract class Sys : MonoBehaviour, IGameSystem
    {
        public bool IsInitialized => true;
        public void Initialize() => order.Add("+" + GetType().Name);
        public void Dispose() => order.Add("-" + GetType().Name);
    }
    class SysA : Sys { }
    /// <summary>
    /// SysB declares SysA as a dependency, which the lifecycle test expects to make SysA initialize
    /// first and dispose last.
    /// </summary>
    [Dependencies(typeof(SysA))] class SysB : Sys { }

    /// <summary>
    /// n-- &gt; 0 runs the loop exactly n times, so zero or a negative n steps no frame.
    /// </summary>
    static void Frames(int n = 1) { while (n-- > 0) EngineLoop.Frame(); }

    /// <summary>
    /// Swaps the console writer for a StringWriter and restores it in finally, so an action that
    /// throws still leaves the console intact. Returns everything written in the meantime.
    /// </summary>
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(console); }
        return writer.ToString();
    }

    /// <summary>
    /// Each call adds one more controller with its own config to the running InputGameSystem,
    /// alongside the controllers the scene already has.
    /// </summary>
    static void Map(params Mapping[] m)
    {
        var config = ScriptableObject.CreateInstance<OculusInputConfig>();
        config.mapping = m;
        var c = new OculusInputController(0, null);
        c.SetConfig(config);
        Game.GetSystem<InputGameSystem>().AddInputController(c);
    }

    /// <summary>
    /// Only changes the raw left-controller state; mapped actions see it on the next frame.
    /// </summary>
    static void Press(Button b, bool on) => OVRInput.SetButton(b, Left, on);

    /// <summary>
    /// xUnit calls this after each test. The device load only shows in loadedDeviceName once
    /// Time.frameCount has passed the frame of this call.
    /// </summary>
    public void Dispose()
    {
        OVRInput.SetAxis1D(Trigger, Left, 0);
        OVRInput.SetAxis1D(Grip, Left, 0);
        OVRInput.SetAxis2D(Stick, Left, Vector2.zero);
        XRDevice.model = "Oculus Rift S";
        XRSettings.enabled = true;
        XRSettings.LoadDeviceByName("Oculus");
    }

    [Fact]
    public void DuplicateCallbackIsRefusedAndCalledOnce()
    {
        int n = 0;
        Func<bool> callback = () => ++n > 0;
        UnityPostCallback.Add(Phase, callback);
        // Adding the same delegate a second time is expected to log "already added" instead of
        // registering it again, so one frame makes n exactly 1.
        string log = Log(() => { UnityPostCallback.Add(Phase, callback); Frames(); });
        UnityPostCallback.Remove(Phase, callback);
        Assert.Contains("already added", log);
        Assert.Equal(1, n);
    }

    [Fact]
    public void FalseDropsCallbackAndThrowingOneIsLoggedAndKept()
    {
        int once = 0, bad = 0;
        // callback returns false (++once < 0 is false once once is 1), and the test expects that
        // to unregister it after one call. throwing raises on every frame, and bad reaching 2 over
        // two frames shows it stays registered after its exception is logged.
        Func<bool> callback = () => ++once < 0, throwing = () => throw new Exception("t" + ++bad);
        UnityPostCallback.Add(Phase, callback);
        UnityPostCallback.Add(Phase, throwing);
        string log = Log(() => Frames(2));
        UnityPostCallback.Remove(Phase, throwing);
        Assert.Equal(1, once);
        Assert.Equal(2, bad);
        Assert.Contains("Exception in Update call", log);
    }

    [Fact]
    public void CallbackRemovedDuringPassIsNotCalled()
    {
        int n = 0;
        Func<bool> first = null, second = null;
        // Whichever delegate runs first removes the other, so after one frame n is 1. The removed
        // delegate is skipped in the same pass, and the next frame adds one call from the
        // survivor, making n 2.
        first = () => { n++; UnityPostCallback.Remove(Phase, second); return true; };
        second = () => { n++; UnityPostCallback.Remove(Phase, first); return true; };
        UnityPostCallback.Add(Phase, first);
        UnityPostCallback.Add(Phase, second);
        Frames();
        Assert.Equal(1, n);
        Frames();
        UnityPostCallback.Remove(Phase, first);
        UnityPostCallback.Remove(Phase, second);
        Assert.Equal(2, n);
    }

    [Fact]
    public void GameInitializesDependenciesFirstAndDisposesInReverse()
    {
        // order is static and shared, so earlier output is cleared before this test's systems
        // write to it.
        order.Clear();
        var go = new GameObject("TestGame");
        // SysB is added before SysA, so the expected order can only come from the dependency, not
        // from the order they were added.
        go.AddComponent<SysB>();
        go.AddComponent<SysA>();
        go.AddComponent<Game>();
        Frames();
        Assert.Equal(new[] { "+SysA", "+SysB" }, order);
        // Disposal is checked after a further frame, and the expected order reverses
        // initialization: SysB is disposed before SysA.
        UnityEngine.Object.Destroy(go);
        Frames();
        Assert.Equal(new[] { "+SysA", "+SysB", "-SysB", "-SysA" }, order);
    }

    [Fact]
    public void DestroyingGameDisposesSystemsAndReleasesHeldInput()
    {
        // The test expects the left hand trigger to drive the scene's LeftGrab action.
        OVRInput.SetButton(Button.PrimaryHandTrigger, Left, true);
        Frames();
        Assert.True(ButtonInputAction.Get("LeftGrab").IsDown);
        UnityEngine.Object.Destroy(Find("Game"));
        Frames();
        // The button is released only after the game is gone, so LeftGrab being up shows that
        // destroying the game released the held input, not this release.
        OVRInput.SetButton(Button.PrimaryHandTrigger, Left, false);
        Frames();
        Assert.False(ButtonInputAction.Get("LeftGrab").IsDown);
        Assert.Null(Game.GetSystem<InputGameSystem>());
    }

    [Fact]
    public void OverlappingPressesNeedAsManyReleasesAndPressLastsOneFrame()
    {
        // Both buttons feed TestButton. Frame 1: One down gives pressed and down. Frame 2: Two
        // adds a second hold, and IsPressed is already false because a press lasts one frame.
        // Frame 3: releasing One leaves Two holding, so it is still down. Frame 4: releasing Two
        // is the last release, giving released and up.
        Map(new Mapping { button = Button.One, buttonInputAction = TestButton }, new Mapping { button = Button.Two, buttonInputAction = TestButton });
        Press(Button.One, true);
        Frames();
        Assert.True(TestButton.IsPressed && TestButton.IsDown);
        Press(Button.Two, true);
        Frames();
        Assert.False(TestButton.IsPressed);
        Press(Button.One, false);
        Frames();
        Assert.True(TestButton.IsDown);
        Press(Button.Two, false);
        Frames();
        Assert.True(TestButton.IsReleased && !TestButton.IsDown);
    }

    [Fact]
    public void AxesClampToTheirRange()
    {
        // Trigger 1.5 becomes 1, stick (2, -3) becomes (1, -1) per component, and trigger -0.5
        // becomes 0. So a 1D axis stays in 0..1 and each 2D component stays in -1..1.
        Map(new Mapping { mappingType = MappingType.Axis1D, axis1D = Trigger, axis1DInputAction = TestAxis1D },
            new Mapping { mappingType = MappingType.Axis2D, axis2D = Stick, axis2DInputAction = TestAxis2D });
        OVRInput.SetAxis1D(Trigger, Left, 1.5f);
        OVRInput.SetAxis2D(Stick, Left, new Vector2(2, -3));
        Frames();
        Assert.Equal(1f, TestAxis1D.Value);
        Assert.Equal((1f, -1f), (TestAxis2D.X, TestAxis2D.Y));
        OVRInput.SetAxis1D(Trigger, Left, -0.5f);
        Frames();
        Assert.Equal(0f, TestAxis1D.Value);
    }

    [Fact]
    public void GetFindsActionByNameAndType()
    {
        // The test expects Get to match both name and type, so the same name asked for as a
        // ButtonInputAction gives null.
        Assert.Same(TestAxis1D, InputAction.Get<Axis1DInputAction>("TestAxis1D"));
        Assert.Null(InputAction.Get<ButtonInputAction>("TestAxis1D"));
    }

    [Fact]
    public void AxisToButtonPressesAndReleasesOnEdgesOnly()
    {
        // Grip above 0.5 drives TestButton. The stick drives SecondButton only when X > 0.5 and
        // |Y| < 0.5. With (0.8, 0.9) the Y test fails, with (0.8, 0) both pass, and at the end
        // grip 0.2 and Y 0.9 both fail, so both buttons go up.
        Map(new Mapping { mappingType = MappingType.Axis1DToButton, axis1D = Grip, axisComparisonMethod = AxisComparision.GreaterThan, axisComparisonValue = 0.5f, buttonInputAction = TestButton },
            new Mapping
            {
                mappingType = MappingType.Axis2DToButton, axis2D = Stick, buttonInputAction = SecondButton,
                axisXComparisonMethod = AxisComparision.GreaterThan, axisXComparisonValue = 0.5f,
                axisYComparisonMethod = AxisComparision.AbsLessThan, axisYComparisonValue = 0.5f,
            });
        OVRInput.SetAxis1D(Grip, Left, 0.8f);
        OVRInput.SetAxis2D(Stick, Left, new Vector2(0.8f, 0.9f));
        Frames();
        Assert.False(SecondButton.IsDown);
        OVRInput.SetAxis2D(Stick, Left, new Vector2(0.8f, 0));
        // Two frames of holding the condition must leave both buttons down; holding neither
        // re-presses nor releases them.
        Frames(2);
        Assert.True(TestButton.IsDown && SecondButton.IsDown);
        OVRInput.SetAxis1D(Grip, Left, 0.2f);
        OVRInput.SetAxis2D(Stick, Left, new Vector2(0.8f, 0.9f));
        Frames();
        Assert.False(TestButton.IsDown || SecondButton.IsDown);
    }

    [Fact]
    public void ButtonToAxisWritesPressValueThenZero()
    {
        // While Three is held the axis reads the configured 0.6, and on release it goes back to 0.
        Map(new Mapping { mappingType = MappingType.ButtonToAxis1D, button = Button.Three, axisValueOnPress = 0.6f, axis1DInputAction = TestAxis1D });
        Press(Button.Three, true);
        Frames();
        Assert.Equal(0.6f, TestAxis1D.Value);
        Press(Button.Three, false);
        Frames();
        Assert.Equal(0f, TestAxis1D.Value);
    }

    [Fact]
    public void OpenVRModelTypeComesFromModelString()
    {
        // Under OpenVR, the test expects "Vive MV" to give HTCVive, "Lenovo Explorer" to give
        // WindowsMixedReality, and "Index" to give Unknown.
        foreach (var (model, type) in new[] { ("Vive MV", VRSDKModelType.HTCVive), ("Lenovo Explorer", VRSDKModelType.WindowsMixedReality), ("Index", VRSDKModelType.Unknown) })
        {
            XRDevice.model = model;
            var sdk = new VRSDK();
            sdk.Load("OpenVR");
            // Two frames are enough for the requested device to become the loaded one, because
            // loadedDeviceName only switches once Time.frameCount has passed the frame of the
            // request.
            Frames(2);
            Assert.True(sdk.IsLoaded);
            Assert.Equal((VRSDKType.OpenVR, type), (sdk.Type, sdk.ModelType));
        }
    }

    [Fact]
    public void UnsupportedSDKLogsAndFinishesAsNone()
    {
        // With XR disabled, an unsupported name is expected to log and still count as loaded with
        // type None, without stepping any frame.
        XRSettings.enabled = false;
        var sdk = new VRSDK();
        string log = Log(() => sdk.Load("Pimax"));
        Assert.True(sdk.IsLoaded);
        Assert.Equal(VRSDKType.None, sdk.Type);
        Assert.Contains("unsupported SDK Pimax", log);
    }
}
