// Stand-in for Microsoft Visio's COM object model: documents, their pages and masters, and the stand-in's own drawing file.
// A drawing or stencil file is plain XML (see README): <drawing> holds <master name nameU> and <page name> elements;
// a page holds its page-sheet <cell>s and <shape id guid master text> elements with <cell name value> (in millimetres)
// and <connect from="begin|end" to="shape id">. A stencil file holds masters only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// A drawing or a stencil
    /// </summary>
    public class Document
    {
        Documents documents;

        internal Document(Documents documents)
        {
            this.documents = documents;
            this.pages = new Pages(this);
        }

        Pages pages;
        /// <summary>
        /// Gets the pages
        /// </summary>
        public Pages Pages
        {
            get { return pages; }
        }

        Masters masters = new Masters();
        /// <summary>
        /// Gets the masters: those of a stencil, or those that the shapes of a drawing were dropped from
        /// </summary>
        public Masters Masters
        {
            get { return masters; }
        }

        /// <summary>
        /// Writes the whole document to a file
        /// </summary>
        public void SaveAsEx(string fileName, short flags)
        {
            // Here the flags are ignored and the file is this XML, while Visio writes its own
            // drawing formats.
            XElement drawing = new XElement("drawing");
            foreach (Master master in masters)
            {
                drawing.Add(new XElement("master", new XAttribute("name", master.Name), new XAttribute("nameU", master.NameU)));
            }
            foreach (Page page in pages)
            {
                XElement pageElement = new XElement("page", new XAttribute("name", page.Name), WriteCells(page.PageSheet));
                foreach (Shape shape in page.Shapes)
                {
                    XElement shapeElement = new XElement("shape", new XAttribute("id", shape.ID),
                        new XAttribute("guid", shape.get_UniqueID((short)VisUniqueIDArgs.visGetGUID)), new XAttribute("text", shape.Text));
                    if (shape.Master != null)
                    {
                        shapeElement.Add(new XAttribute("master", shape.Master.Name));
                    }
                    shapeElement.Add(WriteCells(shape));
                    foreach (Connect connect in shape.Connects)
                    {
                        shapeElement.Add(new XElement("connect",
                            new XAttribute("from", connect.FromPart == (short)VisFromParts.visBegin ? "begin" : "end"), new XAttribute("to", connect.ToSheet.ID)));
                    }
                    pageElement.Add(shapeElement);
                }
                drawing.Add(pageElement);
            }
            drawing.Save(fileName);
        }

        /// <summary>
        /// Closes the document; nothing happens when it is closed already
        /// </summary>
        public void Close()
        {
            documents.Remove(this);
        }

        /// <summary>
        /// Reads a drawing or stencil file
        /// </summary>
        internal static Document Read(Documents documents, string fileName)
        {
            XElement drawing;
            using (FileStream stream = File.OpenRead(fileName))
            {
                drawing = XElement.Load(stream);
            }
            if (drawing.Name != "drawing")
            {
                throw new FormatException(fileName + " is not a drawing");
            }

            Document document = new Document(documents);
            foreach (XElement master in drawing.Elements("master"))
            {
                document.masters.Add((string)master.Attribute("name"), (string)master.Attribute("nameU"));
            }
            foreach (XElement pageElement in drawing.Elements("page"))
            {
                Page page = document.pages.Add((string)pageElement.Attribute("name"));
                ReadCells(pageElement, page.PageSheet);

                Dictionary<string, Shape> shapesById = new Dictionary<string, Shape>();
                List<KeyValuePair<XElement, Shape>> shapes = new List<KeyValuePair<XElement, Shape>>();
                foreach (XElement shapeElement in pageElement.Elements("shape"))
                {
                    string masterName = (string)shapeElement.Attribute("master");
                    Shape shape = page.AddShape(masterName == null ? null : document.masters.Add(masterName, null), (string)shapeElement.Attribute("guid"));
                    shape.Text = (string)shapeElement.Attribute("text");
                    ReadCells(shapeElement, shape);
                    shapesById[(string)shapeElement.Attribute("id") ?? shape.ID.ToString()] = shape;
                    shapes.Add(new KeyValuePair<XElement, Shape>(shapeElement, shape));
                }
                foreach (KeyValuePair<XElement, Shape> shape in shapes)
                {
                    foreach (XElement connect in shape.Key.Elements("connect"))
                    {
                        string cellName = (string)connect.Attribute("from") == "begin" ? "BeginX" : "EndX";
                        shape.Value.get_Cells(cellName).GlueTo(shapesById[(string)connect.Attribute("to")].get_Cells("PinX"));
                    }
                }
            }
            return document;
        }

        static IEnumerable<XElement> WriteCells(Shape shape)
        {
            foreach (Cell cell in shape.CellList)
            {
                yield return new XElement("cell", new XAttribute("name", cell.Name), new XAttribute("value", Math.Round(cell.Inches * Cell.PerInch(VisUnitCodes.visMillimeters), 6).ToString(CultureInfo.InvariantCulture)));
            }
        }

        static void ReadCells(XElement element, Shape shape)
        {
            foreach (XElement cell in element.Elements("cell"))
            {
                shape.get_Cells((string)cell.Attribute("name")).Inches = double.Parse((string)cell.Attribute("value"), CultureInfo.InvariantCulture) / Cell.PerInch(VisUnitCodes.visMillimeters);
            }
        }
    }

    /// <summary>
    /// The pages of a document, indexed from 1 as Visio's
    /// </summary>
    public class Pages : IEnumerable<Page>
    {
        Document document;
        List<Page> pages = new List<Page>();

        internal Pages(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Gets the page at an index: 1 is the first page; 0 throws
        /// </summary>
        public Page this[int index]
        {
            // Only a number works here, while Visio's Pages also accepts a page name as the index.
            get { return pages[index - 1]; }
        }

        internal int Count
        {
            get { return pages.Count; }
        }

        /// <summary>
        /// Adds a page with a new name
        /// </summary>
        public Page Add()
        {
            return Add(null);
        }

        internal Page Add(string name)
        {
            for (int number = pages.Count + 1; name == null || IsTaken(name, null); number++)
            {
                name = "Page-" + number;
            }
            Page page = new Page(document, name);
            pages.Add(page);
            return page;
        }

        internal bool IsTaken(string name, Page page)
        {
            return pages.Exists(other => other != page && other.Name == name);
        }

        public IEnumerator<Page> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The masters of a document
    /// </summary>
    public class Masters : IEnumerable<Master>
    {
        List<Master> masters = new List<Master>();

        /// <summary>
        /// Gets the number of masters
        /// </summary>
        public int Count
        {
            get { return masters.Count; }
        }

        /// <summary>
        /// Gets a master by its universal name; throws when there is none
        /// </summary>
        public Master get_ItemU(string nameU)
        {
            Master master = masters.Find(m => m.NameU == nameU);
            if (master == null)
            {
                // Here this throws ArgumentException, while Visio raises a COMException for a
                // missing master.
                throw new ArgumentException("No master named " + nameU);
            }
            return master;
        }

        /// <summary>
        /// Gets the master with a name, added first when there is none
        /// </summary>
        internal Master Add(string name, string nameU)
        {
            Master master = masters.Find(m => m.Name == name);
            if (master == null)
            {
                master = new Master(name, nameU ?? name);
                masters.Add(master);
            }
            return master;
        }

        public IEnumerator<Master> GetEnumerator()
        {
            return masters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A master that shapes are dropped from
    /// </summary>
    public class Master
    {
        internal Master(string name, string nameU)
        {
            this.name = name;
            this.nameU = nameU;
        }

        string name;
        /// <summary>
        /// Gets the local name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        string nameU;
        /// <summary>
        /// Gets the universal name
        /// </summary>
        public string NameU
        {
            get { return nameU; }
        }
    }
}
