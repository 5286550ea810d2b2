/*
 * Shows timed in-battle notices: a radio chat line that hides after 1.5 seconds and a PvP
 * kill/death banner that hides after 3 seconds. Each setter fills its widgets and starts a delay
 * timer. UpdateForm runs every frame, and when a timer reports it has elapsed, it stops the timer
 * and hides that panel. For the kill banner, a new notice is dropped while the previous one is
 * still showing if its enum value is lower. The killer's side chooses which frame gets the hero
 * background.
 */
using UnityEngine;
using Teldetec.COMMON;
using MelreLix;
using foundation;
using ePVP_KD_NOTIFY = Teldetec.COMMON.COMMON_Type.ePVP_KD_NOTIFY;


public class UINotifyMessage : UIForm
{
    private UILabel     _uiLabelRadioChat;
    private UILabel     _uiSpRadioChatBG;
    private GameObject  _goRadioChat;

    private UISprite    _uiSpKillPort       = null;
    private UISprite    _uiSpDeathPort      = null;
    private UISprite    _uiSpKill_frame     = null;
    private UISprite    _uiSpDeath_frame    = null;

    private UISprite    _uiSpPvpDieNotiBG   = null;
    private UILabel     _uiLabelPvpDieNoti  = null;

    /// <summary>
    /// Holds the notice that is currently showing, as the value received before the pet-kill
    /// rewrite, and is compared against the next incoming notice.
    /// </summary>
    private ePVP_KD_NOTIFY _ePreNotify      = 0;


    private UINoticeMessage[] _arNoticeMesssage = new UINoticeMessage[3];
    public  UINoticeMessage[] NoticeMessage { get { return _arNoticeMesssage; } }

    private TimesUtility.CDelayTime _cRadioTime = new TimesUtility.CDelayTime();
    private float                   _siRadioTime = 1.5f;

    private TimesUtility.CDelayTime _cPvpDieTime = new TimesUtility.CDelayTime();
    private float                   _siPvpDieTime = 3.0f;

    public override void BindUIControls()
    {
        // One local variable is reused for all three binds; each result is copied into the array
        // before the next bind overwrites it.
        UINoticeMessage noticeMessage = null;

        this.BindControl<UINoticeMessage>( ref noticeMessage, "NotifyMessage1" );
        _arNoticeMesssage[0] = noticeMessage;
        this.BindControl<UINoticeMessage>(ref noticeMessage, "NotifyMessage2" );
        _arNoticeMesssage[1] = noticeMessage;
        this.BindControl<UINoticeMessage>(ref noticeMessage, "NotifyMessage3" );
        _arNoticeMesssage[2] = noticeMessage;

        BindControl<UILabel>( ref _uiLabelRadioChat, "Label_RadioChat" );
        BindControl<UILabel>( ref _uiSpRadioChatBG, "Sprite_RadioChatBG" );

        BindControl<UISprite>( ref _uiSpPvpDieNotiBG, "NotifyPvpDieBG" );
        BindControl<UILabel>( ref _uiLabelPvpDieNoti, "LabelDieNoti" );

        BindControl<UISprite>( ref _uiSpKillPort,       "SpKillPort" );
        BindControl<UISprite>( ref _uiSpDeathPort,      "SpDeathPort" );
        BindControl<UISprite>( ref _uiSpKill_frame,     "bg_frame_kill" );
        BindControl<UISprite>( ref _uiSpDeath_frame,    "bg_frame_death" );

        if( _uiLabelRadioChat != null )
        {
            // The radio chat is shown and hidden through the label's parent, so the background
            // goes with it.
            _goRadioChat = _uiLabelRadioChat.transform.parent.gameObject;
            
        }

        
    }

    public override void BindUIEvents()
    {
    }

    /// <summary>
    /// The text is wrapped in a colour tag. Calling this again while a chat line is showing
    /// replaces the text and restarts the full 1.5 second timer.
    /// </summary>
    public void SetRadioChat( string text )
    {
        if ( _goRadioChat != null )
        {
            _goRadioChat.SetActive ( true );
            _uiLabelRadioChat.text = StringBuilder.StringFormat ( "[FFC09A]{0}", text );

            _cRadioTime.Set ( _siRadioTime );
            _cRadioTime.Play ();
        }
    }

    public void SetPvpDieNoti( int notifyIdx, long killUnique, long deathUnique)
    {
        ePVP_KD_NOTIFY notify = (ePVP_KD_NOTIFY)notifyIdx;

        // 이전 값보다 랭킹이 높으면 리턴한다.
        if( _cPvpDieTime.isPlay() == true )
        {
            // Ties are accepted, so a notice with an equal value replaces the current one and
            // restarts its timer.
            if( _ePreNotify > notify ) return;
        }

        // Once the PvP battle is flagged finished, no new banner is shown.
        if ( UIBattlePVP.Instance.IsFinish ) return;

        _ePreNotify = notify;

        // 킬러
        Actor killActor = ActorManager.Instance.GetActor( killUnique );
        // 디펜더
        Actor deathActor = ActorManager.Instance.GetActor( deathUnique );

        bool bKillActorAlly = false;

        string killPlayerName = string.Empty;

        // 없으면 킬러를 숨긴다.
        if ( killActor == null || notify == ePVP_KD_NOTIFY.SELF_DIE )
        {
            _uiSpKillPort.gameObject.SetActive ( false );
        }
        else
        {
            _uiSpKillPort.gameObject.SetActive ( true );

            _uiSpKillPort.spriteName = killActor.PlayData.CharInfo.szPortraitpath;
            // The killer's name comes from the PvP user list. An empty result falls back to the
            // character-name table keyed by the actor's Kind, which covers actors with no player
            // name.
            killPlayerName = User.Instance.GetPvpUserName( killActor.UserID );

            if ( killPlayerName == string.Empty )
            {
                killPlayerName = NrTSingleton<TableText>.Instance.GetText ( "char_name", killActor.PlayData.Kind.ToString() );
            }
            
            if( killActor.AllyType == User.Instance.MyAllyType )
            {
                bKillActorAlly = true;
            }
        }

        // 셀프 다이, 클라 연결 끊김, 시간초과 이면 디펜더를 숨긴다.
        if ( deathActor == null 
            || notify == ePVP_KD_NOTIFY.SELF_DIE 
            || notify == ePVP_KD_NOTIFY.SYNC_SUICIDE
            || notify == ePVP_KD_NOTIFY.STAGE_TIMEOUT )
        {
            _uiSpDeathPort.gameObject.SetActive ( false );
        }
        else
        {
            _uiSpDeathPort.gameObject.SetActive ( true );

            _uiSpDeathPort.spriteName = deathActor.PlayData.CharInfo.szPortraitpath;
        }

        // Ally means the killer is on the local user's side. For example, an allied killer gets
        // "Hero_bg" on the kill frame and "Enemy_bg" on the death frame.
        if ( bKillActorAlly )
        {
            _uiSpDeath_frame.spriteName = "Enemy_bg";
            _uiSpKill_frame.spriteName  = "Hero_bg";
        }
        else
        {
            _uiSpDeath_frame.spriteName = "Hero_bg";
            _uiSpKill_frame.spriteName  = "Enemy_bg";
        }
        
        _uiSpPvpDieNotiBG.gameObject.SetActive(true);

        // Either pet-kill notice is rewritten from the killer's side, so the message text follows
        // which team scored, not which value was sent.
        if ( notify == ePVP_KD_NOTIFY.KILL_MYPET
            || notify == ePVP_KD_NOTIFY.KILL_OTHERSPET )
        {
            if ( bKillActorAlly )
            {
                notify = ePVP_KD_NOTIFY.KILL_MYPET;
            }
            else
            {
                notify = ePVP_KD_NOTIFY.KILL_OTHERSPET;
            }
        }

        // The notice is mapped to a table index. Three player-kill notices put the killer's name
        // before the text, two others use "name : text", and the rest show only the text, each
        // with the same colour tag.
        int notiIndex = COMMON_Type.GetPvpKDNotifyIndex ( notify );

        string notiText = NrTSingleton<TableText>.Instance.GetText( "notify", notiIndex.ToString () );

        if ( notify == ePVP_KD_NOTIFY.KILL_OTHERSPLAYER
            || notify == ePVP_KD_NOTIFY.KILL_OTHERSPLAYERMAINHERO
            || notify == ePVP_KD_NOTIFY.KILL_OTHERSPLAYERSUPPORT )
        {
            notiText = StringBuilder.StringFormat( "[e9dfbf]{0} {1}", killPlayerName, notiText );
        }
        else if ( notify == ePVP_KD_NOTIFY.KILL_MYPLAYER
            || notify == ePVP_KD_NOTIFY.KILL_OTHERSPLAYERSUMMONER )
        {
            notiText = StringBuilder.StringFormat( "[e9dfbf]{0} : {1}", killPlayerName, notiText );
        }
        else
        {
            notiText = StringBuilder.StringFormat( "[e9dfbf]{0}", notiText );
        }

        _uiLabelPvpDieNoti.text = notiText;

        // The 3 second timer is restarted even when a banner is already showing.
        _cPvpDieTime.Set( _siPvpDieTime );
        _cPvpDieTime.Play();
    }

    /// <summary>
    /// Runs each frame. Each timer that has elapsed is stopped so it fires only once, and then its
    /// panel is hidden.
    /// </summary>
    public override void UpdateForm()
    {
        if( _cRadioTime.CheckTime () )
        {
            _cRadioTime.Stop ();
            _goRadioChat.SetActive ( false );
        }

        if (_cPvpDieTime.CheckTime() )
        {
            _cPvpDieTime.Stop();
            _uiSpPvpDieNotiBG.gameObject.SetActive(false);
        }
    }
}
