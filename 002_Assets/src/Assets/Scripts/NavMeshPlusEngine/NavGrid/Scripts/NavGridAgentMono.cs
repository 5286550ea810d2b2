/*
 * Wraps a NavGridAgent in a MonoBehaviour: the inner agent is created with the component, its
 * properties and calls are forwarded, and Unity's Update drives the agent's per-frame waypoint
 * stepping. Init must run first, because every forwarded property and SetDestination reach the
 * NavMeshAgent that Init hands to the inner agent. Until then those members have no NavMeshAgent
 * to use. In the editor, the selected object's pending waypoints are drawn as gizmos.
 */
using UnityEngine;
using Core.NavMeshPlus;

/// <summary>
/// Makes sure a NavMeshAgent sits on the same object, so the GetComponent call in Init finds one.
/// </summary>
[RequireComponent (typeof (NavMeshAgent))]
[AddComponentMenu( "NavMesh + A*/NavGridAgent")]
// NavAgentGrid monobehavior
public class NavGridAgentMono : MonoBehaviour {
    /// <summary>
    /// Holds all path state, including the waypoint stack, callbacks and settings; GridAgent gives
    /// callers direct access to members this wrapper does not forward.
    /// </summary>
    private NavGridAgent navGridAgent = new NavGridAgent();

	public NavGridAgent GridAgent { get { return this.navGridAgent; } }

	// exposed members
	public float radius {
		get { return this.navGridAgent.radius; }
		set { this.navGridAgent.radius = value; }
	}
    public float acceleration
    {
        get { return this.navGridAgent.acceleration; }
        set { this.navGridAgent.acceleration = value; }
    }
    public float speed {
        get { return this.navGridAgent.speed; }
        set { this.navGridAgent.speed = value; }
    }
    public ObstacleAvoidanceType obstacleAvoidanceType {
        get { return this.navGridAgent.obstacleAvoidanceType; }
        set { this.navGridAgent.obstacleAvoidanceType = value; }
    }
	public bool updateRotation {
		get { return this.navGridAgent.updateRotation; }
		set {  this.navGridAgent.updateRotation = value; }
	}
	public bool updatePosition {
		get { return this.navGridAgent.updatePosition; }
		set {   this.navGridAgent.updatePosition = value; }
	}
	public bool autoRepath {
		get { return this.navGridAgent.autoRepath; }
		set {  this.navGridAgent.autoRepath = value; }
	}
	public bool autoTraverseOffMeshLink {
		get { return this.navGridAgent.autoTraverseOffMeshLink; }
		set {  this.navGridAgent.autoTraverseOffMeshLink = value; }
	}
	public float remainingDistance { get { return this.navGridAgent.remainingDistance; } }
    public Vector3 velocity { get { return this.navGridAgent.velocity; } }

    public float stoppingDistance
	{
		get { return this.navGridAgent.stoppingDistance; }
		set { this.navGridAgent.stoppingDistance = value; }
	}

	public Vector3 steeringTarget { get { return this.navGridAgent.steeringTarget; } }
	public Vector3 desiredVelocity { get { return this.navGridAgent.desiredVelocity; } }
	public int avoidancePriority {
		get { return this.navGridAgent.avoidancePriority; }
		set {  this.navGridAgent.avoidancePriority = value; }
	}
	public bool autoBraking
	{
		get { return this.navGridAgent.autoBraking; }
		set {  this.navGridAgent.autoBraking = value; }
	}
	public float angularSpeed
	{
		get { return this.navGridAgent.angularSpeed; }
		set {  this.navGridAgent.angularSpeed = value; }
	}
	public NavMeshPath path { get { return this.navGridAgent.path; } }

	// exposed functions
	public bool Warp(Vector3 pos) { return this.navGridAgent.Warp(pos); }
	public void Move(Vector3 pos) { this.navGridAgent.Move(pos); }

	/// <summary>
	/// The inner Stop already halts the NavMeshAgent and clears the waypoint stack, firing the
	/// detour-end and path-complete callbacks if waypoints remained. The ResetPath that follows
	/// therefore finds an empty stack and fires no callbacks a second time.
	/// </summary>
	public void Stop() {
		this.navGridAgent.Stop ();
        ResetPath();
    }
    public void ResetPath() { this.navGridAgent.ResetPath(); }
    
    /// <summary>
    /// Requests on an inactive object are dropped, and the inner call always runs with isSkillDrag
    /// left false.
    /// </summary>
    public void SetDestination(Vector3 pos)
    {
        if ( this.gameObject.activeSelf == false )
        {
            return;
        }

        this.navGridAgent.SetDestination(pos);
    }
    //! navgrid agent를 게임오브젝트에 추가할때 컴포넌트를 초기화한다.
    public void Init()
    {
        // Uses the NavMeshAgent guaranteed by RequireComponent, and this object's transform as the
        // position that paths are measured from.
        NavMeshAgent meshAgent = this.gameObject.GetComponent<NavMeshAgent>();
		this.navGridAgent.Init(meshAgent, this.transform);

        this.navGridAgent.chkeckFowardDist = 2.5f;
        this.navGridAgent.gridSearchFirst = true;
        this.navGridAgent.radius = 0.0f;
        this.navGridAgent.searchDepth = 16;
        this.navGridAgent.usePriority = false;
        this.navGridAgent.checkSqrtVelocity = 1.25f;

        // Overrides the 16 set above, so the grid search in FindDetour_ runs with a depth of 0.
        this.navGridAgent.searchDepth = 0;				//searchDepth 몬스터 lod 수준

        this.navGridAgent.acceleration = 255.0f; //acceleration
        this.navGridAgent.angularSpeed = 2400.0f;//회전 속도		사용자가 반대편에서 오고있는데 몬스터가 막고 이동을 안하는 경우가 있음


        this.navGridAgent.stoppingDistance = 0.1f; //목적지의 정확도 높여줌 0.1f

        // usePriority is false here, so the inner agent never raises or lowers this priority in
        // Update or FindDetour_.
        this.navGridAgent.avoidancePriority = 1;

        this.navGridAgent.autoBraking = false;	//도착지 근처에서 느려 지는 현상
        this.navGridAgent.autoRepath = false;		//로컬에서만 update 호출 여부, 남으면 네비메쉬 경로 자동계산
        this.navGridAgent.autoTraverseOffMeshLink = false;	//경로에서 경계면을 만나면 이동 시킴 (플레이어시 사용)
	}

	/// <summary>
	/// Each frame pops a waypoint once the agent is within a squared distance of 0.125 of it on the
	/// XZ plane, then steers to the next waypoint.
	/// </summary>
	void Update () {
        this.navGridAgent.Update();
    }

	void OnDestory () {
		this.navGridAgent = null;
	}

    //StuckEscape 의 IsStop 함수 wrapping function
	public bool IsStop(ref Vector3 movePos,bool bAttack, Teldetec.COMMON.eWEAPON_TYPE eWeaponType, Vector3 targetPos)
	{
		// Returns false at once unless the agent's own cell carries flag 0x8000. When a free
		// neighbouring cell is found, movePos is set and the waypoint stack is cleared.
		return this.navGridAgent.IsStop (ref movePos, bAttack, eWeaponType, targetPos);
	}

	void OnDrawGizmosSelected()
	{
		//부드러운 이동 path 
		if ( this.navGridAgent.pathStack != null && this.navGridAgent.pathStack.Count > 0)
		{
			// Nothing is drawn while no grid is loaded.
			if (NavGridMain.curGridCells == null)
				return;
				
			var color = Gizmos.color;

			// Stack.ToArray lists entries in pop order, so the line runs from the agent to the
			// next waypoint, then on through each later one.
			Vector3[] pns = this.navGridAgent.pathStack.ToArray ();

			Vector3 prevPos = this.transform.position;
			foreach (Vector3 cn in pns) {
				Gizmos.color = new Color (0.75f, 0.75f, 0.1f);
				Gizmos.DrawLine (prevPos, cn);
				Gizmos.color = Color.yellow;
				Gizmos.DrawSphere (cn, 0.25f);
				prevPos = cn;
			}

			// Restores the caller's gizmo colour after drawing.
			Gizmos.color = color;
		}
	}
}
