using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Platform service for save games.
    /// </summary>
    public interface ISaveManager : IDisposable
    {
    }
}
