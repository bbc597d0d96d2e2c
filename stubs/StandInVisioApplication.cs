// Stand-in: a VisioApplication that starts the in-memory Visio of stubs/Microsoft.Office.Interop.Visio in place of an
// installed one, which the library reaches through the registry and COM. Linked into the tests and the example.
using System.Windows.Forms;

namespace PrireNor.PM.Visio.StandIn
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// A VisioApplication on the stand-in Visio
    /// </summary>
    public class StandInVisioApplication : VisioApplication
    {
        string visioPath;

        /// <summary>
        /// Initializes a new instance that starts /bin/true as the Visio process
        /// </summary>
        public StandInVisioApplication() : this("/bin/true")
        {
        }

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="visioPath">An executable that exits at once, standing for Visio's: Visio's folder is its folder</param>
        public StandInVisioApplication(string visioPath)
        {
            this.visioPath = visioPath;
        }

        protected override string GetVisioPath()
        {
            return visioPath;
        }

        protected override Visio.Application GetVisioObject(Form parentForm)
        {
            return new Visio.Application();
        }
    }
}
