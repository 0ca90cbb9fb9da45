using UnityEngine;

namespace Lornelia.Input {
    /// <summary>
    /// A hand controller with a tracked pose and haptics.
    /// </summary>
    public interface ITrackedInputController : IInputController {
        bool IsConnected { get; }
        bool IsTracking { get; }
        Transform Transform { get; }

        /// <summary>
        /// Vibrates at power 0..1 for duration seconds.
        /// </summary>
        void Rumble(float power, float duration);
    }
}
