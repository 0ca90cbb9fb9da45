using System;

namespace Lornelia.Platform
{
    /// <summary>
    /// Platform service for sign-in.
    /// </summary>
    public interface IAuthenticationManager : IDisposable
    {
    }
}
