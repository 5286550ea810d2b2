/*
 * Finds routes between two cells of a square GridCells grid and turns them into world-space
 * waypoints. TestDetour moves a blocked start or end onto a navigable cell and checks the grid's
 * PathCache. On a miss it runs either a pooled A* search or a depth-first search that tries cells
 * nearest the target first. SimplifyGridPath_ then drops cells reachable in a straight DDALine
 * walk, and the result is cached. The result lists, queue, node pool and Neighbor's array caches
 * are static and shared, so InitializeStaticData and SetContext must run before any search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core.Memory;

namespace Core.NavMeshPlus
{
    /// <summary>
    /// Grid NavMesh Search Algorithm
    /// </summary>
	public class NavGridSearch
	{
        /// <summary>
        /// Cell path of the last search, written from the reached end back toward the start, so
        /// index 0 is the end side.
        /// </summary>
        private static List<Point>  resultPathPoint;
        /// <summary>
        /// Waypoints of the last successful search in the same end-first order; FindDetour pushes
        /// them in that order, which leaves the start-side waypoint on top of the caller's stack.
        /// </summary>
        private static List<Vector3> simplePaths;
        private static PriorityQueue<AStarNode> prioQueue;
        /// <summary>
        /// A* nodes come from here and go back after expansion, when dropped past limitDepth, or in
        /// the final drain of the queue.
        /// </summary>
        private static ObjectPool<AStarNode> astarNodePool;
        private GridCells gridCells;
        private int limitDepth;
        private Point begPnt;
        private Point endPnt;

        /// <summary>
        /// Sizes the shared buffers in InitializeStaticData: the result lists get this capacity,
        /// and the queue, node pool and Neighbor caches get its square, so 32 gives 1024.
        /// </summary>
        public static int expectedSearchDepth = 0;

        public NavGridSearch()
        {
        }

        public static bool preStopSearching = true;
        /// <summary>
        /// Replaces every shared buffer, so it belongs after expectedSearchDepth is set and before
        /// the first search.
        /// </summary>
        public static void InitializeStaticData()
        {
            resultPathPoint = new List<Point>(expectedSearchDepth);
            simplePaths     = new List<Vector3>(expectedSearchDepth);
            Neighbor.Initialize(expectedSearchDepth);
            prioQueue       = new PriorityQueue<AStarNode>(expectedSearchDepth * expectedSearchDepth);
            astarNodePool   = new ObjectPool<AStarNode>(expectedSearchDepth * expectedSearchDepth);
        }

        /// <summary>
        /// Most methods index gridCells without a null check; only GetEnd3DPoint tolerates a
        /// missing grid.
        /// </summary>
        public void SetContext(GridCells gridCells)
        {
            this.gridCells = gridCells;
        }

        public void SetEndPoint(Point pt)
        {
            endPnt = pt;
        }
        
        public Vector3 GetEnd3DPoint()
        {
            if (gridCells != null)
                return gridCells.GetWorldPosition(endPnt.x, endPnt.y);
            return Vector3.zero;
        }
        public Point GetEndPoint()
        {
            return endPnt;
        }

        /// <summary>
        /// Searches from beg to end and leaves the waypoints in simplePaths. A limitDepth of zero
        /// or less means the grid's cell count. Returns false when the adjusted start and end are
        /// the same cell, and true on a cache hit or a found path.
        /// </summary>
        public bool TestDetour(Point beg, Point end, AgentSearchAlgorithm aalgo, int limitDepth)
        {
            resultPathPoint.Clear();
            simplePaths.Clear();

            // Read before ReadyToSearch_ can move end; when the caller's end was navigable, A* may
            // also stop at any cell that has a clear straight line to it.
            bool isEndNavigable = gridCells[end.y,end.x].isNavigable;
            if (!ReadyToSearch_(ref beg, ref end, limitDepth)
               || beg == end)
            {
                endPnt  = end;
                return false;
            }

            begPnt  = beg;
            endPnt  = end;
            bool bResult    = false;

            List<Vector3> pathCache = null;
            pathCache = gridCells.pathCache.TryGet(begPnt, endPnt);
            if (pathCache != null)
            {
                bResult = true;
                simplePaths.AddRange(pathCache);
            }
            else
            {
                if (aalgo == AgentSearchAlgorithm.AStar)
                    bResult = SearchAStar_(isEndNavigable);
                else
                {
                    int searchDepth = 0;
                    bResult = SearchIDAStar_(beg, ref searchDepth);
                }

                // A one-cell path is neither simplified nor cached, so simplePaths stays empty
                // even though bResult is true.
                if (bResult && resultPathPoint.Count > 1)
                {
                    SimplifyGridPath_(ref simplePaths);
                    // Add copies the waypoints into a pooled list and ignores a key that is
                    // already present.
                    gridCells.pathCache.Add(begPnt, endPnt, ref simplePaths);
                }
            }

            return bResult;
        }


        /// <summary>
        /// With a null detours stack, only the search result comes back. On success with useDash,
        /// the result becomes a straight dash from beg toward the caller's end that stops before
        /// the first blocked cell. Without useDash, the waypoints replace all but the bottom entry
        /// of detours. On failure, AdjustEndPosition_Temp pulls end back toward beg and reports it
        /// through endPoint.
        /// </summary>
        public bool FindDetour(Point beg, Point end, AgentSearchAlgorithm aalgo, int limitDepth, 
                              Stack<Vector3> detours, bool useDash, ref Point endPoint)
        {
            bool bResult = TestDetour(beg, end, aalgo, limitDepth);
            if (detours == null)
                return bResult;


            if (bResult == true)
            {
                if (useDash == true)
                {
                    bResult = AdjustEndPosition_Dash(beg, ref end);
                    endPoint = end;
                }
                else if (simplePaths.Count > 0)
                {
                    while (detours.Count > 1)
                        detours.Pop();

                    for (int i = 0; i < simplePaths.Count; i++)
                        detours.Push(simplePaths[i]);
                }
            }
            else
            {
                AdjustEndPosition_Temp(beg, ref end);
                endPoint = end;
                endPnt  = end;
            }

            return bResult;
        }

        /// <summary>
        /// A step is continuous when both cells share navigability and CanClimb allows the move.
        /// For a diagonal step, where diff.sqrtMagnitude is 2, both side cells must also match and
        /// be climbable, so a diagonal cannot cut past a blocked corner. Two blocked cells count as
        /// continuous.
        /// </summary>
        private bool IsContinuous(Point pnt, Point next)
        {
            GridCell cell   = gridCells[pnt.y, pnt.x];
            GridCell cnext  = gridCells[next.y, next.x];
            if (cell.isNavigable != cnext.isNavigable 
                || gridCells.CanClimb(cell, cnext) == false)
            {
                return false;
            }

            Point diff  = next - pnt;
            if (diff.sqrtMagnitude == 2)
            {
                GridCell cellX  = gridCells[pnt.y, (pnt.x + diff.x)];
                GridCell cellY  = gridCells[(pnt.y + diff.y),pnt.x];

                bool isContinuousX  = (cell.isNavigable == cellX.isNavigable);
                bool isContinuousY  = (cell.isNavigable == cellY.isNavigable);
                if (!isContinuousX || !isContinuousY
                    || gridCells.CanClimb(cell, cellX) == false 
                    || gridCells.CanClimb(cell, cellY) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when each consecutive cell pair on the DDA line passes IsContinuous; A* uses it as
        /// its early goal test.
        /// </summary>
        public bool IsClearPath(Point beg, Point end)
        {
            Point prev = beg;
            foreach (var pnt in DDALine.Rasterize(beg, end))            
            {
                if (IsContinuous(prev ,pnt) == false)
                    return false;

                prev = pnt;
            }
            return true;
        }

        /// <summary>
        /// Reports true at the first discontinuous step within fowardDist world units. Distance is
        /// grid distance times cellSize, so with cellSize 0.5 a cell 4 units away is at 2.0. Steps
        /// past fowardDist, or a line with no break, give false.
        /// </summary>
        public bool HasFowardObstacle(Point beg, Point end, float fowardDist)
        {
            if (beg == end)
            {
                if(gridCells[beg.y, beg.x].isNavigable == false)
                    return true;

                return false;
            }

            Point prev = beg;
            float dist;
            foreach (var pnt in DDALine.Rasterize(beg, end))
            {
                dist = (beg - pnt).magnitude * gridCells.cellSize;
                if (dist > fowardDist)
                    return false;

                if (IsContinuous(prev, pnt) == false)
                    return true;

                prev = pnt;
            }
            return false;
        }

        /// <summary>
        /// Checks navigability only, not climbing. On true, obstaclePnt is the first blocked cell,
        /// or for a diagonal step the blocked side cell, x side first; on false it is left as
        /// passed.
        /// </summary>
        public bool FindObstacle(Point beg, Point end, ref Point obstaclePnt)
        {
            GridCell gCell  = gridCells[beg.y, beg.x];
            Point pnt       = beg;
            Point diff;
            foreach (var np in DDALine.Rasterize(beg, end))            
            {
                gCell   = gridCells[np.y, np.x];
                diff    = np - pnt;
                if (gCell.isNavigable == false)
                {
                    obstaclePnt = np;
                    return true;
                }
                if (diff.sqrtMagnitude == 2)
                {
                    GridCell cellX  = gridCells[pnt.y, (pnt.x + diff.x)];
                    GridCell cellY  = gridCells[(pnt.y + diff.y), pnt.x];
                    if (cellX.isNavigable == false || cellY.isNavigable == false)
                    {
                        if (cellX.isNavigable == false)
                           obstaclePnt = cellX.coord;
                        else
                            obstaclePnt = cellY.coord;
                        return true;
                    }
                }
                pnt = np;
            }
            return false;
        }

        #region SearchPath_PRIVATE

        /// <summary>
        /// With limitDepth zero or less, the depth becomes the cell count, so sideLength 64 gives
        /// 4096. beg is moved off a blocked cell before end is adjusted, because the end adjustment
        /// walks toward the moved beg. Visited marks are then reset using beg and the limit.
        /// </summary>
        private bool ReadyToSearch_(ref Point beg, ref Point end, int limitDepth)
        {
            if (limitDepth <= 0)
                this.limitDepth = (gridCells.sideLength * gridCells.sideLength);
            else
                this.limitDepth = limitDepth;

            if (gridCells[beg.y, beg.x].isNavigable == false)
                ExitFromNotNavigable_(ref beg);

            if (gridCells[end.y, end.x].isNavigable == false)
                ExitFromNotNavigableTarget_(ref end, beg);


            gridCells.ClearVisitedMark(beg.x, beg.y,  this.limitDepth);
            return true;
        }

        /// <summary>
        /// Depth-first search that keeps the first route it finds. Cells are marked visited and
        /// never unmarked, so each cell is entered at most once per search, even across
        /// backtracking. searchDepth tracks the recursion depth against limitDepth, and the path is
        /// appended end-first as the recursion unwinds.
        /// </summary>
        private bool SearchIDAStar_(Point pnt, ref int searchDepth)
        {
            GridCell cell = gridCells[pnt.y, pnt.x];
            if (limitDepth < searchDepth)
                return false;

            if (cell.isVisited || !cell.isNavigable)
                return false;

            cell.isVisited = true;            
            if (pnt == endPnt)
            {
                resultPathPoint.Add(cell.coord);
                return true;
            }

            bool bSearchResult = false;            
            searchDepth++;
            // The Neighbor borrows a pooled array that must be released in reverse order of
            // creation, which the nested using blocks of the recursion provide.
            using (var neighbor = new Neighbor(pnt, gridCells))            
            {                
                // The enumerator's finally block returns its order array, so the break on success
                // is handled.
                foreach (GridCell next in neighbor.GetHighPriorityNeighbor(begPnt, endPnt, searchDepth))                
                {   
                    if (next != null && next.isNavigable && gridCells.CanClimb(cell, next))
                    {
                        if (SearchIDAStar_(next.coord, ref searchDepth))
                        {
                            resultPathPoint.Add(next.coord);
                            bSearchResult = true;
                            break;
                        }
                    }
                }            
            }
            searchDepth--;
            return bSearchResult;            
        }
        
        /// <summary>
        /// Best-first search in which a node's g is its step count from begPnt; nodes past
        /// limitDepth are dropped without being expanded. The goal is endPnt or, when isClearPath
        /// is set, any dequeued cell that sees endPnt in a straight line. The path is rebuilt
        /// through each cell's GetCameFrom link.
        /// </summary>
        private bool SearchAStar_(bool isClearPath)
        {
            gridCells[begPnt.y, begPnt.x].isVisited = true;
            bool bSearchResult  = false;

            AStarNode node  = astarNodePool.Acquire();
            node.SetData(gridCells[begPnt.y, begPnt.x], endPnt, 0);
            prioQueue.Clear();
            prioQueue.Enqueue(node);
            while(prioQueue.Count > 0)
            {
                node    = prioQueue.Dequeue();
                if(limitDepth != 0 && limitDepth < node.g)
                {
                    astarNodePool.Release(node);
                    continue;
                }
                if(node.cell.coord == endPnt || 
                    (isClearPath && IsClearPath(node.cell.coord,endPnt)))
                {
                    int loopLimit   = limitDepth;
                    GridCell traceCell  = node.cell;
                    Point reverseBuffer = traceCell.coord;
                    // loopLimit ends the trace after limitDepth + 1 steps if the links never reach
                    // begPnt.
                    while(reverseBuffer != begPnt && loopLimit >= 0)
                    {
                        resultPathPoint.Add(reverseBuffer);
                        reverseBuffer   = traceCell.GetCameFrom();
                        traceCell       = gridCells[reverseBuffer.y, reverseBuffer.x];
                        loopLimit--;
                    }
                    resultPathPoint.Add(begPnt);
                    bSearchResult   = true;
                    astarNodePool.Release(node);
                    break;
                }
                gridCells.InitAStarNeighbor(node.cell);
                for(int i = 0; i < 4; i++)
                {
                    GridCell next   = gridCells.astarNeighbor[i];
                    if(next != null)
                    {
                        AStarNode addNode  = astarNodePool.Acquire();
                        addNode.SetData(next, endPnt, node.g + 1); 
                        prioQueue.Enqueue(addNode);
                    }
                }
                astarNodePool.Release(node);
            }
            while(prioQueue.Count > 0)
                astarNodePool.Release(prioQueue.Dequeue());
            return bSearchResult;
        }

        #endregion


        #region FUNCTION_PRIVATE
        /// <summary>
        /// Each navigable neighbor in the shuffled order overwrites beg, so the last one wins; with
        /// none, beg stays on the blocked cell.
        /// </summary>
        private void ExitFromNotNavigable_(ref Point beg)
        {
            using (var neighbor = new Neighbor(beg, gridCells))
            {
                foreach (GridCell next in neighbor.GetRandomNeighbor())
                {
                    if (next != null && next.isNavigable == true)
                    {
                        beg = next.coord;
                    }
                }
            }
        }

        private void ExitFromNotNavigableTarget_(ref Point end, Point beg)
        {
            AdjustEndPosition_(beg, ref end);
        }

        /// <summary>
        /// Moves end to the first navigable cell found walking toward beg; with none, end is
        /// unchanged.
        /// </summary>
        private void AdjustEndPosition_(Point beg, ref Point end)
        {
            foreach (var pnt in DDALine.Rasterize(end, beg))
            {
                if (gridCells[pnt.y, pnt.x].isNavigable)
                {
                    end = pnt;
                    break;
                }
            }
        }

        /// <summary>
        /// Walks from end toward beg, skipping cells until the first blocked one, and moves end to
        /// the first navigable cell after it, on beg's side of that block. Cells W, B, B, W, W
        /// counted from end make end the fourth cell. With no blocked cell, end becomes beg; with
        /// nothing navigable after the block, end is unchanged.
        /// </summary>
        private void AdjustEndPosition_Temp(Point beg, ref Point end)
        {
            bool isFindUPNav = false;
            foreach(var pnt in DDALine.Rasterize(end, beg))
            {
                if (isFindUPNav == false)
                {
                    if (!gridCells[pnt.y, pnt.x].isNavigable)
                    {
                        isFindUPNav = true;
                    }                    
                }
                else
                {
                    if (gridCells[pnt.y, pnt.x].isNavigable)
                    {
                        end = pnt;
                        break;
                    }
                }
            }

            if (isFindUPNav == false)
                end = beg;
        }

        /// <summary>
        /// Returns false with end set to beg when either point is off the grid or beg is blocked.
        /// Otherwise end becomes the last navigable cell before the first blocked one on the line.
        /// True means a cell other than beg was reached: beg (0,0), end (5,0) with (3,0) blocked
        /// gives (2,0).
        /// </summary>
        public bool AdjustEndPosition_Dash(Point beg, ref Point end)
        {
            bool isArrivedObstacle = true;
            if (end.x < 0 || end.x >= gridCells.sideLength
                || end.y < 0 || end.y >= gridCells.sideLength)
            {
                end = beg;
                return false;
            }
            if (beg.x < 0 || beg.x >= gridCells.sideLength
               || beg.y < 0 || beg.y >= gridCells.sideLength)
            {
                end = beg;
                return false;
            }

            if (gridCells[beg.y, beg.x].isNavigable == false)
            {
                end = beg;
                return false;
            }

            Point lastCell  = beg;
            isArrivedObstacle = false;
            foreach (var pnt in DDALine.Rasterize(beg, end))
            {
                if (gridCells[pnt.y, pnt.x].isNavigable)
                {
                    lastCell  = pnt;
                    if(pnt != beg)
                        isArrivedObstacle   = true;
                }
                else
                {
                    break;
                }
            }

            end = lastCell;

            return isArrivedObstacle;
        }

        /// <summary>
        /// tail is the last emitted waypoint and buff is the previous path cell. Once tail cannot
        /// see the next cell through IsClearPath, buff is emitted and becomes the new tail. For A,
        /// B, C, D where A sees C but not D, the output is A, C. It reads index 0, so it needs a
        /// non-empty path.
        /// </summary>
        private void SimplifyGridPath_(ref List<Vector3> paths)
        {

            Point tail = resultPathPoint[0];
            paths.Clear();
            paths.Add(gridCells.GetWorldPosition(resultPathPoint[0].x, resultPathPoint[0].y));
            Point buff  = tail;

            for (int i = 1; i < resultPathPoint.Count; i++)
            {
                if (IsClearPath(tail, resultPathPoint[i]) == false)
                {
                    paths.Add(gridCells.GetWorldPosition(buff.x, buff.y));
                    tail = buff;
                }
                buff = resultPathPoint[i];
            }

        }

        /// <summary>
        /// Counts discontinuous steps toward endPnt, starting at one when pnt is blocked. It
        /// returns the cell after the second such step, or after the first one that enters a
        /// navigable, climbable cell; otherwise it returns pnt.
        /// </summary>
        private Point OverWallDetour_(Point pnt)
        {
            int obstacleToken   = gridCells[pnt.y, pnt.x].isNavigable ? 0 : 1;
            Point beforePnt     = pnt;
            foreach(var nextPnt in DDALine.Rasterize(pnt, endPnt))            
            {
                if(IsContinuous(beforePnt, nextPnt) == false)
                {
                    GridCell beforeCell = gridCells[beforePnt.y, beforePnt.x];
                    GridCell nextCell   = gridCells[nextPnt.y, nextPnt.x];
                    if(++obstacleToken > 1 || 
                        (nextCell.isNavigable == true && gridCells.CanClimb(beforeCell, nextCell) == true))
                    {
                        return nextPnt;
                    }

                }
                beforePnt   = nextPnt;
            }
            return pnt;
        }
       
        #endregion FUNCTION_PRIVATE

    }

    /// <summary>
    /// Holds the four edge-adjacent cells of a point in an array borrowed from a static cache.
    /// s_stackNodes counts the arrays in use, and the constructor takes the cached entry at that
    /// count, so Dispose must run in reverse order of creation. Copies of this struct share one
    /// array.
    /// </summary>
    public struct Neighbor : IDisposable
    {
        const int N4 = 4;
        private GridCell[] neighbor;
        /// <summary>
        /// Offsets in order -x, +x, -y, +y.
        /// </summary>
        static readonly Point[] zero = { new Point(-1, 0), new Point(1, 0), new Point(0, -1), new Point(0, 1) };
        static List<GridCell[]>  s_cacheNodes= null;
        static Stack<GridCell[]> s_stackNodes= null;

        /// <summary>
        /// Four-slot order arrays pooled the same way; each GetRandomNeighbor or
        /// GetHighPriorityNeighbor enumeration takes one and returns it when finished.
        /// </summary>
        static List<int[]>  s_cacheOrder = null;
        static Stack<int[]> s_stackOrder = null;
        /// <summary>
        /// Must run before the first Neighbor is built, since the static lists start null.
        /// </summary>
        public static void Initialize(int cacheDepthSize)
        {
            int cacheNodeSize   = (cacheDepthSize * cacheDepthSize);
            s_cacheNodes    = new List<GridCell[]>(cacheNodeSize);
            s_stackNodes    = new Stack<GridCell[]>(cacheNodeSize);

            s_cacheOrder    = new List<int[]>(cacheNodeSize*4);
            s_stackOrder    = new Stack<int[]>(cacheNodeSize*4);
        }

        public Neighbor(Point pnt, GridCells gCell)
        {
            if(s_cacheNodes.Count > s_stackNodes.Count)
            {
                neighbor    = s_cacheNodes[s_stackNodes.Count];
                s_stackNodes.Push(neighbor);
            }
            else
            {
                neighbor    = new GridCell[N4];
                s_cacheNodes.Add(neighbor);
                s_stackNodes.Push(neighbor);
            }

            Point np;
            for (int i = 0; i < N4; i++)
            {
                np = pnt + zero[i];
                if (np.x < 0 || np.y < 0 || np.x >= gCell.sideLength || np.y >= gCell.sideLength)
                {
                    neighbor[i] = null;
                }
                else
                {
                    neighbor[i] = gCell[np.y, np.x];
                }
            }
        }

        /// <summary>
        /// Pops whatever array is on top, which is why creation and disposal must nest.
        /// </summary>
        public void Dispose()
        {
            s_stackNodes.Pop();
        }
        
        public IEnumerable<GridCell> GetOrderedNeighbor()
        {
            yield return neighbor[0];
            yield return neighbor[1];
            yield return neighbor[2];
            yield return neighbor[3];
        }

        /// <summary>
        /// The order array goes back only after the last yield, so callers must enumerate all four
        /// cells.
        /// </summary>
        public IEnumerable<GridCell> GetRandomNeighbor()
        {
            int[] order = GetOrderArray_();
            for(int i = 0; i < N4; i++)
            {
                order[i]    = i;
            }
            for(int i = 0; i < N4; i++)
            {
                int randi   = UnityEngine.Random.Range(0, N4);
                // An XOR swap of a slot with itself would zero it, so equal indices are skipped.
                if(randi == i)
                    continue;
                order[randi]    ^= order[i];
                order[i]        ^= order[randi];
                order[randi]    ^= order[i];
            }
            for(int i = 0; i < N4; i++)
            {
                yield return neighbor[order[i]];
            }
            s_stackOrder.Pop();
        }

        /// <summary>
        /// Sorts the four cells by 100 * depth + round(100 * distance to target), lowest first,
        /// with nulls scored int.MaxValue so they come last. depth is the same for all four, so
        /// distance decides: at depth 2, distance 1 scores 300 and 2.236 scores 424. The sort
        /// reorders the shared neighbor array in place.
        /// </summary>
        public IEnumerable<GridCell> GetHighPriorityNeighbor(Point begPnt, Point target, int depth)
        {
            int[] heuristic    = GetOrderArray_();
            for (int i = 0; i < N4; i++)
            {
                if (neighbor[i] == null)
                {
                    heuristic[i]    = int.MaxValue;
                }
                else
                {
                    heuristic[i]   = (100 * depth) + (int)System.Math.Round((((target-neighbor[i].coord).magnitude) * 100), MidpointRounding.AwayFromZero);
                }                
            }

            int sortLimit   = N4-1;
            for (int i = 0; i < sortLimit; i++)
            {
                int j   = i+1;
                int prev= i;
                while (j > 0 && (heuristic[prev] > heuristic[j]))
                {
                    heuristic[prev]     ^= heuristic[j];
                    heuristic[j]        ^= heuristic[prev];
                    heuristic[prev]     ^= heuristic[j];

                    GridCell swap   = neighbor[j];
                    neighbor[j]     = neighbor[prev];
                    neighbor[prev]  = swap;

                    --j;
                    --prev;
                }
            }
            try
            {
                for (int i = 0; i < N4; i++)
                {
                    yield return neighbor[i];
                }
            }
            finally
            {
                s_stackOrder.Pop();
            }
        }

        static int[] GetOrderArray_()
        {
            int[] heuristic = null;
            if (s_cacheOrder.Count > s_stackOrder.Count)
            {
                heuristic   = s_cacheOrder[s_stackOrder.Count];
                s_stackOrder.Push(heuristic);
            }
            else
            {
                heuristic   = new int[N4];
                s_cacheOrder.Add(heuristic);
                s_stackOrder.Push(heuristic);
            }
            return heuristic;
        }

    }

    /// <summary>
    /// Entries are looked up through dicItems and kept in insertion order in queItems. Each entry
    /// is stamped with Time.time on Add, so the queue front is the oldest, and RemoveTimeOutPath
    /// can stop at the first entry younger than lifeTIme. With usePathCache false, Add stores
    /// nothing and TryGet returns null.
    /// </summary>
    public class PathCache
    {
        private class Item : IPoolable
        {
            public float    time;
            public long     keyGrid;
            public clPathList  paths   = new clPathList();
            public Item()
            {}

            #region IPoolable Memebers

            public void Init()
            {
                time = 0.0f;
                keyGrid = 0;
                paths.Clear();
            }

            public void OnAcquire()
            {
                Init();
            }

            public void OnRelease()
            {

            }

            #endregion
        }

        private class clPathList : IPoolable
        {
            public List<Vector3> path   = new List<Vector3>();

            public clPathList(){}

            #region IPoolable memebers
            public void Init()
            {
                Clear();
            }
            public void OnAcquire()
            {
                Init();
            }
            public void OnRelease()
            {

            }

            public void Clear()
            {
                path.Clear();  
            }

            public void AddRange(List<Vector3> pathList)
            {
                path.AddRange(pathList);
            }
            #endregion
        }

        Queue<Item> queItems    = new Queue<Item>();
        Dictionary<long, Item> dicItems = new Dictionary<long, Item>();
        ObjectPool<Item>  itemPool;
        ObjectPool<clPathList> pathsPool;

        public static float lifeTIme    = 15.0f;//unit second;
        public static bool usePathCache = true;
        int dbgHitCnt   = 0;
        /// <summary>
        /// Starts at 1 so the hit rate never divides by zero; 3 hits after 9 requests shows 30%.
        /// </summary>
        float dbgTotReq = 1.0f;
        public PathCache(int poolSize)
        {
            itemPool    = new ObjectPool<Item>(poolSize);
            pathsPool   = new ObjectPool<clPathList>(poolSize);
        }

        public override string ToString()
        {
            return string.Format("PathCache Q: {0} Hit: {1:0.#}% = {2}/{3}", queItems.Count, ((dbgHitCnt/dbgTotReq) * 100.0f), dbgHitCnt, dbgTotReq);
        }

        #region FUNCTION_PUBLIC
        public void Add(Point beg, Point end, ref List<Vector3> pathList)
        {
            Item item;

			// Empty paths are skipped, and an existing key keeps its first entry and timestamp.
			if(usePathCache == false || pathList.Count <= 0 || dicItems.TryGetValue(MakeKey(beg,end), out item))
                return;

            item    = itemPool.Acquire();

            clPathList tPath    = pathsPool.Acquire();
            tPath.Clear();
            tPath.AddRange(pathList);

            item.time   = Time.time;
            item.keyGrid= MakeKey(beg,end);
            item.paths  = tPath;
            dicItems.Add(item.keyGrid, item);
            queItems.Enqueue(item);
        }

        public List<Vector3> TryGet(Point beg, Point end)
        {
            ++dbgTotReq;
            Item item;
            if(usePathCache && dicItems.TryGetValue(MakeKey(beg,end), out item))
            {
                ++dbgHitCnt;

                // Returns the entry's own list, which stays valid until eviction or Clear pools
                // it; TestDetour copies it at once.
                return item.paths.path;
            }
            return null;
        }

        public void RemoveTimeOutPath()
        {
            while(queItems.Count > 0)
            {
                var item    = queItems.Peek();
                if((Time.time - item.time) < lifeTIme)
                    break;

                pathsPool.Release(item.paths);
                dicItems.Remove(item.keyGrid);
                itemPool.Release(queItems.Dequeue());
            }
        }

        public void Clear()
        {
            while(queItems.Count > 0)
            {
                var item    = queItems.Dequeue();
                pathsPool.Release(item.paths);
                itemPool.Release(item);
            }
            queItems.Clear();
            dicItems.Clear();
        }
        #endregion

        #region FUNCTION_PRIVATE
        /// <summary>
        /// Packs the low 16 bits of each coordinate: beg.x in bits 48-63, beg.y in 32-47, end.x in
        /// 16-31 and end.y in 0-15, so beg (1,2) and end (3,4) give 0x0001000200030004. Coordinates
        /// that differ only above bit 15 share a key.
        /// </summary>
        long MakeKey(Point beg, Point end)
        {
            return ((long)(beg.x & 0xFFFF) << 48) | ((long)(beg.y & 0xFFFF) << 32)
                 | ((long)(end.x & 0xFFFF) << 16) | (long)(end.y & 0xFFFF);
        }

        #endregion
    }

    /// <summary>
    /// Heap을 이용한 자동 정리되는 큐
    /// 출력은 우선순위가 높은 순
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PriorityQueue<T> where T : IComparable<T>
    {
        /// <summary>
        /// Binary min-heap stored in a list: index i has parent (i - 1) / 2 and children 2i + 1 and
        /// 2i + 2, so data[0] is the smallest by CompareTo.
        /// </summary>
        List<T> data;

        public PriorityQueue()
        {
            this.data = new List<T>();
        }

        public PriorityQueue(int size)
        {
            this.data = new List<T>(size);
        }

        public void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// enqueue는 리스트의 끝에 노드를 붙인 후, 부모 노드들과 비교하는 과정을 반복
        /// </summary>
        /// <param name="item"></param>
        public void Enqueue(T item)
        {
            data.Add(item);

            int childIndex = data.Count - 1;
            while (childIndex > 0)
            {
                int parentIndex = (childIndex - 1) / 2;

                if (data[childIndex].CompareTo(data[parentIndex]) >= 0)
                    break;

                T tmp = data[childIndex];
                data[childIndex] = data[parentIndex];
                data[parentIndex] = tmp;

                childIndex = parentIndex;
            }
        }

        /// <summary>
        /// dequeue는 우선순위가 높은 노드(원소 중 가장 작은 원소)를 취한 후,
        /// 힙을 재구성하는 과정을 반복
        /// 여러 방식이 있지만, 이 코드는 리스트의 가장 끝 요소를 뿌리노드로 보낸 후 
        /// 해당 노드와 자식노드들을 비교하면서 아래로 내려 보내면서 재정렬한다.
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            // assumes pq is not empty; up to calling code
            int lastIndex = data.Count - 1; // last element index
            T frontItem = data[0];   // fetch the front
            // The last element fills the root and then sinks; with one element, the list simply
            // empties.
            data[0] = data[lastIndex];
            data.RemoveAt(lastIndex);


            --lastIndex;

            int parentIndex = 0;
            while (true)
            {
                int childIndex = parentIndex * 2 + 1; // left child index of parent 
                if (childIndex > lastIndex) break;  // if there is no child, then break

                int rightChild = childIndex + 1;    // right child index of parent
                if (rightChild <= lastIndex)        // if there is right child
                    if (data[rightChild].CompareTo(data[childIndex]) < 0) // if right is smaller than left
                        childIndex = rightChild;

                if (data[parentIndex].CompareTo(data[childIndex]) <= 0) break;  // if parent is smaller than child, then break

                // swap
                T tmp = data[parentIndex]; data[parentIndex] = data[childIndex]; data[childIndex] = tmp;

                parentIndex = childIndex;
            }
            return frontItem;
        }

        /// <summary>
        /// Throws on an empty queue, as Dequeue does.
        /// </summary>
        public T Peek()
        {
            T frontItem = data[0];
            return frontItem;
        }

        public int Count
        {
            get { return data.Count; }

        }

        /// <summary>
        /// for debugging
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string s = string.Empty;

            for (int i = 0; i < data.Count; i++)
                s += data[i].ToString() + " ";

            s += "count = " + data.Count;
            return s;
        }

        /// <summary>
        /// Checks every parent against both of its children, a quick test after changing Enqueue or
        /// Dequeue.
        /// </summary>
        public bool IsConsistent()
        {
            // is the heap property invariant maintained?
            if (data.Count == 0)
                return true;

            int lastIndex = data.Count - 1;

            for (int parentIndex = 0; parentIndex < data.Count; parentIndex++)
            {
                int leftChildIndex = 2 * parentIndex + 1;
                int rightChildIndex = 2 * parentIndex + 2;

                if (leftChildIndex <= lastIndex)
                    if (data[parentIndex].CompareTo(data[leftChildIndex]) > 0)
                        return false;

                if (rightChildIndex <= lastIndex)
                    if (data[parentIndex].CompareTo(data[rightChildIndex]) > 0)
                        return false;
            }
            return true;
        }

    }
}
