using UnityEngine;
using Core.NavMeshPlus;

[RequireComponent(typeof(NavMeshObstacle))]
[AddComponentMenu( "NavMesh + A*/NavGridObstacle")]
// NavGridObstacle monobehavior
public class NavGridObstacle : MonoBehaviour {
    public string contextName;
    public Transform targetTransform;   //장애물이 되는 객체
    public bool isMovingObstacle;       //움직이는 장애물일 경우 true로 설정
    public float checkFrequency = .1f;  //장애물이 움직일 경우 체크할 갱신 주기

    private Vector3 orgPos;      //장애물의 원래 위치로 돌아가기 위해 저장하는 변수
    private Vector3 curPos;      //움직이는 장애물이 어디있는지 추적하기 위한 변수

    //! 장애물을 사용가능하도록 하거나 사용 불가능한 상태로 만든다.
    public void EnableObstacle(bool onOff)
    {
        // Runs the enable or disable handlers directly without changing the component's enabled
        // state.
        if (onOff)
            OnEnable();
        else
            OnDisable();
    }

    //! 초기에 잠깐 하면 되니 Awake를 사용
    void Awake()
    {
        // Awake runs before OnEnable, so the original position is known before the first restore.
        orgPos = targetTransform.position;
    }

    void Start()
    {
        //움직이는 장애물이라면 설정된 주기로 갱신해준다.
        if (isMovingObstacle)
        {
            // A random first delay spreads the checks of many obstacles across frames. After that
            // it repeats every checkFrequency seconds.
            InvokeRepeating("CheckMovingPosition", Random.Range(0.0f, checkFrequency), checkFrequency);
        }
    }

	void Update()
	{
		//움직이는 장애물
		if (isMovingObstacle) {
			// Re-marks the cells at the tracked position as blocked every frame.
			NavGridMain.SetMovigObstacleGridNavigable (curPos,contextName, false);
		}
	}

    //! 장애물을 사용할때 초기화
    void OnEnable()
    {
        //실제 장애물의 위치로 움직이게 한다.
        targetTransform.position = orgPos;

        NavGridMain.EnableObstacle(targetTransform.position.x, targetTransform.position.z, true, this.isMovingObstacle, this, contextName);
        curPos = targetTransform.position;
    }

    //! 장애물을 사용하지 않을 경우 초기화
    void OnDisable()
    {
        curPos = targetTransform.position;
        // Moved far below the scene while disabled. OnEnable restores orgPos.
        targetTransform.position = new Vector3(orgPos.x, -10000, orgPos.z);
        NavGridMain.EnableObstacle(targetTransform.position.x, targetTransform.position.z, false, this.isMovingObstacle, this, contextName);
    }

    //! 장애물이 움직일 경우 cell을 초기화해준다.
    void CheckMovingPosition()
    {
        if (targetTransform.position != curPos)
        {
            // Old cells are freed before new ones are blocked, so overlapping cells end up
            // blocked.
            NavGridMain.SetMovigObstacleGridNavigable(curPos,contextName, true);
            curPos = targetTransform.position;
            NavGridMain.SetMovigObstacleGridNavigable(curPos, contextName, false);
        }
    }
}
