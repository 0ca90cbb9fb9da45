using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Platform service for file storage.
    /// </summary>
    public interface IStorageManager : IDisposable
    {
    }
}
