// Stand-in for Unity's NavMeshAgent: walks its object straight towards the destination at its speed, one step a frame.
namespace UnityEngine
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4,
    }

    public partial class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];

        public void ClearCorners() { corners = new Vector3[0]; }
    }

    public partial class NavMeshAgent : MonoBehaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;
        bool m_Stopped;
        NavMeshPath m_Path = new NavMeshPath();

        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public bool autoBraking = true;
        public bool autoRepath = true;
        public bool autoTraverseOffMeshLink = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public int avoidancePriority = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public Vector3 velocity { get; set; }
        public NavMeshPath path { get { return m_Path; } set { m_Path = value; } }
        public bool hasPath { get { return m_HasPath; } }

        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(Flat(transform.position), Flat(m_Destination)) : 0f; }
        }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || m_Stopped) return Vector3.zero;
                Vector3 dir = Flat(m_Destination) - Flat(transform.position);
                return dir.magnitude > 0.0001f ? dir.normalized * speed : Vector3.zero;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            m_Stopped = false;
            m_Path.corners = new Vector3[] { transform.position, target };
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            velocity = Vector3.zero;
            m_Path.ClearCorners();
        }

        public void Stop() { m_Stopped = true; velocity = Vector3.zero; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_HasPath = false;
            velocity = Vector3.zero;
            return true;
        }

        public void Move(Vector3 offset)
        {
            transform.position = transform.position + offset;
        }

        void Update()
        {
            if (!m_HasPath || m_Stopped) return;

            Vector3 pos = transform.position;
            Vector3 to = Flat(m_Destination) - Flat(pos);
            float dist = to.magnitude;
            float step = speed * Time.deltaTime;
            if (dist <= Mathf.Max(stoppingDistance, 0.0001f) || dist <= step)
            {
                if (updatePosition) transform.position = new Vector3(m_Destination.x, pos.y, m_Destination.z);
                velocity = Vector3.zero;
                if (dist <= step) m_HasPath = false;
                return;
            }
            Vector3 move = to / dist * step;
            velocity = move / Mathf.Max(Time.deltaTime, 0.0001f);
            if (updatePosition) transform.position = pos + move;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }
    }

    public partial class NavMeshObstacle : Behaviour
    {
        public bool carving;
        public float radius = 0.5f;
    }
}
