/*
 * Switches the main camera between a cut-scene camera point and the battle camera. When isAble is
 * true, it finds a child named "dmaction1" under the named object's parent, turns it on and
 * attaches the camera to it. When isAble is false, it detaches the camera and points it along the
 * current map area's configured camera rotation. All the work happens in Init, and the trigger
 * continues at once.
 */
using UnityEngine;
using EventTriggerSystem;

public class Action_DeleteCamera : Action
{
    public bool isAble = false;
    public string strObject= string.Empty;

    public override void Init()
    {
        GameObject go = GameObject.Find(strObject);
        // Both branches depend on this lookup, so if no object has the name strObject, the camera
        // is neither attached nor restored.
        if (go == null)
            return;

        Transform trans = go.transform.parent;
        if (isAble)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                if (trans.GetChild(i).gameObject.name.Equals("dmaction1"))
                {
                    trans.GetChild(i).gameObject.SetActive(true);
                    Camera.main.gameObject.transform.parent = trans.GetChild(i).transform;
                    //자식으로 들어가 위치시킨다.
                    Camera.main.transform.localPosition = Vector3.zero;
                    // Zero local position with a 180-degree turn about Y puts the camera at the
                    // child's origin, facing back along the child's forward axis. Automatic battle
                    // camera movement is turned off so it does not pull the camera away.
                    Camera.main.transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);

                    CameraBattle.Instance.SetAutoCameraMoveUse(false);
                    break;
                }
            }
        }
        else
        {
            Camera.main.gameObject.transform.parent = null;
            // The area entry is keyed by the current scenario, the battle map and the user's
            // random map index, so the camera gets the facing set up for this exact map layout.
            NrTableBattle_Map_Area areaInfo = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

            // The first stored camera rotation is used as Euler angles. It turns the world forward
            // vector into the direction the camera should face, and the result is normalized
            // before it is assigned.
            Vector3 vTempRotVec = Quaternion.Euler(areaInfo.Camera_Rotation[0]) * Vector3.forward;
            Vector3 vCameraRotVec = Vector3.Normalize(vTempRotVec);

            Camera.main.transform.forward = vCameraRotVec;

            CameraBattle.Instance.SetAutoCameraMoveUse(true);
        }
    }

	public override bool Execute()
	{
		return false;
	}
	
	public override bool IsNext()
	{
		return true;
    }

	public override string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat( "게임 오브젝트를 찾아서 연출 카메라를 끕니다.");
	}
}
