/*
 * Hosts the hero list screen as a form. Init creates the sliding list panel once and hands it this
 * form for control binding. Open rebuilds the list, hides a team-out button on the hero detail
 * form when that form exists, and fires the event placement when the attendance reward applies.
 * SetHeroListState and SetNewSoldierCardFlag only store values that the next SetHeroList passes to
 * the panel. Every frame, UpdateForm keeps the view camera near a fixed point.
 */
using Teldetec.Framework;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;
using UnityEngine;
using MelreLix;
using foundation;

public class UIHeroManagement_HeroList : UIForm
{
    public enum eHERO_LIST_STATE
    {											//병사 리스트 뷰의 상태값 값
        HEROLIST = 0,
        HEROSKILL,
        MAX,
    }

    /// <summary>
    /// Owns the list's controls, data and sorting; it is created in Init and is null before then.
    /// </summary>
    private UIHeroManagement_HeroList_CMovePanel _tHeroList;

    // Control

    private UIButton _btnHelpInfo;	// 도움말 버튼

    /// <summary>
    /// Read on every SetHeroList; HEROSKILL changes the card click handler and the count caption.
    /// </summary>
    private UIHeroManagement_HeroList.eHERO_LIST_STATE _eHeroListState = eHERO_LIST_STATE.HEROLIST;
    private bool _isNewSoldierCard = true;

    /// <summary>
    /// Fixed camera position that UpdateForm pulls the view camera back to.
    /// </summary>
    Vector3 vCurrentPos = new Vector3(48.71f, 37.425f, -129.139f);

    public override void BindUIControls()
    {
        BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
    }


    public override void Init()
    {
        base.Init();

        // The panel is reused across Init calls but is rebound to this form each time.
        if (_tHeroList == null) _tHeroList = new UIHeroManagement_HeroList_CMovePanel();
        _tHeroList.Init(this);
    }

    public override void Open()
    {
        base.Open();

        SetHeroList();

        var form = UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4", "UI Root (2D)");
        if (form != null)
        {
		   	form.TeamOutButtonHide();
        }
        //편성탭 진입시 이벤트팝업 노출
        if(User.Instance.IsAttendanceRewardShow())
            NrTSingleton<FiveRocksEventManager>.Instance.Placement("hero_open");
    }

    /// <summary>
    /// Only stored here; it takes effect at the next SetHeroList.
    /// </summary>
    public void SetHeroListState(UIHeroManagement_HeroList.eHERO_LIST_STATE eHeroListState)
    {
        _eHeroListState = eHeroListState;
    }

    /// <summary>
    /// Only stored here; it takes effect at the next SetHeroList.
    /// </summary>
    public void SetNewSoldierCardFlag(bool isNew = true)
    {
        _isNewSoldierCard = isNew;
    }

    public void SetHeroList()
    {
        _tHeroList.ShowDirect();
        _tHeroList.SetHeroList(_eHeroListState, _isNewSoldierCard);
        // A false flag therefore skips the rebuild for one call only.
        _isNewSoldierCard = true;					//값을 기본값으로 변경
    }

    public void ShowHeroList()
    {
        _tHeroList.Show();
        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "LEFT-WINDOW", "OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);		//창열림 소리
    }

    // 창이 닫히는 시점에 호출됨.
    public override void CallbackClose()
    { 
        NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
    }

    public override void UpdateForm()
    {
        Vector3 currentPos = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position;

        // Comparing the squared distance with 900 snaps the camera back once it drifts more than
        // 30 units; for example, 31 units along one axis gives 961.
        if((vCurrentPos - currentPos).sqrMagnitude > 900.0f)
        {
            NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position = vCurrentPos;
        }
    }

    private void BtnClick_HelpInfo()
    {
        UIHelpInfo pHelp = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if (pHelp != null)
        {
            pHelp.OpenHelpInfo(601, false);
        }
    }

    public int GetHeroIndexInList(int herokind)
    {
        // Returns -1 before Init, the same result as for a kind that is not in the list.
        if(_tHeroList==null)
        {
            return -1;
        }

        return _tHeroList.GetHeroIndexInList(herokind);
    }
}
