using UnityEngine;

namespace Lornelia.Input
{
    [CreateAssetMenu(fileName = "Axis1DInputAction", menuName = "Input Actions/Axis 1D", order = 1101)]
    public class Axis1DInputAction : InputAction
    {
        #region Fields

        /// <summary>
        /// Defaults to the range 0 to 1, which suits one-sided inputs such as triggers.
        /// </summary>
        [SerializeField]
        private MinMaxFloat axisRange = new MinMaxFloat(0f, 1);

        [SerializeField]
        [ReadOnly]
        private float value = 0f;

        private int frameChanged = -1;

        #endregion

        #region Events

        public event ContextEventHandler<Axis1DInputAction> OnChanged;

        #endregion

        #region Properties


        public bool Changed
        {
            // True only during the frame in which SetValue recorded a change.
            get => frameChanged == Time.frameCount;
        }

        public float Value
        {
            get => value;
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
            value = 0f;
        }

        internal void SetValue(float value)
        {
            var diff = Mathf.Clamp(value, axisRange.min, axisRange.max) - this.value;
            // Compares the clamped input against the stored value, which is already clamped, so an
            // input beyond the range that is pushed every frame counts as a change only once.
            if (diff < -float.Epsilon || diff > float.Epsilon)
            {
                frameChanged = Time.frameCount;
                // The stored value is clamped to the range.
                this.value = Mathf.Clamp(value, axisRange.min, axisRange.max);

                EventUtil.Raise(this, OnChanged);
            }
        }

        #endregion

        #region Static Methods

        public static Axis1DInputAction Get(string name)
        {
            return Get<Axis1DInputAction>(name);
        }

        #endregion
    }
}
