namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// A data object, group or annotation
    /// </summary>
    public abstract class Artifact : GraphicalElement
    {
        protected Artifact(float width, float height) : base(width, height) { }
    }

    public class DataObject : Artifact
    {
        public DataObject() : base(40, 55) { }
    }

    public class Group : Artifact
    {
        public Group() : base(200, 150) { }
    }

    public class Annotation : Artifact
    {
        public Annotation() : base(100, 50) { }

        string text;
        /// <summary>
        /// Gets or sets the text of the annotation
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
