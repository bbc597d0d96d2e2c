using System.Collections.Generic;
using Microsoft.Office.Interop.Visio;
using PrireNor.PM.BPMN;
using PrireNor.PM.ApplicationInfo;
using System.Resources;
using PrireNor.PM.Util;
using PrireNor.PM.BusinessEntities;

namespace PrireNor.PM.Visio
{
    /// <summary>
    /// Clase que representa un Documento de Visio 
    /// </summary>
    public class VisioDocument
    {
        public const short Units = (short)VisUnitCodes.visPoints;
        public const short  Rounded = 2;

        private Document document;
        /// <summary>
        /// Documento en Visio
        /// </summary>
        public Document Document
        {
            get { return document; }
        }

        private VisioApplication visioApp;
        /// <summary>
        /// Aplicacion de Visio
        /// </summary>
        public VisioApplication Application
        {
            get { return visioApp; }
        }

        private List<VisioDiagram> diagrams = new List<VisioDiagram>();

        /// <summary>
        /// Hojas del Diagrama
        /// </summary>
        public List<VisioDiagram> Diagrams
        {
            get { return diagrams; }
        }

        /// <summary>
        /// Crea una instancia de VisioDocument
        /// </summary>
        /// <param name="document">Documento Visio</param>
        /// <param name="visioApp">Aplicación de Visio</param>
        public VisioDocument(Document document, VisioApplication visioApp)
        {
            //Valida campos nulos
            if (document == null)
            {
                throw new VisioException(VisioExceptionType.InvalidVisioDocument);
            }
            if (visioApp == null)
            {
                throw new VisioException(VisioExceptionType.InvalidVisioApplication);
            }
            // Both fields are non-null from here on; a null argument raises VisioException with
            // the matching type.
            this.document = document;
            this.visioApp = visioApp;
        }

        /// <summary>
        /// Procesa el documento de Visio para importarlo a un diagrama de procesos
        /// </summary>
        public void ProcessVisioFileForImport()
        {
            //Recupera todas las paginas del documento
            foreach (Microsoft.Office.Interop.Visio.Page vPage in document.Pages)
            {
                //Crea un diagrama a partir de la hoja
                VisioDiagram diagram = new VisioDiagram(this, vPage);
                //Procesa el diagrama
                diagram.ProcessDiagramForImport();
                //Agrega el diagrama al documento
                diagrams.Add(diagram);
            }
        }

        /// <summary>
        /// Obtiene los diagramas del documento de Visio
        /// </summary>
        /// <returns>Lista de diagramas del documento de Visio</returns>
        public List<BusinessProcessDiagram> GetDiagrams()
        {
            List<BusinessProcessDiagram> diagramList = new List<BusinessProcessDiagram>();
            // One BusinessProcessDiagram per imported page, in page order. Each call builds new
            // objects from the Visio shapes.
            foreach (VisioDiagram vDiagram in diagrams)
            {
                //Agrega el diagrama en la hoja a la lista de diagramas
                diagramList.Add(vDiagram.GetDiagram());
            }
            return diagramList;
        }

        /// <summary>
        /// Construye el documento de Visio a partir de un Proyecto
        /// </summary>
        /// <param name="project">Proyecto a partir del cual se construye el documento</param>
        public void BuildVisioDocument(Project project)
        {

            // Starts a new list, so diagrams from earlier imports or builds are dropped.
            diagrams = new List<VisioDiagram>();
            //Recorre los diagramas del proyecto
            int i = 0;
            // i counts the pages used and carries on into the subprocess loop, so subprocess pages
            // follow the diagram pages. No pages are added here. The document must already hold
            // one page per diagram and per embedded subprocess.
            foreach(BusinessProcessDiagram BPMNDiagram in project.Diagrams)
            {
                //Exporta los diagramas a las páginas del documento.
                Microsoft.Office.Interop.Visio.Page vPage = null;
                if (i == 0)
                {
                    // The first diagram goes to the active page, or to page 1 when there is no
                    // active page. Pages is 1-based, so every later diagram uses i + 1.
                    vPage = visioApp.VisioApp.ActivePage;
                    if (vPage == null)
                    {
                        vPage = document.Pages[1];
                    }
                }
                else
                {
                    vPage = document.Pages[i + 1];
                }
                //Si la página no es nula, crea un diagrama de Visio con la página.
                if (vPage != null)
                {
                    try
                    {
                        // If setting the name throws, the suffixes _1 to _100 are tried in turn
                        // and the first accepted one is kept. If all of them fail, the page keeps
                        // its current name.
                        vPage.Name = BPMNDiagram.Name;
                    }
                    catch
                    {
                        for (int j = 1; j <= 100; j++)
                        {
                            try
                            {
                                vPage.Name = string.Format("{0}_{1}", BPMNDiagram.Name, j);
                                break;
                            }
                            catch
                            {
                            }
                        }
                    }
                    VisioDiagram vDiagram = new VisioDiagram(this, vPage);
                    vDiagram.BuildVisioDiagram(BPMNDiagram);
                    //Agrega el diagrama en la hoja a la lista de diagramas
                    diagrams.Add(vDiagram);
                }
                i++;
            }            

            //Recorre los diagramas del proyecto
            foreach (BusinessProcessDiagram BPMNDiagram in project.Diagrams)
            {
                // Each embedded subprocess gets its own page after all top-level diagrams.
                List<EmbeddedSubProcess> embeddedSubProcesses = BPMNDiagram.GetEmbeddedSubProcesses(true);
                //Recorre los subprocesos embebidos del diagrama
                foreach (EmbeddedSubProcess embeddedSubProcess in embeddedSubProcesses)
                {
                    //Exporta los diagramas a las páginas del documento.
                    Microsoft.Office.Interop.Visio.Page vPage = null;
                    if (i == 0)
                    {
                        vPage = visioApp.VisioApp.ActivePage;
                        if (vPage == null)
                        {
                            vPage = document.Pages[1];
                        }
                    }
                    else
                    {
                        vPage = document.Pages[i + 1];
                    }
                    //Si la página no es nula, crea un diagrama de Visio con la página.
                    if (vPage != null)
                    {
                        try
                        {
                            // Same renaming fallback as for top-level diagrams.
                            vPage.Name = embeddedSubProcess.Name;
                        }
                        catch
                        {
                            for (int j = 1; j <= 100; j++)
                            {
                                try
                                {
                                    vPage.Name = string.Format("{0}_{1}", embeddedSubProcess.Name, j);
                                    break;
                                }
                                catch
                                {
                                }
                            }
                        }
                        VisioDiagram vDiagram = new VisioDiagram(this, vPage);
                        vDiagram.BuildVisioDiagram(embeddedSubProcess);
                        //Agrega el diagrama en la hoja a la lista de diagramas
                        diagrams.Add(vDiagram);
                    }
                    i++;
                }
            }
        }
    }
    /// <summary>
    /// Comparador de shapes por los valores de su ubicación
    /// </summary>
    public class VisioShapeLocationComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compara la ubicación física de dos objetos VisioShape
        /// </summary>
        public int Compare(object x, object y)
        {
            // Orders by X ascending, then by Y ascending. If either argument is not a VisioShape,
            // the two compare equal.
            VisioShape vShape1 = x as VisioShape;
            VisioShape vShape2 = y as VisioShape;
            if (vShape1 != null && vShape2 != null)
            {
                System.Drawing.Point location1 = vShape1.Location;
                System.Drawing.Point location2 = vShape2.Location;
                //Compara valores en X
                if (location1.X < location2.X)
                {
                    return -1;
                }
                if (location1.X > location2.X)
                {
                    return 1;
                }

                //Compara valores en Y
                if (location1.Y < location2.Y)
                {
                    return -1;
                }
                if (location1.Y > location2.Y)
                {
                    return 1;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Comparador de shapes por los valores de su ubicación en X luego por valores en Y descendentemente
    /// </summary>
    public class VisioShapeDescYLocationComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compara la ubicación física de dos objetos VisioShape
        /// </summary>
        public int Compare(object x, object y)
        {
            // Same as VisioShapeLocationComparer except that shapes with equal X are ordered by
            // larger Y first.
            VisioShape vShape1 = x as VisioShape;
            VisioShape vShape2 = y as VisioShape;
            if (vShape1 != null && vShape2 != null)
            {
                System.Drawing.Point location1 = vShape1.Location;
                System.Drawing.Point location2 = vShape2.Location;
                //Compara valores en X
                if (location1.X < location2.X)
                {
                    return -1;
                }
                if (location1.X > location2.X)
                {
                    return 1;
                }

                //Compara valores en Y
                if (location1.Y > location2.Y)
                {
                    return -1;
                }
                if (location1.Y < location2.Y)
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
