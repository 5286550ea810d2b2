using System.Collections.Generic;
using UnityEngine;

namespace Core.NavMeshPlus
{
    /// <summary>
    /// This holds one GridCells per groupName and a current one. Every call without a context id
    /// works on curContext and throws if no context has been added yet.
    /// </summary>
    public static class NavGridMain
    {
        /// <summary>
        /// Keyed by GridCells.groupName.
        /// </summary>
        static Dictionary<string, NavGridContext> dicContext = new Dictionary<string, NavGridContext>();
        private class NavGridContext
        {
            internal GridCells gCells;
            /// <summary>
            /// Maps a cell to the object registered when a static obstacle was placed there. Moving
            /// obstacles are never recorded.
            /// </summary>
            internal Dictionary<Point, Object> staticObstacles;

            internal NavGridContext(GridCells gCells)
            {
                this.gCells = gCells;
                this.staticObstacles = new Dictionary<Point, Object>();
            }
        }
        static NavGridContext curContext { get; set; }
        public static GridCells curGridCells { get { return curContext.gCells; } }
        /// <summary>
        /// A single searcher serves every context, so SetContext is called before each use to bind
        /// it to the current grid.
        /// </summary>
        static NavGridSearch searcher = new NavGridSearch();

        /// <summary>
        /// @brief
        /// 对象池时使用，仅将内存清除，但不重新加载navigation数据
        /// </summary>
        public static void ClearContext()
        {
            // curContext is not reset. It still points at a cleared context whose gCells is null,
            // so current-context calls fail until AddContext runs again.
            foreach (var item in dicContext)
            {
                item.Value.gCells = null;
                item.Value.staticObstacles.Clear();
            }

            dicContext.Clear();

        }

        /// <summary>
        /// @brief
        /// 좌표를 참조하여 그리드 셀을 찾고 반환한다.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static GridCell GetCell(Vector3 pos)
        {
            Point pnt;

            if (curContext.gCells.GetGridCoord(pos.x, pos.z, out pnt))
                return curContext.gCells[pnt.y, pnt.x];

            return null;
        }

        public static GridCell GetCell(int x, int z)
        {
            return curContext.gCells[z, x];
        }

        public static GridCell GetCell(int index)
        {
            // The range check here is based on sideLength, not on the actual array length.
            if (index < 0 || index >= curContext.gCells.sideLength * curContext.gCells.sideLength)
                return null;

            return curContext.gCells[index];
        }

        public static bool GetGridCoord(Vector3 pos, out Point pnt)
        {
            // (-1, -1) is returned only when there is no context. Otherwise GetGridCoord
            // overwrites it, even when it returns false.
            pnt = new Point(-1, -1);

            if (curContext != null)
                return curContext.gCells.GetGridCoord(pos.x, pos.z, out pnt);

            return false;
        }

        public static Point GetCellCoord(int index)
        {
            return curContext.gCells[index].coord;
        }

        /// <summary>
        /// bsp 마져링데이터를 딕셔너리에 넣어준다 key값으로 groupName을 참조한다.
        /// </summary>
        /// <param name="gCells"></param>
        public static void AddContext(GridCells gCells)
        {
            // An empty name is written back into the passed GridCells, so it is stored under
            // "Undefined".
            if (string.IsNullOrEmpty(gCells.groupName))
                gCells.groupName = "Undefined";

            NavGridContext cntx;
            // Both branches do the same thing. A duplicate name replaces the old context together
            // with its obstacle records, and the added grid always becomes current.
            if (dicContext.ContainsKey(gCells.groupName))
            {
                Debug.Log(string.Format("NavMeshPlus context name '{0}' is already exist. This operation overwrite old data.", gCells.groupName));
                cntx = new NavGridContext(gCells);
                dicContext[gCells.groupName] = cntx;
                curContext = cntx;
            }
            else
            {
                Debug.Log(string.Format("NavMeshPlus: add context '{0}'", gCells.groupName));
                cntx = new NavGridContext(gCells);
                dicContext[gCells.groupName] = cntx;
                curContext = cntx;
            }
        }
        /// <summary>
        /// @brief
        /// id를 매개변수로 가지는 bsp 마져링 데이터를 활성화 시킨다.
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static bool SwitchContext(string sid)
        {
            if (string.IsNullOrEmpty(sid))
                return false;

            if (dicContext.ContainsKey(sid))
            {
                // This needs a current context to compare against. It returns true even when sid
                // is already current.
                if (!curContext.gCells.groupName.Equals(sid))
                {
                    curContext = dicContext[sid];
                    Debug.Log(string.Format("Change Grid Context to {0}.", sid));
                }

                return true;
            }
            else
            {
                Debug.Log(string.Format("Unknown Grid Context to {0}.", sid));
                return false;
            }
        }

        /// <summary>
        /// get grid coord on current Context.
        /// </summary>
        /// <param name="pos">world position</param>
        /// <param name="pnt">grid coord</param>
        /// <returns>yes is true, no is false</returns>
        public static bool GetCridCoord(Vector3 pos, out Point pnt)
        {
            // Unlike GetGridCoord, this throws when no context exists.
            if (curContext.gCells.GetGridCoord(pos.x, pos.z, out pnt))
                return true;

            return false;
        }

        /// <summary>
        /// @brief
        /// BSP 월드에 상대 좌표계를 이용하여 해당 셀의 navigation 여부를 리턴한다.
        /// </summary>
        /// <param name="pnt"></param>
        /// <returns></returns>
        public static bool GetNavigable(Point pnt, string cid)
        {
            NavGridContext cntx = null;
            // An unknown cid silently falls back to the current context. The same rule applies in
            // every method that takes cid.
            if (string.IsNullOrEmpty(cid))
                cntx = curContext;
            else if (!dicContext.TryGetValue(cid, out cntx))
                cntx = curContext;

            if (cntx != null)
                return cntx.gCells.GetNavigable(pnt);

            return false;
        }

        /// <summary>
        /// @brief
        /// 해당 id bsp 마져링 데이터의 월드 좌표를 반환한다.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public static Vector3 GetWorldPosition(int index, string cid)
        {
            NavGridContext cntx = null;
            if (string.IsNullOrEmpty(cid))
                cntx = curContext;
            else if (!dicContext.TryGetValue(cid, out cntx))
                cntx = curContext;

            if (cntx != null)
            {
                // The index is not range checked.
                var cell = cntx.gCells[index];
                return cntx.gCells.GetWorldPosition(cell);
            }

            return Vector3.zero;

        }

        /// <summary>
        /// @brief
        /// 셀 x,y 좌표를 매개변수로 가지는 곳의 Y좌표값을 반환한다.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static float GetWorldPositionY(int x, int y)
        {
            // The coordinates are passed as (x, z). An out-of-range cell comes back null and
            // throws inside GetWorldPosition.
            var cell = GetCell(x, y);
            return curContext.gCells.GetWorldPosition(cell).y;
        }

        /// <summary>
        /// @brief
        /// 셀의 인덱스를 매개변수로 가지는 월드 좌표를 반환한다.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Vector3 GetWorldPosition(int index)
        {
            var cell = curContext.gCells[index];
            return curContext.gCells.GetWorldPosition(cell);
        }

        /// <summary>
        /// @brief
        /// 셀 좌표를 매개변수로 가지는 월드 좌표를 반환한다.
        /// </summary>
        /// <param name="pnt"></param>
        /// <returns></returns>
        public static Vector3 GetWorldPosition(Point pnt)
        {
            if (curContext != null)
                return curContext.gCells.GetWorldPosition(pnt.x, pnt.y);

            return Vector3.zero;
        }

        public static int GetIndexByWorldPos(Vector3 pos)
        {
            Point pnt;
            GetGridCoord(pos, out pnt);
            // There is no range check. With sideLength 64, (3, 2) gives 131, but an outside point
            // such as (-1, 2) gives 127, the index of (63, 1).
            return pnt.x + pnt.y * curGridCells.sideLength;
        }
        /// <summary>
        /// @brief
        /// 경로 탐색 이후의 마지막 월드 좌표를 반환 길찾기 실패시 시작 위치를 반환한다.
        /// </summary>
        /// <returns></returns>
        public static Vector3 GetEnd3DPoint()
        {
            return searcher.GetEnd3DPoint();
        }

        /// <summary>
        /// @brief
        /// 경로 탐색 이후의 마지막 셀 좌표를 반환 길찾기 실패시 시작 위치를 반환한다.
        /// </summary>
        /// <returns></returns>
        public static Point GetEndPoint()
        {
            return searcher.GetEndPoint();
        }
        /// <summary>
        /// @brief
        /// 매개변수 cell의 pos 위치 변화 있는 오브젝트의 navigation 여부를 바꾼다.
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="cid"></param>
        /// <param name="onOff"></param>
        public static void SetMovigObstacleGridNavigable(Vector3 pos, string cid, bool onOff)
        {
            NavGridContext cntx = null;
            if (string.IsNullOrEmpty(cid))
                cntx = curContext;
            else if (!dicContext.TryGetValue(cid, out cntx))
                cntx = curContext;

            if (cntx == null)
                return;

            Point pnt;
            if (!cntx.gCells.GetGridCoord(pos.x, pos.z, out pnt))
            {
                Debug.LogWarning("Fail! SetMovigObstacleGridNavigable() Invalid position.");
                return;
            }
            if (cntx != null)
                cntx.gCells.SetNavigable(pnt, onOff);
        }

        /// <summary>
        /// @brief
        /// 매개변수로 받은 cell의 navigation 여부를 onOff에 따라 바꾼다.
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="cid"></param>
        /// <param name="onOff"></param>
        public static void SetMovigObstacleGridNavigable(Point pnt, string cid, bool onOff)
        {
            NavGridContext cntx = null;
            if (string.IsNullOrEmpty(cid))
                cntx = curContext;
            else if (!dicContext.TryGetValue(cid, out cntx))
                cntx = curContext;

            if (cntx != null)
                cntx.gCells.SetNavigable(pnt, onOff);
        }
        /// <summary>
        /// false == onOff는 오브젝트가 스폰된다는 말
        /// 스폰된 경우 -> StaticObstacles에 cell좌표와 userdata를 넣어준다.
        /// 제거된 경우 -> StaticObstacles에 제거된 데이터를 초기화한다.
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="onOff"></param>
        /// <param name="obj"></param>
        private static void EnableObstacle_(Point pnt, bool onOff, bool isMoving, Object obj, NavGridContext cntx)
        {
            // This range check is needed because GridCells.EnableObstacle(Point) does not check.
            // For moving obstacles, onOff is the navigability itself, so true opens the cell. For
            // static ones, true blocks the cell and stores obj.
            if (pnt.x < 0 || pnt.x >= cntx.gCells.sideLength ||
                pnt.y < 0 || pnt.y >= cntx.gCells.sideLength) return;

            if (isMoving)
            {
                // Moving obstacles only flip navigability. Height, boundary flags, staticObstacles
                // and pathCache are left unchanged.
                cntx.gCells.SetNavigable(pnt, onOff);
            }
            else
            {
                cntx.gCells.EnableObstacle(pnt, onOff);
                if (onOff)
                    cntx.staticObstacles[pnt] = obj;
                else
                    cntx.staticObstacles.Remove(pnt);

                // Cached paths may run through the changed cell, so the cache is emptied.
                // pathCache exists only after InitializeGridCell has run.
                cntx.gCells.pathCache.Clear();
            }
        }
        /// <summary>
        /// @brief
        /// 매개변수 x,z좌표의 셀 navigation을 onOff에 따라 조정한다. false == onOff는 스폰된 오브젝트의 경우 -> staticObstacles에 넣어준다.
        /// isMoving이 스폰되는 Creatre가 움직이는지
        /// Ctree는 움직이지 않음 도적의 함정 or 한빙옥의 새장같은 미스테리
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <param name="onOff"></param>
        /// <param name="isMoving"></param>
        /// <param name="obj"></param>
        /// <param name="cid"></param>
        public static void EnableObstacle(float x, float z, bool onOff, bool isMoving, Object obj, string cid)
        {
            NavGridContext cntx = null;
            if (string.IsNullOrEmpty(cid))
                cntx = curContext;
            else if (!dicContext.TryGetValue(cid, out cntx))
                cntx = curContext;

            if (cntx == null) return;

            Point pnt;
            if (!cntx.gCells.GetGridCoord(x, z, out pnt))
            {
                Debug.LogWarning("Fail! EnableObstacle() Invalid position.");
            }
            else
            {
                EnableObstacle_(pnt, onOff, isMoving, obj, cntx);
            }
        }
        /// <summary>
        /// @brief
        /// 길찾기 수행 성공시 true 리턴
        /// 길찾기 수행 시 장애물의 여부에 따라 결과값이 달라진다
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="target"></param>
        /// <param name="aalgo">TrackOnly or Astar알고리즘 AstarOnly</param>
        /// <param name="limitDepth"></param>
        /// <param name="detours">경로의 방향 스택클래스에 나옴</param>
        /// <param name="useDash"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static bool FindPath(Vector3 pos, Vector3 target, AgentSearchAlgorithm aalgo, int limitDepth, Stack<Vector3> detours, bool useDash, ref Point endPoint)
        {
            if (curContext == null)
                return false;

            Point beg, end;
            if (!curContext.gCells.GetGridCoord(pos.x, pos.z, out beg) || !curContext.gCells.GetGridCoord(target.x, target.z, out end))
                return false;

            // When start and target share a cell, the end point is recorded but false is returned,
            // and detours is left untouched.
            if (beg == end)
            {
                searcher.SetEndPoint(end);
                return false;
            }

            searcher.SetContext(curContext.gCells);
            return searcher.FindDetour(beg, end, aalgo, limitDepth, detours, useDash, ref endPoint);
        }
        /// <summary>
        /// @brief
        /// terrain 그리드 좌표를 참조하여 dash 설정 길이등을 참조하여 navigation 여부를 체크한다
        /// true는 더이상 navigation이 막히지 않는 상태였을 때 갱신된 그리드 좌표를 endpoint로 사용
        /// false -> 더이상 Dash로 경로를 갱신할 수 없을 때 
        /// </summary>
        /// <param name="beg"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static bool AdjustEndPosition_Dash(Point beg, ref Point end)
        {
            searcher.SetContext(curContext.gCells);
            return searcher.AdjustEndPosition_Dash(beg, ref end);
        }

        /// <summary>
        /// @brief
        /// 실제 좌표에 해당하는 그리드 좌표에서 foward의 그리드 좌표로 navigation 여부 체크하여 리턴
        /// 장애물 없으면 true
        /// 네비게이션 막힘 또는 좌표가 없으면 false
        /// navigation 체크는 DDALine으로 true로 gridCoord만 들어오면 도착지로 인식
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="foward"></param>
        /// <returns></returns>
        public static bool IsClearPath(Vector3 pos, Vector3 foward)
        {
            searcher.SetContext(curContext.gCells);
            Point beg, end;
            if (curContext.gCells.GetGridCoord(pos.x, pos.z, out beg) && curContext.gCells.GetGridCoord(foward.x, foward.z, out end))
            {
                // A start and end in the same cell always count as clear.
                if (beg == end) return true;

                return searcher.IsClearPath(beg, end);
            }

            return false;
        }
        /// <summary>
        /// @brief
        /// pos와 forward 월드 좌표를 매개변수로 가지는 fowardDist에 장애물 여부를 체크하고 리턴한다.
        /// 장애물이 없으면 false
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="foward"></param>
        /// <returns></returns>
        public static bool HasFowardObstacle(Vector3 pos, Vector3 foward, float fowardDist)
        {
            searcher.SetContext(curContext.gCells);
            Point beg, end;
            // A position outside the grid reports no obstacle.
            if (curContext.gCells.GetGridCoord(pos.x, pos.z, out beg) && curContext.gCells.GetGridCoord(foward.x, foward.z, out end))
                return searcher.HasFowardObstacle(beg, end, fowardDist);

            return false;
        }

        /// <summary>
        /// @brief
        /// 실제 pos 포지션 foward 포지션에 장애물 여부를 체크 방해물인지는 모름
        /// userdata로 바로 리턴해주는데 그 userdata가 activity인지 static obstacle인지는 따로 받아서 확인 해야됨
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="foward"></param>
        /// <returns></returns>
        public static Object FindObstacle(Vector3 pos, Vector3 foward)
        {
            Object obstacle = null;
            searcher.SetContext(curContext.gCells);
            Point beg, end;
            if (curContext.gCells.GetGridCoord(pos.x, pos.z, out beg) && curContext.gCells.GetGridCoord(foward.x, foward.z, out end))
            {
                // The result stays null when the blocking cell has no registered static obstacle,
                // for example when it was baked as blocked or set by a moving obstacle.
                Point obstaclePoint = end;
                if (searcher.FindObstacle(beg, end, ref obstaclePoint))
                    curContext.staticObstacles.TryGetValue(obstaclePoint, out obstacle);
            }

            return obstacle;
        }

        public static bool GetFlagMask(Vector3 pos, ushort userFlagBit)
        {
            var cell = GetCell(pos);
            if (cell != null)
                return cell.GetFlagMask(userFlagBit);

            return false;
        }

        public static bool GetFlagMask(int x, int y, ushort userFlagBit)
        {
            // y is passed through as the z row.
            var cell = GetCell(x, y);
            if (cell != null)
                return cell.GetFlagMask(userFlagBit);

            return false;
        }

        public static int GetCellIndex(Vector3 pos)
        {
            // A position outside the grid returns 0, which is also the index of the first cell.
            int index = 0;
            var cell = GetCell(pos);
            if (cell != null)
                index = cell.coord.y * curContext.gCells.sideLength + cell.coord.x;

            return index;
        }
    }
}
