/*
 * Asset that maps SteamVR actions to the game's input actions for one hand. Each Mapping's
 * actionType selects the one SteamVR source and the one target action that OpenVRInputController
 * reads. The config also supplies the pose used for connection and tracking checks and the
 * vibration action used for haptics.
 */
using System;
using UnityEngine;
using Valve.VR;

namespace Lornelia.Input {
    [CreateAssetMenu(fileName = "OpenVRInputConfig", menuName = "Input Configurations/OpenVR", order = 1102)]
    public class OpenVRInputConfig : ScriptableObject {
        public enum ActionType
        {
            Boolean,
            Axis1D,
            Axis2D
        }

        [Serializable]
        public class Mapping {
            public string name;
            /// <summary>
            /// Boolean pairs with a button action, and Axis1D and Axis2D with axis actions of the
            /// same dimension.
            /// </summary>
            public ActionType actionType;
            [ConditionalField(methodName: nameof(actionType), FieldHideMethod.Invisible, ActionType.Boolean)] public SteamVR_Action_Boolean steamVRBooleanAction;
            [ConditionalField(methodName: nameof(actionType), FieldHideMethod.Invisible, ActionType.Axis1D)] public SteamVR_Action_Single steamVRAxis1DAction;
            [ConditionalField(methodName: nameof(actionType), FieldHideMethod.Invisible, ActionType.Axis2D)] public SteamVR_Action_Vector2 steamVRAxis2DAction;
            [ConditionalField(methodName: nameof(actionType), FieldHideMethod.Invisible, ActionType.Boolean)] public ButtonInputAction buttonInputAction;
            [ConditionalField(methodName: nameof(actionType), FieldHideMethod.Invisible, ActionType.Axis1D)] public Axis1DInputAction axis1DInputAction;
            [ConditionalField(methodName: nameof(actionType), FieldHideMethod.Invisible, ActionType.Axis2D)] public Axis2DInputAction axis2DInputAction;
        }

        [ReorderableList] public Mapping[] mapping;
        public SteamVR_Action_Pose inputPose;
        /// <summary>
        /// Source passed to every SteamVR query and to haptics, the left hand unless changed.
        /// </summary>
        public SteamVR_Input_Sources inputSource = SteamVR_Input_Sources.LeftHand;

        public SteamVR_Action_Vibration hapticAction;
    }
}
