using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using InHouse.Framework;
using Core.NavMeshPlus;

//! NavGridAgent인터페이스 클래스
/*!
	NavGridAgent 컴포넌트를 Gameobject에 추가해서 사용하면 된다.
	NavMeshAgent를 포함하는 클래스이므로 NavMeshAgent의 모든 속성 및 함수를 사용가능하다.
*/
public class NavGridAgent
{
    /// <summary>
    /// Applies only when gridSearchFirst is on. SetDestination calls FindDetour_ only in that case.
    /// </summary>
    public bool useDefaultDetour = true;            //플레이어가 destination으로 간다면 우회경로 없이 바로 간다. OFF일 경우 해당 값을 참조하지 않는다.
    public bool gridSearchFirst = true;             //몬스터는 경로탐색을 먼저 하고 목적지로 갈수 있는지, 즉 갈수 없는 지역이라면 근처의 갈수 있는 장소를 찾아낸다.
    public AgentSearchAlgorithm algorithm = AgentSearchAlgorithm.ZigZag;   //몬스터의 경로 탐색 알고리즘으로 우회 경로가 필요할 경우 계산 방식을 선택한다.
    public Transform movingTarget;                  //움직이는 타겟, hasMovingTarget property 값을 통해 moving target임을 확인 가능합니다.
    public bool disablePathfind;                    //true이면 움직이는 타겟에 대해 pathfinding을 하지 않고 따라간다. false(default)이면  움직이는 타겟에 대해 pathfinding을 한다. 
    public bool usePriority = true;                 //crowd 상황에서 navmesh 특성상 block을 유발 할 수 있는데, usePriority를 체크하고 gridAgent를 사용할 경우 priority를 조정하여 block을 예방한다,
    public int searchDepth;                         //길찾기 알고리즘 A*를 수행할 grid개수 만큼 path 계산을 수행한다. 적을수록 계산량이 줄어든다.
    public float chkeckFowardDist = 2.5f;           //jumping 대이동할 경우 기준이 되는 거리 (가까우면 대이동 없이 짧급하게 탐색 시작, 멀면 우회경로로 탐샘)
    public float checkSqrtVelocity = 1.125f;        //velocity의 크기로 몬스터의 이동 여부를 판단한다.
    public bool useDash;                            //몬스터의 길막힘 방지 시스템

    public System.Action<NavGridAgent> callbackBlock;               //stuck 상태에 발생 , usePriority가 체크되어 있어야 한다.
    public System.Action<NavGridAgent> callbackFoundPath;           //detour path가 발견되면 발생하는 콜백.
    public System.Action<NavGridAgent> callbackDetourStart;         //detour path가 있어 path engin을 가동하면 발생하는 콜백
    public System.Action<NavGridAgent> callbackDetourEnd;           //go here 목적지에 도달하면 발생. detour가 끝나는 시점
    public System.Action<NavGridAgent> callbackPathComplete;        //go here 목적지에 도달하면 발생. pathStack이 비ㅇ는 시점
    public System.Action<NavGridAgent> callbackTargetDestroyed;     //타겟이 없어지면 발생하는 콜백, 몬스터 타겟이 없어졌을 경우
    public System.Action<NavGridAgent> callbackFail;                //목적지로 가는 경로 찾기 실패 콜백
    public System.Action<NavGridAgent, NavGridObstacle> callbackFailObstacle;   //벽뒤에 있어 경로찾기 실패 콜백, obstacle context 확인 가능

	private NavMeshAgent nvAgent;
    private Transform parentTransform;      
    private bool bIsFindPath;               //탐색을 마쳤는지( 찾은 간격이 1차이게 몇개 있거나, 벽뒤 이면 false     ) 

    /// <summary>
    /// Waypoints with the next target on top and the final destination at the bottom. Count 1 means
    /// heading straight to the goal, and Count above 1 means detouring. hasPath, isDetouring and
    /// the detour callbacks all depend on this order.
    /// </summary>
    public Stack<Vector3> pathStack = new Stack<Vector3>();     //해비 운석을 위한 긴급 오픈

    private Vector3 finalDestination = Vector3.zero;    //최종 목표 지점 gridAgent 에서는 finalStop 였음
	public Vector3 EndPnt;
	/// <summary>
	/// Shared by every agent and created by the first Init that runs.
	/// </summary>
	static NavMeshPath pathTemporal; //temp for pathfinding(temporal)

    public float radius
    {
        get { return nvAgent.radius; }
        set { nvAgent.radius = value; }
    }
    public float acceleration
    {
        get { return nvAgent.acceleration; }
        set { nvAgent.acceleration = value; }
    }
	public float speed
	{
		get { return nvAgent.speed; }
		set { nvAgent.speed = value; }
	}

    public bool IsNullNvAgent
    {
        get
        {
            return nvAgent == null ? true : false;
        }
    }
    public ObstacleAvoidanceType obstacleAvoidanceType
    {
        get { return nvAgent.obstacleAvoidanceType; }
        set { nvAgent.obstacleAvoidanceType = value; }
    }
    public bool updateRotation
    {
        get { return nvAgent.updateRotation; }
        set { nvAgent.updateRotation = value; }
    }
    public bool updatePosition
    {
        get { return nvAgent.updatePosition; }
        set { nvAgent.updatePosition = value; }
    }
    public bool autoRepath
    {
        get { return nvAgent.autoRepath; }
        set { nvAgent.autoRepath = value; }
    }
    public bool autoTraverseOffMeshLink
    {
        get { return nvAgent.autoTraverseOffMeshLink; }
        set { nvAgent.autoTraverseOffMeshLink = value; }
    }
    public Vector3 velocity
    {
        get { return nvAgent.velocity; }
        set { nvAgent.velocity = value; }
    }
    public float remainingDistance { get { return nvAgent.remainingDistance; } }
    public float stoppingDistance
    {
        get { return nvAgent.stoppingDistance; }
        set { nvAgent.stoppingDistance = value; }
    }
    public Vector3 steeringTarget { get { return nvAgent.steeringTarget; } }
    public Vector3 desiredVelocity { get { return nvAgent.desiredVelocity; } }
    public int avoidancePriority
    {
        get { return nvAgent.avoidancePriority; }
        set { nvAgent.avoidancePriority = value; }
    }
    public bool autoBraking
    {
        get { return nvAgent.autoBraking; }
        set { nvAgent.autoBraking = value; }
    }

    public float angularSpeed
    {
        get { return nvAgent.angularSpeed; }
        set { nvAgent.angularSpeed = value; }
    }

    public NavMeshPath path { get { return nvAgent.path; } }

	public bool Warp(Vector3 pos) { return nvAgent.Warp (pos); }
	public void Move(Vector3 pos) { nvAgent.Move(pos);}

   
    //! navgrid agent를 stop 시킨다.
	public void Stop() { 
		// nvAgent is null before Init. ResetPath still clears the stack and fires its callbacks.
		if (nvAgent != null) {
			nvAgent.Stop();
		}

        ResetPath();
	}

    //! navgrid agent경로를 초기화시킨다.
    public void ResetPath()
    {
        //다시 path를 삭제할때 복귀
        if ( pathStack.Count > 0) {

            // Both end callbacks fire only while a path is pending, so resetting an idle agent is
            // silent. They run before the stack is cleared, so handlers can still read the old
            // waypoints.
            if (callbackDetourEnd != null)
            {
                callbackDetourEnd(this);
            }

            if (callbackPathComplete != null)
            {
                callbackPathComplete(this);
            }


        }

        if (nvAgent != null)
        {
            nvAgent.ResetPath();
        }

        pathStack.Clear();
    }

    //! navgrid agent의 목적지를 세팅한다.
    /*!
      \param pos 목적지 좌표를 설정한다. y 값은 0이어야 한다.
      \param isSkillDrag 드래그스킬인지를 파악한다.
      \return void.
    */
    public void SetDestination( Vector3 pos, bool isSkillDrag = false)
    {

        // Only FindDetour_ sets this back to true, so it stays false when gridSearchFirst is off.
        bIsFindPath = false;
        EndPnt = pos;

        // Null for positions outside the grid. In that case nothing is pushed here and EndPnt
        // stays pos.
        var mCell = NavGridMain.GetCell(pos);
        finalDestination = pos;     //최종 목표지 설정
        pathStack.Clear();

        if (mCell != null && mCell.isNavigable )
        {
            // A navigable target seeds the stack before the grid search runs.
            pathStack.Push(finalDestination);
            EndPnt = finalDestination;
        }
        
        if ( gridSearchFirst )
        {
            FindDetour_(false);
        }

        // For a blocked target cell, EndPnt comes from the search result: the single pushed point,
        // or the grid end point when a detour was built.
        if (mCell != null && !mCell.isNavigable) {

            if (pathStack.Count == 1) {
                EndPnt = pathStack.Peek();
            }
            if (pathStack.Count > 1) {
                EndPnt = NavGridMain.GetEnd3DPoint();
            }
        }            

        if (pathStack.Count > 0)
        {
            //로비에서는 잠시 타겟 이동을 안시킴 && 그로기 상태 이동 중지 안함
            if (StageSystem.GetCurrentStageID() == 8 || StageSystem.GetCurrentStageID() == 9 || StageSystem.GetCurrentStageID() == 7 || isSkillDrag)
            {
                // Only these stage IDs or a drag skill set the mesh destination immediately.
                // Otherwise Update picks up the stack top on the next frame.
                nvAgent.SetDestination(pathStack.Peek());
            }
        }

        if (PerformanceChecker._check != null)
            PerformanceChecker._check.AStarCounting();
    }
    /// <summary>
    /// A null target stops the agent. Any other target is pathed to now, and CheckBlocking re-paths
    /// whenever it moves.
    /// </summary>
    public void SetMovingTarget( Transform target)
    {
        movingTarget = target;

        if ( movingTarget == null )
        {
            Stop();
            this.hasMovingTarget = false;
        }
        else
        {
            this.hasMovingTarget = true;
            SetDestination(target.position);
        }
    }

	//! navgrid agent를 게임오브젝트에 추가할때 컴포넌트를 초기화한다.
	/*!
		\param meshAgent 게임오브젝트가 가진 NavMeshAgent component
		\param parent transform할 transform
		\return void.
	*/ 
	public void Init( NavMeshAgent meshAgent, Transform parent)
    {
        nvAgent = meshAgent;
        parentTransform = parent;
        // Starting at the agent's own position means a moving target anywhere else triggers a path
        // on the first Update.
        finalDestination = parentTransform.position;
 
		if (pathTemporal == null)
			pathTemporal = new NavMeshPath ();
	}




	#region Property
	public bool hasPath
    {
        get { return pathStack.Count>0; }
    }
    public bool isDetouring
    {
        get { return pathStack.Count > 1; }
    }

    public bool isFindPath
    {
        get { return bIsFindPath;}
    }

    public bool hasMovingTarget { get; set; }
	#endregion

    #region Update

    //! 지속적으로 navgrid agent를 동작시키기 위한 update 함수
    public void Update()
	{
        // With nothing queued, only the moving target is watched.
        if (pathStack.Count == 0) {
            CheckBlocking();
            return;
        }

        #region Jumping Move
        // Re-applied every frame so the mesh agent always steers at the current stack top, even
        // when SetDestination skipped setting it.
        this.nvAgent.destination = pathStack.Peek();           //대이동의 이동 정보를 갱신

        //목적지 도착 범위내에 들어오면 다음 목적지로 변경
        Vector3 move = parentTransform.position;
        Vector3 nextPos = this.pathStack.Peek();

        // Arrival is judged on the XZ plane only, so height differences never block popping a
        // waypoint.
        move.y = 0;
        nextPos.y = 0;          

        float speedSqrt = Vector3.SqrMagnitude(move - nextPos);

        // Squared threshold: 0.125 squared units is about 0.354 units of planar distance.
        float speedChkDist = 0.125f;

        if (speedSqrt < speedChkDist)
        {
            this.pathStack.Pop();

            if (pathStack.Count == 0)
            {
                if (this.usePriority)
                {
                    // Restores the default that FindDetour_ lowers while detouring.
                    this.nvAgent.avoidancePriority = 50;            //기본민감도
                }

                if (this.callbackPathComplete != null)
                {
                    this.callbackPathComplete(this);
                }

            }
            else
            {
                // Only the final destination remains, so the detour is over.
                if (pathStack.Count == 1)
                {
                    if (this.callbackDetourEnd != null)
                    {
                        this.callbackDetourEnd(this);
                    }
                }

                Vector3 findPosition = this.pathStack.Peek();

                this.nvAgent.destination = findPosition;
            }
        }
        #endregion

        CheckBlocking();
	}
	/// <summary>
	/// Keeps the path following movingTarget. Unity's == null is also true for a destroyed target,
	/// and clearing hasMovingTarget makes callbackTargetDestroyed fire once.
	/// </summary>
	private void CheckBlocking()
	{
        if ( hasMovingTarget )
        {
            if ( movingTarget == null )
            {
                if ( callbackTargetDestroyed != null )
                {
                    callbackTargetDestroyed(this);
                }

                this.hasMovingTarget = false;
            }
            else if ( movingTarget.position != finalDestination)
            {
                SetDestination(movingTarget.position);
                return;
            }
        }
        else
        {
            // A target assigned straight to the field, without SetMovingTarget, is adopted here.
            if ( movingTarget != null )
            {
                this.hasMovingTarget = true;

                if ( movingTarget.position != this.finalDestination)
                {
                    SetDestination(movingTarget.position);
                    return;
                }

            }

        }
       

        if ( disablePathfind || pathStack.Count == 0) {
            return;
        }        

    }


    
    //! 몬스터와 유저가 겹쳤을때 Stop 상태로 되면 안되기 때문에 움직일수 있는 최대한 가까운 cell을 알아내서 탈출 시킨다.
    public bool IsStop(ref Vector3 movePos, bool bAttack, eWEAPON_TYPE eWeaponType, Vector3 targetPos)
	{
		bool bResult = false;
		// Returns false unless the agent stands on a cell with flag 0x8000. Only then does it
		// search for an exit cell.
		if ( !NavGridMain.GetFlagMask(parentTransform.position, 0x8000)) {
			return false;
		}

		if (bAttack) {
            // For these weapon types the search is centred on the target's cell, otherwise on the
            // agent's own cell.
            if (  eWeaponType == eWEAPON_TYPE.eWEAPON_TYPE_MAGIC ||
                  eWeaponType == eWEAPON_TYPE.WEAPON_BOW ||
                 (eWeaponType == eWEAPON_TYPE.WEAPON_PUNCH) ||
                 (eWeaponType == eWEAPON_TYPE.eWEAPON_TYPE_SHIELD) ||
                 (eWeaponType == eWEAPON_TYPE.eWEAPON_TYPE_HAMMER) ||
                 (eWeaponType == eWEAPON_TYPE.eWEAPON_TYPE_CHAINSAW)
            )
             {
				bResult = _FindNearCell (targetPos, ref movePos);
			} else {
				bResult = _FindNearCell (parentTransform.position, ref movePos);
			}
		}
		else {
			bResult = _FindNearCell (parentTransform.position, ref movePos);
		}

		return bResult;
	}
	private bool _FindNearCell(Vector3 pos, ref Vector3 movePos)
	{
		bool bResult = false;
		Vector3 vec;
		float minDist = float.MaxValue;
		Point p, start, curPnt;

		//현재 위치를 구함
		NavGridMain.GetGridCoord (pos, out curPnt);
        float range = 3.0f;

        // Scans the 3x3 block around the centre cell and skips the centre itself, e.g. centre
        // (10,5) covers x 9..11 and y 4..6.
        start = new Point(curPnt.x - 1, curPnt.y - 1);

        for (short y = 0 ; y < range ; y++)
        {
            for (short x = 0; x < range; x++)
            {
                p.x = (short)(start.x + x);
                p.y = (short)(start.y + y);

                if (p == curPnt)
                    continue;

                GridCell cell = NavGridMain.GetCell(p.x, p.y);
                if (cell == null)
                    continue;

			    if (false == cell.GetFlagMask (0x8000) && cell.isNavigable) {

                    Vector3 cellPos = NavGridMain.GetWorldPosition(p);
                    // Distance is measured from the agent, not from pos. With a target-centred
                    // search this picks the target's neighbour nearest the agent.
                    vec = parentTransform.position - cellPos;
                    vec.y = 0;
                    // minDist holds a plain distance, so it is squared before comparing.
                    // float.MaxValue squared is infinity, so the first candidate always wins.
                    if (minDist * minDist > vec.sqrMagnitude )
                    {
                        minDist = vec.magnitude;
                        movePos = cellPos;
						bResult = true;
                    }

			    }
            }
		}
		//갈만한 곳을 찾아서 움직이도록 한다.
		if (bResult) {
			// Cleared so Update does not pull the agent back toward old waypoints while the caller
			// moves it to movePos.
			pathStack.Clear ();
		}

		return bResult;
	}

    public bool AdjustEndPosition_Dash(Vector3 targetPos)
    {
        //시작과 타겟 지점을 구한다.
        Point startPnt, targetPnt;

        NavGridMain.GetGridCoord(this.parentTransform.position, out startPnt);
        NavGridMain.GetGridCoord(targetPos, out targetPnt);
        bool bOk = NavGridMain.AdjustEndPosition_Dash(startPnt, ref targetPnt);
        // EndPnt is updated even when the adjustment returns false.
        this.EndPnt = NavGridMain.GetWorldPosition(targetPnt);
        return bOk;
    }
    #endregion

    //! 장애물 cell에 대한 경로 탐색(장애물에 의해 막혔을때 어디로 갈지 정한다)
    /*!
      \param overwall	(장애물 cell 인지 판단, true 이면 벽이 막고 있으니 벽이 계산한 곳으로 이동) 
      \return void.
    */
    void FindDetour_( bool overwall )
	{
        Point start, end;
       

        Vector3 target = finalDestination;

        if (overwall)
        {
            target = nvAgent.steeringTarget;

            var mCell = NavGridMain.GetCell(target);
            var curCell = NavGridMain.GetCell(parentTransform.position);

            //노드는 이동 가능하나, 현재 노드와 겹치는 경우 기본 경로 탐색으로 할수 있도록 한다.
            if (mCell != null && mCell.isNavigable && mCell == curCell)
            {
                target = finalDestination;
            }
        }

		bool bOk = false;
        NavGridMain.GetGridCoord(parentTransform.position, out start);  //현재 몬스터의 위치
		// FindPath fills pathStack and may move start through the ref argument.
		if (bOk = NavGridMain.FindPath(parentTransform.position, target, algorithm, searchDepth, pathStack, useDash, ref start) )
		{
			if ( callbackFoundPath != null )
			{
				callbackFoundPath(this);
			}

            //필요한 곳에만 디테일 경로를 생성
            if (pathStack.Count > 1)
            {
                if (callbackDetourStart != null)
                {
                    callbackDetourStart(this);
                }

                if (this.usePriority)
                {
                    // A priority below 10 is reset to 50 before the random drop of 1 to 3. From
                    // Init's value 1 it becomes 47 to 49, and once here it never goes below 7.
                    if (nvAgent.avoidancePriority < 10)
                    {
                        nvAgent.avoidancePriority = 50;
                    }

                    nvAgent.avoidancePriority -= UnityEngine.Random.Range(1, 4);
                }
            }

            bIsFindPath = true;
                    
		}
		else 
		{
            //벽넘어 있으면 false 들어온다.
			pathStack.Clear();
			bIsFindPath = false;

            //싱글룸 유닛이 바로 앞에 있어도 false로 들어온다
            bool hasMovingTarget = this.hasMovingTarget;

            if (hasMovingTarget == false)
            {
                // start as possibly changed by FindPath.
                Point desPoint = start;

                //오브젝트 도착지점을 계산해서 경로 찾기를 해준다.
                NavGridMain.GetGridCoord(this.parentTransform.position, out end);
                var endCurCell = NavGridMain.GetCell(end.x, end.y);
                var dodCell = NavGridMain.GetCell(desPoint.x, desPoint.y);

                bool bflag = false;

                // Both cells blocked counts as failure, so the agent stays put instead of pushing
                // a point.
                if ( endCurCell != null && !endCurCell.isNavigable && dodCell != null && !dodCell.isNavigable ) {
                    bflag = true;               //최종 목적지가 1칸 앞에 벽으로 막혀있을 경우 경로찾기 실패 처리로해서 움직이지 않게

                }

                if ( end != desPoint && !bflag )
                {
                    EndPnt = NavGridMain.GetEnd3DPoint();

                    bIsFindPath = true;
                    pathStack.Push(EndPnt);
                }
                else
                {
                    // Falls back to the agent's own position as the end point.
                    EndPnt = this.parentTransform.transform.position;

                    //귀환, 바로가기 같은 경우 길이 막혀있을때 도착 지점으로 검색함. 경로 찾기에 실패하는 조건으로 몬스터가 막혔을때 도착 지점을 향하게 함
                    if ( useDash == false && COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
                    {
                        // Only in single battle rooms without dash: head straight for the final
                        // destination if its cell is navigable.
                        var targetCell = NavGridMain.GetCell(finalDestination);
                        if ( targetCell != null && targetCell.isNavigable )
                        {
                            bIsFindPath = true;
                            pathStack.Push(finalDestination);
                            EndPnt = finalDestination;
                        }
                    }
                }
            }
            else
            { 
                if (callbackFail != null)
                {
                    callbackFail(this);
                }

                Point endPnt;

                NavGridMain.GetGridCoord(parentTransform.position, out endPnt);

                //움직이지 않도록 처리
                if ( endPnt != start)
                {
                    // Pushes the adjusted start cell as the single waypoint, and only when it
                    // differs from the agent's current cell.
                    var endPos = NavGridMain.GetWorldPosition(start);
                    pathStack.Push(endPos);
                }
            }
		}
	}
}
