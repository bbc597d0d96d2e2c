/*
 * Turns a GraphicalElementDescriptor into a new BPMN element by walking down the descriptor tree.
 * Create switches on the top-level type and hands flow objects to CreateFlowObject, which splits
 * into activity, gateway and event builders. The last case of most switches is a default, so
 * values not named there fall into the last kind. The named kinds that return null are business
 * rule tasks and event sub-processes. Each new element keeps the default size its constructor
 * sets, for example 90 x 60 for activities.
 */
using PrireNor.PM.BPMN;

namespace PrireNor.PM.BusinessLogic.Framework
{
    /// <summary>
    /// Creates diagram elements from their descriptors
    /// </summary>
    public class ElementFactory
    {
        /// <summary>
        /// One instance is built when the class is first used and is shared by every caller. It
        /// holds no other state, so calls to Create do not affect one another.
        /// </summary>
        static ElementFactory elementFactory = new ElementFactory();

        /// <summary>
        /// Gets the element factory
        /// </summary>
        public static ElementFactory GetElementFactory()
        {
            return elementFactory;
        }

        /// <summary>
        /// Creates the element that a descriptor describes
        /// </summary>
        /// <returns>The element, or null for a kind that has no element of its own (business rule tasks, event sub-processes)</returns>
        public GraphicalElement Create(GraphicalElementDescriptor descriptor)
        {
            // A null descriptor throws here. Because the last case is default, both
            // CONNECTING_OBJECT and any undefined value build a connecting object.
            switch (descriptor.Type)
            {
                case GraphicalElementType.SWIM_LANE:
                    // The cast gives the conditional a common type; any value other than POOL
                    // yields a Lane.
                    return descriptor.SwimlaneDescription == SwimlaneType.POOL ? (GraphicalElement)new Pool() : new Lane();
                case GraphicalElementType.ARTIFACT:
                    switch (descriptor.ArtifactDescription)
                    {
                        case ArtifactType.TEXT_ANNOTATION:
                            return new Annotation();
                        case ArtifactType.DATA_OBJECT:
                            return new DataObject();
                        default:
                            return new Group();
                    }
                case GraphicalElementType.FLOW_OBJECT:
                    return CreateFlowObject(descriptor.FlowObjectDescription);
                default:
                    // For example, Type CONNECTING_OBJECT with MESSAGE_FLOW returns a MessageFlow,
                    // while ASSOCIATION or any unlisted value returns an Association.
                    switch (descriptor.ConnectingObjectDescription)
                    {
                        case ConnectingObjectType.SEQUENCE_FLOW:
                            return new SequenceFlow();
                        case ConnectingObjectType.MESSAGE_FLOW:
                            return new MessageFlow();
                        default:
                            return new Association();
                    }
            }
        }

        /// <summary>
        /// The chosen nested descriptor is passed on unchecked, so a null one throws in the method
        /// it reaches.
        /// </summary>
        FlowObject CreateFlowObject(FlowObjectDescriptor descriptor)
        {
            switch (descriptor.Type)
            {
                case FlowObjectType.ACTIVITY:
                    return CreateActivity(descriptor.ActivityDescription);
                case FlowObjectType.EVENT_ROUTE:
                    return CreateGateway(descriptor.GatewayDescription);
                default:
                    return CreateEvent(descriptor.EventDescription);
            }
        }

        Activity CreateActivity(ActivityDescriptor descriptor)
        {
            // For sub-processes TaskType is ignored, and for tasks SubProcessType is ignored.
            if (descriptor.Type == ActivityType.SUB_PROCESS)
            {
                switch (descriptor.SubProcessType)
                {
                    case SubProcessType.EXPANDED:
                        return new EmbeddedSubProcess();
                    case SubProcessType.COLLAPSED:
                        return new ReusableSubProcess();
                    default:
                        // EVENT_SUB_PROCESS lands here and yields null, which Create passes
                        // straight back to its caller.
                        return null;
                }
            }

            switch (descriptor.TaskType)
            {
                case TaskType.UNSPECIFIED:
                    return new NoneTask();
                case TaskType.USER:
                    return new UserTask();
                case TaskType.SEND:
                    return new SendTask();
                case TaskType.RECEIVE:
                    return new ReceiveTask();
                case TaskType.SCRIPT:
                    return new ScriptTask();
                case TaskType.SERVICE:
                    return new ServiceTask();
                case TaskType.MANUAL:
                    return new ManualTask();
                default:
                    // BUSSINES_RULE lands here, and undefined TaskType values also return null.
                    return null;
            }
        }

        Gateway CreateGateway(GatewayDescriptor descriptor)
        {
            switch (descriptor.Type)
            {
                case GatewayType.EXCLUSIVE:
                    // For example, EXCLUSIVE with ExclusiveType DATA returns a DataBasedGateway.
                    // With EVENT it returns an EventBasedGateway, the same class that the EVENT
                    // gateway type gives below.
                    return descriptor.ExclusiveType == ExclusiveType.EVENT ? (Gateway)new EventBasedGateway() : new DataBasedGateway();
                case GatewayType.INCLUSIVE:
                    return new InclusiveGateway();
                case GatewayType.PARALLEL:
                    return new ParallelGateway();
                case GatewayType.COMPLEX:
                    return new ComplexGateway();
                default:
                    return new EventBasedGateway();
            }
        }

        Event CreateEvent(EventDescriptor descriptor)
        {
            // The detail is built once before the switch, so every event gets exactly one trigger
            // or result, even when its type is None.
            EventDetail detail = new EventDetail(descriptor.EventDetailType);
            switch (descriptor.Type)
            {
                case EventType.START:
                    StartEvent startEvent = new StartEvent();
                    startEvent.Trigger.Add(detail);
                    return startEvent;
                case EventType.INTERMEDIATE:
                    IntermediateEvent intermediateEvent = new IntermediateEvent();
                    intermediateEvent.Trigger.Add(detail);
                    return intermediateEvent;
                // Any type other than START or INTERMEDIATE builds an end event, whose detail goes
                // to Result rather than Trigger.
                default:
                    EndEvent endEvent = new EndEvent();
                    endEvent.Result.Add(detail);
                    return endEvent;
            }
        }
    }
}
