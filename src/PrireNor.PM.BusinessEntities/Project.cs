using System.Collections.Generic;
using System.IO;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.BusinessEntities
{
    /// <summary>
    /// A modeling project: its business process diagrams
    /// </summary>
    public class Project
    {
        /// <summary>
        /// The folder, ending in a separator, that working copies of files go into
        /// </summary>
        public static readonly string TEMP_PATH = Path.Combine(Path.GetTempPath(), "PrireNor PM") + Path.DirectorySeparatorChar;

        List<BusinessProcessDiagram> diagrams = new List<BusinessProcessDiagram>();
        /// <summary>
        /// Gets the diagrams
        /// </summary>
        public List<BusinessProcessDiagram> Diagrams
        {
            get { return diagrams; }
        }
    }
}
