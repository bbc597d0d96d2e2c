using System.Collections.Generic;

namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// A pool, lane or milestone
    /// </summary>
    public abstract class Swimlane : GraphicalElement
    {
        protected Swimlane(float width, float height) : base(width, height) { }
    }

    /// <summary>
    /// A pool: a participant and the process it runs
    /// </summary>
    public class Pool : Swimlane
    {
        public Pool() : base(600, 250) { }

        List<Lane> lanes = new List<Lane>();
        /// <summary>
        /// Gets the lanes, placed relative to the pool
        /// </summary>
        public List<Lane> Lanes
        {
            get { return lanes; }
        }

        List<Milestone> milestones = new List<Milestone>();
        /// <summary>
        /// Gets the milestones
        /// </summary>
        public List<Milestone> Milestones
        {
            get { return milestones; }
        }

        bool mainPool;
        /// <summary>
        /// Gets or sets whether this is the diagram's main pool, which holds the elements outside every other pool
        /// </summary>
        public bool MainPool
        {
            get { return mainPool; }
            set { mainPool = value; }
        }

        bool boundaryVisible = true;
        /// <summary>
        /// Gets or sets whether the pool's boundary is drawn
        /// </summary>
        public bool BoundaryVisible
        {
            get { return boundaryVisible; }
            set { boundaryVisible = value; }
        }

        BusinessProcess processRef = new BusinessProcess();
        /// <summary>
        /// Gets the process of the pool
        /// </summary>
        public BusinessProcess ProcessRef
        {
            get { return processRef; }
        }
    }

    /// <summary>
    /// A lane of a pool
    /// </summary>
    public class Lane : Swimlane
    {
        public Lane() : base(550, 125) { }
    }

    /// <summary>
    /// A milestone of a pool
    /// </summary>
    public class Milestone : Swimlane
    {
        public Milestone() : base(150, 250) { }
    }

    /// <summary>
    /// The process that a pool runs
    /// </summary>
    public class BusinessProcess
    {
        List<GraphicalElement> graphicalElements = new List<GraphicalElement>();
        /// <summary>
        /// Gets the elements of the process
        /// </summary>
        public List<GraphicalElement> GraphicalElements
        {
            get { return graphicalElements; }
        }
    }
}
