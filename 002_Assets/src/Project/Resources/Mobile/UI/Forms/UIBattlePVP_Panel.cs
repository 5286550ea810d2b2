/*
 * Runs the PVP battle panel: start countdown, match clock, respawn timer and team scores.
 * SetBattleCountStart shows the count effect and starts a countdown whose length comes from the
 * constant table. UpdateForm polls that countdown, and when it expires StartBattlePVP records the
 * corrected start time and launches the UpdatePVPTime coroutine. The coroutine lowers the
 * remaining play time in m_i64PlayTimeSec by one for each new clock second while UIBattlePVP's
 * StopTimer is off, and SetPauseTime takes paused time off the same value. SetRespawnCount runs a
 * separate 5-second timer, also polled by UpdateForm.
 */
using System.Collections;
using Teldetec.COMMON;
using UnityEngine;
using static MelreLix.TimesUtility;
using MelreLix;
using foundation;

public class UIBattlePVP_Panel : UIForm
{
    // UI Component Attribute
    UISprite uiSprite_Count;
    UILabel uiLabel_MyTeam;
    UILabel uiLabel_EnemyTeam;

    /// <summary>
    /// Scores as seen from this player's side, set by CountScore.
    /// </summary>
    int _siMyTeamCount = 0;
    int _siEnemyTeamCount = 0;

    UISprite uiSprite_Respawn;
    UISprite uiSprite_RespawnTime;
    UILabel uiLabel_RespawnTime;

    /// <summary>
    /// Damage total summed by AddAttackAmount and zeroed through Initialize on both Open and Close.
    /// </summary>
    public long i64AttackAmount
    {
        get
        {
            return _i64AttackAmount;
        }
    }
    long _i64AttackAmount = 0;

    CDelayTime _cStartCountTime = new CDelayTime();
    CDelayTime _cRespawnTime = new CDelayTime();

    //Timer 재사용을 위한 추가 변수--------------------
    private long m_i64StartTimeSec = 0;	//게임 시작 시키는 시간
    private long m_i64CheckTimeSec = 0;	//현재 시간과 일치 여부 체크
    private long m_i64PlayTimeSec = 0;	//게임 지속 시간
    /// <summary>
    /// Countdown length in whole seconds, taken from the block-time constant.
    /// </summary>
    private long m_i64CurrentCount = 0;
    //--------------------------------------------------------

    #region BindUIControls
    public override void BindUIControls()
    {
        this.BindControl<UISprite>(ref this.uiSprite_Count, "Sprite_Count");

        // Label_KillNum shows my team's score and Label_DeathNum shows the enemy's.
        this.BindControl<UILabel>(ref this.uiLabel_MyTeam, "Label_KillNum");
        this.BindControl<UILabel>(ref this.uiLabel_EnemyTeam, "Label_DeathNum");

        this.BindControl<UISprite>(ref this.uiSprite_Respawn, "Sprite_Respawn");
        this.BindControl<UISprite>(ref this.uiSprite_RespawnTime, "Sp_Respawn_progress");
        this.BindControl<UILabel>(ref this.uiLabel_RespawnTime, "Label_Respawn_count");
    }
    #endregion


    public override void UpdateForm()
    {
        _UpdateStartCount();
        _UpdateRespawn();
    }


    #region OpenForm / CloseForm
    public override void Open()
    {
        base.Open();
        Initialize();

        foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        // The count effect is built once and reused on later opens. Its callback parents and
        // deactivates it, so it appears only when SetBattleCountStart turns it on.
        if (null == fxStartCount)
        {
            SFXEffect.BaseData tBaseData = EffectUtility.MakeEffectBaseData(base.gameObject, "FX_UI_BATTLECOUNT");
            fxStartCount = EffectManager.Instance.CreateEffect(tBaseData, _BattleStartCountEffectCallback);
            fxStartCount.transform.parent = base.gameObject.transform;
        }
    }


    public override void Close()
    {
        base.Close();
        Initialize();
    }
    #endregion


    public void Initialize()
    {
        _i64AttackAmount = 0;
    }


    private void _BattleStartCountEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        // The world position is set last, so it overrides the local zero unless the parent sits at
        // the world origin.
        sfxEffect.transform.position = Vector3.zero;
        sfxEffect.SetActive(false);
    }

    #region StartCountPVP
    SFXEffect fxStartCount;
    public void SetBattleCountStart()
    {
        User.Instance.EventScene = eBattleRoomEventScene.BATTLEROOM_START_COUNT;

        if (null != fxStartCount)
        {
            // Deactivating before activating restarts the effect even if it is already active,
            // since activating an active object does nothing.
            fxStartCount.SetActive(false);
            fxStartCount.SetActive(true);
        }

        // Remaining play time in seconds comes from BATTLE_PVP_END_TIME, truncated by the cast,
        // and is shown at once.
        m_i64PlayTimeSec = (long)foundation.NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(
            eCommonConstantType.BATTLE_PVP_END_TIME).Value;
        if (null != ActorManager.Instance.GetUIBattle_Main)
        {
            ActorManager.Instance.GetUIBattle_Main.SetPVPTimeText(m_i64PlayTimeSec);
        }

        // Rounded up, so a table value of 2.5 gives a 3-second countdown.
        m_i64CurrentCount = (long)System.Math.Ceiling((double)foundation.NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(
            eCommonConstantType.BATTLE_PVP_BLOCK_TIME).Value);

        _cStartCountTime.Set(m_i64CurrentCount);
        _cStartCountTime.Play();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "COUNTDOWN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "COUNT-EFFECT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    private void _UpdateStartCount()
    {
        if (_cStartCountTime.CheckTime())
        {
            _cStartCountTime.Stop();
            if (null != fxStartCount)
                fxStartCount.SetActive(false);

            StartBattlePVP();
        }
    }
    #endregion

    #region Respawn
    /// <summary>
    /// The respawn wait is fixed at 5 seconds here, with no table lookup.
    /// </summary>
    public void SetRespawnCount()
    {
        uiSprite_Respawn.gameObject.SetActive(true);

        uiSprite_RespawnTime.fillAmount = 1.0f;
        uiLabel_RespawnTime.text = "5";
        _cRespawnTime.Set(5.0f);
        _cRespawnTime.Play();
    }

    private void _UpdateRespawn()
    {
        if (_cRespawnTime.isPlay())
        {
            uiSprite_RespawnTime.fillAmount = _cRespawnTime.ProgressRateRvrs();
            // The label is the reverse progress rate times 5, rounded to nearest with ties to
            // even: 0.31 gives 1.55 and shows 2, and 0.5 gives 2.5 and also shows 2.
            float fRemainTime = (float)System.Math.Round(5f * _cRespawnTime.ProgressRateRvrs());
            uiLabel_RespawnTime.text = MelreLix.StringBuilder.StringFormat("{0}", fRemainTime);


            if (uiSprite_RespawnTime.fillAmount <= 0.0f)
            {
                _cRespawnTime.Stop();
                uiSprite_Respawn.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Top Score

    private void _InitTopUIObject()
    {
        _siMyTeamCount = 0;
        _siEnemyTeamCount = 0;

        uiLabel_MyTeam.text = MelreLix.StringBuilder.StringFormat("[0AF70B]{0}", _siMyTeamCount);
        uiLabel_EnemyTeam.text = MelreLix.StringBuilder.StringFormat("[F60403]{0}", _siEnemyTeamCount);
    }

    /// <summary>
    /// scoreA belongs to the Ally1 side: a player on any other side who receives (3, 5) sees 5 for
    /// their team and 3 for the enemy.
    /// </summary>
    public void CountScore(int scoreA, int scoreB)
    {
        if (User.Instance.MyAllyType == eAllyType.eAllyType_Ally1)
        {
            _siMyTeamCount = scoreA;
            _siEnemyTeamCount = scoreB;
        }
        else
        {
            _siMyTeamCount = scoreB;
            _siEnemyTeamCount = scoreA;
        }

        uiLabel_MyTeam.text = MelreLix.StringBuilder.StringFormat("[0AF70B]{0}", _siMyTeamCount);
        uiLabel_EnemyTeam.text = MelreLix.StringBuilder.StringFormat("[EB0707]{0}", _siEnemyTeamCount);
    }

    public void SetEnemyPortrait(short slot, long unique, int kind, int level)
    {
    }

    #endregion



    public        void   AddAttackAmount         (long addDamage) { _i64AttackAmount += addDamage; }





    /// <summary>
    /// Turns on automatic camera movement now and, 1 second later, restores the camera speed from
    /// CAMERA_MOVESPEED_VALUE through an Invoke by method name.
    /// </summary>
    public void StartBattlePVP()
    {
        if (null != CameraBattle.Instance)
        {
            CameraBattle.Instance.SetAutoCameraMoveUse(true);
        }
        Invoke("_RevertCameraSpeed", 1.0f);

        // A nonzero start time lets the coroutine count, and resetting the check second to 0 makes
        // the first tick count.
        m_i64StartTimeSec = COMMON_Type.GetCorrectTimeSec();
        m_i64CheckTimeSec = 0;

        if (null != UIBattlePVP.Instance)
        {
            UIBattlePVP.Instance.StopTimer = false;
        }

        // Started by name, so only StopCoroutine with the same name string can halt it.
        StartCoroutine("UpdatePVPTime", 1.0f);

        User.Instance.EventScene = eBattleRoomEventScene.BATTLEROOM_GAME_TIMER;
    }

    private void _RevertCameraSpeed()
    {
        if (null != CameraBattle.Instance)
        {
            NrTableBattle_ConstantInfo tBattle_ConstantInfo_GamePlayTime = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(
                eBattleConstantType.CAMERA_MOVESPEED_VALUE);
            CameraBattle.Instance.CameraMoveSpeed = tBattle_ConstantInfo_GamePlayTime.Value;
        }
    }

    /// <summary>
    /// Each run waits the delay, counts at most one second, then starts a new run of itself instead
    /// of looping. The chain goes on until the object's coroutines are stopped or the object is
    /// disabled.
    /// </summary>
    private IEnumerator UpdatePVPTime(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        
		if( 0 < m_i64StartTimeSec ) {
			
           long i64NowTimeSec		= ( Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec() ) ;
            // Only a change of the corrected second counts, and only by one: two ticks in the same
            // second count once, and a jump from 100 to 102 still removes just 1 second.
            if(m_i64CheckTimeSec	!= ( i64NowTimeSec	   ) ) 
            {
                m_i64CheckTimeSec	= ( i64NowTimeSec	   ) ;

                // While StopTimer is set, the second is marked as seen but not subtracted.
                if(null != UIBattlePVP.Instance && !UIBattlePVP.Instance.StopTimer)
                {
                    --m_i64PlayTimeSec;
                    if (null != ActorManager.Instance.GetUIBattle_Main)
                    {
                        ActorManager.Instance.GetUIBattle_Main.SetPVPTimeText(m_i64PlayTimeSec);
                    }
                }
            }
        }

        StartCoroutine("UpdatePVPTime", 1.0f);
    }
    /// <summary>
    /// Integer division truncates: a pauseTime of 35,000,000 becomes 3, which is taken off the
    /// remaining play time.
    /// </summary>
    public void SetPauseTime ( long pauseTime )
    {
            pauseTime /= 10000000;
        m_i64PlayTimeSec -= pauseTime;
    }

}
