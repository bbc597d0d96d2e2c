using System;
using System.IO;

namespace PrireNor.PM.ApplicationInfo
{
    /// <summary>
    /// Where the user's settings are kept
    /// </summary>
    public static class UserSettingsProvider
    {
        /// <summary>
        /// Gets the user's local settings folder, created when it is missing
        /// </summary>
        public static string LocalSettingsPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PrireNor PM");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
