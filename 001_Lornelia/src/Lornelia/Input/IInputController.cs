using System;

namespace Lornelia.Input {
    /// <summary>
    /// A device that feeds input actions; InputGameSystem initializes it when added and updates it
    /// every frame.
    /// </summary>
    public interface IInputController : IDisposable {
        void Initialize();
        void Update();
    }
}
