using System;
using System.Drawing;

namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// An element drawn on a business process diagram
    /// </summary>
    public abstract class GraphicalElement
    {
        string name;
        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        ElementId id = new ElementId();
        /// <summary>
        /// Gets the identifier
        /// </summary>
        public ElementId Id
        {
            get { return id; }
        }

        GraphicalProperties graphicalProperties = new GraphicalProperties();
        /// <summary>
        /// Gets the position and size the element is drawn with
        /// </summary>
        public GraphicalProperties GraphicalProperties
        {
            get { return graphicalProperties; }
        }

        /// <summary>
        /// Initializes a new instance with the size the element is drawn with
        /// </summary>
        protected GraphicalElement(float width, float height)
        {
            graphicalProperties.Size = new SizeF(width, height);
        }
    }

    /// <summary>
    /// The identifier of an element
    /// </summary>
    public class ElementId
    {
        Guid id = Guid.NewGuid();
        /// <summary>
        /// Gets the unique id
        /// </summary>
        public Guid Id
        {
            get { return id; }
        }
    }

    /// <summary>
    /// The position and size of a drawn element
    /// </summary>
    public class GraphicalProperties
    {
        float x;
        /// <summary>
        /// Gets or sets the left edge
        /// </summary>
        public float X
        {
            get { return x; }
            set { x = value; }
        }

        float y;
        /// <summary>
        /// Gets or sets the top edge
        /// </summary>
        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        float width;
        /// <summary>
        /// Gets or sets the width
        /// </summary>
        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        float height;
        /// <summary>
        /// Gets or sets the height
        /// </summary>
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Gets or sets the size
        /// </summary>
        public SizeF Size
        {
            get { return new SizeF(width, height); }
            set
            {
                width = value.Width;
                height = value.Height;
            }
        }

        /// <summary>
        /// Gets or sets the top left corner
        /// </summary>
        public PointF Location
        {
            get { return new PointF(x, y); }
            set
            {
                x = value.X;
                y = value.Y;
            }
        }
    }
}
