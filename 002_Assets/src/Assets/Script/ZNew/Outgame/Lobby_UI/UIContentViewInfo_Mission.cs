/*
 * Drives the lobby mission button. SetContentViewInfo hides the whole object when either the guide
 * quest content limit or the achievement limit applies; otherwise it shows the object with a
 * completion marker that follows the user's new-mission flag. Start wires the button to open the
 * mission list form. Effect playback waits on _bEffectLoadComplete, which only
 * _callbackCreateEffect sets after placing a loaded effect under its parent.
 */
using UnityEngine;


public class UIContentViewInfo_Mission : MonoBehaviour
{
	[SerializeField]
	private UIButton	Button_Click;
	[SerializeField]
	private UISprite	Sprite_Alram_Complete;

	private Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE m_eContentNotice = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.MAX;

	private SFXEffect	_effectNotifyIcon;
    private bool		_bEffectLoadComplete;


	public delegate void DelegateClick( UIContentViewInfo_Mission ViewInfo );

	//=====================================
	public Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE ContentNotice
	{
		get { return m_eContentNotice; }
		set { m_eContentNotice = value; }
	}


	//=====================================
	protected void Start()
	{
		if( Button_Click != null )
		{
			// Clearing first drops any handlers already on the button, including ones set in the
			// inspector, so only Click_Link runs.
			Button_Click.onClick.Clear();
			Button_Click.onClick.Add( new EventDelegate( Click_Link ) );
		}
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
	public void SetContentViewInfo()
	{
		// Either limit check hides the object and returns before the completion marker or button
		// are touched.
		bool isContentLimit = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit( Teldetec.COMMON.eHEROCONTENTLIMIT.GuideQuest );
		if( true == isContentLimit )
		{
			gameObject.SetActive( false );
			return;
		}
		
		if( foundation.NrTSingleton<ContentLimit>.Instance.IsLimitAchivement() )
		{
			gameObject.SetActive( false );
			return;
		}

		gameObject.SetActive( true );

		if( Sprite_Alram_Complete != null )
        {
			Sprite_Alram_Complete.gameObject.SetActive( User.Instance.AchievementManager.IsNewNotify_Mission );
		}
        
		if( Button_Click != null )
            NGUITools.SetActive( Button_Click.gameObject, true );
	}

	private void _callbackCreateEffect( SFXEffect sfxEffect )
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position = Vector3.zero;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.localScale = Vector3.one;
        // Render queue 2999 is set on every Renderer under the effect's 3D root.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, 2999 );

        //  버튼 Aniamtion Off
        Animator animator = gameObject.GetComponentInChildren<Animator>();
        if ( animator != null )
            animator.enabled = false;

        // The effect is taken out of the manager's list and the flag is set last, so
        // SetIconEffectPlay only plays it after this setup.
        if ( sfxEffect != null )
            EffectManager.Instance.RemoveFromList( sfxEffect.ID );

        _bEffectLoadComplete = true;        
    }

	//=====================================
	//	전체미션 Click 이벤트
    public void Click_Link()
    {        
		// Opens the form under the 2D UI root with no special load type.
		UIFormManager.Instance.OpenUIForm<UIMissionList>( "Mission_List", TsLoadRequest.LoadType.None, "UI Root (2D)" );
	}

	//=====================================
	//	완료 여부 갱신
	public void UpdateCompleteAlram()
	{
		// 완료 여부에 따라 버튼 출력/비출력
		if( Sprite_Alram_Complete != null )
		{
			Sprite_Alram_Complete.gameObject.SetActive( User.Instance.AchievementManager.IsNewNotify_Mission );
		}
	}

	
}
