using System;
using UnityEngine;

namespace Lornelia.VR
{
    /// <summary>
    /// The head-mounted display: presence, the head transform and render settings.
    /// </summary>
    public interface IVRHMD : IDisposable
    {
        event Action OnUserPresentEvent;
        event Action OnUserNotPresentEvent;

        bool IsPresent { get; }
        bool SupportsUserPresence { get; }
        bool IsUserPresent { get; }
        Transform Transform { get; }
        float RefreshRate { get; }
        float RenderScale { get; set; }

        void Recenter();
    }
}
