// Stand-in for Microsoft Visio's COM object model: pages, shapes, their cells and the connects of glued connectors.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// A page of a drawing
    /// </summary>
    public class Page
    {
        Document document;
        List<Shape> shapes = new List<Shape>();

        internal Page(Document document, string name)
        {
            this.document = document;
            this.name = name;
            this.pageSheet = new Shape(0, null, null, null);
            // A new page is letter sized
            this.pageSheet.get_Cells("PageWidth").Inches = 8.5;
            this.pageSheet.get_Cells("PageHeight").Inches = 11;
        }

        string name;
        /// <summary>
        /// Gets or sets the name, unique in the document: a name that another page has is refused
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (document.Pages.IsTaken(value, this))
                {
                    throw new ArgumentException("A page named " + value + " exists already");
                }
                name = value;
            }
        }

        Shape pageSheet;
        /// <summary>
        /// Gets the page sheet, which holds the page's own cells (PageWidth, PageHeight)
        /// </summary>
        public Shape PageSheet
        {
            get { return pageSheet; }
        }

        /// <summary>
        /// Gets the shapes on the page
        /// </summary>
        public IEnumerable<Shape> Shapes
        {
            get { return shapes; }
        }

        /// <summary>
        /// Drops a shape of a master on the page, its pin at a location in inches; the document keeps a copy of the master
        /// </summary>
        public Shape Drop(Master master, double xPos, double yPos)
        {
            Shape shape = AddShape(document.Masters.Add(master.Name, master.NameU), null);
            shape.get_Cells("PinX").Inches = xPos;
            shape.get_Cells("PinY").Inches = yPos;
            return shape;
        }

        internal Shape AddShape(Master master, string guid)
        {
            Shape shape = new Shape(shapes.Count + 1, guid, master, pageSheet);
            shapes.Add(shape);
            return shape;
        }
    }

    /// <summary>
    /// A shape, or the sheet of a page
    /// </summary>
    public class Shape
    {
        Dictionary<string, Cell> cells = new Dictionary<string, Cell>();
        List<Connect> connects = new List<Connect>();

        internal Shape(int id, string guid, Master master, Shape containingShape)
        {
            this.id = id;
            this.guid = guid ?? Guid.NewGuid().ToString("B").ToUpperInvariant();
            this.master = master;
            this.containingShape = containingShape;
            this.cellsByName = new Cells(this);
        }

        int id;
        /// <summary>
        /// Gets the number of the shape on its page; the page sheet is 0
        /// </summary>
        public int ID
        {
            get { return id; }
        }

        string guid;
        /// <summary>
        /// Gets the unique id of the shape: each shape has one
        /// </summary>
        public string get_UniqueID(short flags)
        {
            return guid;
        }

        Master master;
        /// <summary>
        /// Gets the master the shape was dropped from
        /// </summary>
        public Master Master
        {
            get { return master; }
        }

        string text = string.Empty;
        /// <summary>
        /// Gets or sets the text
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }

        Shape containingShape;
        /// <summary>
        /// Gets the shape that holds this one: the page sheet for a shape on a page
        /// </summary>
        public Shape ContainingShape
        {
            get { return containingShape; }
        }

        /// <summary>
        /// Gets the connects that glue this shape's ends to other shapes
        /// </summary>
        public IEnumerable<Connect> Connects
        {
            get { return connects; }
        }

        Cells cellsByName;
        /// <summary>
        /// Gets the cells by name
        /// </summary>
        public Cells Cells
        {
            get { return cellsByName; }
        }

        internal IEnumerable<Cell> CellList
        {
            get { return cells.Values; }
        }

        /// <summary>
        /// Gets a cell by name; a cell not set yet is 0
        /// </summary>
        public Cell get_Cells(string name)
        {
            Cell cell;
            if (!cells.TryGetValue(name, out cell))
            {
                cell = new Cell(this, name);
                cells.Add(name, cell);
            }
            return cell;
        }

        /// <summary>
        /// Gets a cell by section, row and column: those the library uses are the 1-D begin and end points and the pin
        /// </summary>
        public Cell get_CellsSRC(short section, short row, short column)
        {
            if (row == (short)VisRowIndices.visRowXForm1D)
            {
                return get_Cells(column == (short)VisCellIndices.vis1DBeginX ? "BeginX" : "EndX");
            }
            return get_Cells("PinX");
        }

        /// <summary>
        /// Records that an end of this shape is glued to another shape, in place of what that end was glued to
        /// </summary>
        internal void Glue(string cellName, Shape target)
        {
            short part = (short)(cellName == "BeginX" ? VisFromParts.visBegin : VisFromParts.visEnd);
            connects.RemoveAll(connect => connect.FromPart == part);
            connects.Add(new Connect(part, target));
        }
    }

    /// <summary>
    /// The cells of a shape, by name
    /// </summary>
    public class Cells
    {
        Shape shape;

        internal Cells(Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// Gets a cell by name
        /// </summary>
        public Cell this[string name]
        {
            get { return shape.get_Cells(name); }
        }
    }

    /// <summary>
    /// A cell of a shape, holding a length
    /// </summary>
    public class Cell
    {
        Shape shape;

        internal Cell(Shape shape, string name)
        {
            this.shape = shape;
            this.name = name;
        }

        string name;
        internal string Name
        {
            get { return name; }
        }

        double inches;
        internal double Inches
        {
            get { return inches; }
            set { inches = value; }
        }

        /// <summary>
        /// Gets the value in a unit (VisUnitCodes), rounded, or truncated when round is 0
        /// </summary>
        public int get_ResultInt(object unitsNameOrCode, short round)
        {
            double result = inches * PerInch(unitsNameOrCode);
            return (int)(round == 0 ? Math.Truncate(result) : Math.Round(result));
        }

        /// <summary>
        /// Sets the value in a unit (VisUnitCodes)
        /// </summary>
        public void set_ResultFromInt(object unitsNameOrCode, int value)
        {
            inches = value / PerInch(unitsNameOrCode);
        }

        /// <summary>
        /// Glues this cell, the begin or end of a connector, to the shape of another cell
        /// </summary>
        public void GlueTo(Cell cellObject)
        {
            shape.Glue(name, cellObject.shape);
        }

        internal static double PerInch(object unitsNameOrCode)
        {
            switch ((VisUnitCodes)Convert.ToInt16(unitsNameOrCode))
            {
                case VisUnitCodes.visPoints:
                    return 72;
                case VisUnitCodes.visMillimeters:
                    return 25.4;
                case VisUnitCodes.visInches:
                    return 1;
                default:
                    throw new ArgumentException("Unknown unit: " + unitsNameOrCode);
            }
        }
    }

    /// <summary>
    /// Records that an end of a connector is glued to a shape
    /// </summary>
    public class Connect
    {
        internal Connect(short fromPart, Shape toSheet)
        {
            this.fromPart = fromPart;
            this.toSheet = toSheet;
        }

        short fromPart;
        /// <summary>
        /// Gets the glued end (VisFromParts)
        /// </summary>
        public short FromPart
        {
            get { return fromPart; }
        }

        Shape toSheet;
        /// <summary>
        /// Gets the shape the end is glued to
        /// </summary>
        public Shape ToSheet
        {
            get { return toSheet; }
        }
    }
}
