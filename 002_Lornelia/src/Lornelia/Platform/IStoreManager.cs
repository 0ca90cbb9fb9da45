using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Platform service for store purchases.
    /// </summary>
    public interface IStoreManager : IDisposable
    {
    }
}
