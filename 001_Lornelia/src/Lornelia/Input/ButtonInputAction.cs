/*
 * Turns press and release calls from one or more input mappings into a button state with
 * frame-exact edges and events. Press and Release keep a count of active presses, so OnPressed
 * fires only when the count goes from 0 to 1 and OnReleased only when it returns to 0. IsPressed
 * and IsReleased compare the stored frame with Time.frameCount.
 */
using UnityEngine;

namespace Lornelia.Input {
    [CreateAssetMenu(fileName = "ButtonInputAction", menuName = "Input Actions/Button", order = 1101)]
    public class ButtonInputAction : InputAction {
        [SerializeField, ReadOnly] bool isDown;
        int framePressed;
        int frameReleased;
        /// <summary>
        /// Counts overlapping presses; two mappings held together give 2, and releasing one of them
        /// leaves the button down.
        /// </summary>
        int stackedPresses = 0;

        public event ContextEventHandler<ButtonInputAction> OnPressed;
        public event ContextEventHandler<ButtonInputAction> OnReleased;

        public bool IsPressed => isDown && framePressed == Time.frameCount;
        public bool IsDown => isDown;
        public bool IsReleased => !isDown && frameReleased == Time.frameCount;

        protected override void Initialize() => Reset();

        public override void Reset() {
            isDown = false;
            stackedPresses = 0;
        }

        internal void Press() {
            stackedPresses++;
            if(stackedPresses == 1) {
                framePressed = Time.frameCount;
                isDown = true;
                EventUtil.Raise(this, OnPressed);
            }
        }

        internal void Release() {
            stackedPresses--;
            if(stackedPresses == 0) {
                frameReleased = Time.frameCount;
                isDown = false;
                EventUtil.Raise(this, OnReleased);
            }
        }

        public static ButtonInputAction Get(string name) => Get<ButtonInputAction>(name);
    }
}
