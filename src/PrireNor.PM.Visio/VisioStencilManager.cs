/*
 * Keeps the stencil list and the name mappings that move BPMN elements to and from Visio masters.
 * LoadStencils reads a per-user XML mapping file into the stencil list, and SaveStencils writes
 * the list back to the same file. Each stencil has an import dictionary, keyed by Visio master
 * name with a BPMN type name as target, and an export dictionary in the opposite direction.
 * GetBPMNElementType and GetVisioMaster use only the stencil whose name matches the preference
 * behind DefaultVisioStencilName. LoadStencils must therefore run, and that preference must match
 * a loaded stencil, before either lookup is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Office.Interop.Visio;
using Application = Microsoft.Office.Interop.Visio.Application;

using PrireNor.PM.BPMN;
using PrireNor.PM.ApplicationInfo;
using PrireNor.PM.Resources.Visio;


namespace PrireNor.PM.Visio
{
    public class VisioStencilManager
    {
        /// <summary>
        /// A bare file name that LoadStencils and SaveStencils both combine with
        /// UserSettingsProvider.LocalSettingsPath, so reads and writes always touch the same file.
        /// </summary>
        public const String VISIO_STENCIL_MAPPING_FILE_PATH = "visio_stencil_mapping.xml";
        /**
                name="Visio Basic Flowchart"
        */
        public const String VISIO_BASIC_FLOWCHART_STENCIL_NAME = "Visio Basic Flowchart";
        /// <summary>
        /// {0} is the Visio install folder and {1} the language code. With folder C:\Visio and
        /// language 1033 this gives C:\Visio\1033\BASFLO_M.VSS. The _11 patterns serve VisioVersion
        /// "11" and "12", with the metric file tried before the US-units one.
        /// </summary>
        public const String VISIO_BASIC_FLOWCHART_STENCIL_PATH_METRICS_11 = "{0}\\{1}\\BASFLO_M.VSS";
        public const String VISIO_BASIC_FLOWCHART_STENCIL_PATH_UNITS_11 = "{0}\\{1}\\BASFLO_U.VSS";
        public const String VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_METRICS_11 = "{0}\\{1}\\BASFLO_M.VST";
        public const String VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_UNITS_11 = "{0}\\{1}\\BASFLO_U.VST";

        /// <summary>
        /// The _10 patterns serve VisioVersion "10", where the flowchart files sit under
        /// Solutions\Flowchart below the language folder.
        /// </summary>
        public const String VISIO_BASIC_FLOWCHART_STENCIL_PATH_METRICS_10 = "{0}\\{1}\\Solutions\\Flowchart\\Basic Flowchart Shapes.vss";
        public const String VISIO_BASIC_FLOWCHART_STENCIL_PATH_UNITS_10 = "{0}\\{1}\\Solutions\\Flowchart\\Basic Flowchart Shapes (US units).vss";
        public const String VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_METRICS_10 = "{0}\\{1}\\Solutions\\Flowchart\\Basic Flowchart Shapes.vst";
        public const String VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_UNITS_10 = "{0}\\{1}\\Solutions\\Flowchart\\Basic Flowchart Shapes (US units).vst";

        #region Attributes

        /// <summary>
        /// Holds the last stencil DefaultVisioStencil matched. If a later search finds no match,
        /// this older value is still returned.
        /// </summary>
        private VisioStencil defaultVisioStencil = null;
        private VisioApplication visioApp;
        /// <summary>
        /// 1033 applies only until the constructor replaces it with the running Visio application's
        /// Language. It fills the {1} slot of the flowchart path patterns.
        /// </summary>
        private int languageCode = 1033;
        private List<VisioStencil> visioStencils = new List<VisioStencil>();

        #endregion

        #region Properties
        /// <summary>
        /// Reads and writes PreferencesData directly rather than a field. SaveStencils writes this
        /// value as the defaultStencil attribute of the mapping root.
        /// </summary>
        public string DefaultVisioStencilName
        {
            get
            {
                return PreferencesData.DefaultVisioStencil;
            }
            set
            {
                PreferencesData.DefaultVisioStencil = value;
            }
        }

        /// <summary>
        /// Searches the whole list on every read, using exact, case-sensitive name equality, and
        /// stops at the first match. When nothing matches it returns the cached stencil from an
        /// earlier match, or null if none ever matched. GetBPMNElementType and GetVisioMaster
        /// dereference the result without a null check.
        /// </summary>
        public VisioStencil DefaultVisioStencil
        {
            get
            {
                foreach (VisioStencil visioStencil in VisioStencils)
                {
                    if (visioStencil.Name == DefaultVisioStencilName)
                    {
                        defaultVisioStencil = visioStencil;
                        break;
                    }
                }

                return defaultVisioStencil;
            }
        }

        /// <summary>
        /// The getter replaces a null list with an empty one, so setting null leaves callers with
        /// an empty list rather than null.
        /// </summary>
        public List<VisioStencil> VisioStencils
        {
            get
            {
                if (visioStencils == null)
                {
                    visioStencils = new List<VisioStencil>();
                }

                return visioStencils;
            }
            set
            {
                visioStencils = value;
            }
        }

        public VisioApplication VisioApp
        {
            get { return visioApp; }
        }

        public int LanguageCode
        {
            get { return languageCode; }
            set { languageCode = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Requires a non-null VisioApplication, because the language code is read from its
        /// VisioApp at once.
        /// </summary>
        public VisioStencilManager(VisioApplication visioApp)
        {
            this.visioApp = visioApp;

            this.languageCode = this.visioApp.VisioApp.Language;
        }

        #endregion

        #region Methods

        #region XML Parsing

        /// <summary>
        /// The file is read and parsed completely before any stencil is built. Stencils are
        /// appended to the existing list and never replace it, so a second call adds duplicate
        /// entries. A missing file is first created from the embedded default mapping.
        /// </summary>
        public void LoadStencils()
        {
            XmlDocument xDoc = new XmlDocument();
            // With no resolver set, any DTD or external entity named in the file is not fetched
            // while it is loaded.
            xDoc.XmlResolver = null;
            FileStream fStream = null;
            FileStream fStreamReader = null;

            try
            {
                String fullPath = Path.Combine(
                    UserSettingsProvider.LocalSettingsPath, VISIO_STENCIL_MAPPING_FILE_PATH);

                // Only the first run, or one after the file was deleted, writes the default
                // content. An existing file is never overwritten here.
                if (!File.Exists(fullPath))
                {
                    //Create one default file
                    fStream = new FileStream(
                            fullPath, FileMode.Create, FileAccess.Write);

                    // Closing the writer also closes fStream. The later Close in the finally block
                    // then acts on an already closed stream, which FileStream allows.
                    StreamWriter writer = new StreamWriter(fStream);
                    writer.WriteLine(Resources.Visio.VisioStencil.visio_stencil_mapping);
                    writer.Close();
                }

                // Opened read-only with FileShare.Read and a 10 KB buffer, so other readers may
                // open the file at the same time.
                fStreamReader = new FileStream(
                    fullPath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 10);

                // Malformed XML throws here. The finally block still closes both streams, and the
                // exception leaves the stencil list unchanged.
                xDoc.Load(fStreamReader);
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }

                if (fStreamReader != null)
                {
                    fStreamReader.Close();
                }
            }

            // The root element must be named mapping. Any other root loads no stencils and raises
            // no error.
            XmlNode mappingNode = xDoc.SelectSingleNode("mapping");

            if (mappingNode != null)
            {
                // Every child node of the root becomes one stencil and must carry a name
                // attribute. Without it the indexer returns null and reading Value throws.
                foreach (XmlNode stencilNode in mappingNode.ChildNodes)
                {
                    VisioStencil stencil = new VisioStencil(visioApp);
                    stencil.Name = stencilNode.Attributes["name"].Value;
                    
                    // stencilPath and templatePath are optional. A missing attribute leaves the
                    // stencil's own default in place.
                    if (stencilNode.Attributes["stencilPath"] != null)
                    {
                        stencil.StencilPath = stencilNode.Attributes["stencilPath"].Value;
                    }

                    if (stencilNode.Attributes["templatePath"] != null)
                    {
                        stencil.TemplatePath = stencilNode.Attributes["templatePath"].Value;
                    }

                    //Mirar si hay un flowchart básico

                    if (string.IsNullOrEmpty(stencil.StencilPath) 
                        && (stencil.Name == VISIO_BASIC_FLOWCHART_STENCIL_NAME))
                    {
                        // Runs only for the basic flowchart stencil when the file gave it no
                        // stencil path. SaveStencils never writes paths for this stencil, so they
                        // are worked out again from the installed Visio on every load.
                        String stencilPath = null;
                        String templatePath = null;

                        // Versions "11" and "12" share one file layout. For any version other than
                        // these and "10", the stencil keeps whatever paths the file gave.
                        if ((this.visioApp.VisioVersion == "12") ||
                            (this.visioApp.VisioVersion == "11"))
                        {
                            // Tries the metric file first and then the US-units file. If neither
                            // exists the path becomes null, and the stencil keeps its loaded
                            // value. For example, if BASFLO_M.VSS is missing but BASFLO_U.VSS
                            // exists, the US-units path is used.
                            stencilPath = String.Format(
                                VISIO_BASIC_FLOWCHART_STENCIL_PATH_METRICS_11,
                                this.visioApp.VisioFolder, this.languageCode);

                            templatePath = String.Format(
                                VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_METRICS_11,
                                this.visioApp.VisioFolder, this.languageCode);

                            //Validar si existe la ruta
                            if (!File.Exists(stencilPath))
                            {
                                stencilPath = String.Format(
                                VISIO_BASIC_FLOWCHART_STENCIL_PATH_UNITS_11,
                                this.visioApp.VisioFolder, this.languageCode);
                                if (!File.Exists(stencilPath))
                                {
                                    //No existe así que colocamos nulo
                                    stencilPath = null;
                                }
                            }

                            // A null here means no candidate file existed. StencilPath is then
                            // left as it was, not set to null.
                            if (stencilPath != null)
                            {
                                stencil.StencilPath = stencilPath;
                            }

                            // The template is resolved on its own, so the stencil may end up with
                            // a found template and no stencil path, or the reverse.
                            if (!File.Exists(templatePath))
                            {
                                templatePath = String.Format(
                                    VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_UNITS_11,
                                    this.visioApp.VisioFolder, this.languageCode);
                                if (!File.Exists(templatePath))
                                {
                                    //No existe así que colocamos nulo
                                    templatePath = null;
                                }
                            }

                            if (templatePath != null)
                            {
                                stencil.TemplatePath = templatePath;
                            }
                        }
                        else if (this.visioApp.VisioVersion == "10")
                        {
                                // Same metric-then-US-units fallback as the "11"/"12" branch,
                                // using the older Solutions\Flowchart file names.
                                stencilPath = String.Format(
                                VISIO_BASIC_FLOWCHART_STENCIL_PATH_METRICS_10,
                                this.visioApp.VisioFolder, this.languageCode);

                                templatePath = String.Format(
                                VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_METRICS_10,
                                this.visioApp.VisioFolder, this.languageCode);

                                //Validar si existe la ruta
                                if (!File.Exists(stencilPath))
                                {
                                    stencilPath = String.Format(
                                    VISIO_BASIC_FLOWCHART_STENCIL_PATH_UNITS_10,
                                    this.visioApp.VisioFolder, this.languageCode);
                                    if (!File.Exists(stencilPath))
                                    {
                                        //No existe así que colocamos nulo
                                        stencilPath = null;
                                    }
                                }

                                if (stencilPath != null)
                                {
                                    stencil.StencilPath = stencilPath;
                                }

                                if (!File.Exists(templatePath))
                                {
                                    templatePath = String.Format(
                                        VISIO_BASIC_FLOWCHART_TEMPLATE_PATH_UNITS_10,
                                        this.visioApp.VisioFolder, this.languageCode);
                                    if (!File.Exists(templatePath))
                                    {
                                        //No existe así que colocamos nulo
                                        templatePath = null;
                                    }
                                }

                                if (templatePath != null)
                                {
                                    stencil.TemplatePath = templatePath;
                                }
                        }
                    }
                    #region Export mapping

                    // Each child of export needs both source and target attributes. The entry is
                    // keyed by source, a BPMN type name such as UserTask that GetVisioMaster looks
                    // up, and its target is a Visio master name.
                    XmlNode exportMappingNode = stencilNode.SelectSingleNode("export");

                    if (exportMappingNode != null)
                    {
                        foreach (XmlNode elementNode in exportMappingNode.ChildNodes)
                        {
                            VisioStencilMapEntry vsme = new VisioStencilMapEntry();
                            vsme.Source = elementNode.Attributes["source"].Value;
                            vsme.Target = elementNode.Attributes["target"].Value;
                            stencil.ExportMapping.Add(vsme.Source, vsme);
                        }
                    }

                    #endregion

                    #region Import mapping

                    // Import entries run the other way. The source is a Visio master name, which
                    // GetBPMNElementType reduces before looking it up, and the target is a BPMN
                    // type name that its switch recognises.
                    XmlNode importMappingNode = stencilNode.SelectSingleNode("import");

                    if (importMappingNode != null)
                    {
                        foreach (XmlNode elementNode in importMappingNode.ChildNodes)
                        {
                            VisioStencilMapEntry vsme = new VisioStencilMapEntry();
                            vsme.Source = elementNode.Attributes["source"].Value;
                            vsme.Target = elementNode.Attributes["target"].Value;
                            stencil.ImportMapping.Add(vsme.Source, vsme);
                        }
                    }

                    #endregion

                    // The stencil is added even when its paths are still empty or could not be
                    // resolved.
                    this.visioStencils.Add(stencil);
                }
            }
        }

        /// <summary>
        /// The XML is built as a string and parsed into an XmlDocument before the file is opened.
        /// Output that is not well-formed therefore throws before the existing file is truncated.
        /// The default stencil name comes from preferences, not from a field.
        /// </summary>
        public void SaveStencils()
        {
            XmlDocument xDoc = new XmlDocument();

            FileStream fStream = null;

            try
            {
                StringBuilder xMSB = new StringBuilder();
                // SecurityElement.Escape replaces XML special characters, so a name containing
                // quotes or angle brackets cannot break the attribute value.
                xMSB.AppendFormat(
                    "<mapping defaultStencil=\"{0}\">",
                    SecurityElement.Escape(DefaultVisioStencilName));

                foreach (VisioStencil visioStencil in VisioStencils)
                {
                    // The basic flowchart stencil is written with its name only, so LoadStencils
                    // recomputes its paths. The two path arguments passed to AppendFormat are not
                    // used by this format string.
                    if (visioStencil.Name == VISIO_BASIC_FLOWCHART_STENCIL_NAME)
                    {
                        xMSB.AppendFormat(
                            "<stencil name=\"{0}\">",
                            SecurityElement.Escape(visioStencil.Name), visioStencil.StencilPath, visioStencil.TemplatePath);
                    }
                    else
                    {
                        // Every other stencil stores its paths explicitly, and LoadStencils reads
                        // them back unchanged.
                        xMSB.AppendFormat(
                            "<stencil name=\"{0}\" stencilPath=\"{1}\" templatePath=\"{2}\">",
                            SecurityElement.Escape(visioStencil.Name), SecurityElement.Escape(visioStencil.StencilPath), SecurityElement.Escape(visioStencil.TemplatePath));
                    }
                    
                    // Import is written before export. LoadStencils finds each one by element
                    // name, so the order does not affect reloading.
                    xMSB.Append("<import>");

                    foreach (KeyValuePair<String, VisioStencilMapEntry> item in visioStencil.ImportMapping)
                    {
                        xMSB.AppendFormat(
                            "<element source=\"{0}\" target=\"{1}\" />",
                            SecurityElement.Escape(item.Value.Source), SecurityElement.Escape(item.Value.Target));
                    }

                    xMSB.Append("</import>");
                    xMSB.Append("<export>");

                    foreach (KeyValuePair<String, VisioStencilMapEntry> item in visioStencil.ExportMapping)
                    {
                        xMSB.AppendFormat(
                            "<element source=\"{0}\" target=\"{1}\" />",
                            SecurityElement.Escape(item.Value.Source), SecurityElement.Escape(item.Value.Target));
                    }

                    xMSB.Append("</export>");
                    xMSB.Append("</stencil>");
                }

                xMSB.Append("</mapping>");

                // Parsing here validates the built text. A failure throws before fullPath is
                // opened.
                xDoc.LoadXml(xMSB.ToString());

                String fullPath = Path.Combine(
                    UserSettingsProvider.LocalSettingsPath, VISIO_STENCIL_MAPPING_FILE_PATH);

                // FileMode.Create truncates or creates the file, so the whole previous mapping is
                // replaced by this list.
                fStream = new FileStream(
                    fullPath, FileMode.Create, FileAccess.Write);

                xDoc.Save(fStream);
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// Reduces a Visio master name to a base name, looks it up in the default stencil's import
        /// mapping, and turns the target string into an ElementType. Every path that matches
        /// nothing returns ElementType.None.
        /// </summary>
        public ElementType GetBPMNElementType(String masterName)
        {
            // The prefix checks run in order, each on the name as already rewritten. For example,
            // "Proceso.12" becomes "Process", and "Conector dinámico.7" becomes "Dynamic
            // connector". The replacement names contain no dot, so the truncation below leaves
            // them as they are.
            if (masterName.StartsWith("Sequence Flow"))
            {
                masterName = "Sequence Flow";
            }
            if (masterName.StartsWith("Conector dinámico"))
            {
                masterName = "Dynamic connector";
            }
            if (masterName.StartsWith("Proceso."))
            {
                masterName = "Process";
            }
            if (masterName.StartsWith("Proceso predefinido."))
            {
                masterName = "Predefined process";
            }
            // A name starting with "Master.166" is treated the same as one starting with
            // "Documento.", and both become "Document".
            if (masterName.StartsWith("Master.166"))
            {
                masterName = "Document";
            }
            if (masterName.StartsWith("Documento."))
            {
                masterName = "Document";
            }

            #region Remove Numbers .NNN on some master names

            // Cuts at the first dot. "Decision.45" becomes "Decision", and a name with no dot is
            // kept whole. Anything after a dot inside a real name is lost as well.
            if (masterName.Contains("."))
            {
                masterName = masterName.Substring(0, masterName.IndexOf("."));
            }
            #endregion

            // Lookup is by the reduced name, and a master with no import entry gives None.
            // DefaultVisioStencil must not be null at this point.
            if (!DefaultVisioStencil.ImportMapping.ContainsKey(masterName))
            {
                return ElementType.None;
            }

            String target = DefaultVisioStencil.ImportMapping[masterName].Target;

            if (target == null)
            {
                return ElementType.None;
            }

            // The match is exact and case-sensitive. A target spelled differently from these
            // labels, for example "usertask", returns None.
            switch (target)
            {
                case "Diagram":
                    return ElementType.Diagram;
                case "Pool":
                    return ElementType.Pool;
                case "Lane":
                    return ElementType.Lane;
                case "Milestone":
                    return ElementType.Milestone;
                case "DataObject":
                    return ElementType.DataObject;
                case "Group":
                    return ElementType.Group;
                case "Annotation":
                    return ElementType.Annotation;
                case "NoneTask":
                    return ElementType.NoneTask;
                case "UserTask":
                    return ElementType.UserTask;
                case "ServiceTask":
                    return ElementType.ServiceTask;
                case "ReceiveTask":
                    return ElementType.ReceiveTask;
                case "SendTask":
                    return ElementType.SendTask;
                case "ScriptTask":
                    return ElementType.ScriptTask;
                case "ManualTask":
                    return ElementType.ManualTask;
                case "ReferenceTask":
                    return ElementType.ReferenceTask;
                case "EmbeddedSubProcess":
                    return ElementType.EmbeddedSubProcess;
                case "ReusableSubProcess":
                    return ElementType.ReusableSubProcess;
                case "ReferenceSubProcess":
                    return ElementType.ReferenceSubProcess;
                case "DataBasedGateway":
                    return ElementType.DataBasedGateway;
                case "EventBasedGateway":
                    return ElementType.EventBasedGateway;
                case "InclusiveGateway":
                    return ElementType.InclusiveGateway;
                case "ComplexGateway":
                    return ElementType.ComplexGateway;
                case "ParallelGateway":
                    return ElementType.ParallelGateway;
                case "NoneStart":
                    return ElementType.NoneStart;
                case "MessageStart":
                    return ElementType.MessageStart;
                case "TimerStart":
                    return ElementType.TimerStart;
                case "ConditionalStart":
                    return ElementType.ConditionalStart;
                case "SignalStart":
                    return ElementType.SignalStart;
                case "MultipleStart":
                    return ElementType.MultipleStart;
                case "NoneEnd":
                    return ElementType.NoneEnd;
                case "MessageEnd":
                    return ElementType.MessageEnd;
                case "ErrorEnd":
                    return ElementType.ErrorEnd;
                case "CancelEnd":
                    return ElementType.CancelEnd;
                case "CompensateEnd":
                    return ElementType.CompensateEnd;
                case "SignalEnd":
                    return ElementType.SignalEnd;
                case "TerminateEnd":
                    return ElementType.TerminateEnd;
                case "MultipleEnd":
                    return ElementType.MultipleEnd;
                case "NoneIntermediate":
                    return ElementType.NoneIntermediate;
                case "MessageIntermediate":
                    return ElementType.MessageIntermediate;
                case "TimerIntermediate":
                    return ElementType.TimerIntermediate;
                case "CompensateIntermediate":
                    return ElementType.CompensateIntermediate;
                case "ConditionalIntermediate":
                    return ElementType.ConditionalIntermediate;
                case "LinkIntermediate":
                    return ElementType.LinkIntermediate;
                case "SignalIntermediate":
                    return ElementType.SignalIntermediate;
                case "ErrorIntermediate":
                    return ElementType.ErrorIntermediate;
                case "CancelIntermediate":
                    return ElementType.CancelIntermediate;
                case "MultipleIntermediate":
                    return ElementType.MultipleIntermediate;
                case "SequenceFlow":
                    return ElementType.SequenceFlow;
                case "MessageFlow":
                    return ElementType.MessageFlow;
                case "Association":
                    return ElementType.Association;
                default:
                    return ElementType.None;
            }
        }

        /// <summary>
        /// Picks a BPMN type name from the element's runtime type, finds it in the default
        /// stencil's export mapping, and fetches that master from the stencil. It returns null when
        /// the mapping gives no master name, and throws when the element cannot be classified or
        /// the master cannot be fetched.
        /// </summary>
        public Master GetVisioMaster(GraphicalElement element)
        {
            String visioElementType = null;

            // Families are tested in this order and only the first matching branch runs. An
            // element in a family but none of its listed subtypes leaves the name null and ends in
            // the exception at the end of the classification.
            if (element is Swimlane)
            {
                if (element is Pool)
                {
                    visioElementType = "Pool";
                }
                else if (element is Lane)
                {
                    visioElementType = "Lane";
                }
                else if (element is Milestone)
                {
                    visioElementType = "Milestone";
                }
            }
            else if (element is Artifact)
            {
                if (element is DataObject)
                {
                    visioElementType = "DataObject";
                }
                else if (element is Group)
                {
                    visioElementType = "Group";
                }
                else if (element is Annotation)
                {
                    visioElementType = "Annotation";
                }
            }
            else if (element is FlowObject)
            {
                // Tasks, subprocesses and gateways map one-to-one by type. Events instead depend
                // on their trigger or result list.
                if (element is NoneTask)
                {
                    visioElementType = "NoneTask";
                }
                else if (element is UserTask)
                {
                    visioElementType = "UserTask";
                }
                else if (element is ServiceTask)
                {
                    visioElementType = "ServiceTask";
                }
                else if (element is ReceiveTask)
                {
                    visioElementType = "ReceiveTask";
                }
                else if (element is SendTask)
                {
                    visioElementType = "SendTask";
                }
                else if (element is ScriptTask)
                {
                    visioElementType = "ScriptTask";
                }
                else if (element is ManualTask)
                {
                    visioElementType = "ManualTask";
                }
                else if (element is ReferenceTask)
                {
                    visioElementType = "ReferenceTask";
                }
                else if (element is EmbeddedSubProcess)
                {
                    visioElementType = "EmbeddedSubProcess";
                }
                else if (element is ReusableSubProcess)
                {
                    visioElementType = "ReusableSubProcess";
                }
                else if (element is ReferenceSubProcess)
                {
                    visioElementType = "ReferenceSubProcess";
                }
                else if (element is DataBasedGateway)
                {
                    visioElementType = "DataBasedGateway";
                }
                else if (element is EventBasedGateway)
                {
                    visioElementType = "EventBasedGateway";
                }
                else if (element is InclusiveGateway)
                {
                    visioElementType = "InclusiveGateway";
                }
                else if (element is ComplexGateway)
                {
                    visioElementType = "ComplexGateway";
                }
                else if (element is ParallelGateway)
                {
                    visioElementType = "ParallelGateway";
                }
                else if (element is StartEvent)
                {
                    StartEvent startEvent = element as StartEvent;

                    // No triggers gives NoneStart, and more than one gives MultipleStart. A single
                    // trigger is mapped by its detail type. A single trigger of a type not listed,
                    // such as Link, leaves the name null.
                    if (startEvent.Trigger.Count == 0)
                    {
                        visioElementType = "NoneStart";
                    }
                    else if (startEvent.Trigger.Count == 1)
                    {
                        if (startEvent.Trigger[0].EventDetailType == EventDetailType.None)
                        {
                            visioElementType = "NoneStart";
                        }
                        else if (startEvent.Trigger[0].EventDetailType == EventDetailType.Message)
                        {
                            visioElementType = "MessageStart";
                        }
                        else if (startEvent.Trigger[0].EventDetailType == EventDetailType.Timer)
                        {
                            visioElementType = "TimerStart";
                        }
                        else if (startEvent.Trigger[0].EventDetailType == EventDetailType.Conditional)
                        {
                            visioElementType = "ConditionalStart";
                        }
                        else if (startEvent.Trigger[0].EventDetailType == EventDetailType.Signal)
                        {
                            visioElementType = "SignalStart";
                        }
                        else if (startEvent.Trigger[0].EventDetailType == EventDetailType.Multiple)
                        {
                            visioElementType = "MultipleStart";
                        }
                    }
                    else if (startEvent.Trigger.Count > 1)
                    {
                        visioElementType = "MultipleStart";
                    }
                }
                else if (element is EndEvent)
                {
                    EndEvent endEvent = element as EndEvent;

                    // Same counting rule as for start events, applied to Result. Exactly one Error
                    // result gives ErrorEnd, and two results of any types give MultipleEnd.
                    if (endEvent.Result.Count == 0)
                    {
                        visioElementType = "NoneEnd";
                    }
                    else if (endEvent.Result.Count == 1)
                    {
                        if (endEvent.Result[0].EventDetailType == EventDetailType.None)
                        {
                            visioElementType = "NoneEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Message)
                        {
                            visioElementType = "MessageEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Error)
                        {
                            visioElementType = "ErrorEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Cancel)
                        {
                            visioElementType = "CancelEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Compensate)
                        {
                            visioElementType = "CompensateEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Signal)
                        {
                            visioElementType = "SignalEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Terminate)
                        {
                            visioElementType = "TerminateEnd";
                        }
                        else if (endEvent.Result[0].EventDetailType == EventDetailType.Multiple)
                        {
                            visioElementType = "MultipleEnd";
                        }
                    }
                    else if (endEvent.Result.Count > 1)
                    {
                        visioElementType = "MultipleEnd";
                    }
                }
                else if (element is IntermediateEvent)
                {
                    IntermediateEvent intermediateEvent = element as IntermediateEvent;

                    // Same counting rule using Trigger. The single-trigger list is longer here,
                    // covering Compensate, Link, Error and Cancel as well.
                    if (intermediateEvent.Trigger.Count == 0)
                    {
                        visioElementType = "NoneIntermediate";
                    }
                    else if (intermediateEvent.Trigger.Count == 1)
                    {
                        if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.None)
                        {
                            visioElementType = "NoneIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Message)
                        {
                            visioElementType = "MessageIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Timer)
                        {
                            visioElementType = "TimerIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Compensate)
                        {
                            visioElementType = "CompensateIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Conditional)
                        {
                            visioElementType = "ConditionalIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Link)
                        {
                            visioElementType = "LinkIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Signal)
                        {
                            visioElementType = "SignalIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Error)
                        {
                            visioElementType = "ErrorIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Cancel)
                        {
                            visioElementType = "CancelIntermediate";
                        }
                        else if (intermediateEvent.Trigger[0].EventDetailType == EventDetailType.Multiple)
                        {
                            visioElementType = "MultipleIntermediate";
                        }
                    }
                    else if (intermediateEvent.Trigger.Count > 1)
                    {
                        visioElementType = "MultipleIntermediate";
                    }
                }
            }
            else if (element is ConnectingObject)
            {
                // Connectors are tested last. An element in none of the four families also reaches
                // the check below with a null name.
                if (element is SequenceFlow)
                {
                    visioElementType = "SequenceFlow";
                }
                else if (element is MessageFlow)
                {
                    visioElementType = "MessageFlow";
                }
                else if (element is Association)
                {
                    visioElementType = "Association";
                }
            }

            // Reached whenever no branch assigned a name, so the value passed to the exception is
            // always null here.
            if (String.IsNullOrEmpty(visioElementType))
            {
                throw new VisioException(VisioExceptionType.CorruptProcessDefinition, visioElementType);
            }

            VisioStencilMapEntry exportEntry;
            // A missing export key and an entry with an empty target both lead to the null return
            // below, not to an exception. Callers must handle a null master.
            String masterName = DefaultVisioStencil.ExportMapping.TryGetValue(visioElementType, out exportEntry) ? exportEntry.Target : null;

            if (string.IsNullOrEmpty(masterName))
            {
                return null;
            }
            // Any failure from GetMaster is replaced by a StencilStileMissing exception that
            // carries the master name; the original exception is not kept.
            try
            {
                return DefaultVisioStencil.GetMaster(masterName);
            }
            catch (Exception)
            {
                throw new VisioException(VisioExceptionType.StencilStileMissing, masterName);
            }
        }
        /// <summary>
        /// Copies only the two paths from newStencil into the current default stencil, leaving its
        /// name and mappings unchanged. It does nothing when no default is found, and nothing is
        /// written to disk until SaveStencils runs.
        /// </summary>
        public void UpdateDefaultStencilProperties(VisioStencil newStencil)
        {
            VisioStencil oldStencil = DefaultVisioStencil;

            if (oldStencil != null)
            {
                oldStencil.StencilPath = newStencil.StencilPath;
                oldStencil.TemplatePath = newStencil.TemplatePath;
            }
        }

        #endregion
    }
}
