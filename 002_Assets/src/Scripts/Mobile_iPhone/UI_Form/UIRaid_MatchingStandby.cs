/*
 * Shows the raid matching wait screen: a countdown label and five party slots of seven heroes
 * each, where slot 0 is the local user and slots 1 to 4 are others who join. BindUIControls builds
 * the per-slot control lists. Open clears every slot and starts the interval timer.
 * SetMatchingStart or SetTimer sets the countdown base, and UpdateForm redraws the countdown each
 * time the timer interval passes. SetPlayer fills or clears slots 1 to 4 and records who holds
 * each slot in _Friends. Cancelling, by the button or by the close callback, closes the form and
 * sends a raid cancel request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;
using MelreLix;

public class UIRaid_MatchingStandby : UIForm
{
    private UIButton _cancel;
    private UILabel _matchingTime;

    private DateTime _startTime;
    /// <summary>
    /// Tick value written back through the ref parameter of Define.GetTimeSpanWithSetUpTick, then
    /// passed again to Define.GetTimeSpanByStartTime by UpdateForm.
    /// </summary>
    private long _i64StartTime;
    /// <summary>
    /// Countdown length in ticks: a table constant in seconds multiplied by 10,000,000, the number
    /// of TimeSpan ticks per second.
    /// </summary>
    private long _i64StandardTime;

    /// <summary>
    /// Each list has one entry per party slot (index 0 to 4), and each entry holds seven hero
    /// controls, so Open, SetMatchingStart and SetPlayer index them as [slot][hero].
    /// </summary>
    private List<UISprite[]> _heroIcons = new List<UISprite[]>();
    private List<UISprite[]> _heroClassMark = new List<UISprite[]>();
    private List<UISprite[]> _heroRank = new List<UISprite[]>();
    private List<UILabel[]> _heroLabel = new List<UILabel[]>();
    private List<UILabel> _userNames = new List<UILabel>();
    private List<Transform> _waits = new List<Transform>();

    private TimesUtility.CDelayTime _cTime = new TimesUtility.CDelayTime();

    /// <summary>
    /// Maps an occupied slot index (1 to 4) to the user ID placed there, so SetPlayer can find a
    /// free slot on join and the matching slot on leave.
    /// </summary>
    Dictionary<int, long> _Friends = new Dictionary<int, long>();

    /// <summary>
    /// Span returned when the countdown is set up; UpdateForm passes it back to
    /// Define.GetTimeSpanByStartTime on every redraw.
    /// </summary>
    private TimeSpan _StartSpan = new TimeSpan();
    private TimeSpan _NowSpan = new TimeSpan();

    public override void BindUIControls()
    {
        BindControl(ref _cancel, "Btn_MatchingCancel");
        BindControl(ref _matchingTime,   "Label_Matching_Time");

        // Control names number slots 1 to 5, so suffix i lands at list index i - 1; for example
        // Label_UserName01 becomes _userNames[0], the local user's slot. Open and SetMatchingStart
        // rely on exactly five slots of seven heroes being added here.
        for (int i = 1; i < 6; ++i)
        {
            UISprite[] iconSprite = new UISprite[7];
            UISprite[] classMarkSprite = new UISprite[7];
            UISprite[] classRankSprite = new UISprite[7];
            UILabel[] lvLabel = new UILabel[7];

            for (int j = 0; j < 7; ++j)
            {
                BindControl(ref iconSprite[j]  , StringBuilder.StringFormat("Sprite_SolIcn_{0}_{1}", i, j));
                BindControl(ref classMarkSprite[j]  , StringBuilder.StringFormat("Sprite_Class_Mark_{0}_{1}", i, j));
                BindControl(ref classRankSprite[j]  , StringBuilder.StringFormat("Sprite_Rank_{0}_{1}", i, j));
                BindControl(ref lvLabel[j]  , StringBuilder.StringFormat("Label_SolLv_{0}_{1}", i, j));
            }

            _heroIcons.Add(iconSprite);
            _heroClassMark.Add(classMarkSprite);
            _heroRank.Add(classRankSprite);
            _heroLabel.Add(lvLabel);

            UILabel userName = null;
            Transform wait = null;

            BindControl(ref userName    , StringBuilder.StringFormat("Label_UserName0{0}", i));
            BindControl(ref wait        , StringBuilder.StringFormat("Waiting0{0}", i));

            _userNames.Add(userName);
            _waits.Add(wait);
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(_cancel, BtnCancel);
    }

    public override void UpdateForm()
    {
        // The label is redrawn only when the interval check passes, not on every frame.
        if (_cTime.CheckDotInterval())
        {
            _NowSpan = Define.GetTimeSpanByStartTime( _StartSpan, _i64StartTime );

            // Subtracts the span's ticks from the countdown length; once the result drops below
            // zero, the label stays at 00 : 00.
            long Value = _i64StandardTime - _NowSpan.Ticks;

            if( 0 <= Value )
            {
                // Converts ticks to whole seconds, then splits them into minutes and seconds:
                // 1,250,000,000 ticks is 125 seconds, shown as 02 : 05.
                Value /= (int)TimeSpan.TicksPerSecond;

                _matchingTime.text = StringBuilder.StringFormat( "{0:00} : {1:00}", Value / 60, Value % 60 );
            }
            else
            {
                _matchingTime.text = StringBuilder.StringFormat( "00 : 00" );
            }
       }
    }
	
    public override void Open()
    {        
        base.Open();

        // SetBtnCancel may have hidden the cancel button, so each open shows it again.
        _cancel.gameObject.SetActive(true);

        // Clearing the map frees slots 1 to 4 for SetPlayer; the loop below then empties every
        // slot and shows its waiting marker again.
        _Friends.Clear();

        for (int i = 0; i < 5; ++i)
        {
            for (int j = 0; j < 7; ++j)
            {
                _heroIcons[i][j].enabled = false;
                _heroClassMark[i][j].enabled = false;
                _heroRank[i][j].enabled = false;
                _heroLabel[i][j].text = string.Empty;
            }


            _userNames[i].text = string.Empty;
            _waits[i].gameObject.SetActive(true);
        }

        // Starting the timer here lets UpdateForm pass its interval check as soon as the form is
        // open.
        _cTime.SetDotInterval(0.1f);
        _cTime.Play();
    }

    public override void Close()
    {
        base.Close();

        // Stopping the timer ends countdown redraws while the form is closed.
        _cTime.Stop();
    }

    public void SerBattleServerINFO( string _IP, int Port)
    {

    }


    /// <summary>
    /// heroInfo must hold at least seven entries, one for each hero control in slot 0.
    /// </summary>
    public void SetMatchingStart(long time, Teldetec.COMMON.clHeroInfo[] heroInfo )
    {
        // 매칭시간 표시 시작
        //***********************************************
        _cTime.SetDotInterval(0.1f);
        _cTime.Play();

        _i64StandardTime    = (long)(TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_WAIT_TIME).Value*10000000f);
        // _i64StartTime is passed by ref and updated by this call; UpdateForm uses that tick
        // together with the returned span to measure the countdown.
        _StartSpan          = Define.GetTimeSpanWithSetUpTick(_i64StandardTime, time, ref _i64StartTime );

        Debug.LogError( StringBuilder.StringFormat( "_StartSpan : {0} , _i64StartTime {1}", _StartSpan, _i64StartTime ) );


        // 매칭 시작전 들어간 내 정보
        //***********************************************
        for (int i = 0; i < 7; ++i)
        {
            _heroIcons[0][i].enabled = true;
            _heroIcons[0][i].spriteName = TableCharInfo.Instance.Get(heroInfo[i].Kind).szPortraitpath;

            _heroClassMark[0][i].enabled = true;

            NrTableCharInfo charInfo = TableCharInfo.Instance.Get(heroInfo[i].Kind);

            if (charInfo != null)
            {
                string s = string.Empty;

                // Maps the hero's attack stat to a class mark sprite name; any other stat leaves
                // the name empty.
                switch (charInfo.eAttackStat)
                {
                    case eAttack_Stat.VIT:          s = "Shield"; break;
                    case eAttack_Stat.STR:    s = "Ax";     break;
                    case eAttack_Stat.DEX:      s = "Arrow";  break;
                    case eAttack_Stat.INT:     s = "Stick";  break;
                }

                _heroClassMark[0][i].spriteName = s;
            }

            _heroRank[0][i].enabled = true;
            _heroRank[0][i].spriteName = ItemManager.Instance.GetGradeStarName(heroInfo[i].iGrade);

            _heroLabel[0][i].text = StringBuilder.StringFormat("Lv.{0}", heroInfo[i].i16Level);
        }

        // Slot 0 shows the local user's name and hides its waiting marker; SetPlayer never writes
        // to this slot.
        _userNames[0].text = User.Instance.Name;

        _waits[0].gameObject.SetActive(false);
    }

	/// <summary>
	/// Switches the countdown length to the match start time constant. _i64StartTime is zeroed
	/// before being passed by ref, so the call receives 0 rather than the tick left by
	/// SetMatchingStart. The timer is not restarted here.
	/// </summary>
	public void SetTimer(long time)
	{
		_i64StartTime = 0;
		_i64StandardTime    = (long)(TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_START_TIME).Value*10000000f);
		_StartSpan = Define.GetTimeSpanWithSetUpTick(_i64StandardTime, time, ref _i64StartTime );
	}

    /// <summary>
    /// With enable true, puts the user in the lowest slot from 1 to 4 that is not in _Friends and
    /// returns; if all four are taken, nothing changes. With enable false, clears every slot whose
    /// recorded ID equals userID. Example: A is in slot 1 and B is in slot 2; removing A frees slot
    /// 1, so the next joiner goes to slot 1 while B stays in slot 2. heroInfo needs seven entries
    /// when enable is true.
    /// </summary>
    public void SetPlayer(bool enable, long userID, Teldetec.COMMON.clHeroInfo[] heroInfo, string name)
    {
        for( int i = 1; i < 5; ++i )
        {
            if (enable)
            {
                if (true == _Friends.ContainsKey(i)) continue;

                _Friends.Add(i, userID);

                for (int j = 0; j < 7; ++j)
                {
                    _heroIcons[i][j].enabled = enable;
                    _heroIcons[i][j].spriteName = TableCharInfo.Instance.Get(heroInfo[j].Kind).szPortraitpath;

                    _heroClassMark[i][j].enabled = enable;

                    NrTableCharInfo charInfo = TableCharInfo.Instance.Get(heroInfo[j].Kind);

                    if (charInfo != null)
                    {
                        string s = string.Empty;

                        switch (charInfo.eAttackStat)
                        {
                            case eAttack_Stat.VIT:          s = "Shield"; break;
                            case eAttack_Stat.STR:    s = "Ax";     break;
                            case eAttack_Stat.DEX:      s = "Arrow";  break;
                            case eAttack_Stat.INT:     s = "Stick";  break;
                        }

                        _heroClassMark[i][j].spriteName = s;
                    }

                    _heroRank[i][j].enabled = enable;
                    _heroRank[i][j].spriteName = ItemManager.Instance.GetGradeStarName(heroInfo[j].iGrade);

                    _heroLabel[i][j].text = StringBuilder.StringFormat("Lv.{0}", heroInfo[j].i16Level);
                }

                _userNames[i].text = name;
                // enable is true on this path, so the waiting marker is hidden.
                _waits[i].gameObject.SetActive(!enable);

                return;
            }

            if (false == _Friends.ContainsKey(i)) continue;
            if (_Friends[i] != userID) continue;

            // Removing the key lets a later join reuse this slot.
            _Friends.Remove(i);

            for (int j = 0; j < 7; ++j)
            {
                _heroIcons[i][j].enabled = enable;
                _heroClassMark[i][j].enabled = enable;
                _heroRank[i][j].enabled = enable;
                // 레이블로 해당 유저 몇인지는 표시 하지 않는다.
                // 신청 대기하는 유저가 먼저 신청하고 대기하고있는 유저가 취소하면 자신의 번호가 없어진다. (UX기획 의도)
                _heroLabel[i][j].text = string.Empty;
            }

            _userNames[i].text = string.Empty;
            // enable is false on this path, so the waiting marker is shown again.
            _waits[i].gameObject.SetActive(!enable);
        }
    }

    public void BtnCancel()
    {
        // Closes the form, then sends the raid cancel request with param 0; the packet is taken
        // from the object pool and returned to it after SendObject.
        UIFormManager.Instance.CloseUIForm<UIRaid_MatchingStandby>("Battle_Raid_Matching_StandBy_New");

        PROTOCOL.GAME.GS_RAIDCANCEL_REQ packet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_RAIDCANCEL_REQ>();
        packet.param = 0;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDCANCEL_REQ, packet);

        Core.Memory.ObjectPools.Release(packet);
    }

    public void SetBtnCancel( bool enable )
    {
        _cancel.gameObject.SetActive(enable);
    }
    
    /// <summary>
    /// Routes the framework's close callback through BtnCancel, so closing this way also sends the
    /// cancel request.
    /// </summary>
    public override void CallbackClose()
    {
        BtnCancel();
    }
}
