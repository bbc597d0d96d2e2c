/*
 * Runs a command-line tool that either writes a hand-built order-handling project to a Visio
 * drawing or reads a drawing back and prints each diagram in it. Main checks the arguments and
 * opens the Visio application. It sets the default stencil name, then either calls BuildProject
 * and ExportVisioFile, or calls ImportVisioFile and Print for each diagram. BuildProject uses
 * Place and Connect to name, position and wire up elements, and Print uses Label and Bounds to
 * turn elements into text. The exit code is 0 on success, 1 when any exception escapes, and 2 for
 * bad arguments.
 */
using System;
using System.IO;
using PrireNor.PM.BPMN;
using PrireNor.PM.BusinessEntities;
using PrireNor.PM.Visio;
using PrireNor.PM.Visio.StandIn;

namespace VisioExample
{
    /// <summary>
    /// Exports a small project to a Visio drawing, or imports a drawing and prints it, on the stand-in Visio
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Export needs exactly three arguments and import exactly two, so any other count or
            // verb (for example "import" with three arguments) falls through to the usage message.
            bool export = args.Length == 3 && args[0] == "export";
            if (!export && !(args.Length == 2 && args[0] == "import"))
            {
                Console.Error.WriteLine("usage: VisioExample export <drawing> <stencil-file> | import <drawing>");
                // Exit code 2 marks bad arguments, kept apart from the 1 that is returned when the
                // work itself throws.
                return 2;
            }

            try
            {
                // The using block disposes the application on every path out, including when an
                // exception jumps to the catch below.
                using (VisioApplication visio = new StandInVisioApplication())
                {
                    // Start is called before the stencil manager is touched or any file is read or
                    // written.
                    visio.Start(null);
                    // The default stencil name is set before the branch, so both export and import
                    // run with it.
                    visio.StencilManager.DefaultVisioStencilName = "ITP Process Modeler";
                    if (export)
                    {
                        VisioStencil stencil = new VisioStencil(visio);
                        // GetFullPath resolves a relative stencil path against the current
                        // directory, so the stencil manager always receives an absolute path.
                        stencil.StencilPath = Path.GetFullPath(args[2]);
                        visio.StencilManager.UpdateDefaultStencilProperties(stencil);
                        visio.ExportVisioFile(BuildProject(), args[1]);
                        Console.WriteLine("Exported to " + args[1]);
                    }
                    else
                    {
                        // Each diagram the import returns is printed in turn; a drawing with no
                        // diagrams prints nothing and still exits with 0.
                        foreach (BusinessProcessDiagram diagram in visio.ImportVisioFile(args[1]))
                        {
                            Print(diagram);
                        }
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                // Only the message is written, not the stack trace, and the exit code is 1.
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Builds a project with one diagram: a pool with two lanes, an order process and a sub-process that ships the order
        /// </summary>
        static Project BuildProject()
        {
            BusinessProcessDiagram diagram = new BusinessProcessDiagram();
            diagram.Name = "Order handling";
            Pool mainPool = new Pool();
            // The main pool is added first and flagged MainPool, so GetMainPool finds it. Its
            // boundary is hidden, which makes CommandHelper.GetPoolFromLocation skip it, and its
            // process stays empty here.
            mainPool.MainPool = true;
            mainPool.BoundaryVisible = false;
            diagram.Pools.Add(mainPool);

            Pool pool = Place(new Pool(), "Shop", 0, 0);
            // Lanes are placed relative to the pool. With the default lane size of 550 x 125,
            // Sales spans y 0 to 125 and Warehouse spans y 125 to 250, filling the pool's height
            // of 250. Horizontally, x 50 plus 550 reaches the pool's width of 600.
            pool.Lanes.Add(Place(new Lane(), "Sales", 50, 0));
            pool.Lanes.Add(Place(new Lane(), "Warehouse", 50, 125));
            diagram.Pools.Add(pool);

            StartEvent received = Place(new StartEvent(), "Order received", 70, 50);
            NoneTask check = Place(new NoneTask(), "Check order", 130, 35);
            DataBasedGateway inStock = Place(new DataBasedGateway(), "In stock?", 260, 45);
            EndEvent refused = Place(new EndEvent(), "Order refused", 360, 50);
            EmbeddedSubProcess ship = Place(new EmbeddedSubProcess(), "Ship order", 330, 150);
            // Pack goes into the sub-process's own element list, not the pool's process, so Print
            // does not list it.
            ship.GraphicalElements.Add(Place(new NoneTask(), "Pack", 50, 50));
            EndEvent shipped = Place(new EndEvent(), "Order shipped", 470, 165);
            // The annotation gets no name; Label prints its text instead.
            Annotation note = Place(new Annotation(), null, 120, 160);
            note.Text = "Checked by hand";

            // Connections sit in the same element list as the shapes they join, which is why Print
            // has to tell the two apart.
            pool.ProcessRef.GraphicalElements.AddRange(new GraphicalElement[] {
                received, check, inStock, refused, ship, shipped, note,
                Connect(new SequenceFlow(), null, received, check),
                Connect(new SequenceFlow(), null, check, inStock),
                Connect(new SequenceFlow(), "No", inStock, refused),
                Connect(new SequenceFlow(), "Yes", inStock, ship),
                Connect(new SequenceFlow(), null, ship, shipped),
                Connect(new Association(), null, note, check) });

            Project project = new Project();
            project.Diagrams.Add(diagram);
            return project;
        }

        /// <summary>
        /// Returns the same element typed as T, so callers keep the concrete type (a StartEvent
        /// stays a StartEvent) while setting the name and top-left corner in one call. The size
        /// stays the default that the element's constructor sets.
        /// </summary>
        static T Place<T>(T element, string name, float x, float y) where T : GraphicalElement
        {
            element.Name = name;
            element.GraphicalProperties.X = x;
            element.GraphicalProperties.Y = y;
            return element;
        }

        /// <summary>
        /// Returns the connection as a ConnectingObject, so sequence flows and associations both
        /// fit the GraphicalElement array that BuildProject passes to AddRange.
        /// </summary>
        static ConnectingObject Connect(ConnectingObject connection, string name, GraphicalElement source, GraphicalElement target)
        {
            connection.Name = name;
            connection.SourceRef = source;
            connection.TargetRef = target;
            return connection;
        }

        /// <summary>
        /// Prints a diagram: its pools with their lanes, milestones, elements and connections
        /// </summary>
        static void Print(BusinessProcessDiagram diagram)
        {
            Console.WriteLine("Diagram '{0}'", diagram.Name);
            foreach (Pool pool in diagram.Pools)
            {
                // The main pool is printed without a name or bounds, since it has no boundary of
                // its own.
                Console.WriteLine(pool.MainPool ? "  Main pool" : string.Format("  Pool '{0}' at {1}", pool.Name, Bounds(pool)));
                foreach (Lane lane in pool.Lanes)
                {
                    Console.WriteLine("    Lane '{0}' at {1}", lane.Name, Bounds(lane));
                }
                foreach (Milestone milestone in pool.Milestones)
                {
                    Console.WriteLine("    Milestone '{0}' at {1}", milestone.Name, Bounds(milestone));
                }
                foreach (GraphicalElement element in pool.ProcessRef.GraphicalElements)
                {
                    ConnectingObject connection = element as ConnectingObject;
                    if (connection != null)
                    {
                        // Connections are printed by their endpoints rather than their bounds,
                        // because their size is 0 x 0.
                        Console.WriteLine("    {0} '{1}' from '{2}' to '{3}'", element.GetType().Name, element.Name, Label(connection.SourceRef), Label(connection.TargetRef));
                    }
                    else
                    {
                        // GetType().Name gives the class name, so for the built project this
                        // prints, for example, "NoneTask 'Check order' at (130, 35) size 90 x 60".
                        Console.WriteLine("    {0} '{1}' at {2}", element.GetType().Name, Label(element), Bounds(element));
                    }
                }
            }
        }

        static string Label(GraphicalElement element)
        {
            Annotation annotation = element as Annotation;
            // A null endpoint comes back as null, which string.Format prints as empty text.
            // Annotations show their Text, since BuildProject leaves their Name null.
            return element == null ? null : annotation != null ? annotation.Text : element.Name;
        }

        static string Bounds(GraphicalElement element)
        {
            GraphicalProperties bounds = element.GraphicalProperties;
            return string.Format("({0}, {1}) size {2} x {3}", bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }
    }
}
