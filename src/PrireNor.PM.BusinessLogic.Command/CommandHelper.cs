using System.Drawing;
using PrireNor.PM.BPMN;

namespace PrireNor.PM.BusinessLogic.Command
{
    /// <summary>
    /// Helpers of the diagram commands
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// Gets the visible pool whose bounds hold a location
        /// </summary>
        /// <returns>The pool, or null when the location is in none</returns>
        public static Pool GetPoolFromLocation(BusinessProcessDiagram diagram, PointF location)
        {
            foreach (Pool pool in diagram.Pools)
            {
                if (pool.BoundaryVisible && new RectangleF(pool.GraphicalProperties.Location, pool.GraphicalProperties.Size).Contains(location))
                {
                    return pool;
                }
            }
            return null;
        }
    }
}
