using System;

namespace Core.NavMeshPlus
{
    /// <summary>
    /// A cell waiting in NavGridSearch's A* queue: g is the steps walked from the start, h the grid
    /// (Manhattan) distance left to the goal; the queue hands out the node with the smallest g + h first.
    /// </summary>
    public class AStarNode : IComparable<AStarNode>
    {
        public GridCell cell;
        public int g;
        public int h;

        public int f
        {
            get { return g + h; }
        }

        public void SetData(GridCell cell, Point end, int g)
        {
            this.cell = cell;
            this.g = g;
            this.h = Math.Abs(end.x - cell.coord.x) + Math.Abs(end.y - cell.coord.y);
        }

        public int CompareTo(AStarNode other)
        {
            int result = f.CompareTo(other.f);
            if (result == 0)
                result = h.CompareTo(other.h);
            return result;
        }
    }
}
