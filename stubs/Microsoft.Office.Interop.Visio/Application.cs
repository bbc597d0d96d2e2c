// Stand-in for Microsoft Visio's COM object model: the application and its open documents, held in memory.
// Visio is not on these machines and Mono has no COM. Only the members that PrireNor.PM.Visio calls are here.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Declares the Application member, which a class named Application can't hold itself
    /// </summary>
    public abstract class ApplicationBase
    {
        /// <summary>
        /// Gets the application
        /// </summary>
        public Application Application
        {
            get { return (Application)this; }
        }
    }

    /// <summary>
    /// A Visio application running in memory
    /// </summary>
    public class Application : ApplicationBase
    {
        bool visible = true;
        /// <summary>
        /// Gets or sets whether the application window is shown
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Gets the version of the application
        /// </summary>
        public string Version
        {
            // The version is fixed here, unlike Visio, which reports the installed version.
            get { return "12.0"; }
        }

        /// <summary>
        /// Gets the language code of the application (English, United States)
        /// </summary>
        public int Language
        {
            get { return 1033; }
        }

        Documents documents = new Documents();
        /// <summary>
        /// Gets the open documents
        /// </summary>
        public Documents Documents
        {
            get { return documents; }
        }

        /// <summary>
        /// Gets the page shown in the active window: the first page of the drawing last opened or added, while it is open
        /// </summary>
        public Page ActivePage
        {
            get { return documents.ActivePage; }
        }

        /// <summary>
        /// Closes every document
        /// </summary>
        public void Quit()
        {
            // Here this only closes the documents, while Visio's Quit also ends the application.
            foreach (Document document in documents.ToArray())
            {
                document.Close();
            }
        }
    }

    /// <summary>
    /// The open documents of an application
    /// </summary>
    public class Documents
    {
        List<Document> documents = new List<Document>();
        Document activeDocument;

        /// <summary>
        /// Opens a drawing or a stencil file written by Document.SaveAsEx
        /// </summary>
        /// <param name="fileName">The file</param>
        /// <param name="flags">VisOpenSaveArgs: a docked or hidden document gets no window of its own</param>
        public Document OpenEx(string fileName, short flags)
        {
            return Open(Document.Read(this, fileName), (flags & (short)(VisOpenSaveArgs.visOpenDocked | VisOpenSaveArgs.visOpenHidden)) == 0);
        }

        /// <summary>
        /// Adds a new drawing with one page
        /// </summary>
        /// <param name="templateName">The template: "" for none</param>
        public Document Add(string templateName)
        {
            // The template name is ignored here, unlike Visio, which builds the new drawing from
            // that template.
            Document document = new Document(this);
            document.Pages.Add();
            return Open(document, true);
        }

        Document Open(Document document, bool inWindow)
        {
            documents.Add(document);
            if (inWindow)
            {
                activeDocument = document;
            }
            return document;
        }

        internal Page ActivePage
        {
            get { return documents.Contains(activeDocument) && activeDocument.Pages.Count > 0 ? activeDocument.Pages[1] : null; }
        }

        internal void Remove(Document document)
        {
            documents.Remove(document);
        }

        internal Document[] ToArray()
        {
            return documents.ToArray();
        }
    }
}
