/*
 * Tests importing Visio drawings into BPMN diagrams. WriteDrawing builds each drawing from Shape
 * and Connector snippets, which give each shape a pin, width and height in millimetres.
 * ImportVisioFile then reads the drawing under a chosen default stencil. The stencil decides which
 * master becomes which BPMN kind and how pools and lanes are sized and placed. Results are
 * compared through Describe, as kind plus name, or as kind plus both ends for a connection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.BPMN;
using Xunit;
using static PrireNor.PM.Visio.Tests.StandIn;

namespace PrireNor.PM.Visio.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Visio is disposed once the list is returned; the tests go on using the diagrams after
        /// that.
        /// </summary>
        static List<BusinessProcessDiagram> Import(string stencilName, string pages)
        {
            string file = WriteDrawing(pages);
            using (VisioApplication visio = Start(stencilName))
            {
                return visio.ImportVisioFile(file);
            }
        }

        [Fact]
        public void ImportGivesADiagramPerPageWithPoolsElementsAndConnections()
        {
            List<BusinessProcessDiagram> diagrams = Import("ITP Process Modeler",
                "<page name='Order'>"
                + Shape(1, "Pool", "Shop", 300, 667, 600, 250)
                + Shape(2, "Lane", "Sales", 325, 730, 550, 125) + Shape(3, "Lane", "Warehouse", 325, 605, 550, 125)
                + Shape(4, "Start Event", "Received", 85, 727, 30, 30) + Shape(5, "Task", "Check", 175, 727, 90, 60)
                + Shape(6, "Inclusive Gateway", "Which?", 280, 727, 40, 40) + Shape(7, "End Event", "Done", 375, 727, 30, 30)
                + Shape(8, "Text Annotation", "By hand", 170, 607, 100, 50)
                + Connector(9, "Sequence Flow", 4, 5) + Connector(10, "Sequence Flow", 5, 6) + Connector(11, "Message Flow", 6, 7)
                + Connector(12, "Association", 8, 5)
                + "</page><page name='Appendix'>" + Shape(1, "Task", "Archive", 100, 100, 90, 60) + "</page>");

            Assert.Equal(new[] { "Order", "Appendix" }, diagrams.Select(diagram => diagram.Name));
            Pool pool = diagrams[0].Pools[0];
            Assert.Equal("Shop", pool.Name);
            // The pool's pin of 300 less half its 600 width puts its left edge at 0, and its 600
            // by 250 size is kept.
            Assert.Equal(new RectangleF(0, 0, 600, 250), new RectangleF(pool.GraphicalProperties.Location, pool.GraphicalProperties.Size));
            Assert.Equal(new[] { "Sales", "Warehouse" }, pool.Lanes.Select(lane => lane.Name));
            // Lane Y counts down from the pool's top: Sales on top at 0, Warehouse below it by
            // Sales' height of 125.
            Assert.Equal(new[] { 0f, 125f }, pool.Lanes.Select(lane => lane.GraphicalProperties.Y));
            // Every shape inside the pool, connectors of each kind included, lands in Shop's
            // process, in drawing order.
            Assert.Equal(new[] { "StartEvent Received", "NoneTask Check", "InclusiveGateway Which?", "EndEvent Done", "Annotation By hand",
                "SequenceFlow Received>Check", "SequenceFlow Check>Which?", "MessageFlow Which?>Done", "Association By hand>Check" },
                pool.ProcessRef.GraphicalElements.Select(Describe));
            // This matches the event's left edge 85 − 15 = 70 less the pool's left edge 0, and the
            // pool's top 667 + 125 = 792 less the event's top 727 + 15 = 742, giving 50.
            Assert.Equal(new PointF(70, 50), pool.ProcessRef.GraphicalElements[0].GraphicalProperties.Location);
            // The main pool gets none of the shapes that lie inside Shop.
            Assert.Empty(diagrams[0].GetMainPool().ProcessRef.GraphicalElements);
            // The Appendix page has no pool, so its task goes to that diagram's main pool.
            Assert.Equal(new[] { "NoneTask Archive" }, diagrams[1].GetMainPool().ProcessRef.GraphicalElements.Select(Describe));
        }

        [Fact]
        public void ADiagramCanBeReadAgain()
        {
            string file = WriteDrawing("<page name='P'>" + Shape(1, "Pool", "Shop", 300, 667, 600, 250) + Shape(2, "Lane", "Sales", 325, 730, 550, 125) + "</page>");
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                Document drawing = visio.VisioApp.Documents.OpenEx(file, (short)VisOpenSaveArgs.visOpenRO);
                VisioDiagram diagram = new VisioDiagram(new VisioDocument(drawing, visio), drawing.Pages[1]);
                // ProcessDiagramForImport runs before GetDiagram, and GetDiagram is then called
                // twice.
                diagram.ProcessDiagramForImport();
                diagram.GetDiagram();
                Pool shop = diagram.GetDiagram().Pools[0];
                // The second call still gives the pool with exactly one lane, so repeating
                // GetDiagram neither loses nor duplicates it.
                Assert.Equal("Shop Sales", shop.Name + " " + shop.Lanes.Single().Name);
            }
        }

        [Fact]
        public void ImportErrors()
        {
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                Assert.Equal(VisioExceptionType.VisioFileDoesNotExist, Assert.Throws<VisioException>(() => visio.ImportVisioFile("/nowhere/drawing.vsd")).ExceptionType);
                // Same fresh folder as a drawing, but a text file named notes.txt.
                string notADrawing = WriteDrawing("").Replace("drawing.vsd", "notes.txt");
                System.IO.File.WriteAllText(notADrawing, "not a drawing");
                // A file that exists but is not a drawing is reported the same way as a missing
                // one.
                Assert.Equal(VisioExceptionType.VisioFileDoesNotExist, Assert.Throws<VisioException>(() => visio.ImportVisioFile(notADrawing)).ExceptionType);
            }
            // The drawing exists, but a VisioApplication that was never started reports Visio as
            // not detected.
            VisioException notStarted = Assert.Throws<VisioException>(() => new VisioApplication().ImportVisioFile(WriteDrawing("")));
            Assert.Equal(VisioExceptionType.VisioNotDetected, notStarted.ExceptionType);
        }

        [Fact]
        public void CommunityPoolsWithLanesKeepTheirSizeAndOtherPoolsAreTurned()
        {
            List<Pool> pools = Import("Community BPMN", "<page name='P'>"
                + Shape(1, "Pool, 2 lanes", "Two", 300, 667, 600, 250) + Shape(2, "Pool", "Upright", 300, 300, 200, 500) + "</page>")[0].Pools;

            Assert.Equal(new SizeF(600, 250), pools[0].GraphicalProperties.Size);
            Assert.Equal(new SizeF(500, 200), pools[1].GraphicalProperties.Size);
        }

        [Fact]
        public void IServerPoolsArePlacedByTheirPinX()
        {
            Pool pool = Import("iServer BPMN", "<page name='P'>" + Shape(1, "Pool", "Shop", 300, 667, 600, 250) + "</page>")[0].Pools[0];

            // With this stencil the pool's X is its PinX of 300, not its left edge of 0 as in the
            // first import test.
            Assert.Equal(new PointF(300, 0), pool.GraphicalProperties.Location);
        }

        [Fact]
        public void BasicFlowchartStacksLanesFromTheTopPlacesMilestonesAndReadsUniversalNames()
        {
            // The drawing defines master Proceso with the universal name Process. The shape
            // dropped from it imports as a task, so masters are matched by their universal name.
            BusinessProcessDiagram diagram = Import("Visio Basic Flowchart", "<master name='Proceso' nameU='Process'/><page name='P'>"
                + Shape(1, "Pool", "Shop", 100, 500, 400, 200)
                + Shape(2, "Swimlane", "Lower", 200, 350, 400, 90) + Shape(3, "Swimlane", "Upper", 200, 450, 400, 110)
                + Shape(4, "Separator", "Phase 1", 300, 400, 120, 200)
                + Shape(5, "Proceso", "Check", 150, 400, 90, 60) + Shape(6, "Mystery", "Skipped", 150, 400, 90, 60)
                + "<shape id='7' text='No master'/></page>")[0];

            Pool pool = diagram.Pools[0];
            // X equals the pool's PinX of 100.
            Assert.Equal(new PointF(100, 342), pool.GraphicalProperties.Location);
            // Lanes are ordered from the top, by higher PinY, whatever their order in the drawing.
            // Each lane's Y is the total height above it, so Lower sits at Upper's 110.
            Assert.Equal(new[] { "Upper 0", "Lower 110" }, pool.Lanes.Select(lane => lane.Name + " " + lane.GraphicalProperties.Y));
            Assert.Equal(250, pool.Milestones.Single().GraphicalProperties.X);
            Assert.Equal(new[] { "NoneTask Check" }, diagram.Pools.SelectMany(p => p.ProcessRef.GraphicalElements).Select(Describe));
        }
    }
}
