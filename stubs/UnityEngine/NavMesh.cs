// Stand-in for Unity's navigation: an agent walks straight to its destination at its speed each frame; there is no
// baked navigation mesh, so every point counts as on it and a path is the straight line.
namespace UnityEngine
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public partial struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed partial class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];
        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = System.Math.Min(results.Length, m_Corners.Length);
            System.Array.Copy(m_Corners, results, n);
            return n;
        }
        public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static partial class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition; hit.normal = Vector3.up; hit.distance = 0f; hit.mask = areaMask; hit.hit = true;
            return true;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new Vector3[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit(); hit.position = targetPosition; hit.distance = Vector3.Distance(sourcePosition, targetPosition);
            return false;
        }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit(); hit.position = sourcePosition; return false;
        }
        /// <summary>
        /// Only Unity's three built-in area names are known, and any other name gives -1 here,
        /// whereas Unity also finds areas added in the project's navigation settings.
        /// </summary>
        public static int GetAreaFromName(string areaName) { return areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : areaName == "Jump" ? 2 : -1; }
        public static int GetNavMeshLayerFromName(string layerName) { return GetAreaFromName(layerName); }
    }

    public partial class NavMeshAgent : Behaviour
    {
        NavMeshPath m_Path = new NavMeshPath();
        bool m_HasPath;
        bool m_Stopped;

        internal override void OnAdded() { PlayerLoop.RegisterAgent(this); }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public int walkableMask { get { return areaMask; } set { areaMask = value; } }
        public bool isOnNavMesh { get { return true; } }
        public bool isOnOffMeshLink { get { return false; } }
        /// <summary>
        /// This is always false because SetDestination fills the path at once, whereas Unity may
        /// compute a path over later frames and report true meanwhile.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }
        public bool isPathStale { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return m_Path.status; } }
        public Vector3 velocity { get; set; }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
        public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Path.m_Corners[m_Path.m_Corners.Length - 1] : transform.position; }
            set { SetDestination(value); }
        }
        public NavMeshPath path
        {
            get { NavMeshPath p = new NavMeshPath(); p.m_Corners = m_Path.corners; p.status = m_Path.status; return p; }
            set { SetPath(value); }
        }
        public Vector3 steeringTarget { get { return destination; } }
        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || m_Stopped) return Vector3.zero;
                Vector3 d = destination - transform.position;
                return d.sqrMagnitude < 1E-6f ? Vector3.zero : d.normalized * speed;
            }
        }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            NavMesh.CalculatePath(transform.position, target, areaMask, m_Path);
            m_HasPath = true; m_Stopped = false;
            return true;
        }
        public bool SetPath(NavMeshPath p)
        {
            m_Path = new NavMeshPath(); m_Path.m_Corners = p.corners; m_Path.status = p.status;
            m_HasPath = m_Path.m_Corners.Length > 0;
            return m_HasPath;
        }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) { return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, p); }
        public void ResetPath() { m_HasPath = false; m_Path.ClearCorners(); velocity = Vector3.zero; }
        public void Stop() { m_Stopped = true; velocity = Vector3.zero; }
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { m_Stopped = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public void CompleteOffMeshLink() { }
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) { hit = new NavMeshHit(); hit.position = transform.position; return false; }

        /// <summary>Walks toward the destination; called by the frame loop each frame.</summary>
        internal void StepAgent(float dt)
        {
            if (!m_HasPath || m_Stopped || !enabled || !gameObject.activeInHierarchy) return;
            Vector3 pos = transform.position, target = destination;
            Vector3 d = target - pos;
            float dist = d.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1E-4f)) { velocity = Vector3.zero; return; }
            // The agent moves at full speed from its first frame and snaps its facing, so
            // acceleration, angularSpeed and autoBraking do nothing here, unlike Unity's agent.
            // Capping the step at dist - stoppingDistance ends the move exactly at the stopping
            // distance. For example, speed 3.5, dt 0.02, stoppingDistance 0 and dist 1 give step
            // 0.07 and a velocity of 3.5 along the line, while dist 0.05 gives step 0.05.
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            Vector3 dir = d / dist;
            velocity = dt > 0f ? dir * (step / dt) : Vector3.zero;
            if (updatePosition) transform.position = pos + dir * step;
            if (updateRotation && (dir.x != 0f || dir.z != 0f)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }

    public partial class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
        public Vector3 velocity { get; set; }
    }
}
