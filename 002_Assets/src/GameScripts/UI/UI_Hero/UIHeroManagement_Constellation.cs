/*
 * Runs the constellation screen of hero management. It passes hero selection, refresh and
 * open/close calls on to a hero card list and a left menu panel, and it owns two UI effects. The
 * tier-up effect is created once in Init and reused: ShowTierUpEffect moves and replays it with a
 * sound and starts a timer set to the effect's lifetime, and UpdateForm hides it once that timer
 * reports the time has passed. A star glow effect is created on request and removed in Close.
 * CallbackClose hands closing to UIHeroManagement_Manager.
 */
using UnityEngine;
using foundation;

public class UIHeroManagement_Constellation : UIForm 
{
	private UIHeroManagement_Constellation_HeroList				m_HeroCardList;
    private UIMenu_LeftIconSlot_CMovePanel                          m_LeftMenuMovePanel;

	private long m_i64HeroID;

    /// <summary>
    /// Its length is set in Init to the tier-up effect's lifetime.
    /// </summary>
    MelreLix.TimesUtility.CDelayTime                                _tierUpEffectTime = new MelreLix.TimesUtility.CDelayTime();
    SFXEffect                                                       _fxUpgradeSuccess = null;
    SFXEffect                                                       _fxStarGlow       = null;

    // NGUI
    public override void Init()
    {
        base.Init();

        // Effect 
        SFXEffect.BaseData baseData      = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_BUTTONON");
        _fxUpgradeSuccess                = EffectManager.Instance.CreateEffect(baseData, _TierUpEffectCallback);
        _tierUpEffectTime.Set(baseData.EffectInfo.fLifeTime);

        // The helpers are created only the first time, but they are re-initialised on every Init
        // call.
        if ( m_HeroCardList == null )
        {
            m_HeroCardList = new UIHeroManagement_Constellation_HeroList();
        }

        if (m_LeftMenuMovePanel == null)
        {
            m_LeftMenuMovePanel = new UIMenu_LeftIconSlot_CMovePanel();             
        }

		m_HeroCardList.Init( this ); 
        m_LeftMenuMovePanel.Init(this);
    }

    public override void UpdateForm()
    {
        // Stopping the timer as well means the hide happens only once per ShowTierUpEffect.
        if (_tierUpEffectTime.CheckTime())
        {
            _tierUpEffectTime.Stop();
            _fxUpgradeSuccess.gameObject.SetActive(false);
        }
    }

    public override void Open()
    {
        base.Open();

		m_HeroCardList.Open();
	}

	public override void Close()
	{
        // Effect
        if (_fxUpgradeSuccess != null)
        {
            // The tier-up effect is only hidden because Init made it once and later opens replay
            // it. The star glow is removed and cleared because LoadStarGlowEffect creates a new
            // one each time.
            _fxUpgradeSuccess.gameObject.SetActive(false);
        }

        if (_fxStarGlow != null)
        {
            EffectManager.Instance.RemoveEffect(_fxStarGlow.ID);
            _fxStarGlow = null;
        }

        if ( m_HeroCardList != null )
            m_HeroCardList.Close();

        if (m_LeftMenuMovePanel != null)
            m_LeftMenuMovePanel.Close();

        base.Close();
	}

	public override void CallbackClose()
	{
        NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
	}

	/// <summary>
	/// 영웅 정보 설정
	/// </summary>
	/// <param name="i64HeroID">Hero ID.</param>
	public void SetHeroInfo( long i64HeroID )
	{
		m_i64HeroID = i64HeroID;

		if ( m_HeroCardList != null )
		{
			m_HeroCardList.SetHeroInfo( i64HeroID );
		}

        if(m_LeftMenuMovePanel != null)
        {
            m_LeftMenuMovePanel.SetHeroInfo(i64HeroID);            
        }
	}

    public void RefreshInfo(bool allInit, short TierIndex, short TierCount)
    {
        if (m_HeroCardList != null)
        {
            m_HeroCardList.RefreshInfo(allInit, TierIndex, TierCount);
        }        
    }

	public void RefreshHeroInfo()
	{
		if ( m_HeroCardList != null )
		{
			m_HeroCardList.RefreshHeroInfo();
		}
	}

    public GameObject GetStartConstellation()
    {
        if( m_HeroCardList == null )
        {
            return null;
        }
        return m_HeroCardList.GetStartConstellation();
    }

    /// <summary>
    /// 승급 이펙ㅌ
    /// </summary>
    void _TierUpEffectCallback(SFXEffect sfxEffect)
    {
        // Runs when EffectManager finishes creating the effect. The effect starts hidden and is
        // placed under the parent from its base data, at the stored position and scale.
        _fxUpgradeSuccess.gameObject.SetActive(false);

        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.position = sfxEffect.baseData.Position;
        sfxEffect.transform.localRotation = Quaternion.identity;

        // Its render queue is higher than the star glow's 3010, so Unity draws it after the glow.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3030);

        // After this the effect is no longer in EffectManager's list; the form reaches it only
        // through _fxUpgradeSuccess.
        EffectManager.Instance.RemoveFromList(sfxEffect.ID);
    }

    public void HideTierUpEffect()
    {
        if( _fxUpgradeSuccess != null )
        {
            _fxUpgradeSuccess.gameObject.SetActive(false);
            _tierUpEffectTime.Stop();
        }
    }

    public void ShowTierUpEffect(Vector3 position)
    {
        if ( _fxUpgradeSuccess != null )
        {
            _fxUpgradeSuccess.transform.position = position;
            // Deactivating before activating restarts the effect even when it is already showing.
            _fxUpgradeSuccess.gameObject.SetActive(false);
            _fxUpgradeSuccess.gameObject.SetActive(true);
            _tierUpEffectTime.Play();

            TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "SKILL-UPGRADE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
    }

    public void LoadStarGlowEffect(Vector3 position)
    {
        SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(gameObject, position, "FX_UI_STARGLOW");
        // _EffectCallback places the new effect at the given point once it is created. It stays
        // registered with EffectManager until Close removes it.
        _fxStarGlow = EffectManager.Instance.CreateEffect(baseData, _EffectCallback);
    }

    void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.position = sfxEffect.baseData.Position;
        sfxEffect.transform.localRotation = Quaternion.identity;

        // Placed like the tier-up effect, but unlike it, this effect stays visible and stays in
        // EffectManager's list.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3010);
    }
}
