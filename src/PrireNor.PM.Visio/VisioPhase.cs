/*
 * Wraps a Visio shape as a phase, passing both construction routes (an existing shape, or a master
 * with text and location) straight to VisioShape.
 */
using System;
using System.Drawing;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.Visio
{
    public class VisioPhase : VisioShape
    {
        #region Properties

        /// <summary>
        /// Only the setter is overridden, so reads go to VisioShape.
        /// </summary>
        public override Point Location
        {
            set
            {
                // Writes value.X, in points, to the PinX cell, which sets the shape's horizontal
                // position; value.Y is not written here.
                Cell obCell = Shape.Cells["PinX"];
                obCell.set_ResultFromInt(
                    VisUnitCodes.visPoints, value.X);
            }
        }

        public override Size Size
        {
            set
            {
            }
        }

        #endregion
        #region Constructor

        public VisioPhase(
            VisioDocument parentDocument, 
            VisioDiagram parentDiagram,
            Microsoft.Office.Interop.Visio.Shape shape)
            : base(parentDocument, parentDiagram, shape)
        {
        }

        public VisioPhase(
            VisioDocument parentDocument,
            VisioDiagram parentDiagram,
            Master shapeMaster,
            String text,
            Point location)
            : base(
                parentDocument, parentDiagram, shapeMaster, text, location)
        {
        }
        #endregion
    }
}
