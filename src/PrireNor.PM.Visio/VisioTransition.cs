using System;
using System.Drawing;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Represents a visio transition
    /// </summary>
    public class VisioTransition : VisioShape
    {
        #region Class public properties

        /// <summary>
        /// Gets or sets the location
        /// </summary>
        /// <value>The location</value>
        public override Point Location
        {
            // The position is the connector's begin point (BeginX/BeginY), not its pin, and is
            // read in millimetres.
            get
            {
                Visio.Cell cellX = Shape.get_Cells("BeginX");
                Visio.Cell cellY = Shape.get_Cells("BeginY");

                int x = cellX.get_ResultInt(Visio.VisUnitCodes.visMillimeters, (Int16)Visio.VisCellVals.visUnitsPixels);
                int y = cellY.get_ResultInt(Visio.VisUnitCodes.visMillimeters, (Int16)Visio.VisCellVals.visUnitsPixels);

                return new Point(x, y);
            }

            // Only the begin point moves. The end point stays where it is, so this changes the
            // connector's length and direction rather than moving it whole.
            set
            {
                Visio.Cell cellX = Shape.get_Cells("BeginX");
                Visio.Cell cellY = Shape.get_Cells("BeginY");

                cellX.set_ResultFromInt(Visio.VisUnitCodes.visMillimeters, value.X);
                cellY.set_ResultFromInt(Visio.VisUnitCodes.visMillimeters, value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the size
        /// </summary>
        /// <value>The transitions doesn't support size. This setter is in blank to avoid
        /// inherit errors</value>
        public override Size Size
        {
            set
            {
                //We don't change the size
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VisioTransition"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shape">The Visio Shape</param>
        public VisioTransition(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape)
            : base(parentDocument, parentDiagram, shape)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioTransition"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shape">The visio Shape</param>
        /// <param name="elementType">Process element type</param>
        public VisioTransition(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Shape shape, PrireNor.PM.BPMN.ElementType elementType)
            : base(parentDocument, parentDiagram, shape, elementType)
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisioTransition"/> class.
        /// </summary>
        /// <param name="parentDocument">VisioDocument parent</param>
        /// <param name="parentDiagram">VisioDiagram parent</param>
        /// <param name="shapeMaster">The visio master Shape</param>
        /// <param name="text">The text shown on the transition</param>
        /// <param name="startShape">The transition's source</param>
        /// <param name="endShape">The transition's destination</param>
        public VisioTransition(VisioDocument parentDocument, VisioDiagram parentDiagram, Visio.Master shapeMaster, string text,
            Visio.Shape startShape, Visio.Shape endShape)
            : base(parentDocument, parentDiagram, shapeMaster, text, new Point(0, 0), new Size(0, 0))
        {
            // The base drops the shape at (0,0) with zero size, and gluing then places it. A null
            // start or end leaves that end at the origin.
            connectTransition(startShape, endShape);
        }
        #endregion

        /// <summary>
        /// Connects the specified start shape.
        /// </summary>
        /// <param name="startShape">The start shape.</param>
        /// <param name="endShape">The end shape.</param>
        private void connectTransition(Visio.Shape startShape, Visio.Shape endShape)
        {
            // The begin cell goes to the source and the end cell to the target, which sets the
            // direction later read back as source and target. Gluing to the target's PinX cell
            // (object row XFormOut, cell 0) gives glue to the whole shape, not to one connection
            // point.
            try
            {
                if (startShape != null)
                {
                    Visio.Cell cellOne = this.Shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowXForm1D, (short)Visio.VisCellIndices.vis1DBeginX);
                    cellOne.GlueTo(startShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowXFormOut, 0));
                }

                if (endShape != null)
                {
                    Visio.Cell cellTwo = this.Shape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowXForm1D, (short)Visio.VisCellIndices.vis1DEndX);
                    cellTwo.GlueTo(endShape.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowXFormOut, 0));
                }
            }
            catch
            {
            }
        }
    }
}
