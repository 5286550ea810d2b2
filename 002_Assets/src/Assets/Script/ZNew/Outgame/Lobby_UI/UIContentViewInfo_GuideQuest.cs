using UnityEngine;

/// <summary>
/// Lobby guide quest button with its completion sprite, target-text bubble and a notify effect.
/// </summary>
public class UIContentViewInfo_GuideQuest : MonoBehaviour
{
	[SerializeField]
	private UIButton	Button_Click;
	[SerializeField]
    private UISprite	Sprite_Alram;				// 기본 알림
	[SerializeField]
    private Transform	_Alram_Bubble;				// 기본 알림 말풍선 트랜스폼(활성화, 비활성화 용도)
	[SerializeField]
    private UILabel		_labelAlram_Bubble;			// 기본 알림 말풍선 Description 라벨(안내 퀘스트 목표 텍스트)

	private SFXEffect	_effectNotifyIcon;
    private bool		_bEffectLoadComplete;
	private TweenPosition _tpGuideQuestNoti = null;

	
	public delegate void DelegateClick( UIContentViewInfo_GuideQuest ViewInfo );

	//=====================================
    public UIButton Button_GuideQuest
    {
        get { return Button_Click; }
    }


	//=====================================
	protected void Start()
	{
		if( Button_Click != null )
		{
			Button_Click.onClick.Clear();
			Button_Click.onClick.Add( new EventDelegate( Click_Link ) );
		}

		// _Alram_Bubble must be assigned. A missing TweenPosition only disables the bubble move
		// effect.
		_tpGuideQuestNoti = _Alram_Bubble.gameObject.GetComponent<TweenPosition>();
		// The bubble tween starts stopped at its from position.
		SetGuideQuestNotifyMove( false );
	}

	//=====================================
	/// <summary>
    /// <para> 아이콘 Particle Play</para>
    /// <para> 해당 함수가 호출되지 못하면 파티클이 출력되지 않을 수 있음</para>
    /// </summary>
    public void SetIconEffectPlay()
    {
        // SFXEffect 로딩이 완료되지 않았을 경우
        if ( !_bEffectLoadComplete )
            return;

        if ( _effectNotifyIcon == null )
            return;

        _effectNotifyIcon.PlayAnimation( string.Empty );
    }

    //=====================================
    public void SetContentViewInfo( bool bActive = false )
    {
        bool isContentLimit = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit( Teldetec.COMMON.eHEROCONTENTLIMIT.GuideQuest );
        // bActive defaults to false, so a call without arguments hides the view. A content limit
        // also hides it.
        if( true == isContentLimit || false == bActive )
        {
            gameObject.SetActive( false );
            return;
        }
        else
            gameObject.SetActive( true );

		UpdateCompleteAlram();
		if( Button_Click != null )
            NGUITools.SetActive( Button_Click.gameObject, true );

        // The effect is created once and later calls reuse it.
        if ( _effectNotifyIcon == null )
        {                
			SFXEffect.BaseData effectData = EffectUtility.MakeEffectBaseData( Button_Click.gameObject, "FX_UI_LOADKNIGHT" );
			// _callbackCreateEffect sets _bEffectLoadComplete. SetIconEffectPlay does nothing
			// until it has run.
			_effectNotifyIcon = EffectManager.Instance.CreateEffect( effectData, _callbackCreateEffect );
        }

		UpdateQuestInfoAlram();
    }

	private void _callbackCreateEffect( SFXEffect sfxEffect )
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position = Vector3.zero;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.localScale = Vector3.one;
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, 2999 );

        //  버튼 Aniamtion Off
        Animator animator = gameObject.GetComponentInChildren<Animator>();
        if ( animator != null )
            animator.enabled = false;

        if ( sfxEffect != null )
            EffectManager.Instance.RemoveFromList( sfxEffect.ID );

        // Gate checked by SetIconEffectPlay.
        _bEffectLoadComplete = true;        
    }

	//=====================================
	//	안내 퀘스트 Click 이벤트
    public void Click_Link()
    {        
		UIFormManager.Instance.OpenUIForm<UIGuideQuestShortcut>( "QuestGuideShortcut_List2", TsLoadRequest.LoadType.None, "UI Root (2D)" );
	}

	//=====================================
	//	완료 여부 갱신
	public void UpdateCompleteAlram()
	{
		// 완료 여부에 따라 버튼 출력/비출력
		if( Sprite_Alram != null )
		{
			Sprite_Alram.gameObject.SetActive( User.Instance.GuideQuestManager.GuideQuest.IsComplete );
       }
	}

	//=====================================
	//	목표 갱신
	public void UpdateQuestInfoAlram()
	{
		// QuestNumber above the table maximum means every guide quest is done. With a max of 30,
		// quest 31 clears and hides the bubble.
		int nMaxGQuest = foundation.NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuest();		// GuideQuest 테이블의 최대 Index
		// 현재 진행중 QuestNumber가 최대 Index 를 넘었으면 비출력
		if( User.Instance.GuideQuestManager.GuideQuest.QuestNumber > nMaxGQuest )
		{
			_labelAlram_Bubble.text = string.Empty;
			_SetActive_Alram_Bubble( false );
		}
		else
		{
			NrTableGuide_Quest eTableGQ = foundation.NrTSingleton<TableGuide_Quest>.Instance.Get( User.Instance.GuideQuestManager.GuideQuest.QuestNumber );
			if ( eTableGQ != null )
			{
				// If the table row is missing, the label keeps its previous text.
				_labelAlram_Bubble.text = foundation.NrTSingleton<TableText>.Instance.GetText( eTableGQ.QuestNameTextType, eTableGQ.QuestDescTextKey );
			}

			CheckQuestInfoAlram();
		}
	}
	
	//=====================================
	//	퀘스트 Info 창 Check
	public void CheckQuestInfoAlram()
	{
		// 메인화면 진입 시 타이틀 이벤트가 출력되어 있는 경우 사라지도록 수정
		UIPanelTitle uiPanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>( "Lobby_EquipChange_2_MainTitle2" );
		// The bubble stays hidden while the main title panel is visible.
		if ( null != uiPanelTitle && uiPanelTitle.Visible )
		{
			_SetActive_Alram_Bubble( false );
			return;
		}

		ShowGuideQuest_AlramBubble( true );
	}

	//=====================================
	/// <summary>
	/// 안내퀘스트 알림 말풍선 출력 여부 설정
	/// </summary>
	public void ShowGuideQuest_AlramBubble( bool show )
	{
		int maxGQuest = foundation.NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuest();		// GuideQuest 테이블의 최대 Index
		// 현재 진행중인 QuestNumber 가 최대 Index 보다 작아야만 진행
		if( User.Instance.GuideQuestManager.GuideQuest.QuestNumber <= maxGQuest )
		{
			// The text is fetched only when empty, because the over-maximum branch of
			// UpdateQuestInfoAlram clears it.
			if( _labelAlram_Bubble.text == string.Empty )
			{
                // _labelAlram_Bubble.text 가 비어있으면 텍스트 적용
                NrTableGuide_Quest eTableGQ = foundation.NrTSingleton<TableGuide_Quest>.Instance.Get( User.Instance.GuideQuestManager.GuideQuest.QuestNumber );
				if ( eTableGQ != null )
				{
					_labelAlram_Bubble.text = foundation.NrTSingleton<TableText>.Instance.GetText( eTableGQ.QuestNameTextType, eTableGQ.QuestDescTextKey );
				}
			}

			_SetActive_Alram_Bubble( show );
		}
		else
		{
			_SetActive_Alram_Bubble( false );
		}
	}

	//=====================================
	//    “Alram_Bubble” 오브젝트 활성화/비활성화 설정
	private void _SetActive_Alram_Bubble( bool isEnable )
	{
		// Hiding also stops and rewinds the tween. Showing does not start it.
		_Alram_Bubble.gameObject.SetActive( isEnable );
		if( !isEnable )
		{
			SetGuideQuestNotifyMove( false );
		}
	}

	//=====================================
	/// <summary>
	/// 안내퀘스트 말풍선 이동 효과 TimerAlarm Upadte 에서 시작시킬 수 있는지 체크
	/// </summary>
	public bool IsStartGuideQuestNotiMoveTimer()
	{
		if( _tpGuideQuestNoti == null )
			return false;

		// The GameObject test is Unity's destroyed-object check, not activeSelf. The result is
		// true whenever the tween is idle.
		if( _tpGuideQuestNoti.enabled == false && _Alram_Bubble.gameObject )		// 안내퀘스트 말풍선이 사라지는 시간초의 경우 enable 을 false 로 변경한다.
		{
			return true;
		}

		return false;
	}

	//=====================================
	/// <summary>
	/// 안내퀘스트 말풍선 이동 효과 설정
	/// </summary>
	public void SetGuideQuestNotifyMove( bool isEnable )
	{
		if( _tpGuideQuestNoti != null )
		{
			// Snapping to from before the reset leaves the bubble at its start point even when the
			// tween is disabled.
			_tpGuideQuestNoti.transform.localPosition = _tpGuideQuestNoti.from;
			_tpGuideQuestNoti.ResetToBeginning();
			_tpGuideQuestNoti.enabled = isEnable;
		}
	}


}
