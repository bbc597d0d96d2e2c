using System.Drawing;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Represents a visio Lane
    /// </summary>
    public class VisioLane : VisioShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisioLane"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shape">The visio Shape</param>
        public VisioLane(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape)
            : base(parentDocument, parentDiagram, shape)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioLane"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shape">The visio Shape</param>
        /// <param name="elementType">Process element type</param>
        public VisioLane(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape, PrireNor.PM.BPMN.ElementType elementType)
            : base(parentDocument, parentDiagram, shape, elementType)            
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioLane"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shapeMaster">The visio master Shape</param>
        /// <param name="text">The text shown on the lane</param>
        /// <param name="location">The location</param>
        /// <param name="size">The size</param>
        public VisioLane(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Master shapeMaster, string text, Point location, Size size)
            : base(parentDocument, parentDiagram, shapeMaster, text, location, size)
        { 
        }
    }
}
