using System;

namespace Lornelia
{
    /// <summary>
    /// Reads the program's command-line arguments.
    /// </summary>
    public static class CommandLine
    {
        /// <summary>
        /// True when one argument equals the flag exactly, e.g. "-oculus".
        /// </summary>
        public static bool Has(string flag)
        {
            return Array.IndexOf(Environment.GetCommandLineArgs(), flag) >= 0;
        }
    }
}
