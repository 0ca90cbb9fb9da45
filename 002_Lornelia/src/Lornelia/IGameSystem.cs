using System;

namespace Lornelia
{
    /// <summary>
    /// IGameSystems are gamebase systems that are owned by GameManager.
    /// </summary>
    public interface IGameSystem : IDisposable
    {
        /// <summary>
        /// Is the system initialized?
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Loads with highest priority.
        /// </summary>
        void Initialize();
    }
}
