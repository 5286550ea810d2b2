using System;
using UnityEngine;
namespace Core.NavMeshPlus
{
    [Serializable]
    /// <summary>
    /// @brief
    /// GridCells안에서 만들어진 구역별 단위 (sideLength 만큼 생성)
    /// </summary>
    public partial class GridCell
    {
        /// <summary>
        /// @brief
        /// grid 좌표 ( 몇번째 grid 이냐 )
        /// </summary>
        public Point coord;

        /// <summary>
        /// @brief
        /// 단일 grid가 navigation 에 사용될 수 있는 타일인지 = navigable 
        /// </summary>
        public bool isNavigable;

        /// <summary>
        /// @brief
        /// pathFinding 으로 검색한 적이 있는 타일인지 = visited
        /// </summary>
        public bool isVisited;

        /// <summary>
        /// @brief
        /// grid의 높이 (z )
        /// </summary>
        public float height;

        /// <summary>
        /// @brief
        /// 결국 Danger한 공간만 체크해서 못가게 하겠다.
        /// </summary>
        public bool isBoundary;

        /// <summary>
        /// @brief
        /// userFlag로 grid의 성질을 define
        /// </summary>
        public ushort userFlag;

        /// <summary>
        /// @brief
        /// 이전에 거쳐온 grid의 식별 index
        /// </summary>
        public NeighborIndex cameFrom;

        /// <summary>
        /// @brief
        /// GridCell SelfCheckBoundary 함수가 두개(4방향, 8방향)가 만들어짐
        /// isBoundary로 대체
        /// </summary>
        /// <param name="cnt8"></param>
        public void SelfCheckBoundary(bool cnt8)
        {
            //4neigbors check to boundary
            if (cnt8)
            {
                // A cell with cnt8 set becomes a boundary only if it is itself navigable. Callers
                // pass true when at least one neighbour is blocked or outside the grid.
                if (isNavigable)
                    isBoundary = true;
                else
                    isBoundary = false;
            }
            else
            {
                // Passing false always clears the boundary flag, whatever the navigability.
                isBoundary = false;
            }
        }


        /// <summary>
        /// @brief
        /// userFlag config 속성표를 만들 수 있다.
        /// </summary>
        /// <param name="userFlagBit"></param>
        /// <returns></returns>
        public bool GetFlagMask(ushort userFlagBit)
        {
            // The result is true if any bit of userFlagBit is set in userFlag. For example,
            // userFlag 0x0005 with bit 0x0004 gives true. A mask of 0 always gives false.
            return (userFlag & userFlagBit) > 0;
        }
    }
}
