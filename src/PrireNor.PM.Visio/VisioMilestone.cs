/*
 * Represents a milestone as a VisioShape that adds no members of its own; each of its three
 * constructors only forwards its arguments to the matching base constructor, either wrapping an
 * existing Visio shape or building one from a stencil master.
 */
using System.Drawing;
using System.Windows.Forms;
using PrireNor.PM.BPMN;
using PrireNor.PM.Util;
using PrireNor.PM.Resources.Visio;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    public class VisioMilestone : VisioShape
    {
        // Constructors
        public VisioMilestone(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape) : base(parentDocument, parentDiagram, shape) { }

        /// <summary>
        /// Same as the wrapping constructor, but also hands the BPMN element type to the base.
        /// </summary>
        public VisioMilestone(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape, ElementType elementType) : base(parentDocument, parentDiagram, shape, elementType) { }

        /// <summary>
        /// Takes a master plus text, location and size instead of an existing shape.
        /// </summary>
        public VisioMilestone(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Master shapeMaster, string text, Point location, Size size) : base(parentDocument, parentDiagram, shapeMaster, text, location, size) { }
    }
}
