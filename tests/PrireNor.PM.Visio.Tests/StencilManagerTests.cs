using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrireNor.PM.ApplicationInfo;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.BPMN;
using PrireNor.PM.BusinessEntities;
using PrireNor.PM.Visio.StandIn;
using Xunit;
using static PrireNor.PM.Visio.Tests.StandIn;

namespace PrireNor.PM.Visio.Tests
{
    public class StencilManagerTests
    {
        /// <summary>
        /// Adds the given detail types to an event and returns the same element, so it can be built
        /// inline in an array. Start and intermediate events take them as triggers and anything
        /// else as an end event result, so the element must be one of these three event types, or
        /// the EndEvent cast leaves null.
        /// </summary>
        static T With<T>(T element, params EventDetailType[] details) where T : GraphicalElement
        {
            StartEvent start = element as StartEvent;
            IntermediateEvent intermediate = element as IntermediateEvent;
            EndEvent end = element as EndEvent;
            (start != null ? start.Trigger : intermediate != null ? intermediate.Trigger : end.Result).AddRange(details.Select(detail => new EventDetail(detail)));
            return element;
        }

        [Fact]
        public void SavedStencilPathsComeBackOnTheNextStart()
        {
            using (VisioApplication visio = Start("Frapu BPMN"))
            {
                // Start made Frapu BPMN the default, so these paths go onto that entry, and
                // SaveStencils writes them to the mapping file.
                visio.StencilManager.UpdateDefaultStencilProperties(new VisioStencil(visio) { StencilPath = "/stencils/frapu.vss", TemplatePath = "/stencils/frapu.vst" });
                visio.StencilManager.SaveStencils();
            }
            // A stencil with no paths is saved without a stencilPath attribute; Single also fails
            // if no entry, or more than one, has this name.
            Assert.Null(XDocument.Load(MappingFile).Root.Elements().Single(stencil => (string)stencil.Attribute("name") == "Visio Basic Flowchart").Attribute("stencilPath"));

            using (VisioApplication visio = new StandInVisioApplication())
            {
                // A second application, started with no name, comes up with Frapu BPMN as default
                // and with the saved paths, read back from the file.
                visio.Start(null);
                VisioStencil stencil = visio.StencilManager.DefaultVisioStencil;
                Assert.Equal("Frapu BPMN", stencil.Name);
                Assert.Equal(new[] { "/stencils/frapu.vss", "/stencils/frapu.vst" }, new[] { stencil.StencilPath, stencil.TemplatePath });
                Assert.Equal(5, visio.StencilManager.VisioStencils.Count);
            }
        }

        [Fact]
        public void FirstRunWritesTheDefaultMappingAndTheDefaultStencilFollowsThePreference()
        {
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                // The start leaves a mapping file holding five stencils in this order, each with
                // 49 export entries.
                Assert.True(File.Exists(MappingFile));
                VisioStencilManager manager = visio.StencilManager;
                Assert.Equal(new[] { "ITP Process Modeler", "iServer BPMN", "Frapu BPMN", "Community BPMN", "Visio Basic Flowchart" },
                    manager.VisioStencils.Select(stencil => stencil.Name));
                Assert.All(manager.VisioStencils, stencil => Assert.Equal(49, stencil.ExportMapping.Count));
                // Import mappings run from master name to element: the Community BPMN master
                // "Pool, 3 lanes" imports as a Pool.
                Assert.Equal("Pool", manager.VisioStencils[3].ImportMapping["Pool, 3 lanes"].Target);

                // Setting the name writes the stored preference and makes DefaultVisioStencil
                // return the matching list entry itself.
                manager.DefaultVisioStencilName = "Community BPMN";
                Assert.Equal("Community BPMN", PreferencesData.DefaultVisioStencil);
                Assert.Same(manager.VisioStencils[3], manager.DefaultVisioStencil);
            }
        }

        [Fact]
        public void BasicFlowchartStencilAndTemplateAreLookedForInVisiosFolder()
        {
            string folder = NewFolder();
            string visioPath = Path.Combine(folder, "VISIO.EXE");
            // VISIO.EXE is a copy of /bin/true, so the test needs a system that has that file.
            File.Copy("/bin/true", visioPath);
            // The path formats take the Visio folder and the locale code 1033.
            string metricStencil = string.Format(VisioStencilManager.VISIO_BASIC_FLOWCHART_STENCIL_PATH_METRICS_11, folder, 1033);
            string metricTemplate = string.Format(VisioStencilManager.VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_METRICS_11, folder, 1033);
            string unitsStencil = string.Format(VisioStencilManager.VISIO_BASIC_FLOWCHART_STENCIL_PATH_UNITS_10, folder, 1033);
            File.WriteAllText(unitsStencil, "<drawing/>");
            File.WriteAllText(metricTemplate, "<drawing><page name='Page-1'/></drawing>");
            File.WriteAllText(metricStencil, "<drawing><master name='Process'/><master name='Dynamic connector'/></drawing>");
            File.Delete(MappingFile);
            PreferencesData.DefaultVisioStencil = "Visio Basic Flowchart";

            using (VisioApplication visio = new StandInVisioApplication(visioPath))
            {
                visio.Start(null);
                VisioStencil flowchart = visio.StencilManager.VisioStencils[4];
                Assert.Equal(new[] { metricStencil, metricTemplate }, new[] { flowchart.StencilPath, flowchart.TemplatePath });

                BusinessProcessDiagram diagram = new BusinessProcessDiagram { Name = "Order" };
                diagram.Pools.Add(new Pool { MainPool = true, BoundaryVisible = false });
                diagram.Pools[0].ProcessRef.GraphicalElements.Add(new NoneTask { Name = "Check" });
                Project project = new Project();
                project.Diagrams.Add(diagram);
                string drawing = Path.Combine(folder, "order.vsd");
                visio.ExportVisioFile(project, drawing);
                // Visio page indexes start at 1; Single needs the page to hold only the task, so
                // the pool with a hidden boundary adds no shape, and the task uses the flowchart
                // Process master with its name as text.
                Shape task = Open(drawing).Pages[1].Shapes.Single();
                Assert.Equal("Process Check", task.Master.Name + " " + task.Text);

                // With version 10 a freshly loaded manager picks the units stencil and leaves the
                // template path null.
                visio.VisioVersion = "10";
                VisioStencilManager manager = new VisioStencilManager(visio);
                manager.LoadStencils();
                flowchart = manager.VisioStencils[4];
                Assert.Equal(new[] { unitsStencil, null }, new[] { flowchart.StencilPath, flowchart.TemplatePath });
            }
        }

        [Fact]
        public void MasterNamesNormaliseToElementTypes()
        {
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                VisioStencilManager manager = visio.StencilManager;
                // Task.12 and Sequence Flow (default) still resolve to their element types, while
                // a name with no match gives ElementType.None.
                Assert.Equal(ElementType.NoneTask, manager.GetBPMNElementType("Task.12"));
                Assert.Equal(ElementType.SequenceFlow, manager.GetBPMNElementType("Sequence Flow (default)"));
                Assert.Equal(ElementType.None, manager.GetBPMNElementType("Mystery"));

                // Lookup follows the default stencil's import mapping, so after the switch the
                // Spanish flowchart master names resolve, Proceso predefinido to a reusable
                // subprocess.
                manager.DefaultVisioStencilName = "Visio Basic Flowchart";
                Assert.Equal(ElementType.SequenceFlow, manager.GetBPMNElementType("Conector dinámico"));
                Assert.Equal(ElementType.NoneTask, manager.GetBPMNElementType("Proceso.12"));
                Assert.Equal(ElementType.ReusableSubProcess, manager.GetBPMNElementType("Proceso predefinido.5"));
            }
        }

        [Fact]
        public void ElementsGetTheConfiguredMasterOrNone()
        {
            using (VisioApplication visio = Start("ITP Process Modeler"))
            {
                GraphicalElement[] elements = {
                    new Pool(), new Lane(), new NoneTask(), new DataBasedGateway(),
                    new StartEvent(), With(new StartEvent(), EventDetailType.None), With(new StartEvent(), EventDetailType.Message),
                    With(new StartEvent(), EventDetailType.Timer), With(new StartEvent(), EventDetailType.Conditional),
                    With(new StartEvent(), EventDetailType.Signal), With(new StartEvent(), EventDetailType.Multiple),
                    With(new StartEvent(), EventDetailType.Message, EventDetailType.Timer),
                    new EndEvent(), With(new EndEvent(), EventDetailType.None), With(new EndEvent(), EventDetailType.Message),
                    With(new EndEvent(), EventDetailType.Error), With(new EndEvent(), EventDetailType.Cancel),
                    With(new EndEvent(), EventDetailType.Compensate), With(new EndEvent(), EventDetailType.Signal),
                    With(new EndEvent(), EventDetailType.Terminate), With(new EndEvent(), EventDetailType.Multiple),
                    With(new EndEvent(), EventDetailType.Message, EventDetailType.Error),
                    new IntermediateEvent(), With(new IntermediateEvent(), EventDetailType.None), With(new IntermediateEvent(), EventDetailType.Message),
                    With(new IntermediateEvent(), EventDetailType.Timer), With(new IntermediateEvent(), EventDetailType.Compensate),
                    With(new IntermediateEvent(), EventDetailType.Conditional), With(new IntermediateEvent(), EventDetailType.Link),
                    With(new IntermediateEvent(), EventDetailType.Signal), With(new IntermediateEvent(), EventDetailType.Error),
                    With(new IntermediateEvent(), EventDetailType.Cancel), With(new IntermediateEvent(), EventDetailType.Multiple),
                    With(new IntermediateEvent(), EventDetailType.Link, EventDetailType.Timer) };

                // A None detail gives the same master as no detail, two details give the Multiple
                // master, and the data-based gateway takes Exclusive Gateway.
                Assert.Equal(new[] { "Pool", "Lane", "Task", "Exclusive Gateway",
                    "Start Event", "Start Event", "Message Start Event", "Timer Start Event", "Conditional Start Event", "Signal Start Event",
                    "Multiple Start Event", "Multiple Start Event",
                    "End Event", "End Event", "Message End Event", "Error End Event", "Cancel End Event", "Compensation End Event",
                    "Signal End Event", "Terminate End Event", "Multiple End Event", "Multiple End Event",
                    "Intermediate Event", "Intermediate Event", "Message Intermediate Event", "Timer Intermediate Event",
                    "Compensation Intermediate Event", "Conditional Intermediate Event", "Link Intermediate Event", "Signal Intermediate Event",
                    "Error Intermediate Event", "Cancel Intermediate Event", "Multiple Intermediate Event", "Multiple Intermediate Event" },
                    elements.Select(element => visio.StencilManager.GetVisioMaster(element).Name));

                visio.StencilManager.DefaultVisioStencilName = "iServer BPMN";
                // The iServer BPMN mapping has no master for a milestone, so null comes back.
                Assert.Null(visio.StencilManager.GetVisioMaster(new Milestone()));

                // A mapping without an export entry for an element has no master for it, as one with an empty entry
                visio.StencilManager.DefaultVisioStencil.ExportMapping.Remove("Lane");
                Assert.Null(visio.StencilManager.GetVisioMaster(new Lane()));
            }
        }
    }
}
