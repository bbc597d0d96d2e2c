/*
 * Holds a tree of choices that describes one kind of diagram element, which ElementFactory.Create
 * reads to pick the class to instantiate. The top-level Type decides which single sibling
 * description is read, and the others are ignored. Enum fields default to their first member and
 * the nested descriptors default to null, so a caller must fill in the nested descriptor that
 * matches the chosen Type.
 */
namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// Describes the kind of a graphical element, for the element factory to create it
    /// </summary>
    public class GraphicalElementDescriptor
    {
        /// <summary>
        /// The factory reads this first. For a new descriptor it is SWIM_LANE, and together with
        /// SwimlaneDescription's default of POOL that makes a Pool.
        /// </summary>
        GraphicalElementType type;
        public GraphicalElementType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Read only when Type is SWIM_LANE: POOL gives a Pool and any other value gives a Lane.
        /// </summary>
        SwimlaneType swimlaneDescription;
        public SwimlaneType SwimlaneDescription
        {
            get { return swimlaneDescription; }
            set { swimlaneDescription = value; }
        }

        /// <summary>
        /// Read only for ARTIFACT; any value other than TEXT_ANNOTATION or DATA_OBJECT gives a
        /// Group.
        /// </summary>
        ArtifactType artifactDescription;
        public ArtifactType ArtifactDescription
        {
            get { return artifactDescription; }
            set { artifactDescription = value; }
        }

        /// <summary>
        /// Must be set when Type is FLOW_OBJECT, because the factory reads its Type without a null
        /// check.
        /// </summary>
        FlowObjectDescriptor flowObjectDescription;
        public FlowObjectDescriptor FlowObjectDescription
        {
            get { return flowObjectDescription; }
            set { flowObjectDescription = value; }
        }

        /// <summary>
        /// Read for CONNECTING_OBJECT and for any Type value the factory does not list; values
        /// other than the two flows give an Association.
        /// </summary>
        ConnectingObjectType connectingObjectDescription;
        public ConnectingObjectType ConnectingObjectDescription
        {
            get { return connectingObjectDescription; }
            set { connectingObjectDescription = value; }
        }
    }

    /// <summary>
    /// Describes a flow object: an activity, a gateway or an event
    /// </summary>
    public class FlowObjectDescriptor
    {
        /// <summary>
        /// Picks which one of the three descriptors below is read, and the chosen one must not be
        /// null.
        /// </summary>
        FlowObjectType type;
        public FlowObjectType Type
        {
            get { return type; }
            set { type = value; }
        }

        ActivityDescriptor activityDescription;
        public ActivityDescriptor ActivityDescription
        {
            get { return activityDescription; }
            set { activityDescription = value; }
        }

        GatewayDescriptor gatewayDescription;
        public GatewayDescriptor GatewayDescription
        {
            get { return gatewayDescription; }
            set { gatewayDescription = value; }
        }

        EventDescriptor eventDescription;
        public EventDescriptor EventDescription
        {
            get { return eventDescription; }
            set { eventDescription = value; }
        }
    }

    /// <summary>
    /// For TASK only TaskType is read; for SUB_PROCESS only SubProcessType is read.
    /// </summary>
    public class ActivityDescriptor
    {
        ActivityType type;
        public ActivityType Type
        {
            get { return type; }
            set { type = value; }
        }

        TaskType taskType;
        public TaskType TaskType
        {
            get { return taskType; }
            set { taskType = value; }
        }

        /// <summary>
        /// EVENT_SUB_PROCESS has no element class, so the factory returns null for it.
        /// </summary>
        SubProcessType subProcessType;
        public SubProcessType SubProcessType
        {
            get { return subProcessType; }
            set { subProcessType = value; }
        }
    }

    public class GatewayDescriptor
    {
        GatewayType type;
        public GatewayType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Read only when the gateway Type is EXCLUSIVE: EVENT gives an event-based gateway and
        /// DATA gives a data-based one.
        /// </summary>
        ExclusiveType exclusiveType;
        public ExclusiveType ExclusiveType
        {
            get { return exclusiveType; }
            set { exclusiveType = value; }
        }
    }

    public class EventDescriptor
    {
        EventType type;
        public EventType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Copied into the single EventDetail the factory adds to the event. It becomes a trigger
        /// for start and intermediate events and a result for end events.
        /// </summary>
        EventDetailType eventDetailType;
        public EventDetailType EventDetailType
        {
            get { return eventDetailType; }
            set { eventDetailType = value; }
        }
    }

    public enum GraphicalElementType { SWIM_LANE, ARTIFACT, FLOW_OBJECT, CONNECTING_OBJECT }

    public enum SwimlaneType { POOL, LANE }

    public enum ArtifactType { TEXT_ANNOTATION, DATA_OBJECT, GROUP }

    /// <summary>
    /// The factory treats EVENT_ROUTE as a gateway.
    /// </summary>
    public enum FlowObjectType { ACTIVITY, EVENT_ROUTE, EVENT }

    public enum ActivityType { TASK, SUB_PROCESS }

    /// <summary>
    /// BUSSINES_RULE maps to no task class, and the factory returns null for it.
    /// </summary>
    public enum TaskType { UNSPECIFIED, USER, SEND, RECEIVE, SCRIPT, SERVICE, BUSSINES_RULE, MANUAL }

    public enum SubProcessType { EXPANDED, COLLAPSED, EVENT_SUB_PROCESS }

    /// <summary>
    /// EVENT gives the same class as EXCLUSIVE combined with ExclusiveType EVENT.
    /// </summary>
    public enum GatewayType { EXCLUSIVE, INCLUSIVE, PARALLEL, COMPLEX, EVENT }

    public enum ExclusiveType { DATA, EVENT }

    public enum EventType { START, INTERMEDIATE, END }

    public enum ConnectingObjectType { SEQUENCE_FLOW, MESSAGE_FLOW, ASSOCIATION }
}
