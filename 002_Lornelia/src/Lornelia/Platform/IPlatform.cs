/*
 * Declares one platform's service surface: six managers, each with a matching availability flag,
 * plus initialization state and disposal through IDisposable.
 */
using Lornelia.Platform;
using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Platform
    /// </summary>
    public interface IPlatform : IDisposable
    {
        /// <summary>
        /// Each Has flag pairs by name with one of the six manager properties below.
        /// </summary>
        bool HasAchievementManager { get; }
        bool HasAuthenticationManager { get; }
        bool HasStoreManager { get; }
        bool HasStorageManager { get; }
        bool HasSaveManager { get; }
        bool HasUserManager { get; }

        IAchievementManager AchievementManager { get; }
        IAuthenticationManager AuthenticationManager { get; }
        IStoreManager StoreManager { get; }
        IStorageManager StorageManager { get; }
        ISaveManager SaveManager { get; }
        IUserManager UserManager { get; }

        bool IsInitialized { get; }

        void Initialize();
    }
}
