namespace PrireNor.PM.ApplicationInfo
{
    /// <summary>
    /// The user's preferences
    /// </summary>
    public static class PreferencesData
    {
        static string defaultVisioStencil = "Visio Basic Flowchart";
        /// <summary>
        /// Gets or sets the name of the stencil that Visio drawings are imported and exported with
        /// </summary>
        public static string DefaultVisioStencil
        {
            get { return defaultVisioStencil; }
            set { defaultVisioStencil = value; }
        }
    }
}
