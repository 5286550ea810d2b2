using System;
using UnityEngine;
using Newtonsoft.Json;
namespace Core.NavMeshPlus
{
    /// <summary>
    /// @brief
    /// GridCell들의 집합을 정의한 클래스
    /// 마져닝 데이터가 담겨있다.
    /// </summary>
    [Serializable]
	public class GridCells
    {
        /// <summary>
        /// This scratch array is static, so every GridCells instance shares it. InitNeighbor_ and
        /// InitAStarNeighbor overwrite it on each call, and astarNeighbor hands out the same array.
        /// Read the results before the next call on any grid.
        /// </summary>
        [JsonIgnore]
        static GridCell[] neighbor = new GridCell[8];


        #region
        /// <summary>
        /// @brief
        /// data 불러오기
        /// </summary>
        [JsonIgnore]
        public bool loadStartup
        {
            get
            {
                // True only when the array matches the current sideLength. An array left over from
                // a different sideLength reads as not loaded.
                return cells != null && cells.Length == sideLength * sideLength;
            }
        }
        /// <summary>
        /// @brief
        /// Generate가 true 일 시 CellGrid 배열 값을 가져온다.
        /// </summary>
        [JsonIgnore]
        public int gridArrayCount
        {
            get { return cells != null ? cells.Length : 0; }
        }
        [JsonIgnore]
        public PathCache pathCache { get; private set; }
        #endregion

        /// <summary>
        /// @brief
        /// 그리드 시작점의 월드 x 좌표
        /// </summary>
        public float xOrigin;

        /// <summary>
        /// @brief
        /// 그리드 시작점의 월드 z 좌표
        /// </summary>
        public float zOrigin;

        /// <summary>
        /// @brief
        /// sideLength * sideLength 크기의 그리드 셀 배열
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public GridCell[] cells;

        /// <summary>
        /// @brief
        /// level당 그리드의 갯수(x,y)
        /// </summary>
        public int sideLength = 64;

        /// <summary>
        /// @brief
        /// 그리드 하나의 사각범위
        /// </summary>
        public float cellSize = 1f;
        /// <summary>
        /// @brief
        /// 경사도 범위값
        /// </summary>
        public int climbSlope = 60;
        /// <summary>
        /// @brief
        /// 기준이 되는 y축 값
        /// 일정 위로 레이를 쏘고 레이를 맞은 값들을 Raycast로 전부 검사한다
        /// </summary>
        public float groundOrigin = -0.1f;//MaxPoint
        /// <summary>
        /// @brief
        /// groundOrigin부터 시작하여 얼마의 높이까지 Raycast를 사용할지를 정의
        /// </summary>
        public float groundHeight = 100f;
        /// <summary>
        /// @brief
        /// Raycast의 어느정도 범위까지 체크할 것인지 정의
        /// </summary>
        public float navMeshDistance = 0.25f;//NavMesh.SamplePosition의 Distance저장한다
        /// <summary>
        /// @brief
        /// Height값 체크 유무
        /// </summary>
        public bool checkHeight = true;

        /// <summary>
        /// @brief
        /// Navigation이 true인 그리드 셀 중 갈 수 있는 경로 완전 탐색
        /// </summary>
        [HideInInspector]
        public bool overWallDetour = true;

        /// <summary>
        /// @brief
        /// 마킹 데이터 이름이다, ex)S5F1, S1F6
        /// </summary>
        [HideInInspector]
        public string groupName = "GroupName";

        /// <summary>
        /// @brief
        /// mapATBInfo를 불러오는 여부
        /// </summary>
        [HideInInspector]
        [JsonIgnore]
        [SerializeField]
        public UserFlagInfo[] mapATBInfo;


        /// <summary>
        /// @brief
        /// 로테를 뒤지면 알 수 있다.
        /// Movable로 보냈던 장애물 무시 Movable 로 보냈던 오브젝트 무시
        /// </summary>
        public LayerMask staticMask;
        /// <summary>
        /// @brief
        /// 로테를 뒤지면 알 수 있다.
        /// </summary>
        public LayerMask dynamicMask;

        /// <summary>
        /// @brief
        /// 만들어진 BSP 마져닝 데이터의 경계면을 덧칠함
        /// </summary>
        public bool erodeBoundary;
        /// <summary>
        /// @brief
        /// 만들어진 BSP 마져닝 데어터의 경계면을 덧칠하지 않고 예외처리한다
        /// </summary>
        public bool paintBoundary;
        /// <summary>
        /// Set only by InitializeGridCell. It stays 0 until then.
        /// </summary>
        [JsonIgnore]
        public int walkNavLayer { get; private set; }

        /// <summary>
        /// @brief
        /// 마져닝 데이터의 x, y 좌표를 참조하여 그 좌표가 있는 그리드 셀의 값을 반호나한다.
        /// </summary>
        public GridCell this[int y, int x]
        {
            get
            {

                // Storage is row-major, at y * sideLength + x. With sideLength 64, (y 2, x 3) is
                // index 131. Out-of-range coordinates return null instead of throwing, and the
                // setter silently ignores them.
                if (x >= 0 && x < sideLength && y >= 0 && y < sideLength)
                {
                    return cells[y * sideLength + x];
                }
                return null;

            }
            set
            {
                if (x >= 0 && x < sideLength && y >= 0 && y < sideLength)
                {
                    cells[y * sideLength + x] = value;
                }
            }
        }
        /// <summary>
        /// @brief
        /// 마져닝 데이터의 index 좌표를 참조하여 그 좌표가 있는 그리드 셀의 값을 반호나한다. 
        /// </summary>
        public GridCell this[int index]
        {
            // There is no range check here. An index outside the array throws.
            get
            {
                return cells[index];
            }
            set
            {
                cells[index] = value;
            }
        }

        /// <summary>
        /// @brief
        /// groundHeight 리턴
        /// </summary>
        [JsonIgnore]
        public float climbHeight { get; private set; }

        /// <summary>
        /// @brief
        /// cells 초기화
        /// </summary>
        public void RemoveGridCell()
        {
            cells = null;
        }

        /// <summary>
        /// @brief
        /// cell의 월드 좌표를 반환한다
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public Vector3 GetWorldPosition(GridCell cell)
        {
            // Returns the centre of the cell at the cell's stored height. With cellSize 1 and
            // origin (0,0), coord (3,5) maps to (3.5, height, 5.5).
            float half = cellSize * 0.5f;
            return new Vector3(cell.coord.x * cellSize + xOrigin + half, cell.height, cell.coord.y * cellSize + zOrigin + half);
        }

        /// <summary>
        /// @brief
        /// x, y 좌표에서의 월드 좌표를 반환한다.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Vector3 GetWorldPosition(int x, int y)
        {
            // A coordinate outside the grid makes the indexer return null, which then fails inside
            // GetWorldPosition(GridCell).
            return GetWorldPosition(this[y, x]);
        }

        /// <summary>
        /// @brief
        /// 인자로 들어온 월드 좌표에 대한 cell 그리드의 x,y 좌표와 터레인의 범주에 세팅된 좌표를 비교하여 리턴한다.
        /// index를 계산하기 위해서 이 함수를 사용하기도 했다.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <param name="pnt"></param>
        /// <returns></returns>
        public bool GetGridCoord(float x, float z, out Point pnt)
        {
            // Floor rather than truncation makes positions just below the origin map to -1, so
            // they are rejected. For example, x = xOrigin - 0.5 with cellSize 1 gives -1, not 0.
            // On false, pnt still holds the out-of-range coordinate.
            pnt = new Point(0, 0);
            pnt.x = (short)Math.Floor((x - xOrigin) / cellSize);
            pnt.y = (short)Math.Floor((z - zOrigin) / cellSize);
            if (pnt.x < 0 || pnt.x >= sideLength || pnt.y < 0 || pnt.y >= sideLength)
                return false;

            return true;
        }

        /// <summary>
        /// @brief
        /// 인자로 들어온 두 그리드 셀의 높이의 차이가 climbHeight보다 작을 경우 true로 리턴한다.
        /// climbHeight보닫 큰 높이 차이가 있을 경우 false를 반환한다.
        /// 즉, create시에 strtPoitn에서 map상 도착지점에 높이 차이가 너무 나면 제외시킨다는 것을 말한다
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public bool CanClimb(GridCell from, GridCell to)
        {
            // The comparison is strict. climbHeight is 0 until InitializeGridCell or Bake computes
            // it, and until then this always returns false.
            return Math.Abs(from.height - to.height) < climbHeight;
        }

        /// <summary>
        /// @brief
        /// 각각의 Walkcable 높이값 climbHeight를 계산후 Bake 호출
        /// </summary>
        /// <param name="walkNavLayer"></param>
        /// <param name="multiplyPathCache"></param>
        public void InitializeGridCell(int walkNavLayer, int multiplyPathCache)
        {

            // climbHeight must be set before Bake runs, because InitCheckNavigableHeight_ compares
            // against it. With cellSize 1 and climbSlope 60, climbHeight is tan(60°) ≈ 1.732.
            this.walkNavLayer = walkNavLayer;
            climbHeight = cellSize * (float)Math.Tan(climbSlope * Math.PI / 180.0);
            // Data that was already loaded with a matching size is kept. Only a missing or
            // mis-sized array is baked again.
            if (cells == null || cells.Length != sideLength * sideLength)
                Bake(walkNavLayer);

            //시작할 때 PathCache Object Local 초기화 이 과정에선 데이터가 없다?
            pathCache = new PathCache(sideLength * multiplyPathCache);
        }

        /// <summary>
        /// @brief
        /// 각각의 Walkcable 높이값 climbHeight를 계산후 paint boundary check
        /// </summary>
        /// <param name="walkNavLayer"></param>
        public void Bake(int walkNavLayer)
        {
            // The steps are order dependent. InitCreateGridCell_ replaces every cell with all
            // flags false. The raycast pass then sets heights and navigability. The height pass
            // reads that navigability, and the boundary pass reads the result of both. Bake does
            // not recreate pathCache.
            climbHeight = cellSize * (float)Math.Tan(climbSlope * Math.PI / 180.0);

            //Generate CellGrid All Scan By Recastmap
            InitCreateGridCell_();

            //원본 MeshNeighbors 호출
            InitCheckNavigable_(walkNavLayer);

            //check to navigable 
            if (checkHeight)
                InitCheckNavigableHeight_();

            //set border points
            if (paintBoundary)
                InitCheckBoundary_();
        }

        /// <summary>
        /// @brief
        /// 그리드 셀의 사이즈 만큼 향상시킴
        /// </summary>
        public void InitializeRuntimeData()
        {
            // This requires every cell to be non-null. Coordinates are rewritten from each cell's
            // position in the array.
            InitCellCoord_();
        }

        /// <summary>
        /// @brief
        /// 셀 x,y 좌표를 매개변수로 가지는 셀의 navigation 여부를 설정함
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="onOff"></param>
        public void SetNavigable(Point pnt, bool onOff)
        {
            // Points outside the grid are ignored.
            var searchCell = this[pnt.y, pnt.x];
            if (searchCell != null)
                this[pnt.y, pnt.x].isNavigable = onOff;
        }

        /// <summary>
        /// @brief
        /// 셀 x,y 좌표를 매개변수로 가지는 셀의 navigation 여부를 확인함
        /// </summary>
        /// <param name="pnt"></param>
        /// <returns></returns>
        public bool GetNavigable(Point pnt)
        {
            var searchCell = this[pnt.y, pnt.x];
            if (searchCell != null)
                return this[pnt.y, pnt.x].isNavigable;

            return false;
        }

        /// <summary>
        /// @brief
        /// navmeshboundary 세팅용
        /// </summary>
        /// <param name="pnt"></param>
        /// <returns></returns>
        public bool GetBoundary(Point pnt)
        {
            var searchCell = this[pnt.y, pnt.x];
            if (searchCell != null)
                return this[pnt.y, pnt.x].isBoundary;

            return false;
        }

        public GridCell GetGridCell(Point pnt)
        {
            var searchCell = this[pnt.y, pnt.x];
            if (searchCell != null)
                return this[pnt.y, pnt.x];

            return null;
        }

        /// <summary>
        /// @brief
        /// 매개변수 x, z로 그리드의 x,y 좌표를 구하고 EnableObstacle(Pointer, onOff)를 호출
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <param name="enableObstacle"></param>
        public void EnableObstacle(float x, float z, bool enableObstacle)
        {
            Point pnt;
            if (GetGridCoord(x, z, out pnt))
                EnableObstacle(pnt, enableObstacle);
        }

        /// <summary>
        /// @brief
        /// 매개변수 pnt로 그리드 셀의 navigation 여부를 바꾸면서 필요없으면 그리드 셀 경계면 값을 바꿈
        /// enableObstacle false면 raycast 레이마스크 변경및 주위 그리드 셀의 boundary 여부 참조
        /// </summary>
        /// <param name="pnt"></param>
        /// <param name="enableObstacle"></param>
        public void EnableObstacle(Point pnt, bool enableObstacle)
        {
            // There is no range check in this overload. A point outside the grid makes cell null
            // and throws here. The float overload filters through GetGridCoord first.
            var cell = this[pnt.y, pnt.x];
            cell.isNavigable = !enableObstacle;

            var start = GetWorldPosition(cell);
            // The ray starts groundHeight above groundOrigin and travels groundHeight downward, so
            // it reaches exactly groundOrigin. With the defaults, that is from 99.9 down to -0.1.
            start.y = groundOrigin + groundHeight;

            RaycastHit rHit;
            // Placing an obstacle samples dynamicMask, so the height comes from the obstacle.
            // Removing it samples staticMask to get the ground back. On a miss, the old height is
            // kept.
            int layermask = enableObstacle ? (int)dynamicMask : (int)staticMask;
            if (Physics.Raycast(start, Vector3.down, out rHit, groundHeight, layermask))
            {
                cell.height = rHit.point.y;
            }

            // On removal, the whole 3x3 block is re-evaluated from its neighbours' navigability.
            // SelfCheckCellBoundary_ skips cells outside the grid.
            if (enableObstacle == false)
            {
                var ix = (int)pnt.x;
                var iz = (int)pnt.y;

                SelfCheckCellBoundary_(ix - 1, iz - 1);
                SelfCheckCellBoundary_(ix - 0, iz - 1);
                SelfCheckCellBoundary_(ix + 1, iz - 1);
                SelfCheckCellBoundary_(ix - 1, iz - 0);
                SelfCheckCellBoundary_(ix - 0, iz - 0);
                SelfCheckCellBoundary_(ix + 1, iz - 0);
                SelfCheckCellBoundary_(ix - 1, iz + 1);
                SelfCheckCellBoundary_(ix - 0, iz + 1);
                SelfCheckCellBoundary_(ix + 1, iz + 1);
            }
            else
            {

                // On placement, the cell itself loses its boundary flag, and each navigable
                // neighbour becomes a boundary because it now touches a blocked cell.
                int ix = pnt.x, iz = pnt.y;
                this[iz - 1, ix - 1]?.SelfCheckBoundary(true);
                this[iz, ix - 1]?.SelfCheckBoundary(true);
                this[iz + 1, ix - 1]?.SelfCheckBoundary(true);
                this[iz - 1, ix]?.SelfCheckBoundary(true);
                // No null check is needed here, because this cell was already dereferenced above.
                this[iz, ix].SelfCheckBoundary(false);
                this[iz + 1, ix]?.SelfCheckBoundary(true);
                this[iz - 1, ix + 1]?.SelfCheckBoundary(true);
                this[iz, ix + 1]?.SelfCheckBoundary(true);
                this[iz + 1, ix + 1]?.SelfCheckBoundary(true);
            }
        }

        /// <summary>
        /// @brief
        /// 배열의 x - limit + 1 부터 x + limit + 1 을 mesh의 영역을 체크 isVisit 플래그를 해제한다.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <param name="limit"></param>
        public void ClearVisitedMark(int x, int z, int limit)
        {
            // The range is asymmetric: one cell more on the high side. For x = 10 and limit 3,
            // columns 8..14 are cleared. Bounds are clamped to 1..sideLength-1, so row and column
            // 0 are never cleared here, while sideLength-1 is.
            int xmin = x - limit + 1, xmax = x + limit + 1, zmin = z - limit + 1, zmax = z + limit + 1;
            if (xmin < 1) xmin = 1;
            if (xmax >= sideLength) xmax = sideLength - 1;
            if (zmin < 1) zmin = 1;
            if (zmax >= sideLength) zmax = sideLength - 1;

            for (int iz = zmin; iz <= zmax; ++iz)
            {
                for (int ix = xmin; ix <= xmax; ++ix)
                {
                    this[iz, ix].isVisited = false;
                }
            }
        }

        /// <summary>
        /// @brief
        /// 셀의 x, y좌표와 높이 값을 넣으면 연결된 셀들이 climbHeight보다 큰경우 disable한다.
        /// n8인자는 regionMode 불린값으로 erodeBoundary가 true 일때 type을 초기화한다
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="climbHeight"></param>
        public void DisableWithHeight(int x, int y, float climbHeight)
        {
            //Initialize global variant neighbor
            //Global NeighborNavigables are donnot clear already visited Neigbors
            InitNeighbor_(x, y, true);

            //Select 4neighbor or 8Neighbor
            int destNum = erodeBoundary ? 4 : 8;

            // This expects an interior cell, because all eight neighbours must be non-null for
            // CanClimb. InitCheckNavigableHeight_ only calls it away from the edges. CanClimb uses
            // the climbHeight property, not this parameter. With erodeBoundary set, only the four
            // orthogonal neighbours are tested, and a failed test blocks the cell. Otherwise all
            // eight are tested, and the cell stays navigable but is marked as a boundary.
            var cell = this[y, x];
            for (int nIdx = 0; nIdx < destNum; nIdx++)
            {
                // A neighbour whose raycast missed sits at groundOrigin - 10, which usually fails
                // this test.
                if (CanClimb(cell, neighbor[nIdx]) == false)
                {
                    if (erodeBoundary)
                    {
                        cell.isNavigable = false;
                    }
                    else
                    {
                        cell.isBoundary = true;
                    }
                }
            }
        }


        /// <summary>
        /// @brief
        /// Global name은 neighbor로 지정, AStar 경로찾기 방식의 마져가 담긴 배열 
        ///4 방향을 확인하여 고를 수 있는 길이 셀 방문 여부, gizmop Navigable 여부를 체크 해줌
        ///그것은 cameFrom 으로 정하여서 방문여부, navigation 여부, previous Cell 좌표를 받는 neighbor 배열에 매개변수 cell에 넣어준다
        ///클래스 타입으로 방문한 8뱡향 셀을 담으며 배열에는 (CellGrid.cameFrom = NeighborIndex.XP) CameFrom은 이전 셀 좌표를 담는 변수,
        ///인덱스의 역순회로 getcameFrom을 받는다.
        /// index[0]은 왼,오 하~상방향
        /// </summary>
        /// <param name="cell"></param>
		public void InitAStarNeighbor(GridCell cell)
        {
            // Only the four orthogonal slots are written here. The diagonal slots keep whatever
            // InitNeighbor_ stored last. The slot named XP receives the cell at x - 1, XM the cell
            // at x + 1, YP the cell at y - 1, and YM the cell at y + 1.
            var nCell = this[(int)cell.coord.y, cell.coord.x - 1];
            // Each slot is nulled first, so a neighbour found for an earlier cell never survives
            // into this result.
            neighbor[(int)NeighborIndex.XP] = null;//necessary
            if (nCell != null && !nCell.isVisited && nCell.isNavigable && CanClimb(cell, nCell))
            {//입력으로 들어온 cell의 x, -1좌표가 navigable한 상태일 때 

                // The cell is marked visited as soon as it is found, so it is returned at most
                // once until ClearVisitedMark resets it. cameFrom records which slot it came
                // through.
                nCell.isVisited = true;
                neighbor[(int)NeighborIndex.XP] = nCell;
                nCell.cameFrom = NeighborIndex.XP;
            }

            nCell = this[(int)cell.coord.y, cell.coord.x + 1];
            neighbor[(int)NeighborIndex.XM] = null;//necessary
            if (nCell != null && !nCell.isVisited && nCell.isNavigable && CanClimb(cell, nCell))
            {
                nCell.isVisited = true;
                neighbor[(int)NeighborIndex.XM] = nCell;
                nCell.cameFrom = NeighborIndex.XM;
            }

            nCell = this[cell.coord.y - 1, (int)cell.coord.x];
            neighbor[(int)NeighborIndex.YP] = null;//necessary
            if (nCell != null && !nCell.isVisited && nCell.isNavigable && CanClimb(cell, nCell))
            {
                nCell.isVisited = true;
                neighbor[(int)NeighborIndex.YP] = nCell;
                nCell.cameFrom = NeighborIndex.YP;
            }

            nCell = this[cell.coord.y + 1, (int)cell.coord.x];
            neighbor[(int)NeighborIndex.YM] = null;//necessary
            if (nCell != null && !nCell.isVisited && nCell.isNavigable && CanClimb(cell, nCell))
            {
                nCell.isVisited = true;
                neighbor[(int)NeighborIndex.YM] = nCell;
                nCell.cameFrom = NeighborIndex.YM;
            }
        }

        /// <summary>
        /// @brief
        /// Unity에에서 제공해주는 Gizmo 모듈을 활용하여
        /// 각각의 cell을 Navigation, Border, Obstacle 에 따라 Color를 다르게 처리하고 출력하여 Debug해준다.
        /// 제공해주는 Gizmo동기화 여부를 알려줌 gizmo는 유니티에서 체크하게 해주는 툴(sceneview창)
        /// </summary>
        public void OnDrawGizmosGridCell()
        {
            // Nothing is drawn until the array matches sideLength * sideLength, so a partially
            // built grid is never indexed.
            if (cells == null || cells.Length != sideLength * sideLength)
                return;

            var oldcolor = Gizmos.color;

            // The outer box spans from y = 0 up to groundOrigin + groundHeight, which is why its
            // centre is at half that value.
            Vector3 size = new Vector3(cellSize * sideLength, groundOrigin + groundHeight, cellSize * sideLength);
            Vector3 position = new Vector3(xOrigin + (cellSize * sideLength) / 2, (groundOrigin + groundHeight) / 2, zOrigin + (cellSize * sideLength) / 2);
            Gizmos.color = new Color(0.3f, 1, 0.1f);
            Gizmos.DrawWireCube(position, size);

            size = new Vector3(cellSize * 0.85f, 0, cellSize * 0.85f);
            position = new Vector3(0, 0.1f, 0);
            Vector3 smallSize = size;
            // The visited marker is drawn at half the footprint, inside the state square.
            smallSize.x = smallSize.z *= 0.5f;
            for (int iz = 0; iz < sideLength; ++iz)
            {
                for (int ix = 0; ix < sideLength; ++ix)
                {
                    position.x = xOrigin + cellSize / 2 + ix * cellSize;
                    position.z = zOrigin + cellSize / 2 + iz * cellSize;
                    position.y = this[iz, ix].height + 0.01f;

                    // The colour precedence is boundary first, then navigable, then blocked. A
                    // boundary cell is shown as boundary even though it is also navigable.
                    if (this[iz, ix].isBoundary)
                    {
                        Gizmos.color = new Color(0.1f, 0.25f, 1);
                    }
                    else if (this[iz, ix].isNavigable)
                    {
                        Gizmos.color = new Color(0.1f, 0.7f, 0.1f);
                    }
                    else
                    {
                        Gizmos.color = new Color(0.8f, 0.1f, 0.1f);
                    }

                    Gizmos.DrawWireCube(position, size);

                    if (this[iz, ix].isVisited)
                    {
                        Gizmos.color = new Color(1f, 0.3f, 1f);
                        Gizmos.DrawWireCube(position, smallSize);

                    }


                }
            }

            Gizmos.color = oldcolor;

        }
        /// <summary>
        /// 그리드를 생성함
        /// 데이터의 sideLength로 cells를 생성
        /// index로 그리드의 X Y 좌표를 만듬
        /// </summary>
        void InitCreateGridCell_()
        {

            Debug.Log((string.Format("Create GridCell[{0},{0}]", sideLength)));
            // Replacing the array discards every earlier flag, height and user flag.
            cells = new GridCell[sideLength * sideLength];

            // index generate
            for (short z = 0; z < sideLength; z++)
            {
                // The loop counters are short to match Point, so sideLength must stay within short
                // range or this loop never ends.
                for (short x = 0; x < sideLength; x++)
                {
                    this[z, x] = new GridCell();
                    this[z, x].coord.x = x;
                    this[z, x].coord.y = z;
                }
            }
        }

        /// <summary>
        /// @brief
        /// 그리드 셀의 갯수에 따른 X Y 좌표와 climbHeight, walkableLayer를 알아옴
        /// 타일의 맵위에서 갈 수 있는 곳을 체크하고 이웃 해줌
        /// </summary>
        /// <param name="walkNavLayer"></param>
        void InitCheckNavigable_(int walkNavLayer)
        {
            // Each ray starts above a cell centre and is cast over the same groundHeight span used
            // by EnableObstacle.
            Vector3 start = new Vector3(0, groundOrigin + groundHeight, 0);
            {
                NavMeshHit navHit;
                for (int iz = 0; iz < sideLength; ++iz)
                {
                    start.z = zOrigin + iz * cellSize + cellSize / 2;
                    for (int ix = 0; ix < sideLength; ++ix)
                    {
                        GridCell gcell = this[iz, ix];
                        start.x = xOrigin + ix * cellSize + cellSize / 2;
                        RaycastHit rHit;
                        if (Physics.Raycast(start, Vector3.down, out rHit, groundHeight, (int)staticMask))
                        {
                            gcell.height = rHit.point.y;

                            // walkNavLayer is passed as the area mask. Only whether a NavMesh
                            // point exists within navMeshDistance of the hit matters; navHit is
                            // not read.
                            bool ret = NavMesh.SamplePosition(rHit.point, out navHit, navMeshDistance, walkNavLayer);
                            if (ret == true)
                            {
                                gcell.isNavigable = true;
                            }
                            else
                            {
                                gcell.isNavigable = false;
                            }
                        }
                        else
                        {
                            // A cell with no ground hit keeps isNavigable false and is placed 10
                            // below groundOrigin, so CanClimb rejects steps onto it.
                            gcell.height = groundOrigin - 10f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// @brief
        /// creategrid에 가려 생성된 레이 안에 들어있는 타일 조각에 길이 차이가 climbHeight 보다 크다면
        /// navigation을 풀어준다.
        /// </summary>
        void InitCheckNavigableHeight_()
        {
            // Edge cells are settled here and never reach DisableWithHeight, which needs all eight
            // neighbours. Without erodeBoundary, an edge cell is forced navigable and marked as a
            // boundary, even if its raycast missed.
            int end = sideLength - 1;
            for (int iz = 0; iz < sideLength; ++iz)
            {
                for (int ix = 0; ix < sideLength; ++ix)
                {
                    var cell = this[iz, ix];

                    if (ix == 0 || iz == 0 || ix == end || iz == end)
                    {
                        if (erodeBoundary)
                        {
                            cell.isNavigable = false;
                        }
                        else
                        {
                            cell.isNavigable = true;
                            cell.isBoundary = true;
                        }
                    }
                    else if (cell.isNavigable)
                    {
                        //gridData의 높이값과 해당 cell 높이값을 체크하면서 climbheight보다 차이가 나는경우 false
                        DisableWithHeight(ix, iz, climbHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Only interior cells are processed, so edge cells keep the state set by
        /// InitCheckNavigableHeight_. This pass only reads isNavigable, which it never changes, so
        /// visiting order does not affect the result.
        /// </summary>
        void InitCheckBoundary_()
        {
            //Iterate the Center cells Set paintBounadry 
            var end = sideLength - 1;
            for (int iz = 1; iz < end; ++iz)
            {
                for (int ix = 1; ix < end; ++ix)
                {
                    SelfCheckCellBoundary_(ix, iz);
                }
            }
        }

        void InitCellCoord_()
        {
            for (short iz = 0; iz < sideLength; ++iz)
            {
                for (short ix = 0; ix < sideLength; ++ix)
                {
                    this[iz, ix].coord.x = ix;
                    this[iz, ix].coord.y = iz;
                }
            }
        }

        /// <summary>
        /// A navigable cell clears its boundary flag only when all eight neighbours exist and are
        /// navigable. A neighbour outside the grid reads as null, which counts as not navigable, so
        /// a navigable cell on the grid edge always becomes a boundary.
        /// </summary>
        void SelfCheckCellBoundary_(int ix, int iz)
        {
            var cell = this[iz, ix];
            if (cell == null)
                return;

            if (cell.isNavigable == false)
            {
                this[iz, ix].SelfCheckBoundary(false);
            }
            else if (this[iz, ix - 1]?.isNavigable == true && this[iz - 1, ix]?.isNavigable == true && this[iz + 1, ix]?.isNavigable == true && this[iz, ix + 1]?.isNavigable == true && this[iz - 1, ix - 1]?.isNavigable == true && this[iz + 1, ix - 1]?.isNavigable == true && this[iz - 1, ix + 1]?.isNavigable == true && this[iz + 1, ix + 1]?.isNavigable == true)
            {

                this[iz, ix].SelfCheckBoundary(false);

            }
            else
            {
                this[iz, ix].SelfCheckBoundary(true);
            }
        }

        /// <summary>
        /// @brief
        /// 셀 x, y 좌표를 기준으로  이웃하고 있는 셀 w,e,n,s,nw,ne,sw,se 방향 8개의 방향을 static neighbor 배열에 넣어줌
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="initN8"></param>
        void InitNeighbor_(int x, int y, bool initN8)
        {
            // Slots 0 to 3 hold the orthogonal neighbours (x-1, x+1, y-1, y+1), and slots 4 to 7
            // hold the diagonals. A neighbour outside the grid is stored as null. When initN8 is
            // false, slots 4 to 7 keep their previous values.
            neighbor[0] = this[y, x - 1];
            neighbor[1] = this[y, x + 1];
            neighbor[2] = this[y - 1, x];
            neighbor[3] = this[y + 1, x];

            if (initN8)
            {
                neighbor[4] = this[y - 1, x - 1];
                neighbor[5] = this[y - 1, x + 1];
                neighbor[6] = this[y + 1, x - 1];
                neighbor[7] = this[y + 1, x + 1];
            }
        }


        /// <summary>
        /// This returns the shared static array itself, not a copy.
        /// </summary>
        [JsonIgnore]
        public GridCell[] astarNeighbor { get { return neighbor; } }

        /// <summary>
        /// @brief
        /// mapATBInfo라는 배열을 생성하고 각각의 mapATBInfo[i]의 Info를 set한다. i는 i번 index를 말한다.
        /// userFlagInfo에 정보를 출력할 수 있다.
        /// </summary>
        public void InitializeTileInfo()
        {
            // OnDrawGizmosTileInfo reads only entries 0 to 15, one per bit of the ushort user
            // flag.
            mapATBInfo = new UserFlagInfo[18];

            for (int i = 0; i < 18; i++)
            {
                mapATBInfo[i] = new UserFlagInfo(i);
            }
        }

        /// <summary>
        /// @brief
        /// 속성 표현하기 그리고 쨰려보기
        /// </summary>
        /// <param name="drawTileInfo"></param>
        public void OnDrawGizmosTileInfo(ushort drawTileInfo)
        {
            if (mapATBInfo == null)
                return;

            var oldcolor = Gizmos.color;

            Vector3 size = new Vector3(cellSize * sideLength, groundOrigin + groundHeight, cellSize * sideLength);
            Vector3 position = new Vector3(xOrigin + (cellSize * sideLength) / 2, (groundOrigin + groundHeight) / 2, zOrigin + (cellSize * sideLength) / 2);
            Gizmos.color = new Color(0.3f, 1, 0.1f);
            Gizmos.DrawWireCube(position, size);


            size = new Vector3(cellSize * 1f, 0, cellSize * 1f);
            position = new Vector3(0, 0.1f, 0);

            for (int iz = 0; iz < sideLength; ++iz)
            {
                for (int ix = 0; ix < sideLength; ++ix)
                {
                    position.x = xOrigin + cellSize / 2 + ix * cellSize;
                    position.z = zOrigin + cellSize / 2 + iz * cellSize;
                    position.y = this[iz, ix].height + 0.01f;
                    // att walks the bits 0x0001 to 0x8000, and i is the matching bit position.
                    // When several bits match, each cube is drawn over the last, so the highest
                    // matching bit's colour shows.
                    ushort att = 0x0001;
                    for (int i = 0; i < 16; i++)
                    {
                        if ((att & drawTileInfo) > 0 && this[iz, ix].GetFlagMask(att))
                        {
                            Gizmos.color = mapATBInfo[i].cellColor;
                            Gizmos.DrawCube(position, size);

                        }
                        att <<= 1;
                    }


                }
            }

            Gizmos.color = oldcolor;

        }

        // Draw the brush using Gizmos
        /// <summary>
        /// @brief
        /// gizmo 객체를 그린다. 
        /// </summary>
        /// <param name="brushSize"></param>
        /// <param name="brushPosition"></param>
        public void DrawGizmosBrush(int brushSize, UnityEngine.Vector3 brushPosition)
        {
            // The Gizmos colour is left black after this call.
            Gizmos.color = Color.black;
            float size = cellSize / 2;
            Gizmos.DrawLine(brushPosition + new Vector3(-size, 0, 0), brushPosition + new Vector3(size, 0, 0));
            Gizmos.DrawLine(brushPosition + new Vector3(0, -size, 0), brushPosition + new Vector3(0, size, 0));

            // A brushSize of 0 draws a 1x1 square, 1 adds a 3x3 square, and 2 adds a 5x5 square.
            // Anything larger draws the same as 2. A negative size draws only the cross.
            if (brushSize >= 0)
                Gizmos.DrawWireCube(brushPosition, new Vector3(cellSize, 0, cellSize));
            if (brushSize >= 1)
                Gizmos.DrawWireCube(brushPosition, new Vector3(cellSize * 3, 0, cellSize * 3));
            if (brushSize >= 2)
                Gizmos.DrawWireCube(brushPosition, new Vector3(cellSize * 5, 0, cellSize * 5));
        }
    }
}
