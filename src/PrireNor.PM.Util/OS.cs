using System;

namespace PrireNor.PM.Util
{
    /// <summary>
    /// Facts of the operating system
    /// </summary>
    public static class OS
    {
        /// <summary>
        /// Gets whether this is 64-bit Windows 7 or later
        /// </summary>
        public static bool IsSevenOrGreaterX64()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT
                && Environment.OSVersion.Version >= new Version(6, 1)
                && Environment.Is64BitOperatingSystem;
        }
    }
}
