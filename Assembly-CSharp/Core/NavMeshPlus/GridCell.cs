namespace Core.NavMeshPlus
{
    public partial class GridCell
    {
        /// <summary>
        /// The coordinate of the cell that the search came from (cameFrom names the side it came from:
        /// XP is the cell at x + 1), used to walk a found path back to its start.
        /// </summary>
        public Point GetCameFrom()
        {
            Point from = coord;
            switch (cameFrom)
            {
                case NeighborIndex.XP:   from.x += 1; break;
                case NeighborIndex.XM:   from.x -= 1; break;
                case NeighborIndex.YP:   from.y += 1; break;
                case NeighborIndex.YM:   from.y -= 1; break;
                case NeighborIndex.XPYP: from.x += 1; from.y += 1; break;
                case NeighborIndex.XPYM: from.x += 1; from.y -= 1; break;
                case NeighborIndex.XMYP: from.x -= 1; from.y += 1; break;
                case NeighborIndex.XMYM: from.x -= 1; from.y -= 1; break;
            }
            return from;
        }
    }
}
