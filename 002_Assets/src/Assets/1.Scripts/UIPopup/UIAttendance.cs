/*
 * Runs the normal-type attendance popup. On Open it looks up the next attendance schedule and
 * fills a scroll grid with one reward row per entry. When the user has an unclaimed reward, it
 * sends the reward request and blocks closing for a while. m_fDelayTime is the shared gate:
 * BtnClick_Close and CallbackClose refuse to close until Time.time passes it. SetReward plays the
 * claim effect a second later and lifts the gate after a further delay. Close marks attendance as
 * done, reopens a raid invitation this form hid, and runs the close callback, which must be set
 * after Open because Open clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Teldetec.Framework.Stage;
using foundation;
using Teldetec.COMMON;
using MelreLix;

public class UIAttendance : UIForm
{
	/// <summary>
	/// The entry list handed to the grid in SetAttendanceInfo_Normal. Its Count decides how many
	/// grid entries are removed on refresh, and ShowEffect scans it for reward rows.
	/// </summary>
	private List< System.Object >	m_ListNormal	= new List<System.Object>();

	private Transform 				m_trDLG;
	private UIButton				m_btEnter;
	private UILabel					m_lbTitle;
	private UIButton				m_btClose;
	private UIScrollView			m_svNormal;
	private ScrollGrid.CustomGrid	m_cgNormal;
	private UILabel					m_lbExplain;
	private UITexture				m_txBanner;
	
	private GameObject				m_goNormal;

	/// <summary>
	/// The Time.time before which closing is refused; 0 allows closing at once.
	/// </summary>
	private float					m_fDelayTime;

	private string					m_strText		= string.Empty;
	/// <summary>
	/// Set when SetAttendanceInfo closes an open raid invitation, so Close knows to reopen it.
	/// </summary>
	private bool					_isOpenRaidInvitation;
	
	private COMMON_Type.OnCloseCallback	_onCloseCallback;
	public COMMON_Type.OnCloseCallback	CloseCallback
	{
		set { _onCloseCallback = value; }
	}

	public override void BindUIControls()
	{
		this.BindControl(ref m_trDLG, "DLG_New");
		// Bound to the same object as m_trDLG, as a button, so a tap on the dialog body also goes
		// through the close gate.
		this.BindControl(ref m_btEnter, "DLG_New");
		
		this.BindControl(ref m_btClose,	"Btn_Exit");
		this.BindControl(m_trDLG, ref m_lbTitle, "Label_Title_Attendance");
		this.BindControl(m_trDLG, ref m_svNormal, "Scroll View_Reward");
		this.BindControl(m_trDLG, ref m_cgNormal, "Grid_Reward");
		this.BindControl(m_trDLG, ref m_lbExplain, "Label_period");
		this.BindControl(m_trDLG, ref m_txBanner, "Texture_Banner");
	}

	public override void BindUIEvents()
	{
		BindEvent(m_btClose,		BtnClick_Close);
		BindEvent(m_btEnter,		BtnClick_Close);
	}

	void BtnClick_Close()
	{
		// While the gate is active, the tap is ignored; for example, a claim at Time.time 10
		// ignores taps until 13.
		if(m_fDelayTime > Time.time)
		{
			return;
		}

		BtnClick_Enter();
	}

	void BtnClick_Enter()
	{
		Close();
		// Close runs first, so the attendance flag and the callback are handled before stage-in
		// events are verified.
		EventManager.Instance.EventVerify(typeof(Event_StageIn));
		EventManager.Instance.ActiveUpdate	= true;

		User.Instance.StartAutoEquipHero();
	}
	
	public override void Init()
	{
		base.Init();

		// The row prefab passed to the grid in SetAttendanceInfo_Normal.
		m_goNormal					= Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Reward_Day_New") 		as GameObject;

		// Builds the banner bundle path from the fixed folder, the file stem and the platform
		// postfix; the texture is assigned only when loading returns one.
		var fileName				= MelreLix.StringBuilder.StringFormat("{0}texture_attendence_banner_1040x180_01{1}.assetbundle","bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
		Texture2D texture			= MelreLix.ScreenUtility.GetTextureAtFile(fileName, m_txBanner, null);
		if(texture != null)
		{
			m_txBanner.mainTexture	= texture;
		}
	}

	public override void Open()
	{
		base.Open();
		// Cleared after base.Open, so callers must set CloseCallback after opening.
		_onCloseCallback			= null;

		SetAttendanceInfo();
	}

	public void Click_Info(ATTENDANCE_REWARD_INFO _Attendance_Reward, Transform _tr)
	{
		UIItemExplain kItemExplain	= UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain",TsLoadRequest.LoadType.None,"UI Root (2D)");
		if(kItemExplain != null)
		{
			kItemExplain.SetItemInfoByItemUnique(_Attendance_Reward.i32RewardItemUnique,_Attendance_Reward.i64RewardItemNum);
		}
	}

	public void SetAttendanceInfo()
	{
		// Without a schedule or a reward list, the method logs and returns early, leaving the gate
		// and the grid as they were.
		NrTableAttendance_Schedule_Info tbAttendance_Schedule_Info	= User.Instance.GetNextAttendanceScheduleInfo((byte)eATTENDANCE_TYPE.NORMAL);

		if(tbAttendance_Schedule_Info == null)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("SetAttendanceInfo :{0}",eATTENDANCE_TYPE.NORMAL));
			return;
		}

		List< ATTENDANCE_REWARD_INFO >	_ListAttendanceReward	= User.Instance.GetListAttendance_Reward(tbAttendance_Schedule_Info.i16AttendanceIndex);
		if(_ListAttendanceReward == null)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("SetAttendanceInfo :{0} :{1}",eATTENDANCE_TYPE.NORMAL,tbAttendance_Schedule_Info.i16AttendanceIndex));
			return;
		}

		byte byDay						= GetCurDay();

		SetAttendanceInfo_Normal(_ListAttendanceReward,		byDay);

		byte byType = (byte)eATTENDANCE_TYPE.NORMAL, byDay_001 = 0;
		short i16Index = 0;

		// byType, byDay_001 and i16Index are passed by ref, so the type sent with the request is
		// its value after this call.
		if(User.Instance.IsAttendanceReward(ref byType, ref byDay_001,ref i16Index))
		{
			User.Instance.Send_GS_ATTENDANCE_REWARD_REQ(byType);
			// A claim blocks closing for three seconds and hides the period label until
			// ShowEffectDelayTime shows it again.
			m_fDelayTime			= Time.time + 3.0f;
			m_lbExplain.gameObject.SetActive(false);
		}
        else
		{
			m_fDelayTime			= 0.0f;
            m_lbExplain.gameObject.SetActive(true);
		}

		//!< 출석시 출전 신청 닫기
		UIRaid_Invitation uiRaidInvitaion = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
		// Only an invitation that is active in the hierarchy is closed and remembered.
		if(uiRaidInvitaion != null && uiRaidInvitaion.gameObject.activeInHierarchy)
		{
			_isOpenRaidInvitation = true;
			uiRaidInvitaion.Close();
		}
	}

	public void SetAttendanceInfo_Normal(List< ATTENDANCE_REWARD_INFO > _ListAttendanceRewardInfo, byte byDayCount)
	{
		if(m_cgNormal != null)
		{
			// Removes as many entries as the previous refresh added, so this must run before
			// m_ListNormal is cleared.
			m_cgNormal.RemoveRange(0,m_ListNormal.Count);
		}
		List<object>			_listObject	= new List<object>();
		m_ListNormal.Clear();

		int i32LastDay = User.Instance.GetAttendance_MaxRewardDayByType((byte)eATTENDANCE_TYPE.NORMAL);
		for(int ii=0; ii<_ListAttendanceRewardInfo.Count; ++ii)
		{
			UIAttendance_Reward_Day_New.clUIAttendance_Reward_New kReward_Day_New = new UIAttendance_Reward_Day_New.clUIAttendance_Reward_New();
			
			kReward_Day_New._AttendanceRewardInfo	= _ListAttendanceRewardInfo[ii];
			kReward_Day_New.OnClickInfo	= Click_Info;
			// Every row gets the same current day and last reward day, so each row can work out
			// its own state.
			kReward_Day_New.byDayCount	= byDayCount;
			kReward_Day_New.i32LastDay	= i32LastDay;
			_listObject.Add(kReward_Day_New);
		}

		if(m_cgNormal != null)
		{
			m_cgNormal.Init(m_ListNormal, m_goNormal);
			m_cgNormal.InsertRange(0,_listObject);
			// Scrolls back to the first entry after refilling.
			m_cgNormal.CenterOnTarget(0, true);
		}
		m_svNormal.ResetPosition();
	}

	public byte GetCurDay()
	{
		// Stays 0 when the user has no normal attendance data.
		byte byDay					= 0;

		ATTENDANCE_DATA _ATTENDANCE_DATA	= User.Instance.GetAttendanceDataByType((byte)eATTENDANCE_TYPE.NORMAL);
		if(_ATTENDANCE_DATA != null)
		{
			byDay					= _ATTENDANCE_DATA.byDay;
		}

		return byDay;
	}

	public void ShowEffect(byte byDay)
	{
		for(int ii=0; ii<m_ListNormal.Count; ++ii)
		{
			UIAttendance_Reward_Day_New.clUIAttendance_Reward_New tempSlot	= m_ListNormal[ii] as UIAttendance_Reward_Day_New.clUIAttendance_Reward_New;
			if(tempSlot == null || tempSlot._UIAttendance_Reward_Day_New == null)
			{
				continue;
			}

			// Stops at the first row that reports it played the effect for this day; rows without
			// a bound view are skipped.
			if(!tempSlot._UIAttendance_Reward_Day_New.ShowEffect(byDay))
			{
				continue;
			}

			break;
		}

		// SFX file download		
		TsAudioManager.Container.RequestAudioClip("UI_SFX", TsAudioManager.FIXED_SFX_TAG.QUEST.ToString(), "ATTENDANCE-FINISH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);		
		
		// The coroutine is started by name, so renaming ShowEffectDelayTime breaks this call.
		StartCoroutine("ShowEffectDelayTime", 1.0f);
	}

	IEnumerator ShowEffectDelayTime(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        SetButtonEnable(true);

		// After the effect, closing stays blocked for one more second, so after SetReward the gate
		// lifts about three seconds later (1 + 1 + 1).
		m_fDelayTime		 = Time.time + 1.0f;
		m_lbExplain.gameObject.SetActive(true);
    }

	public void SetButtonEnable(bool bEnable)
	{
	}

	public override void Close()
	{
		base.Close();

		// Set on every call to Close, whatever triggered it.
		User.Instance.Attendance = true;

		if(_isOpenRaidInvitation)
		{
			UIRaid_Invitation uiRaidInvitaion = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
			if(uiRaidInvitaion != null)
				uiRaidInvitaion.Open();
		}
		if(_onCloseCallback != null)
		{
			_onCloseCallback();
		}
	}

	public void SetReward()
	{
		StartCoroutine("SetRewardDelay");
	}

	IEnumerator SetRewardDelay()
	{
		yield return new WaitForSeconds(1.0f);

		ShowEffect(GetCurDay());
	}

	public override void CallbackClose()
	{
		if(m_fDelayTime > Time.time)
		{
			// Resets Closing so the form stays open while the gate is active.
			Closing = false;
			return;
		}

		BtnClick_Close();
	}
}
