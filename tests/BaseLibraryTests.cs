using System;
using System.Collections.Generic;
using System.IO;
using Lornelia;
using Lornelia.Input;
using Lornelia.VR;
using UnityEngine;
using UnityEngine.XR;
using Xunit;
using M = Lornelia.Input.OculusInputConfig.Mapping;
using B = OVRInput.Button;

public class BaseLibraryTests : Scene, IDisposable
{
    const EUnityCallback U = EUnityCallback.Update;
    const OVRInput.Controller L = OVRInput.Controller.LTouch;
    const OVRInput.Axis1D Trigger = OVRInput.Axis1D.PrimaryIndexTrigger, Grip = OVRInput.Axis1D.PrimaryHandTrigger;
    const OVRInput.Axis2D Stick = OVRInput.Axis2D.PrimaryThumbstick;
    static readonly List<string> order = new List<string>();
    static ButtonInputAction Btn, Btn2;
    static Axis1DInputAction Ax1;
    static Axis2DInputAction Ax2;

    static BaseLibraryTests() => EngineLoop.Load(() =>
    {
        Btn = Asset<ButtonInputAction>("TestButton");
        Btn2 = Asset<ButtonInputAction>("TestButton2");
        Ax1 = Asset<Axis1DInputAction>("TestAxis1D");
        Ax2 = Asset<Axis2DInputAction>("TestAxis2D");
    });

    static T Asset<T>(string name) where T : ScriptableObject
    {
        T a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    abstract class Sys : MonoBehaviour, IGameSystem
    {
        public bool IsInitialized => true;
        public void Initialize() => order.Add("+" + GetType().Name);
        public void Dispose() => order.Add("-" + GetType().Name);
    }
    class SysA : Sys { }
    [Dependencies(typeof(SysA))] class SysB : Sys { }

    static void F(int n = 1) { while (n-- > 0) EngineLoop.Frame(); }

    static string Log(Action a)
    {
        TextWriter o = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    static void Map(params M[] m)
    {
        var config = ScriptableObject.CreateInstance<OculusInputConfig>();
        config.mapping = m;
        var c = new OculusInputController(0, null);
        c.SetConfig(config);
        Game.GetSystem<InputGameSystem>().AddInputController(c);
    }

    static void Press(B b, bool on) => OVRInput.SetButton(b, L, on);

    public void Dispose()
    {
        OVRInput.SetAxis1D(Trigger, L, 0);
        OVRInput.SetAxis1D(Grip, L, 0);
        OVRInput.SetAxis2D(Stick, L, Vector2.zero);
        XRDevice.model = "Oculus Rift S";
        XRSettings.enabled = true;
        XRSettings.LoadDeviceByName("Oculus");
    }

    [Fact]
    public void DuplicateCallbackIsRefusedAndCalledOnce()
    {
        int n = 0;
        Func<bool> f = () => ++n > 0;
        UnityPostCallback.Add(U, f);
        string log = Log(() => { UnityPostCallback.Add(U, f); F(); });
        UnityPostCallback.Remove(U, f);
        Assert.Contains("already added", log);
        Assert.Equal(1, n);
    }

    [Fact]
    public void FalseDropsCallbackAndThrowingOneIsLoggedAndKept()
    {
        int once = 0, bad = 0;
        Func<bool> f = () => ++once < 0, g = () => throw new Exception("t" + ++bad);
        UnityPostCallback.Add(U, f);
        UnityPostCallback.Add(U, g);
        string log = Log(() => F(2));
        UnityPostCallback.Remove(U, g);
        Assert.Equal(1, once);
        Assert.Equal(2, bad);
        Assert.Contains("Exception in Update call", log);
    }

    [Fact]
    public void CallbackRemovedDuringPassIsNotCalled()
    {
        int n = 0;
        Func<bool> a = null, b = null;
        a = () => { n++; UnityPostCallback.Remove(U, b); return true; };
        b = () => { n++; UnityPostCallback.Remove(U, a); return true; };
        UnityPostCallback.Add(U, a);
        UnityPostCallback.Add(U, b);
        F();
        Assert.Equal(1, n);
        F();
        UnityPostCallback.Remove(U, a);
        UnityPostCallback.Remove(U, b);
        Assert.Equal(2, n);
    }

    [Fact]
    public void GameInitializesDependenciesFirstAndDisposesInReverse()
    {
        order.Clear();
        var go = new GameObject("TestGame");
        go.AddComponent<SysB>();
        go.AddComponent<SysA>();
        go.AddComponent<Game>();
        F();
        Assert.Equal(new[] { "+SysA", "+SysB" }, order);
        UnityEngine.Object.Destroy(go);
        F();
        Assert.Equal(new[] { "+SysA", "+SysB", "-SysB", "-SysA" }, order);
    }

    [Fact]
    public void DestroyingGameDisposesSystemsAndReleasesHeldInput()
    {
        OVRInput.SetButton(B.PrimaryHandTrigger, L, true);
        F();
        Assert.True(ButtonInputAction.Get("LeftGrab").IsDown);
        UnityEngine.Object.Destroy(Find("Game"));
        F();
        OVRInput.SetButton(B.PrimaryHandTrigger, L, false);
        F();
        Assert.False(ButtonInputAction.Get("LeftGrab").IsDown);
        Assert.Null(Game.GetSystem<InputGameSystem>());
    }

    [Fact]
    public void OverlappingPressesNeedAsManyReleasesAndPressLastsOneFrame()
    {
        Map(new M { button = B.One, buttonInputAction = Btn }, new M { button = B.Two, buttonInputAction = Btn });
        Press(B.One, true);
        F();
        Assert.True(Btn.IsPressed && Btn.IsDown);
        Press(B.Two, true);
        F();
        Assert.False(Btn.IsPressed);
        Press(B.One, false);
        F();
        Assert.True(Btn.IsDown);
        Press(B.Two, false);
        F();
        Assert.True(Btn.IsReleased && !Btn.IsDown);
    }

    [Fact]
    public void AxesClampToTheirRange()
    {
        Map(new M { mappingType = MappingType.Axis1D, axis1D = Trigger, axis1DInputAction = Ax1 },
            new M { mappingType = MappingType.Axis2D, axis2D = Stick, axis2DInputAction = Ax2 });
        OVRInput.SetAxis1D(Trigger, L, 1.5f);
        OVRInput.SetAxis2D(Stick, L, new Vector2(2, -3));
        F();
        Assert.Equal(1f, Ax1.Value);
        Assert.Equal((1f, -1f), (Ax2.X, Ax2.Y));
        OVRInput.SetAxis1D(Trigger, L, -0.5f);
        F();
        Assert.Equal(0f, Ax1.Value);
    }

    [Fact]
    public void GetFindsActionByNameAndType()
    {
        Assert.Same(Ax1, InputAction.Get<Axis1DInputAction>("TestAxis1D"));
        Assert.Null(InputAction.Get<ButtonInputAction>("TestAxis1D"));
    }

    [Fact]
    public void AxisToButtonPressesAndReleasesOnEdgesOnly()
    {
        Map(new M { mappingType = MappingType.Axis1DToButton, axis1D = Grip, axisComparisonMethod = AxisComparision.GreaterThan, axisComparisonValue = 0.5f, buttonInputAction = Btn },
            new M
            {
                mappingType = MappingType.Axis2DToButton, axis2D = Stick, buttonInputAction = Btn2,
                axisXComparisonMethod = AxisComparision.GreaterThan, axisXComparisonValue = 0.5f,
                axisYComparisonMethod = AxisComparision.AbsLessThan, axisYComparisonValue = 0.5f,
            });
        OVRInput.SetAxis1D(Grip, L, 0.8f);
        OVRInput.SetAxis2D(Stick, L, new Vector2(0.8f, 0.9f));
        F();
        Assert.False(Btn2.IsDown);
        OVRInput.SetAxis2D(Stick, L, new Vector2(0.8f, 0));
        F(2);
        Assert.True(Btn.IsDown && Btn2.IsDown);
        OVRInput.SetAxis1D(Grip, L, 0.2f);
        OVRInput.SetAxis2D(Stick, L, new Vector2(0.8f, 0.9f));
        F();
        Assert.False(Btn.IsDown || Btn2.IsDown);
    }

    [Fact]
    public void ButtonToAxisWritesPressValueThenZero()
    {
        Map(new M { mappingType = MappingType.ButtonToAxis1D, button = B.Three, axisValueOnPress = 0.6f, axis1DInputAction = Ax1 });
        Press(B.Three, true);
        F();
        Assert.Equal(0.6f, Ax1.Value);
        Press(B.Three, false);
        F();
        Assert.Equal(0f, Ax1.Value);
    }

    [Fact]
    public void OpenVRModelTypeComesFromModelString()
    {
        foreach (var (model, type) in new[] { ("Vive MV", VRSDKModelType.HTCVive), ("Lenovo Explorer", VRSDKModelType.WindowsMixedReality), ("Index", VRSDKModelType.Unknown) })
        {
            XRDevice.model = model;
            var sdk = new VRSDK();
            sdk.Load("OpenVR");
            F(2);
            Assert.True(sdk.IsLoaded);
            Assert.Equal((VRSDKType.OpenVR, type), (sdk.Type, sdk.ModelType));
        }
    }

    [Fact]
    public void UnsupportedSDKLogsAndFinishesAsNone()
    {
        XRSettings.enabled = false;
        var sdk = new VRSDK();
        string log = Log(() => sdk.Load("Pimax"));
        Assert.True(sdk.IsLoaded);
        Assert.Equal(VRSDKType.None, sdk.Type);
        Assert.Contains("unsupported SDK Pimax", log);
    }
}
