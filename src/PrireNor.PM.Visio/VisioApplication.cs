/*
 * Starts a hidden Visio process from the executable path found in the registry, attaches to its
 * running COM object and loads stencils, then either reads a Visio file into business process
 * diagrams or writes a project out as a new Visio file. Start must run first, because
 * ImportVisioFile and ExportVisioFile depend on the visioApp and stencilManager fields it sets.
 * The workingDocument field is shared state: LoadVisioDocument or CreateVisioDocument fills it,
 * and ShutDown, CloseActualDocument and Dispose close it. Both import and export call ShutDown in
 * a finally block, so the Visio process is asked to close, or is killed, at the end of one
 * operation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Win32;
using PrireNor.PM.BPMN;
using PrireNor.PM.BusinessEntities;
using PrireNor.PM.Resources.Visio;
using PrireNor.PM.Util;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Visio Application
    /// </summary>
    public class VisioApplication : IDisposable
    {
        // Attributes
        Visio.Application visioApp;
        /// <summary>
        /// Gets or sets the Visio Application
        /// </summary>
        public Visio.Application VisioApp
        {
            get { return visioApp; }
        }

        /// <summary>
        /// Process launched by Start; ShutDown closes or kills it and Dispose releases the handle.
        /// </summary>
        Process visioProcess;
        /// <summary>
        /// Gets the Visio Process
        /// </summary>
        public Process VisioProcess
        {
            get { return visioProcess; }
        }

        /// <summary>
        /// Stays null until LoadVisioDocument or CreateVisioDocument runs; any earlier document is
        /// closed before it is replaced.
        /// </summary>
        VisioDocument workingDocument;
        /// <summary>
        /// Gets the working document
        /// </summary>
        public VisioDocument WorkingDocument
        {
            get { return workingDocument; }
        }

        VisioStencilManager stencilManager;
        /// <summary>
        /// Gets the stencil manager
        /// </summary>
        public VisioStencilManager StencilManager
        {
            get { return stencilManager; }
        }

        string visioPath;
        /// <summary>
        /// Gets the path for the visio executable
        /// </summary>
        public string VisioPath
        {
            get { return visioPath; }
        }

        /// <summary>
        /// Gets the folder of the visio application
        /// </summary>
        public string VisioFolder
        {
            // Before Start, visioPath is null and Path.GetDirectoryName returns null here.
            get { return System.IO.Path.GetDirectoryName(visioPath); }
        }

        string visioVersion;
        /// <summary>
        /// Gets or sets the visio version
        /// </summary>
        public string VisioVersion
        {
            get { return visioVersion; }
            // Start overwrites any value set here with the result of GetVisioVersion.
            set { visioVersion = value; }
        }

        // Methods

        /// <summary>
        /// Starts the application.
        /// </summary>
        public void Start(Form parentForm)
        {
            // Throws VisioNotInstalled when the registry has no Visio.Drawing\CurVer key, which
            // happens before any process is started.
            visioPath = GetVisioPath();

            // Start visio process
            ProcessStartInfo si = new ProcessStartInfo();
            si.WindowStyle = ProcessWindowStyle.Hidden;
            si.FileName = visioPath;
            // Starts the executable hidden and with /nologo, so no window or splash screen appears
            // while the process is automated.
            si.Arguments = "/nologo";

            this.visioProcess = System.Diagnostics.Process.Start(si);

            // Get visio object
            try
            {
                // If attaching fails, ShutDown(true) ends the process that was just started
                // without closing any document, and the rethrow keeps the original VisioException.
                this.visioApp = GetVisioObject(parentForm);
            }
            catch
            {
                ShutDown(true);
                throw;
            }
            this.visioApp.Visible = false;
            // Only major versions 10, 11 and 12 pass; any other version throws
            // InvalidVisioVersion.
            this.visioVersion = GetVisioVersion();

            // The stencil manager receives this instance so that stencils can open documents
            // through VisioApp, and LoadStencils must run before ExportVisioFile reads
            // DefaultVisioStencil.
            stencilManager = new VisioStencilManager(this);
            stencilManager.LoadStencils();
        }

        /// <summary>
        /// Shut down visio
        /// </summary>
        public void ShutDown(bool skipClose)
        {
            try
            {
                // When skipClose is true, the document is not closed. Errors are swallowed so that
                // the process step below still runs.
                if (!skipClose && workingDocument != null && workingDocument.Document != null)
                {
                    workingDocument.Document.Close();
                }
            }
            catch
            {
                // Do nothing
            }

            try
            {
                // CloseMainWindow only sends a close request; when it returns false, the process
                // is killed outright. Any exception is ignored.
                if (visioProcess != null && !visioProcess.CloseMainWindow())
                {
                    visioProcess.Kill();
                }
            }
            catch
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Processes a visio file
        /// </summary>
        /// <param name="fileName"></param>
        public List<BusinessProcessDiagram> ImportVisioFile(string fileName)
        {
            // Import visio file and returns a collection of Business Process Diagram
            try
            {
                // visioApp is set only by a successful Start.
                if (this.visioApp == null)
                {
                    throw new VisioException(VisioExceptionType.VisioNotDetected);
                }

                if (!System.IO.File.Exists(fileName))
                {
                    throw new VisioException(VisioExceptionType.VisioFileDoesNotExist, fileName);
                }

                // Opens the file read-only and replaces any current working document.
                this.LoadVisioDocument(fileName);

                workingDocument.ProcessVisioFileForImport();                       
                
                return workingDocument.GetDiagrams();
            }
            finally
            {
                // Runs on success and on failure, so Start is needed again before Visio is used
                // for another import or export.
                ShutDown(true);
            }
        }

        /// <summary>
        /// Exports to visio file.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="fileName">Name of the file.</param>
        public void ExportVisioFile(Project project, string fileName)
        {
            if (project == null)
            {
                // A null project returns before the try block, so ShutDown is not called and the
                // Visio process stays running.
                return;
            }

            try
            {
                // Validate visio process
                if (this.visioApp == null)
                {
                    throw new VisioException(VisioExceptionType.VisioNotDetected);
                }                

                // Validate stencil detection
                if (String.IsNullOrEmpty(stencilManager.DefaultVisioStencil.StencilPath) && stencilManager.DefaultVisioStencil.Name != "Visio Basic Flowchart")
                {
                    // Thrown when the default stencil has no path and its name is not "Visio Basic
                    // Flowchart"; that name is the only one accepted without a stencil path.
                    throw new VisioException(VisioExceptionType.VisioBPMNStencilNotDetected);
                }

                // One page is needed for each user diagram plus one for each embedded subprocess;
                // for example, 3 diagrams holding 2 embedded subprocesses in total give 5 pages.
                Int32 userDiagramCount = project.Diagrams.Count;
                int embeddedDiagramCount = 0;
                foreach (BusinessProcessDiagram diagram in project.Diagrams)
                {
                    List<EmbeddedSubProcess> embeddedProcessElements = diagram.GetEmbeddedSubProcesses(true);
                    embeddedDiagramCount += embeddedProcessElements.Count;
                }

                Int32 totalDiagramCount = userDiagramCount + embeddedDiagramCount;

                CreateVisioDocument(totalDiagramCount);

                workingDocument.BuildVisioDocument(project);

                try
                {
                    // Saves under the caller's file name; the working copy opened from the temp
                    // folder is left unchanged.
                    this.workingDocument.Document.SaveAsEx(fileName, (short)Visio.VisSaveAsFlags.visSaveAsWS);
                }
                catch (Exception)
                {
                    // Any save failure is reported as VisioFileInUse, whatever its cause; the
                    // finally block below then calls ShutDown again, and its errors are swallowed.
                    ShutDown(true);
                    throw new ApplicationException(Messages.VisioFileInUse);
                }
            }
            finally
            {
                // Tries to close the working document and then ends the process, both on success
                // and after any exception.
                ShutDown(false);
            }
        }

        /// <summary>
        /// Loads a visio document to work with
        /// </summary>
        /// <param name="fileName"></param>
        void LoadVisioDocument(string fileName)
        {
            if (workingDocument != null)
            {
                workingDocument.Document.Close();
                workingDocument = null;
            }

            try
            {
                // Any failure to open, such as a locked or unreadable file, is rethrown as
                // VisioFileDoesNotExist with the file name.
                Visio.Document document = this.VisioApp.Documents.OpenEx(fileName, (short)Visio.VisOpenSaveArgs.visOpenRO);
                workingDocument = new VisioDocument(document, this);
            }
            catch
            {
                throw new VisioException(VisioExceptionType.VisioFileDoesNotExist, fileName);
            }
        }

        /// <summary>
        /// Creates a visio document 
        /// </summary>
        /// <param name="diagramCount">Quantity of diagrams to create the base visio document with </param>
        void CreateVisioDocument(Int32 diagramCount)
        {
            Visio.Document document = null;           

            //Verify Visio default template: create or open process visio basic flowchar (visdoc)
            if (String.IsNullOrEmpty(stencilManager.DefaultVisioStencil.TemplatePath))
            {
                // didn't found BPMN Visio template or stencil
                // newe open visio document (visdoc)
                document = this.VisioApp.Documents.Add("");
                // The stencil is copied into Project.TEMP_PATH by plain concatenation, so
                // TEMP_PATH must end with a path separator; an existing copy is reused and not
                // refreshed.
                string tempStencilFile = Project.TEMP_PATH + System.IO.Path.GetFileName(stencilManager.DefaultVisioStencil.StencilPath);

                if (!System.IO.File.Exists(tempStencilFile))
                {                   
                    string destinationFolder = System.IO.Path.GetDirectoryName(tempStencilFile);

                    if (!System.IO.Directory.Exists(destinationFolder))
                    {
                        System.IO.Directory.CreateDirectory(destinationFolder);
                    }

                    System.IO.File.Copy(stencilManager.DefaultVisioStencil.StencilPath, tempStencilFile, true);
                }

                // The read-only and docked flags are added together to combine them, so the
                // stencil's masters are open beside the blank drawing.
                this.VisioApp.Documents.OpenEx(tempStencilFile, (short)Visio.VisOpenSaveArgs.visOpenRO + (short)Visio.VisOpenSaveArgs.visOpenDocked);
            }
            else
            {
                // found BPMN Visio template or stencil vssx suffix
                string tempTemplateFile = Project.TEMP_PATH + System.IO.Path.GetFileName(stencilManager.DefaultVisioStencil.TemplatePath);

                if (!System.IO.File.Exists(tempTemplateFile))
                {
                    string destinationFolder = System.IO.Path.GetDirectoryName(tempTemplateFile);

                    if (!System.IO.Directory.Exists(destinationFolder))
                    {
                        System.IO.Directory.CreateDirectory(destinationFolder);
                    }

                    System.IO.File.Copy(stencilManager.DefaultVisioStencil.TemplatePath, tempTemplateFile, true);
                }

                // open visio document
                document = this.VisioApp.Documents.OpenEx(tempTemplateFile, (short)Visio.VisOpenSaveArgs.visOpenRW);
            }

            // Runs diagramCount − 1 times: for 5 diagrams it adds 4 pages to those the document
            // already has, and for 0 or 1 it adds none.
            for (int i = 0; i < diagramCount - 1; i++)
            {
                document.Pages.Add();
            }

            // Create visio document
            workingDocument = new VisioDocument(document, this);
        }

        /// <summary>
        /// Close Actual Document
        /// </summary>
        void CloseActualDocument()
        {
            // Called by Dispose; the document is closed before the reference is dropped.
            if (workingDocument != null)
            {
                workingDocument.Document.Close();
                workingDocument = null;
            }
        }

        /// <summary>
        /// Gets the visio path
        /// </summary>
        /// <returns></returns>
        protected virtual string GetVisioPath()
        {
            string visioPath = string.Empty;

            // The default value of CurVer names the current versioned ProgID, whose CLSID subkey
            // leads to the LocalServer32 entry that holds the executable path.
            RegistryKey visioKey = Registry.ClassesRoot.OpenSubKey("Visio.Drawing\\CurVer");

            if (visioKey == null)
            {
                throw new VisioException(VisioExceptionType.VisioNotInstalled);
            }

            // On 64-bit Windows 7 or later, the class is looked up under Wow6432Node, which is the
            // 32-bit registry view.
            if(OS.IsSevenOrGreaterX64())
            {
                RegistryKey gClsId = Registry.ClassesRoot.OpenSubKey(visioKey.GetValue("") + "\\CLSID");
                RegistryKey cClsId = Registry.ClassesRoot.OpenSubKey("Wow6432Node\\CLSID\\" + gClsId.GetValue("") + "\\LocalServer32");

                visioPath = cClsId.GetValue("").ToString();
                cClsId.Close();
                gClsId.Close();
            }
            else
            {
                RegistryKey gClsId = Registry.ClassesRoot.OpenSubKey(visioKey.GetValue("") + "\\CLSID");
                RegistryKey cClsId = Registry.ClassesRoot.OpenSubKey("CLSID\\" + gClsId.GetValue("") + "\\LocalServer32");

                visioPath = cClsId.GetValue("").ToString();
                cClsId.Close();
                gClsId.Close();
            }
            visioKey.Close();
            return visioPath;
        }

        /// <summary>
        /// Gets the visio version
        /// </summary>
        /// <returns></returns>
        string GetVisioVersion()
        {
            // 11~12

            string version = this.visioApp.Application.Version;
            // Matches by prefix, so "12.0" returns "12" while "14.0" falls through to the
            // exception with the full version string.
            if (version.StartsWith("12"))
            {
                return "12";
            }
            else if(version.StartsWith("11"))
            {
                return "11";
            }
            else if (version.StartsWith("10"))
            {
                return "10";
            }
            else
            {
                throw new VisioException(VisioExceptionType.InvalidVisioVersion, version);
            }
        }

        /// <summary>
        /// Gets the visio object
        /// </summary>
        /// <returns></returns>
        protected virtual Visio.Application GetVisioObject(Form parentForm)
        {
            Visio.Application vsoApplication = null;
            int isVisioNotYetStarted = 0;
            int startTimes = 0;
            int maxStartTimes = 20;
            int smallSleep = 500;
            // The first lookup waits 500 ms after the process starts, and the parent form is
            // activated so it stays in front of the hidden Visio process.
            Thread.Sleep(smallSleep);
            if (parentForm != null)
            {
                parentForm.Activate();
            }
            while (true)
            {
                try
                {
                    // The flag is set just before GetActiveObject, so a failure in that call
                    // counts as Visio not being registered yet and leads to a retry.
                    isVisioNotYetStarted = 1;
                    vsoApplication = (Visio.Application)System.Runtime.InteropServices.Marshal.GetActiveObject("Visio.Application");
                    isVisioNotYetStarted = 0;
                    return vsoApplication;
                }
                catch (Exception e)
                {
                    if (isVisioNotYetStarted == 1)
                    {
                        startTimes++;
                        // Gives up to 20 attempts, each after a 500 ms sleep, which is about 10
                        // seconds in total before CannotCreateVisioApplication is thrown.
                        if (startTimes < maxStartTimes)
                        {
                            // Wait until visio is started
                            Thread.Sleep(smallSleep);
                            if (parentForm != null)
                            {
                                parentForm.Activate();
                            }
                        }
                        else
                        {
                            // The inner message becomes AditionalInformation;
                            // VisioException.Message still comes only from the resource named by
                            // the exception type.
                            throw new VisioException(VisioExceptionType.CannotCreateVisioApplication, e.Message);
                        }
                    }
                    else
                    {
                        throw new VisioException(VisioExceptionType.CannotCreateVisioApplication);
                    }
                }
            }
        }

        # region IDisposable implementation
        public void Dispose()
        {
            try
            {
                CloseActualDocument();
                // If Start never ran, VisioApp is null and this throws, but the catch block
                // ignores it.
                this.VisioApp.Quit();
            }
            catch
            {
                // Do nothing
            }
            finally
            {
                visioApp = null;

                if (visioProcess != null)
                {
                    // Process.Close frees the handle only and does not end the process; ending it
                    // is left to ShutDown.
                    visioProcess.Close();
                }
            }
        }
        # endregion
    }
}
