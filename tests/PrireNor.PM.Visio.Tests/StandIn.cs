using System;
using System.IO;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.ApplicationInfo;
using PrireNor.PM.BPMN;
using PrireNor.PM.Visio.StandIn;

namespace PrireNor.PM.Visio.Tests
{
    /// <summary>
    /// Starts the library on the stand-in Visio, with the user's settings in a folder of the tests' own
    /// </summary>
    static class StandIn
    {
        /// <summary>
        /// The stencil file is expected next to the test binaries.
        /// </summary>
        public static readonly string Stencil = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BPMN.vss");

        static StandIn()
        {
            // Mono finds the user's local settings folder under XDG_DATA_HOME
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewFolder());
        }

        public static string MappingFile
        {
            // This path lies under the settings folder that the static constructor moves, so it is
            // new for each test run.
            get { return Path.Combine(UserSettingsProvider.LocalSettingsPath, VisioStencilManager.VISIO_STENCIL_MAPPING_FILE_PATH); }
        }

        /// <summary>
        /// Starts Visio as on a first run, with a default stencil chosen; a BPMN stencil gets the stand-in stencil file
        /// </summary>
        public static VisioApplication Start(string stencilName)
        {
            // Without a mapping file, starting behaves as a first run and writes the default
            // mapping.
            File.Delete(MappingFile);
            PreferencesData.DefaultVisioStencil = stencilName;
            VisioApplication visio = new StandInVisioApplication();
            visio.Start(null);
            // Basic Flowchart keeps the paths found in Visio's folder. Every other stencil is
            // pointed at the test stencil file.
            if (stencilName != VisioStencilManager.VISIO_BASIC_FLOWCHART_STENCIL_NAME)
            {
                VisioStencil stencil = new VisioStencil(visio);
                stencil.StencilPath = Stencil;
                visio.StencilManager.UpdateDefaultStencilProperties(stencil);
            }
            return visio;
        }

        public static string NewFolder()
        {
            // A GUID name gives a new, empty folder on every call.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes a drawing in the stand-in's format
        /// </summary>
        public static string WriteDrawing(string pages)
        {
            // Each drawing gets a folder of its own, so files placed beside it cannot clash with
            // other tests.
            string file = Path.Combine(NewFolder(), "drawing.vsd");
            File.WriteAllText(file, "<drawing>" + pages + "</drawing>");
            return file;
        }

        /// <summary>
        /// Opens a drawing on a Visio of its own
        /// </summary>
        public static Document Open(string file)
        {
            return new Microsoft.Office.Interop.Visio.Application().Documents.OpenEx(file, (short)VisOpenSaveArgs.visOpenRO);
        }

        /// <summary>
        /// Writes a shape of a drawing: its pin, width and height in millimetres
        /// </summary>
        public static string Shape(int id, string master, string text, int pinX, int pinY, int width, int height)
        {
            // Values go into single-quoted attributes as they are, so master names and texts must
            // not contain a quote or markup characters.
            return string.Format("<shape id='{0}' master='{1}' text='{2}'><cell name='PinX' value='{3}'/><cell name='PinY' value='{4}'/>"
                + "<cell name='Width' value='{5}'/><cell name='Height' value='{6}'/></shape>", id, master, text, pinX, pinY, width, height);
        }

        /// <summary>
        /// Writes a connector of a drawing, glued to two shapes
        /// </summary>
        public static string Connector(int id, string master, int from, int to)
        {
            // The ends are ids of shapes on the same page.
            return string.Format("<shape id='{0}' master='{1}'><connect from='begin' to='{2}'/><connect from='end' to='{3}'/></shape>", id, master, from, to);
        }

        /// <summary>
        /// Describes an element by its kind and name, or a connection by its kind and ends
        /// </summary>
        public static string Describe(GraphicalElement element)
        {
            ConnectingObject connection = element as ConnectingObject;
            // A connection reads as "Kind Source>Target", for example "SequenceFlow
            // Received>Check".
            return element.GetType().Name + " " + (connection == null ? Label(element) : Label(connection.SourceRef) + ">" + Label(connection.TargetRef));
        }

        static string Label(GraphicalElement element)
        {
            Annotation annotation = element as Annotation;
            // Annotations are labelled by their text, and other elements by their name.
            return annotation != null ? annotation.Text : element.Name;
        }
    }
}
