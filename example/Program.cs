using System;
using System.Globalization;
using System.Linq;
using System.Text;
using GamepadInput;
using Lornelia;
using Lornelia.VR;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using Valve.VR;

/// <summary>
/// The engine's part: player settings, the input assets and the house scene, then frames and
/// device input typed as commands.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The scene is loaded before stdin is read. End of input (null) ends the loop.
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Each command is echoed so the output reads as a transcript.
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    /// <summary>Sets the player settings and devices, then loads the house scene (build index 0).</summary>
    public static void Start(string[] args)
    {
        XRSettings.supportedDevices = new[] { "Oculus", "OpenVR" };
        XRDevice.model = args.Contains("-openvr") ? "Vive MV" : "Oculus Rift S";
        XRDevice.userPresence = UserPresenceState.Present;
        OVRPlugin.productName = "Oculus Rift S";
        OVRInput.SetConnected(OVRInput.Controller.Touch, true);
        OVRInput.SetTracked(OVRInput.Controller.Touch, true);
        // This must run before the lookup below, since LoadAssets fills SteamVRActions.
        House.LoadAssets();
        var pose = (SteamVR_Action_Pose)House.SteamVRActions["pose"];
        foreach (var hand in new[] { SteamVR_Input_Sources.LeftHand, SteamVR_Input_Sources.RightHand })
        {
            pose.SetConnected(hand, true);
            pose.SetTrackingResult(hand, ETrackingResult.Running_OK);
        }
        // Adding the builder only when the list is empty keeps repeated Start calls from
        // registering scene 0 twice.
        if (EngineLoop.Scenes.Count == 0)
        {
            EngineLoop.Scenes.Add(House.Build);
        }
        SceneManager.LoadScene(0);
        // One frame lets the scene load take effect.
        EngineLoop.Frame();
    }

    public static void Run(string line)
    {
        // Repeated spaces are dropped. A blank line gives no first word and is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
            // "#" marks a comment only as a separate first word. "#x" falls through to Unknown
            // command.
            case "#":
                break;
            case "frames":
                // A count of zero or less runs no frames. A missing count throws.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    EngineLoop.Frame();
                }
                break;
            case "key":
                // Only key advances a frame. pad, stick, vr and put take effect on the next
                // frames.
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                EngineLoop.Frame();
                break;
            case "pad":
                // The first number is a GamePad.Index value. "down" presses; any other word
                // releases.
                GamePad.SetButton((GamePad.Index)int.Parse(words[1]), Enum.Parse<GamePad.Button>(words[2], true), words[3] == "down");
                break;
            case "stick":
                GamePad.SetAxis((GamePad.Index)int.Parse(words[1]), GamePad.Axis.LeftStick, new Vector2(Number(words[2]), Number(words[3])));
                break;
            case "vr":
                Controller(words[1] == "left", words[2], words.Skip(3).ToArray());
                break;
            case "put":
                Put(words);
                break;
            case "headset":
                XRDevice.userPresence = words[1] == "on" ? UserPresenceState.Present : UserPresenceState.NotPresent;
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same in every locale.
    /// </summary>
    private static float Number(string value) => float.Parse(value, CultureInfo.InvariantCulture);

    /// <summary>
    /// A control of the loaded SDK: an OVRInput button (down|up), 1D axis (one value) or 2D axis
    /// (two values) under Oculus; a SteamVR action under OpenVR.
    /// </summary>
    private static void Controller(bool left, string control, string[] values)
    {
        // Every vr command needs at least one value after the control.
        bool down = values[0] == "down";
        if (Game.GetSystem<VRRigGameSystem>().SDK.Type == VRSDKType.OpenVR)
        {
            var source = left ? SteamVR_Input_Sources.LeftHand : SteamVR_Input_Sources.RightHand;
            // An unknown control name throws. Pose and vibration actions are ignored.
            switch (House.SteamVRActions[control])
            {
                case SteamVR_Action_Boolean button: button.SetState(source, down); break;
                case SteamVR_Action_Vector2 stick: stick.SetAxis(source, new Vector2(Number(values[0]), Number(values[1]))); break;
            }
            return;
        }
        var controller = left ? OVRInput.Controller.LTouch : OVRInput.Controller.RTouch;
        // Two values set a 2D axis, "down"/"up" set a button, and one number sets a 1D axis.
        // Example: "vr left PrimaryThumbstick 0 1".
        if (values.Length == 2)
        {
            // These Enum.Parse calls are case-sensitive, unlike key and pad.
            OVRInput.SetAxis2D(Enum.Parse<OVRInput.Axis2D>(control), controller, new Vector2(Number(values[0]), Number(values[1])));
        }
        else if (down || values[0] == "up")
        {
            OVRInput.SetButton(Enum.Parse<OVRInput.Button>(control), controller, down);
        }
        else
        {
            OVRInput.SetAxis1D(Enum.Parse<OVRInput.Axis1D>(control), controller, Number(values[0]));
        }
    }

    /// <summary>The tracked head and hands (head, left, right) move and turn in tracking space; any other object in the world.</summary>
    private static void Put(string[] words)
    {
        VRRig rig = Game.GetSystem<VRRigGameSystem>().ActiveVRRig;
        Transform tracked = words[1] == "head" ? rig.Head : words[1] == "left" ? rig.LeftHand : words[1] == "right" ? rig.RightHand : null;
        // FindObjectsOfTypeAll also finds inactive objects. A name with no match throws.
        Transform target = tracked ?? Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == words[1]).transform;
        var position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
        if (tracked != null)
        {
            // Tracked parts are placed relative to their rig.
            target.localPosition = position;
        }
        else
        {
            target.position = position;
        }
        if (words.Length > 5)
        {
            // Yaw, then the optional pitch and roll, in degrees.
            float[] angles = words.Skip(5).Select(Number).Concat(new[] { 0f, 0f }).ToArray();
            // Composing with the rig's rotation makes the yaw relative to tracking space. Example:
            // "put head 0 1.6 0 90" gives Euler(0, 90, 0) on top of the rig.
            target.rotation = (tracked?.parent.rotation ?? Quaternion.identity) * Quaternion.Euler(angles[1], angles[0], angles[2]);
        }
    }

    /// <summary>The screen: every active object with where it is and what it shows or plays.</summary>
    private static void Show()
    {
        Console.WriteLine($"time {Time.time:F2} s, ambient {RenderSettings.ambientLight}, headset {XRDevice.userPresence}");
        // FindObjectsOfType lists only active objects.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var line = new StringBuilder($"  {t.name} at {t.position} yaw {t.eulerAngles.y:F0}");
            foreach (Component c in t.GetComponents<Component>())
            {
                switch (c)
                {
                    case Light l: line.Append($", light {(l.enabled ? "on" : "off")} {l.color} x{l.intensity:F1}"); break;
                    case AudioSource a: line.Append(a.isPlaying ? ", playing " + a.clip.name : ", silent"); break;
                    case ParticleSystem p: line.Append(p.emission.enabled ? ", particles on" : ", particles off"); break;
                    case Renderer r: line.Append(r.enabled ? ", shown" : ", hidden"); break;
                    case TextMeshProUGUI text: line.Append($", text \"{text.text}\""); break;
                    // A Rigidbody is listed only while it moves.
                    case Rigidbody b when b.velocity.sqrMagnitude > 0: line.Append($", velocity {b.velocity}"); break;
                }
            }
            Console.WriteLine(line);
        }
    }
}
