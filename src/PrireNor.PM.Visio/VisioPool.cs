using System.Drawing;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Represents a Visio Pool
    /// </summary>
    public class VisioPool : VisioShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisioPool"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shape">The Visio Shape</param>
        public VisioPool(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape)
            : base(parentDocument, parentDiagram, shape)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioPool"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shape">The Visio Shape</param>
        /// <param name="elementType">Process element type</param>
        public VisioPool(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape, PrireNor.PM.BPMN.ElementType elementType)
            : base(parentDocument, parentDiagram, shape, elementType)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioPool"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shapeMaster">The Visio master shape</param>
        /// <param name="text">The text shown</param>
        /// <param name="location">The location</param>
        /// <param name="size">The size</param>
        public VisioPool(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Master shapeMaster, string text, Point location, Size size)
            : base(parentDocument, parentDiagram, shapeMaster, text, location, size)
        {
        }
    }
}
