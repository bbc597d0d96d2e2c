using System.Collections.Generic;

namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// An activity, gateway or event
    /// </summary>
    public abstract class FlowObject : GraphicalElement
    {
        protected FlowObject(float width, float height) : base(width, height) { }
    }

    #region Activities

    public abstract class Activity : FlowObject
    {
        protected Activity() : base(90, 60) { }
    }

    public class NoneTask : Activity { }

    public class UserTask : Activity { }

    public class ServiceTask : Activity { }

    public class ReceiveTask : Activity { }

    public class SendTask : Activity { }

    public class ScriptTask : Activity { }

    public class ManualTask : Activity { }

    public class ReferenceTask : Activity { }

    /// <summary>
    /// A sub-process drawn on its own diagram
    /// </summary>
    public class EmbeddedSubProcess : Activity
    {
        List<Group> groups = new List<Group>();
        /// <summary>
        /// Gets the groups of the sub-process
        /// </summary>
        public List<Group> Groups
        {
            get { return groups; }
        }

        List<GraphicalElement> graphicalElements = new List<GraphicalElement>();
        /// <summary>
        /// Gets the elements of the sub-process
        /// </summary>
        public List<GraphicalElement> GraphicalElements
        {
            get { return graphicalElements; }
        }
    }

    public class ReusableSubProcess : Activity { }

    public class ReferenceSubProcess : Activity { }

    #endregion

    #region Gateways

    public abstract class Gateway : FlowObject
    {
        protected Gateway() : base(40, 40) { }
    }

    public class DataBasedGateway : Gateway { }

    public class EventBasedGateway : Gateway { }

    public class InclusiveGateway : Gateway { }

    public class ComplexGateway : Gateway { }

    public class ParallelGateway : Gateway { }

    #endregion

    #region Events

    public abstract class Event : FlowObject
    {
        protected Event() : base(30, 30) { }
    }

    public class StartEvent : Event
    {
        List<EventDetail> trigger = new List<EventDetail>();
        /// <summary>
        /// Gets what starts the process
        /// </summary>
        public List<EventDetail> Trigger
        {
            get { return trigger; }
        }
    }

    public class IntermediateEvent : Event
    {
        List<EventDetail> trigger = new List<EventDetail>();
        /// <summary>
        /// Gets what the event waits for or throws
        /// </summary>
        public List<EventDetail> Trigger
        {
            get { return trigger; }
        }
    }

    public class EndEvent : Event
    {
        List<EventDetail> result = new List<EventDetail>();
        /// <summary>
        /// Gets what the end of the process throws
        /// </summary>
        public List<EventDetail> Result
        {
            get { return result; }
        }
    }

    /// <summary>
    /// A trigger or result of an event
    /// </summary>
    public class EventDetail
    {
        public EventDetail(EventDetailType eventDetailType)
        {
            this.eventDetailType = eventDetailType;
        }

        EventDetailType eventDetailType;
        /// <summary>
        /// Gets the kind of trigger or result
        /// </summary>
        public EventDetailType EventDetailType
        {
            get { return eventDetailType; }
        }
    }

    /// <summary>
    /// The kinds of event triggers and results
    /// </summary>
    public enum EventDetailType
    {
        None,
        Message,
        Timer,
        Escalation,
        Conditional,
        Signal,
        Error,
        Cancel,
        Compensate,
        Link,
        Terminate,
        Multiple
    }

    #endregion
}
