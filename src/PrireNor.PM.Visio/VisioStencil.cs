using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using PrireNor.PM.Resources;

namespace PrireNor.PM.Visio
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Class with general information about a Visio Stencil
    /// </summary>
    public class VisioStencil
    {
        // Constructor

        public VisioStencil(VisioApplication visioApp)
        {
            this.visioApp = visioApp;
        }

        // Properties

        string name;

        /// <summary>
        /// Gets or sets the name of the stencil
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        string stencilPath;

        /// <summary>
        /// Gets or sets the stencil path
        /// </summary>
        public string StencilPath
        {
            get { return stencilPath; }
            set { stencilPath = value; }
        }

        string templatePath;

        /// <summary>
        /// Gets or sets the template path
        /// </summary>
        public string TemplatePath
        {
            get { return templatePath; }
            set { templatePath = value; }
        }

        Dictionary<string, VisioStencilMapEntry> importMapping;

        /// <summary>
        /// Gets or sets the master mapping
        /// </summary>
        /// <value>The master mapping.</value>
        public Dictionary<string, VisioStencilMapEntry> ImportMapping
        {
            get 
            {
                if (importMapping == null)
                {
                    importMapping = new Dictionary<string, VisioStencilMapEntry>();
                }

                return importMapping;
            }
            set { importMapping = value; }
        }

        Dictionary<string, VisioStencilMapEntry> exportMapping;

        /// <summary>
        /// Gets or sets the export mapping
        /// </summary>
        public Dictionary<string, VisioStencilMapEntry> ExportMapping
        {
            get
            {
                if (exportMapping == null)
                {
                    exportMapping = new Dictionary<string, VisioStencilMapEntry>();
                }

                return exportMapping;
            }
            set { exportMapping = value; }
        }

        // We don't support multiple stencils in a future
        Visio.Masters visioMasters;
        /// <summary>
        /// Gets or sets just the visio masters from a document
        /// </summary>
        public Visio.Masters VisioMasters
        {
            get
            {
                if (visioMasters == null || visioMasters.Count == 0 && stencilPath.Length > 0)
                {
                    Visio.Document document = this.visioApp.VisioApp.Documents.OpenEx(stencilPath, (short)Microsoft.Office.Interop.Visio.VisOpenSaveArgs.visOpenHidden);
                    visioMasters = document.Masters;
                }
                return visioMasters;
            }
        }

        VisioApplication visioApp;
        /// <summary>
        /// Gets or sets the VisioApp
        /// </summary>
        public VisioApplication VisioApp
        {
            get { return visioApp; }
        }

        // Methods

        /// <summary>
        /// Find a visio master by name for any of the stencils
        /// </summary>
        /// <param name="masterName">Master's name</param>
        /// <returns>Return the Visio Master when exist in the stencil, otherwise null</returns>
        public Visio.Master GetMaster(string masterName)
        {
            Visio.Master master = null;
            try
            {
                master = this.VisioMasters.get_ItemU(masterName);
            }
            catch
            {
                // Do nothing
            }

            return master;
        }
    }
}
