namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// A flow or association between two elements
    /// </summary>
    public abstract class ConnectingObject : GraphicalElement
    {
        protected ConnectingObject() : base(0, 0) { }

        GraphicalElement sourceRef;
        /// <summary>
        /// Gets or sets the element the connection starts from
        /// </summary>
        public GraphicalElement SourceRef
        {
            get { return sourceRef; }
            set { sourceRef = value; }
        }

        GraphicalElement targetRef;
        /// <summary>
        /// Gets or sets the element the connection ends at
        /// </summary>
        public GraphicalElement TargetRef
        {
            get { return targetRef; }
            set { targetRef = value; }
        }
    }

    public class SequenceFlow : ConnectingObject { }

    public class MessageFlow : ConnectingObject { }

    public class Association : ConnectingObject { }
}
