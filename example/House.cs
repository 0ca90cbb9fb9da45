/*
 * Builds the house scene and its input assets in code. LoadAssets must come first: it creates the
 * named button and axis actions, then the Oculus and OpenVR configs that look those actions up by
 * name. Build then stores those configs on the game object and fetches the same actions again for
 * the human and the hands. The small helpers make bare objects, colliders, rigs and mappings, and
 * Build wires components together with Set.
 */
using System.Collections.Generic;
using Lornelia;
using Lornelia.Input;
using Lornelia.Interaction;
using Lornelia.VR;
using TMPro;
using UnityEngine;
using Valve.VR;
using Valve.VR.InteractionSystem;

/// <summary>
/// The house scene and the project's input assets, built in code as the engine's loader would
/// build them from saved files: names and serialized fields are set before Awake runs.
/// </summary>
public static class House
{
    /// <summary>
    /// Cats are put on this layer, and the doormat's mask selects only it, so the two must stay in
    /// step.
    /// </summary>
    public const int CatLayer = 9;

    /// <summary>The SteamVR actions of the action set, by name.</summary>
    public static readonly Dictionary<string, object> SteamVRActions = new Dictionary<string, object>();

    /// <summary>
    /// Kept so Build can hand them to the rig system. All four are assigned together in one block.
    /// </summary>
    private static OculusInputConfig leftOculus, rightOculus;
    private static OpenVRInputConfig leftOpenVR, rightOpenVR;

    /// <summary>Creates the input actions and the controller configs once, as loaded assets.</summary>
    public static void LoadAssets()
    {
        // leftOculus stands for all the assets, so a second call returns early instead of creating
        // duplicate actions and configs.
        if (leftOculus != null)
        {
            return;
        }
        // Actions come first because every mapping below fetches them with Get by the same names.
        // The sided names are side plus a suffix, such as LeftInteract and RightGrab; SnapLeft,
        // SnapRight and Move have no side.
        EngineLoop.Load(() =>
        {
            foreach (string side in new[] { "Left", "Right" })
            {
                Asset<ButtonInputAction>(side + "Interact");
                Asset<ButtonInputAction>(side + "Grab");
            }
            Asset<ButtonInputAction>("SnapLeft");
            Asset<ButtonInputAction>("SnapRight");
            Asset<Axis2DInputAction>("Move");
        });
        var interact = new SteamVR_Action_Boolean("interact");
        var grab = new SteamVR_Action_Boolean("grab");
        var move = new SteamVR_Action_Vector2("move");
        var snapLeft = new SteamVR_Action_Boolean("snapLeft");
        var snapRight = new SteamVR_Action_Boolean("snapRight");
        var pose = new SteamVR_Action_Pose("pose");
        var haptic = new SteamVR_Action_Vibration("haptic");
        // Each SteamVR action is stored under its ToString text. The same objects are shared by
        // both OpenVR configs.
        foreach (object action in new object[] { interact, grab, move, snapLeft, snapRight, pose, haptic })
        {
            SteamVRActions[action.ToString()] = action;
        }
        EngineLoop.Load(() =>
        {
            // Movement is mapped only on the left controller, and snap turning only on the right.
            leftOculus = Oculus("LeftOculusInput", OVRInput.Controller.LTouch, "Left",
                new OculusInputConfig.Mapping { name = "Move", mappingType = MappingType.Axis2D, axis2D = OVRInput.Axis2D.PrimaryThumbstick, axis2DInputAction = Axis2DInputAction.Get("Move") });
            // Snap turns are thresholds on the right thumbstick. For example, x = -0.7 with y =
            // 0.2 holds SnapLeft, while x = 0.7 with y = 0.6 holds nothing because |y| is not
            // below 0.5.
            rightOculus = Oculus("RightOculusInput", OVRInput.Controller.RTouch, "Right",
                Snap("SnapLeft", AxisComparision.LessThan, -0.5f), Snap("SnapRight", AxisComparision.GreaterThan, 0.5f));
            // Both OpenVR configs share one set of SteamVR actions and differ only by inputSource
            // and their extra mappings.
            leftOpenVR = OpenVR("LeftOpenVRInput", SteamVR_Input_Sources.LeftHand, "Left", interact, grab, pose, haptic,
                new OpenVRInputConfig.Mapping { name = "Move", actionType = OpenVRInputConfig.ActionType.Axis2D, steamVRAxis2DAction = move, axis2DInputAction = Axis2DInputAction.Get("Move") });
            rightOpenVR = OpenVR("RightOpenVRInput", SteamVR_Input_Sources.RightHand, "Right", interact, grab, pose, haptic,
                Press(snapLeft, "SnapLeft"), Press(snapRight, "SnapRight"));
        });
    }

    /// <summary>
    /// The name set here must match the strings later passed to Get in this class.
    /// </summary>
    private static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    private static OculusInputConfig Oculus(string name, OVRInput.Controller controller, string side, params OculusInputConfig.Mapping[] more)
    {
        OculusInputConfig config = Asset<OculusInputConfig>(name);
        config.controllerMask = controller;
        // Each Oculus config starts with Interact on the index trigger and Grab on the hand
        // trigger for its side; extras are appended after these two.
        var mapping = new List<OculusInputConfig.Mapping>
        {
            new OculusInputConfig.Mapping { name = "Interact", button = OVRInput.Button.PrimaryIndexTrigger, buttonInputAction = ButtonInputAction.Get(side + "Interact") },
            new OculusInputConfig.Mapping { name = "Grab", button = OVRInput.Button.PrimaryHandTrigger, buttonInputAction = ButtonInputAction.Get(side + "Grab") },
        };
        mapping.AddRange(more);
        config.mapping = mapping.ToArray();
        return config;
    }

    /// <summary>The thumbstick pushed to one side, and not up or down, holds a snap-turn button.</summary>
    private static OculusInputConfig.Mapping Snap(string action, AxisComparision xComparison, float x) => new OculusInputConfig.Mapping
    {
        name = action,
        mappingType = MappingType.Axis2DToButton,
        axis2D = OVRInput.Axis2D.PrimaryThumbstick,
        axisXComparisonMethod = xComparison,
        axisXComparisonValue = x,
        axisYComparisonMethod = AxisComparision.AbsLessThan,
        axisYComparisonValue = 0.5f,
        buttonInputAction = ButtonInputAction.Get(action),
    };

    private static OpenVRInputConfig OpenVR(string name, SteamVR_Input_Sources source, string side, SteamVR_Action_Boolean interact,
        SteamVR_Action_Boolean grab, SteamVR_Action_Pose pose, SteamVR_Action_Vibration haptic, params OpenVRInputConfig.Mapping[] more)
    {
        OpenVRInputConfig config = Asset<OpenVRInputConfig>(name);
        config.inputSource = source;
        config.inputPose = pose;
        config.hapticAction = haptic;
        // OpenVR configs likewise list Interact and Grab first, as plain presses of the shared
        // boolean actions, then the extras.
        var mapping = new List<OpenVRInputConfig.Mapping> { Press(interact, side + "Interact"), Press(grab, side + "Grab") };
        mapping.AddRange(more);
        config.mapping = mapping.ToArray();
        return config;
    }

    private static OpenVRInputConfig.Mapping Press(SteamVR_Action_Boolean action, string inputAction) =>
        new OpenVRInputConfig.Mapping { name = inputAction, steamVRBooleanAction = action, buttonInputAction = ButtonInputAction.Get(inputAction) };

    /// <summary>
    /// SetParent with false keeps local values, so x, y and z are world coordinates when parent is
    /// null and offsets from the parent otherwise.
    /// </summary>
    private static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A loose physics prop: a cube collider with sides of size under a non-kinematic Rigidbody.
    /// </summary>
    private static GameObject Body(string name, float x, float y, float z, float size)
    {
        GameObject go = Obj(name, x, y, z);
        Box(go, size, size, size);
        go.AddComponent<Rigidbody>();
        return go;
    }

    /// <summary>
    /// Markers start inactive, 0.1 above their parent, and the UI components switch them on later.
    /// </summary>
    private static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Obj(name, 0, 0.1f, 0, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each rig puts the head at height 1.6 and the hands at x of plus or minus 0.3, height 1, and
    /// 0.3 forward, all under a root at the origin. Build makes one rig per SDK.
    /// </summary>
    private static VRRig Rig(string sdk)
    {
        GameObject rig = Obj(sdk + "Rig", 0, 0, 0);
        return rig.AddComponent<VRRig>()
            .Set("headObject", Obj(sdk + "Head", 0, 1.6f, 0, rig.transform).transform)
            .Set("leftHandObject", Obj(sdk + "LeftHand", -0.3f, 1f, 0.3f, rig.transform).transform)
            .Set("rightHandObject", Obj(sdk + "RightHand", 0.3f, 1f, 0.3f, rig.transform).transform);
    }

    /// <summary>
    /// A kinematic Rigidbody with a 0.15 trigger box lets the hand raise trigger events without
    /// being pushed. Both hands get the same body collider. The returned follower has no target, so
    /// it stays put until SetTransformToFollow is called.
    /// </summary>
    private static FollowBehaviour Hand(string side, Collider bodyCollider)
    {
        GameObject hand = Obj(side + "Hand", 0, 0, 0);
        hand.AddComponent<Rigidbody>().isKinematic = true;
        Box(hand, 0.15f, 0.15f, 0.15f, true);
        hand.AddComponent<HandInteracter>()
            .Set("interactAction", ButtonInputAction.Get(side + "Interact"))
            .Set("grabAction", ButtonInputAction.Get(side + "Grab"))
            .Set("velocityEstimator", hand.AddComponent<VelocityEstimator>())
            .Set("bodyCollider", bodyCollider);
        return hand.AddComponent<FollowBehaviour>();
    }

    private static void Zone(string name, TidyZone.ZoneType type, float x, float y, float z, float width, float depth)
    {
        GameObject zone = Obj(name, x, y, z);
        // The zone's extent is carried by its scale: width on x, a fixed 0.6 on y and depth on z.
        // DiningTableZone, for example, is 2 by 0.6 by 1 around (-3, 0.9, 3).
        zone.transform.localScale = new Vector3(width, 0.6f, depth);
        zone.AddComponent<Renderer>().enabled = false;
        zone.AddComponent<TidyZone>().type = type;
    }

    private static ParticleSystem Particles(string name, Transform parent, bool emitting)
    {
        ParticleSystem particles = Obj(name, 0, 0.2f, 0, parent).AddComponent<ParticleSystem>();
        var emission = particles.emission;
        // The candle flame emits from the start; the radio notes do not.
        emission.enabled = emitting;
        return particles;
    }

    /// <summary>Scene 0: one of everything the game has, wired as its serialized fields say.</summary>
    public static void Build()
    {
        VRRig oculusRig = Rig("Oculus"), openVRRig = Rig("OpenVR"), noVRRig = Rig("NoVR");

        GameObject human = Obj("Human", 0, 0, 0);
        human.AddComponent<Rigidbody>().isKinematic = true;
        GameObject body = Obj("HumanBody", 0, 0, 0, human.transform);
        // The body collider is 1.8 tall with its center at 0.9, so it spans heights 0 to 1.8 above
        // the human's root.
        BoxCollider bodyCollider = Box(body, 0.4f, 1.8f, 0.4f);
        bodyCollider.center = new Vector3(0, 0.9f, 0);
        // Move and snap actions are fetched by the names LoadAssets created, and both hand
        // followers are built with the human's body collider.
        HumanPlayer humanPlayer = human.AddComponent<HumanPlayer>()
            .Set("moveAction", Axis2DInputAction.Get("Move"))
            .Set("rotateLeftAction", ButtonInputAction.Get("SnapLeft"))
            .Set("rotateRightAction", ButtonInputAction.Get("SnapRight"))
            .Set("bodyFollower", body.AddComponent<FollowVRBodyBehaviour>())
            .Set("leftHandFollower", Hand("Left", bodyCollider))
            .Set("rightHandFollower", Hand("Right", bodyCollider));

        var cats = new List<CatPlayer>();
        // Three cats stand at x = 3, 4 and 5 at height 0.15, where the bottom face of the 0.3 box
        // touches y = 0. Their trigger boxes feed CatPlayer.OnTriggerStay.
        for (int i = 1; i <= 3; i++)
        {
            GameObject cat = Obj("Cat" + i, 2 + i, 0.15f, -4);
            cat.layer = CatLayer;
            cat.AddComponent<Rigidbody>();
            Box(cat, 0.3f, 0.3f, 0.3f, true);
            cats.Add(cat.AddComponent<CatPlayer>());
        }

        GameObject game = Obj("Game", 0, 0, 0);
        game.AddComponent<Game>();
        // The rig system receives all three rigs and the four configs made in LoadAssets; those
        // configs would still be null had it not run.
        game.AddComponent<VRRigGameSystem>()
            .Set("oculusVRRig", oculusRig).Set("leftOculusInput", leftOculus).Set("rightOculusInput", rightOculus)
            .Set("openVRRig", openVRRig).Set("leftOpenVRInput", leftOpenVR).Set("rightOpenVRInput", rightOpenVR)
            .Set("noVRRig", noVRRig);
        game.AddComponent<PlayerGameSystem>().Set("humanPlayer", humanPlayer).Set("catPlayers", cats);

        GameObject candle = Body("Candle", 2, 1, 0, 0.2f);
        // The candle starts lit, with one light and one flame as children 0.2 above it.
        candle.AddComponent<Candle>()
            .Set("startsActive", true)
            .Set("lights", new[] { Obj("CandleLight", 0, 0.2f, 0, candle.transform).AddComponent<Light>() })
            .Set("particles", new[] { Particles("CandleFlame", candle.transform, true) });

        Light roomLight = Obj("RoomLight", 0, 3, 0).AddComponent<Light>();
        GameObject lightSwitch = Obj("LightSwitch", -2, 1.2f, 0);
        Box(lightSwitch, 0.2f, 0.2f, 0.2f);
        // The switch starts on. With alsoToggleAmbientLight set, it changes both the room light
        // and the ambient color between the on and off settings.
        lightSwitch.AddComponent<LightSwitch>()
            .Set("startActive", true).Set("light", roomLight)
            .Set("onColor", new Color(1f, 0.9f, 0.7f)).Set("onIntensity", 1.2f)
            .Set("offColor", new Color(0.1f, 0.1f, 0.2f)).Set("offIntensity", 0.1f)
            .Set("alsoToggleAmbientLight", true)
            .Set("onAmbientColor", new Color(0.5f, 0.5f, 0.5f)).Set("offAmbientColor", new Color(0.05f, 0.05f, 0.1f));

        // The turkey starts inactive and is handed to the fridge as toActivated and to the stove
        // as toCook. Turkey.IsTidy needs it both cooked and inside a Stove zone.
        GameObject turkey = Body("Turkey", 0.5f, 1, 3.3f, 0.3f);
        turkey.AddComponent<Turkey>().TargetZone = TidyZone.ZoneType.Stove;
        turkey.SetActive(false);
        GameObject fridge = Obj("Fridge", 0, 1, 3);
        Box(fridge, 0.8f, 1.8f, 0.1f);
        fridge.AddComponent<Fridge>().Set("openEulerRotation", new Vector3(0, -100, 0)).Set("openAnimDuration", 1f).Set("toActivated", turkey);

        GameObject stove = Obj("Stove", 3, 1, 3);
        Box(stove, 0.8f, 0.8f, 0.1f);
        GameObject cooking = Obj("StoveCooking", 0, 0, 0.5f, stove.transform);
        cooking.AddComponent<Light>().color = new Color(1f, 0.4f, 0.1f);
        GameObject cooked = Obj("StoveDone", 0, 0.5f, 0, stove.transform);
        cooked.AddComponent<Light>().color = new Color(0.2f, 1f, 0.2f);
        stove.AddComponent<Stove>()
            .Set("openEulerRotation", new Vector3(-90, 0, 0)).Set("openAnimDuration", 1f).Set("cookingSeconds", 5)
            .Set("toCook", turkey).Set("enableOnCook", cooking).Set("enableOnCookDone", cooked);
        // StoveZone sits 0.6 in front of the stove along z.
        Zone("StoveZone", TidyZone.ZoneType.Stove, 3, 1, 3.6f, 0.6f, 0.6f);
        Zone("DiningTableZone", TidyZone.ZoneType.DiningTable, -3, 0.9f, 3, 2, 1);
        Zone("KitchenCounterZone", TidyZone.ZoneType.KitchenCounter, -3, 1, -3, 1.5f, 0.6f);

        GameObject radio = Body("Radio", 3, 1, -2, 0.3f);
        Particles("RadioNotes", radio.transform, false);
        // channels has three entries, and the first is left null.
        Radio radioComponent = radio.AddComponent<Radio>().Set("channels", new[] { null, Clip("JazzChannel"), Clip("RockChannel") });
        RadioTask radioTask = Obj("RadioTask", 0, 0, 0).AddComponent<RadioTask>().Set("radio", radioComponent);

        GameObject bottle = Body("WineBottle", -2.5f, 1, -2, 0.3f);
        bottle.AddComponent<Tidyable>().TargetZone = TidyZone.ZoneType.DiningTable;
        // WineTask gets both glasses and the bottle, whose target is the dining table zone.
        WineTask wineTask = Obj("WineTask", 0, 0, 0).AddComponent<WineTask>()
            .Set("glasses", new[] { Glass("WineGlass1", -1.5f), Glass("WineGlass2", -1.9f) })
            .Set("targets", new Tidyable[] { bottle.GetComponent<Tidyable>() });

        Body("Book", 1, 1, -2, 0.25f).AddComponent<GrabbableItem>();
        Box(Obj("TestCube", 0, 1, -3), 0.3f, 0.3f, 0.3f).gameObject.AddComponent<TestInteractable>();

        CommandLogger receiver = Obj("DoormatReceiver", 1, 0, -6).AddComponent<CommandLogger>();
        GameObject doormat = Obj("Doormat", 0, 0.05f, -5);
        Box(doormat, 1, 0.1f, 1, true);
        // The mask 1 << 9 equals 512, the bit for CatLayer. Each Send sends Open and then Activate
        // to the logger, which writes two lines.
        doormat.AddComponent<SendGameCommandsOnTriggerEnter>()
            .Set("layers", (LayerMask)(1 << CatLayer))
            .Set("receivers", new[] { receiver.gameObject })
            .Set("commands", new[] { GameCommandType.Open, GameCommandType.Activate });

        GameObject startScreen = Obj("StartScreen", 0, 2, 6);
        // There are three markers, so GameStartUI.AssignPlayer takes indices 0 to 2.
        startScreen.AddComponent<GameStartUI>().Set("playerJoinedMarkers", new[]
        {
            Hidden("Cat1Joined", startScreen.transform), Hidden("Cat2Joined", startScreen.transform), Hidden("Cat3Joined", startScreen.transform),
        });
        // Shares position (0, 2, 6) with the start screen.
        GameObject endScreen = Obj("EndScreen", 0, 2, 6);
        endScreen.AddComponent<GameEndUI>()
            .Set("catsWonObject", Hidden("CatsWin", endScreen.transform))
            .Set("humanWonObject", Hidden("HumanWins", endScreen.transform));
        GameObject timer = Obj("TimerScreen", 0, 2.5f, 6);
        timer.AddComponent<TimerView>().Set("targetText", timer.AddComponent<TextMeshProUGUI>());
        GameObject checklist = Obj("Checklist", 1.5f, 2, 6);
        // tasks and ticks pair by index, because PlayerChecklistUI.Update reads ticks[i] for each
        // task: radio first, wine second.
        checklist.AddComponent<PlayerChecklistUI>()
            .Set("tasks", new PlayerTask[] { radioTask, wineTask })
            .Set("ticks", new[] { Hidden("RadioTick", checklist.transform), Hidden("WineTick", checklist.transform) });
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Glasses stand at height 1 and z = -2, near the bottle. Their wine child starts hidden, so
    /// they look empty until Active is set.
    /// </summary>
    private static WineGlass Glass(string name, float x)
    {
        GameObject glass = Obj(name, x, 1, -2);
        Box(glass, 0.1f, 0.2f, 0.1f);
        return glass.AddComponent<WineGlass>().Set("wine", Hidden(name + "Wine", glass.transform));
    }
}
