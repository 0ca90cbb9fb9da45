using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Interface for user-specific data.
    /// </summary>
    public interface IUserManager : IDisposable
    {
        /// <summary>
        /// Both values come from the platform's signed-in user.
        /// </summary>
        string Id { get; }
        string Name { get; }
    }
}
