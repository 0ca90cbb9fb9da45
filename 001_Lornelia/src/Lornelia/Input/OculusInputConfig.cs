/*
 * Asset that maps Oculus controller inputs read through OVRInput to the game's input actions. Each
 * Mapping picks a kind by mappingType, and its ConditionalField attributes tie every other field
 * to that kind or to the Is… properties, so only the source and target fields that kind uses are
 * shown. OculusInputController walks the mapping array in order each frame.
 */
using System;
using UnityEngine;

namespace Lornelia.Input {
    [CreateAssetMenu(fileName = "OculusInputConfig", menuName = "Input Configurations/Oculus", order = 1102)]
    public class OculusInputConfig : ScriptableObject {
        /// <summary>
        /// Chooses which source field a button-read mapping uses: button, touchButton or
        /// nearTouchButton.
        /// </summary>
        public enum ButtonType {
            Button,
            Touch,
            NearTouch
        }

        [Serializable]
        public class Mapping {
            public string name;
            public MappingType mappingType;
            [ConditionalField(methodName: nameof(IsButtonMap), FieldHideMethod.Invisible, MappingType.Button)] public ButtonType buttonType;
            [ConditionalField(methodName: nameof(IsButton), FieldHideMethod.Invisible)] public OVRInput.Button button;
            [ConditionalField(methodName: nameof(IsTouch), FieldHideMethod.Invisible)] public OVRInput.Touch touchButton;
            [ConditionalField(methodName: nameof(IsNearTouch), FieldHideMethod.Invisible)] public OVRInput.Button nearTouchButton;
            /// <summary>
            /// Read for Axis1D, where it is copied straight to axis1DInputAction, and for
            /// Axis1DToButton, where it is compared against axisComparisonValue.
            /// </summary>
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis1D, MappingType.Axis1DToButton)] public OVRInput.Axis1D axis1D;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis2D, MappingType.Axis2DToButton)] public OVRInput.Axis2D axis2D;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis1DToButton)] public AxisComparision axisComparisonMethod;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis1DToButton)] public float axisComparisonValue;
            /// <summary>
            /// For Axis2DToButton the X and Y tests are made separately, and the button counts as
            /// held only while both pass.
            /// </summary>
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis2DToButton)] public AxisComparision axisXComparisonMethod;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis2DToButton)] public AxisComparision axisYComparisonMethod;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis2DToButton)] public float axisXComparisonValue;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis2DToButton)] public float axisYComparisonValue;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Button, MappingType.Axis1DToButton, MappingType.Axis2DToButton)] public ButtonInputAction buttonInputAction;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis1D, MappingType.ButtonToAxis1D)] public Axis1DInputAction axis1DInputAction;
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.Axis2D)] public Axis2DInputAction axis2DInputAction;

            /// <summary>
            /// True for both kinds that read a digital source, Button and ButtonToAxis1D, so they
            /// share buttonType and its three source fields.
            /// </summary>
            public bool IsButtonMap => mappingType == MappingType.Button || mappingType == MappingType.ButtonToAxis1D;
            public bool IsButton => IsButtonMap && buttonType == ButtonType.Button;
            public bool IsTouch => IsButtonMap && buttonType == ButtonType.Touch;
            public bool IsNearTouch => IsButtonMap && buttonType == ButtonType.NearTouch;
            /// <summary>
            /// Value written to axis1DInputAction on the press edge of a ButtonToAxis1D mapping;
            /// the release edge writes 0.
            /// </summary>
            [ConditionalField(methodName: nameof(mappingType), FieldHideMethod.Invisible, MappingType.ButtonToAxis1D)] public float axisValueOnPress = 1;
        }

        [ReorderableList] public Mapping[] mapping;
        /// <summary>
        /// Controller mask passed to every OVRInput query for this config, left Touch unless
        /// changed.
        /// </summary>
        public OVRInput.Controller controllerMask = OVRInput.Controller.LTouch;
    }
}
