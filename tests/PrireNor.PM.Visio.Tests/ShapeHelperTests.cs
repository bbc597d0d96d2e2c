/*
 * Tests the shape wrappers and the location comparers on a document that is never saved. xUnit
 * makes a new instance for each test, so each test gets a fresh document and diagram from the
 * constructor. Masters come from the test stencil opened hidden. Cells reads named cells back,
 * rounded, in points or inches.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using Xunit;

namespace PrireNor.PM.Visio.Tests
{
    public class ShapeHelperTests
    {
        VisioDiagram diagram;
        Masters masters = new Application().Documents.OpenEx(StandIn.Stencil, (short)VisOpenSaveArgs.visOpenHidden).Masters;

        public ShapeHelperTests()
        {
            Document document = new Application().Documents.Add("");
            diagram = new VisioDiagram(new VisioDocument(document, new VisioApplication()), document.Pages[1]);
        }

        static int[] Cells(VisioShape shape, VisUnitCodes units, params string[] names)
        {
            // Round 1 gives the nearest whole unit; a cell never set reads 0.
            return names.Select(name => shape.Shape.get_Cells(name).get_ResultInt(units, 1)).ToArray();
        }

        [Fact]
        public void PhaseMovesOnlyHorizontally()
        {
            VisioPhase phase = new VisioPhase(diagram.Document, diagram, masters.get_ItemU("Milestone"), "Phase 1", new Point(100, 200));
            // PinY is 72 points even though a Y of 200 was given.
            Assert.Equal(new[] { 100, 72 }, Cells(phase, VisUnitCodes.visPoints, "PinX", "PinY"));

            phase.Location = new Point(150, 300);
            phase.Size = new Size(80, 90);
            // Moving changes only PinX, and setting Size leaves Width and Height at 0.
            Assert.Equal(new[] { 150, 72, 0, 0 }, Cells(phase, VisUnitCodes.visPoints, "PinX", "PinY", "Width", "Height"));
        }

        [Fact]
        public void HolderSetsOnlyItsWidthInInches()
        {
            VisioHHolder holder = new VisioHHolder(diagram.Document, diagram, diagram.Page.Drop(masters.get_ItemU("Lane"), 1, 1));
            holder.Size = new Size(3, 5);

            // Width takes the 3 as inches, while Height stays at 0.
            Assert.Equal(new[] { 3, 0 }, Cells(holder, VisUnitCodes.visInches, "Width", "Height"));
        }

        [Fact]
        public void ComparersOrderShapesByXThenY()
        {
            ArrayList shapes = new ArrayList(new[] { new Point(20, 10), new Point(10, 20), new Point(10, 30) }
                .Select(location => new VisioShape(diagram.Document, diagram, masters.get_ItemU("Task"), null, location)).ToArray());

            shapes.Sort(new VisioShapeLocationComparer());
            // Sorted by X, then by Y, both ascending.
            Assert.Equal(new[] { new Point(10, 20), new Point(10, 30), new Point(20, 10) }, shapes.Cast<VisioShape>().Select(shape => shape.Location));
            shapes.Sort(new VisioShapeDescYLocationComparer());
            // X is still ascending, but Y runs descending within an equal X.
            Assert.Equal(new[] { new Point(10, 30), new Point(10, 20), new Point(20, 10) }, shapes.Cast<VisioShape>().Select(shape => shape.Location));
        }
    }
}
