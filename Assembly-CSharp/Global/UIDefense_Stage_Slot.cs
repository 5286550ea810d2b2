using UnityEngine;

// One stage of the barracks' defense stage list (UIDefense_Stage_Info; row of "Mobile/UI/Controls/Defense_Stage_Slot"):
// shows the stage's name; its enter button opens the team edit set up for the stage's map.
public class UIDefense_Stage_Slot : MonoBehaviour
{
    [SerializeField] private UILabel _lbStageName;
    [SerializeField] private UIButton _btnEnterStage;

    private NrTableDefense_StageInfo _defenseStageInfo = null;

    private void Awake()
    {
        _btnEnterStage.onClick.Clear();
        _btnEnterStage.onClick.Add(new EventDelegate(_onEnterStage));
    }

    public void SetDefenseStageInfo(NrTableDefense_StageInfo defenseStageInfo)
    {
        _defenseStageInfo = defenseStageInfo;
        _lbStageName.text = foundation.NrTSingleton<TableText>.Instance.GetText(defenseStageInfo.strTextTypeName, defenseStageInfo.strTextKeyName);
    }

    private void _onEnterStage()
    {
        SpawnManager.Instance.DefenseStageUnique = _defenseStageInfo.i32StageUnique;

        UIBattleTeamEdit uiBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiBattleTeamEdit != null)
            uiBattleTeamEdit.InitTeamEditInDeffenseStage(_defenseStageInfo, null);
    }
}
