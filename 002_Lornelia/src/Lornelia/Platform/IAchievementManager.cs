using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Platform service for achievements.
    /// </summary>
    public interface IAchievementManager : IDisposable
    {
    }
}
