using System.Drawing;
using System.Windows.Forms;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    public class VisioHHolder : VisioShape
    {
        /// <summary>
        /// Gets or sets the size of the shape just to represent it
        /// </summary>
        public override Size Size
        {
            // Only the width cell is written, in inches; the height of the given size is ignored.
            set
            {                
                Visio.Cell cell = this.Shape.get_Cells("Width");
                cell.set_ResultFromInt(Visio.VisUnitCodes.visInches, value.Width);
            }
        }

        // Constructors
        public VisioHHolder(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape) : base(parentDocument, parentDiagram, shape) { }
    }
}
