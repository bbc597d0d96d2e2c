namespace PrireNor.PM.Visio
{
    /// <summary>
    /// One entry of a stencil mapping: a Visio master name and an element type name
    /// </summary>
    public class VisioStencilMapEntry
    {
        string source;
        /// <summary>
        /// Gets or sets the name mapped from
        /// </summary>
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        string target;
        /// <summary>
        /// Gets or sets the name mapped to
        /// </summary>
        public string Target
        {
            get { return target; }
            set { target = value; }
        }
    }
}
