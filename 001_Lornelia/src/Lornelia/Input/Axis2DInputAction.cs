/*
 * Holds a two-axis input value as an asset, clamping both components into one shared range and
 * remembering the frame of its last change. Code in the same assembly pushes raw values through
 * SetValue, and listeners either subscribe to OnChanged or poll Changed, which is true only during
 * that frame. Reset zeroes the value without raising the event.
 */
using UnityEngine;

namespace Lornelia.Input
{
    [CreateAssetMenu(fileName = "Axis2DInputAction", menuName = "Input Actions/Axis 2D", order = 1101)]
    public class Axis2DInputAction : InputAction
    {
        #region Fields

        [SerializeField]
        private MinMaxFloat axisRange = new MinMaxFloat(-1, 1);

        [SerializeField]
        [ReadOnly]
        private Vector2 value = Vector2.zero;

        /// <summary>
        /// Starts at -1, which Time.frameCount never reaches, so Changed stays false until the
        /// first real change.
        /// </summary>
        private int frameChanged = -1;

        #endregion

        #region Events

        public event ContextEventHandler<Axis2DInputAction> OnChanged;

        #endregion

        #region Properties

        public bool Changed
        {
            get => frameChanged == Time.frameCount;
        }

        public Vector2 Value
        {
            get => value;
        }

        public float X
        {
            get => value.x;
        }

        public float Y
        {
            get => value.y;
        }

        public float MinValue
        {
            get => axisRange.min;
        }

        public float MaxValue
        {
            get => axisRange.max;
        }
        #endregion

        #region Methods

        protected override void Initialize()
        {
            Reset();

        }

        public override void Reset()
        {
            value = Vector2.zero;
        }

        internal void SetValue(Vector2 xy)
        {
            SetValue(xy.x, xy.y);
        }

        internal void SetValue(float x, float y)
        {
            // Each axis is compared after clamping, so input held beyond the range counts as a
            // change only once.
            var diffX = Mathf.Clamp(x, axisRange.min, axisRange.max) - value.x;
            var diffY = Mathf.Clamp(y, axisRange.min, axisRange.max) - value.y;

            // A change on either component counts: stored (0.5, 0) with input (0.5, 3) in the
            // default range gives diffY 1, so Y becomes 1 and the event fires once.
            if (diffX < -float.Epsilon || diffX > float.Epsilon ||
                diffY < -float.Epsilon || diffY > float.Epsilon)
            {
                frameChanged = Time.frameCount;
                value.x = Mathf.Clamp(x, axisRange.min, axisRange.max);
                value.y = Mathf.Clamp(y, axisRange.min, axisRange.max);

                EventUtil.Raise(this, OnChanged);
            }
        }

        #endregion

        #region Static Methods

        public static Axis2DInputAction Get(string name)
        {
            return Get<Axis2DInputAction>(name);
        }

        #endregion
    }
}
