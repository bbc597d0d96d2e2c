/*
 * Tests exporting BPMN projects to Visio drawings. OrderProject builds a sample with an invisible
 * main pool, a pool with a lane, a group, an annotation and sub-processes nested two deep. Export
 * writes that sample to a file in a fresh folder. Each file is then either reopened on a separate
 * Application and checked shape by shape, or imported back and compared element by element. Every
 * test starts Visio through Start with a default stencil and disposes it afterwards. Further cases
 * cover a template, a repeated diagram name and each kind of export failure.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.BPMN;
using PrireNor.PM.BusinessEntities;
using PrireNor.PM.Resources.Visio;
using Xunit;
using static PrireNor.PM.Visio.Tests.StandIn;

namespace PrireNor.PM.Visio.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Sets name and location together and returns the element itself, so an element can be
        /// built, placed and added in one expression.
        /// </summary>
        static T Place<T>(T element, string name, float x, float y) where T : GraphicalElement
        {
            element.Name = name;
            element.GraphicalProperties.Location = new PointF(x, y);
            return element;
        }

        /// <summary>
        /// Sets both ends and returns the connection, so flows and associations can be built inside
        /// an array initializer.
        /// </summary>
        static T Connect<T>(T connection, GraphicalElement source, GraphicalElement target) where T : ConnectingObject
        {
            connection.SourceRef = source;
            connection.TargetRef = target;
            return connection;
        }

        /// <summary>
        /// A diagram with a pool, a lane, a group, an annotation and a sub-process that embeds another
        /// </summary>
        static Project OrderProject()
        {
            BusinessProcessDiagram diagram = new BusinessProcessDiagram { Name = "Order" };
            // The main pool has no visible boundary, and the exported page shows no shape for it,
            // which is why page 1 starts with Pool Shop.
            diagram.Pools.Add(new Pool { MainPool = true, BoundaryVisible = false });
            Pool shop = Place(new Pool(), "Shop", 0, 0);
            shop.Lanes.Add(Place(new Lane(), "Sales", 50, 0));
            diagram.Pools.Add(shop);
            diagram.Groups.Add(Place(new Group(), "Checks", 100, 20));

            StartEvent received = Place(new StartEvent(), "Received", 70, 50);
            NoneTask check = Place(new NoneTask(), "Check", 130, 35);
            // Pack goes inside Ship and Wrap inside Pack, so export has to follow sub-processes
            // two levels down to make the Ship and Pack pages.
            EmbeddedSubProcess ship = Place(new EmbeddedSubProcess(), "Ship", 300, 150);
            EmbeddedSubProcess pack = Place(new EmbeddedSubProcess(), "Pack", 50, 50);
            pack.GraphicalElements.Add(Place(new ManualTask(), "Wrap", 50, 50));
            ship.GraphicalElements.Add(pack);
            // The annotation has a null name; both Describe helpers show it by its text instead.
            Annotation note = Place(new Annotation { Text = "By hand" }, null, 120, 160);
            shop.ProcessRef.GraphicalElements.AddRange(new GraphicalElement[] { received, check, ship, note,
                Connect(new SequenceFlow(), received, check), Connect(new SequenceFlow(), check, ship), Connect(new Association(), note, check) });

            Project project = new Project();
            project.Diagrams.Add(diagram);
            return project;
        }

        static string Export(VisioApplication visio, Project project)
        {
            string file = Path.Combine(NewFolder(), "order.vsd");
            visio.ExportVisioFile(project, file);
            return file;
        }

        static string Describe(Shape shape)
        {
            // A connect on the begin end adds a space and one on the end adds '>', each followed
            // by the glued shape's text. A connector's own text is empty, so Received to Check
            // reads "Sequence Flow" + " " + "" + " Received" + ">Check", with two spaces. Connects
            // appear in the order the ends were glued, because Glue drops an end's old connect and
            // appends the new one.
            string ends = string.Concat(shape.Connects.Select(connect => (connect.FromPart == (short)VisFromParts.visBegin ? " " : ">") + connect.ToSheet.Text));
            return shape.Master.Name + " " + shape.Text + ends;
        }

        [Fact]
        public void ExportDrawsAPagePerDiagramAndSubProcessWithGluedConnectors()
        {
            string file;
            // The file is read only after this Visio is disposed, and on an Application of its
            // own, so the checks see only what the file holds.
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                file = Export(visio, OrderProject());
            }

            Document drawing = Open(file);
            // One page for the diagram, then one for each embedded sub-process: Ship, then Pack,
            // which is nested in it.
            Assert.Equal(new[] { "Order", "Ship", "Pack" }, drawing.Pages.Select(page => page.Name));
            // Pages are indexed from 1. The expected order is the pool and its lane first, then
            // the process elements as added, then the group, then the connectors.
            Assert.Equal(new[] { "Pool Shop", "Lane Sales", "Start Event Received", "Task Check", "Expanded Sub-Process Ship", "Text Annotation By hand",
                "Group Checks", "Sequence Flow  Received>Check", "Sequence Flow  Check>Ship", "Association  By hand>Check" },
                drawing.Pages[1].Shapes.Select(Describe));
            // Ship's page holds only the sub-process nested in it, not Ship itself.
            Assert.Equal(new[] { "Expanded Sub-Process Pack" }, drawing.Pages[2].Shapes.Select(Describe));
            Assert.Equal(new[] { "Manual Task Wrap" }, drawing.Pages[3].Shapes.Select(Describe));

            // A drawing opened hidden has no active page: the diagrams still start on its first page
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                // The drawing already has three pages. Afterwards it holds exactly the three
                // expected names in order, so no page is added beyond those it had.
                Document hidden = visio.VisioApp.Documents.OpenEx(WriteDrawing("<page name='A'/><page name='B'/><page name='C'/>"), (short)VisOpenSaveArgs.visOpenHidden);
                new VisioDocument(hidden, visio).BuildVisioDocument(OrderProject());
                Assert.Equal(new[] { "Order", "Ship", "Pack" }, hidden.Pages.Select(page => page.Name));
            }
        }

        [Fact]
        public void ExportThenImportGivesBackTheElementsAndConnections()
        {
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                string file = Export(visio, OrderProject());
                // The drawing written by the same Visio is read straight back into diagrams, one
                // per page.
                BusinessProcessDiagram[] diagrams = visio.ImportVisioFile(file).ToArray();

                Assert.Equal(new[] { "Order", "Ship", "Pack" }, diagrams.Select(diagram => diagram.Name));
                // Pools[0] is Shop, not the invisible main pool of the exported project.
                Pool shop = diagrams[0].Pools[0];
                Assert.Equal("Shop Sales", shop.Name + " " + shop.Lanes.Single().Name);
                // The group was exported from the diagram's Groups, yet it comes back among Shop's
                // process elements, after the annotation.
                Assert.Equal(new[] { "StartEvent Received", "NoneTask Check", "EmbeddedSubProcess Ship", "Annotation By hand", "Group Checks",
                    "SequenceFlow Received>Check", "SequenceFlow Check>Ship", "Association By hand>Check" },
                    shop.ProcessRef.GraphicalElements.Select(StandIn.Describe));
                // Check's location survives the round trip unchanged.
                Assert.Equal(new PointF(130, 35), shop.ProcessRef.GraphicalElements[1].GraphicalProperties.Location);
                // Wrap, two sub-process levels down, comes back as the only element of the Pack
                // diagram's main pool.
                Assert.Equal("ManualTask Wrap", StandIn.Describe(diagrams[2].GetMainPool().ProcessRef.GraphicalElements.Single()));
            }
        }

        [Fact]
        public void ExportOpensTheTemplateAndRenamesATakenPageName()
        {
            string template = Path.Combine(NewFolder(), Guid.NewGuid() + ".vst");
            // The template has one page whose PageHeight cell is 500.
            File.WriteAllText(template, "<drawing><page name='Template'><cell name='PageHeight' value='500'/></page></drawing>");
            Project project = OrderProject();
            // A second diagram reuses the name Order. Its page is renamed Order_1 instead of
            // failing, since Page.Name refuses a name another page already has.
            project.Diagrams.Add(new BusinessProcessDiagram { Name = "Order" });
            string file;
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                visio.StencilManager.UpdateDefaultStencilProperties(new VisioStencil(visio) { StencilPath = Stencil, TemplatePath = template });
                file = Export(visio, project);
            }

            Document drawing = Open(file);
            // Sub-process pages come after all diagram pages, not right after their own diagram.
            Assert.Equal(new[] { "Order", "Order_1", "Ship", "Pack" }, drawing.Pages.Select(page => page.Name));
            // The first page keeps the template's PageHeight of 500 mm, not the 11 in letter
            // height of a new page, which shows the export opened the template.
            Assert.Equal(500, drawing.Pages[1].PageSheet.get_Cells("PageHeight").get_ResultInt(VisUnitCodes.visMillimeters, 1));
        }

        [Fact]
        public void ExportErrors()
        {
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                string file = Path.Combine(NewFolder(), "order.vsd");
                // A null project writes no file and throws nothing.
                visio.ExportVisioFile(null, file);
                Assert.False(File.Exists(file));

                // The path lies under order.vsd, which is not a folder, so nothing can be written
                // there. That is reported as the file being in use.
                ApplicationException inUse = Assert.Throws<ApplicationException>(() => visio.ExportVisioFile(OrderProject(), Path.Combine(file, "order.vsd")));
                Assert.Equal(Messages.VisioFileInUse, inUse.Message);

                Project corrupt = OrderProject();
                StartEvent error = new StartEvent();
                error.Trigger.Add(new EventDetail(EventDetailType.Error));
                // Pools[1] is Shop. An error-triggered start event in its process makes export
                // reject the project as corrupt.
                corrupt.Diagrams[0].Pools[1].ProcessRef.GraphicalElements.Add(error);
                Assert.Equal(VisioExceptionType.CorruptProcessDefinition, Assert.Throws<VisioException>(() => visio.ExportVisioFile(corrupt, file)).ExceptionType);

                // A stencil with no StencilPath makes export report that no BPMN stencil was
                // found.
                visio.StencilManager.UpdateDefaultStencilProperties(new VisioStencil(visio));
                Assert.Equal(VisioExceptionType.VisioBPMNStencilNotDetected, Assert.Throws<VisioException>(() => visio.ExportVisioFile(OrderProject(), file)).ExceptionType);
            }
            // A VisioApplication that was never started reports Visio as not detected.
            VisioException notStarted = Assert.Throws<VisioException>(() => new VisioApplication().ExportVisioFile(new Project(), "order.vsd"));
            Assert.Equal(VisioExceptionType.VisioNotDetected, notStarted.ExceptionType);
        }
    }
}
