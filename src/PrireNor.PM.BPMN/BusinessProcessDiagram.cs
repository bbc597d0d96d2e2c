using System.Collections.Generic;

namespace PrireNor.PM.BPMN
{
    /// <summary>
    /// A business process diagram: its pools, each with its process, and its groups
    /// </summary>
    public class BusinessProcessDiagram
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

        List<Pool> pools = new List<Pool>();
        /// <summary>
        /// Gets the pools, the main pool among them
        /// </summary>
        public List<Pool> Pools
        {
            get { return pools; }
        }

        List<Group> groups = new List<Group>();
        /// <summary>
        /// Gets the groups
        /// </summary>
        public List<Group> Groups
        {
            get { return groups; }
        }

        /// <summary>
        /// Gets the main pool, which holds the elements outside every other pool
        /// </summary>
        public Pool GetMainPool()
        {
            return pools.Find(pool => pool.MainPool);
        }

        /// <summary>
        /// Gets the embedded sub-processes of the diagram's processes
        /// </summary>
        /// <param name="includeNested">Whether the sub-processes embedded in those are included, at any depth</param>
        public List<EmbeddedSubProcess> GetEmbeddedSubProcesses(bool includeNested)
        {
            List<EmbeddedSubProcess> subProcesses = new List<EmbeddedSubProcess>();
            foreach (Pool pool in pools)
            {
                AddEmbeddedSubProcesses(pool.ProcessRef.GraphicalElements, includeNested, subProcesses);
            }
            return subProcesses;
        }

        static void AddEmbeddedSubProcesses(List<GraphicalElement> elements, bool includeNested, List<EmbeddedSubProcess> subProcesses)
        {
            foreach (GraphicalElement element in elements)
            {
                EmbeddedSubProcess subProcess = element as EmbeddedSubProcess;
                if (subProcess != null)
                {
                    subProcesses.Add(subProcess);
                    if (includeNested)
                    {
                        AddEmbeddedSubProcesses(subProcess.GraphicalElements, true, subProcesses);
                    }
                }
            }
        }
    }
}
