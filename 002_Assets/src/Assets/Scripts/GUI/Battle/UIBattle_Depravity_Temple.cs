/*
 * Drives the left-side battle panel. In most rooms it ranks up to five players by contribution; in
 * depravity-temple and guild PvP rooms it tracks six soldier slots instead. Open picks which panel
 * is visible and, for the soldier panel, starts a one-second soldier poll. UpdateForm then serves
 * two timers: the 0.1-second wait countdown started by SetWaitTime, and the soldier poll.
 * SetWaitPlayer fills the rows while players gather, and SetContribute overwrites them with sorted
 * packet data, stops the countdown and stores the IDs that GetTopContributeCharUnique later reads.
 * BindUIControls must run first, because every other method uses the widgets and row objects it
 * creates.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using foundation;
using Teldetec.COMMON;

public class UIBattle_Raid_Main_Contribute : UIForm
{
    public override void BindUIControls()
    {
        BindControl(ref _tfContribute, "Anchor - Left");

        BindControl(ref _tfRaidContribute, "Raid_Contribute");
        // Rows are built counting down, so _contribute[0] is bound to widgets with suffix 5 and
        // _contribute[4] to suffix 1. Since SetContribute writes ascending-sorted packets by list
        // index, the lowest contributor lands on the suffix-5 widgets.
        int i = UserMaxCount;
        while (i > 0)
        {
            Raid_Contribute c = new Raid_Contribute();

            BindControl(ref c._uiIcon, StringBuilder.StringFormat("Sprite_Icn{0}", i));
            BindControl(ref c._uiLabel_Death, StringBuilder.StringFormat("Label_Death{0}", i));
            BindControl(ref c._uiSprite_Death, StringBuilder.StringFormat("Sprite_Death{0}", i));
            BindControl(ref c._uiLabel_Lv, StringBuilder.StringFormat("Label_Lv{0}", i));
            BindControl(ref c._uiLabel_ContributeNum, StringBuilder.StringFormat("Label_ContributeNum{0}", i));
            BindControl(ref c._uiLabel_UserName, StringBuilder.StringFormat("Label_UserName{0}", i));

            // Each row gets four ping sprites, ping_{i}_0 to ping_{i}_3, kept in list order;
            // SetPing shows exactly one of them by that index.
            for (int j = 0; j < 4; ++j)
            {
                UISprite sprite = null;
                BindControl(ref sprite, StringBuilder.StringFormat("ping_{0}_{1}", i,j));
                c._uiSprite_NetWorkPing.Add(sprite);
            }

            _contribute.Add(c);
            --i;
        }

        BindControl(ref _uiLabel_WaitTime, "Label_Wait");
        BindControl(ref _tfWaitTime, "Wait_Play");

        BindControl(ref _tfDepravityTemple, "Depravity_Temple");

        // Slot numbers start at 1, matching the Hero_, Death_ and Waiting_ object suffixes and the
        // slot argument that SetSoldier_DT compares against.
        for (int i3 = 0; i3 < 6; ++i3)
        {
            _uiDepravityTempleSoldier[i3] = new UIDepravityTempleSoldier();
            _uiDepravityTempleSoldier[i3].Bind(this, (byte)(i3 + 1));
        }
    }

    public override void BindUIEvents()
    {
    }

    UnityEngine.Transform _tfContribute;

    UnityEngine.Transform _tfDepravityTemple;


    /// <summary>
    /// Wait-countdown timer, run at 0.1-second intervals by SetWaitTime and stopped by
    /// SetContribute and Close.
    /// </summary>
    TimesUtility.CDelayTime _cTime = new TimesUtility.CDelayTime();

	List<Raid_Contribute> _contribute = new List<Raid_Contribute>();

    UILabel _uiLabel_WaitTime;
    UnityEngine.Transform _tfWaitTime;

    /// <summary>
    /// Number of contribution rows bound and cleared; SetContribute can place at most this many
    /// packet entries.
    /// </summary>
    private int UserMaxCount = 5;
	UnityEngine.Transform _tfRaidContribute;

    /// <summary>
    /// Room connect limit in ticks, set once in Init and used by _SetWaitTime.
    /// </summary>
    long _i64BattleRoomConnectTime;
    /// <summary>
    /// Battle creation time in ticks, given to SetWaitTime; the countdown is measured from it.
    /// </summary>
    long _i64BattleCreateTime;


    //숙련동
    private TimesUtility.CDelayTime _cCheckSoldierStateTime = new TimesUtility.CDelayTime();
    /// <summary>
    /// Seven elements are allocated, but BindUIControls fills only indexes 0 to 5 and every soldier
    /// loop stops at 6, so index 6 stays null.
    /// </summary>
    private UIDepravityTempleSoldier[] _uiDepravityTempleSoldier = new UIDepravityTempleSoldier[7];

    public override void Init()
    {
        base.Init();
		// The table value is multiplied by 10,000,000 to match the tick units that _SetWaitTime
		// divides by 10,000,000 to get seconds. For example, 30 becomes 300,000,000.
		_i64BattleRoomConnectTime = (long)(foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLEROOM_CONNECT_LIMITTIME).Value * 10000000f);

    }

    public override void Open()
    {
        base.Open();

		// An Invalidation guild battle type hides the whole left panel, both the raid rows and the
		// soldier slots, and the soldier poll is not started.
		if (User.Instance.GuildBattleType == eGuildBattleType.Invalidation)
		{
			_tfContribute.gameObject.SetActive(false);
		}
		else
		{
			_tfContribute.gameObject.SetActive(true);

            if ( COMMON_Type.IsBattleTypeDepravityTemple( User.Instance.eRoomType ) ||
                 COMMON_Type.IsBattleGuildPVP( User.Instance.eRoomType ) )
            {
                _tfRaidContribute.gameObject.SetActive(false);
                _tfDepravityTemple.gameObject.SetActive(true);

                // The soldier poll runs only in these room types; UpdateForm checks it each frame
                // and refreshes every slot once per second.
                _cCheckSoldierStateTime.SetDotInterval(1.0f);
                _cCheckSoldierStateTime.Play();
            }
            else
            {
                _tfRaidContribute.gameObject.SetActive(true);
                _tfDepravityTemple.gameObject.SetActive(false);
            }

        }

        // Any countdown left over from a previous session is hidden; SetWaitTime shows it again
        // when needed.
        if(_tfWaitTime.gameObject.activeInHierarchy)
        {
            _tfWaitTime.gameObject.SetActive(false);
        }
    }

	public override void Close()
	{
		// Death markers are cleared on all rows so the next Open shows no stale deaths; names,
		// levels and pings keep their last values.
		for (int i = 0; i < UserMaxCount; ++i)
		{
			SetDie(i, false);
		}

        _cTime.Stop();

        _cCheckSoldierStateTime.Stop();

        if (_tfWaitTime.gameObject.activeInHierarchy)
        {
            _tfWaitTime.gameObject.SetActive(false);
        }

        base.Close();
	}

    public override void UpdateForm()
    {
        // Polled every frame; the wait text refreshes at the 0.1-second interval only while
        // SetWaitTime has started _cTime.
        if (_cTime.CheckDotInterval())
        {
            _SetWaitTime();
        }

        #region 숙련동
        if ( _cCheckSoldierStateTime.CheckDotInterval() )
        {
            UpdateSoldierStateDT();
        }
        #endregion
    }




	/// <summary>
	/// Fills the contribution rows from a server list. Packet i goes to _contribute[i], so the list
	/// is expected to hold no more than UserMaxCount entries. The caller's list is sorted in place.
	/// </summary>
	public void SetContribute(List<Teldetec.COMMON.CONTRIBUTIONPOINT_SUB_PACKET> packet)
	{
        // Real contribution data ends the waiting phase, so the countdown timer and its panel are
        // shut off first.
        _cTime.Stop();
        if (_tfWaitTime.gameObject.activeInHierarchy)
        {
            _tfWaitTime.gameObject.SetActive(false);
        }

		if (packet.Count > 0)
		{
			// Sorted ascending by sort, so the highest contributor takes the last used row.
			packet.Sort(sort);
		}

		// 전체 기여도포인트
		double iSumPoint = 0;
		for (int i = 0; i < packet.Count; ++i)
		{
			iSumPoint += packet[i].fContributionPoint;
		}

		for (int i = 0; i < packet.Count; ++i)
		{
			Actor actor = ActorManager.Instance.GetActor(packet[i].CharUnique);
			// A packet whose actor cannot be found is logged and skipped; that row keeps whatever
			// it showed before.
			if (actor == null)
			{
				Debug.LogError("SetContribute CharUnique : " + packet[i].CharUnique + " : " + packet[i].NAME + " Kind : " + packet[i].Kind + " Level : " + packet[i].Level);
				continue;
			}

			// 죽음 체크
			bool bDie = true;
			if (!actor.PlayData.isDie())
			{
				bDie = false;
			}

			Actor changeActor = ActorManager.Instance.GetChangeActor_Temp(actor);
			if (changeActor != null)
			{
				if (!changeActor.PlayData.isDie())
				{
					bDie = false;
				}
			}

			SetDie(i, bDie);

			_contribute[i]._uiIcon.spriteName = foundation.NrTSingleton<TableCharInfo>.Instance.Get(packet[i].Kind).szPortraitpath;
			_contribute[i]._uiLabel_Lv.text = StringBuilder.StringFormat("Lv.{0}", packet[i].Level);
			
			string name = string.Empty;
			string strPoint = string.Empty;

			// Hard mode shows each raw point value; other modes show a share of the total.
			if ( COMMON_Type.IsHardMode( SpawnManager.Instance.CurrentBattleMapID ) )
			{// 하드모드 일경우 숫자값으로 표시하게 함.
				// A zero or negative total shows 0 directly, which in the percentage branch also
				// avoids dividing by the total.
				if ( iSumPoint <= 0 )
				{
					strPoint = "0";
				}
				else
				{
					strPoint = StringUtility.ConvertStringToDamageMeter( packet[i].fContributionPoint );
				}
			}
			else
			{
				if ( iSumPoint <= 0 )
				{
					strPoint = "0%";
				}
				else
				{
					// Convert.ToInt32 rounds to nearest with ties to even. For example, 30 of 120
					// gives 25%, while 1 of 8 gives 12.5, shown as 12%. Rounded shares need not
					// add up to 100.
					strPoint = StringBuilder.StringFormat( "{0}%",
								System.Convert.ToInt32( packet[i].fContributionPoint / iSumPoint * 100 ) );
				}
			}

			// Only the local user's points are drawn in gold; names are white for everyone.
			if (packet[i].UserID == User.Instance.UserID)
			{
				name = StringBuilder.StringFormat("{0}{1}", COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.WHITE), TKString.NEWString(packet[i].NAME));
				strPoint = StringBuilder.StringFormat("{0}{1}", COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.GOLD), strPoint);
			}
			else
			{
				name = StringBuilder.StringFormat("{0}{1}", COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.WHITE), TKString.NEWString(packet[i].NAME));
				strPoint = StringBuilder.StringFormat("{0}{1}", COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.WHITE), strPoint);
			}

			_contribute[i]._uiLabel_UserName.text = name;
			_contribute[i]._uiLabel_ContributeNum.text = strPoint;

			if (!_contribute[i]._uiLabel_ContributeNum.gameObject.activeInHierarchy)
			{
				_contribute[i]._uiLabel_ContributeNum.gameObject.SetActive(true);
			}

			// 네트워크 핑
			SetPing(i, packet[i].UserID, packet[i].NetWorkPing);

            // The IDs are stored so GetTopContributeCharUnique can choose a target later without
            // the packet.
            _contribute[i]._i64UserID = packet[i].UserID;
            _contribute[i]._i64CharUnique = packet[i].CharUnique;
		}
	}

    #region 상위 기여도 유저 타겟을 위한 처리
    /// <summary>
    /// Returns the character unique of the highest-ranked living player other than the local user,
    /// or the current focus when no row qualifies. The loop never breaks, so the last qualifying
    /// row wins, which after the ascending sort is the top contributor. For example, rows A 10, B
    /// 20 and the local user at 40 give B.
    /// </summary>
    public long GetTopContributeCharUnique()
    {
        long charUnique = User.Instance.FocusUnique;

        for (int i = 0; i < _contribute.Count; ++i)
        {
            //내가 상위에 있으면 상위에 있는 사람을 타겟하지 않는다.
            if (User.Instance.UserID == _contribute[i]._i64UserID)
            {
                continue;
            }

            Actor actor = ActorManager.Instance.GetActor(_contribute[i]._i64CharUnique);
            if (actor == null)
            {
                continue;
            }

            if (actor.PlayData.isDie())
            {
                continue;
            }

            charUnique = _contribute[i]._i64CharUnique;

        }

        return charUnique;
    }
    #endregion

    /// <summary>
    /// Comparison for List.Sort that orders by fContributionPoint ascending: it returns 1 when x
    /// has more points, which places x after y.
    /// </summary>
    private int sort(CONTRIBUTIONPOINT_SUB_PACKET x, CONTRIBUTIONPOINT_SUB_PACKET y)
	{
		if (x.fContributionPoint > y.fContributionPoint)
		{
			return 1;
		}
		else if (x.fContributionPoint == y.fContributionPoint)
		{
			return 0;
		}
		else
		{ 
			return -1;
		}
	}

	/// <summary>
	/// Shows exactly one of a row's four ping sprites. NetWorkPing is divided by 10,000 in long
	/// arithmetic before the float conversion, so fractions are dropped.
	/// </summary>
	void SetPing(int num, long userID, long NetWorkPing)
	{
        float ms = NetWorkPing / 10000;

		// Thresholds: up to 200 or no user shows sprite 3, up to 300 shows sprite 2, up to 400
		// shows sprite 1, and anything higher shows sprite 0. For example, 3,500,000 gives 350 and
		// sprite 1.
		if (ms <= 200.0f || userID == 0)
		{
			_contribute[num]._uiSprite_NetWorkPing[0].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[1].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[2].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[3].gameObject.SetActive(true);
		}
		else if (ms <= 300.0f)
		{
			_contribute[num]._uiSprite_NetWorkPing[0].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[1].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[2].gameObject.SetActive(true);
			_contribute[num]._uiSprite_NetWorkPing[3].gameObject.SetActive(false);
		}
		else if (ms <= 400.0f)
		{
			_contribute[num]._uiSprite_NetWorkPing[0].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[1].gameObject.SetActive(true);
			_contribute[num]._uiSprite_NetWorkPing[2].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[3].gameObject.SetActive(false);
		}
		else
		{
			_contribute[num]._uiSprite_NetWorkPing[0].gameObject.SetActive(true);
			_contribute[num]._uiSprite_NetWorkPing[1].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[2].gameObject.SetActive(false);
			_contribute[num]._uiSprite_NetWorkPing[3].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The death label and sprite of row num are toggled together.
	/// </summary>
	void SetDie(int num, bool isDie)
	{
		_contribute[num]._uiLabel_Death.gameObject.SetActive(isDie);
		_contribute[num]._uiSprite_Death.gameObject.SetActive(isDie);
	}

	/// <summary>
	/// Widgets of one contribution row, plus the user and character IDs last written by
	/// SetContribute.
	/// </summary>
	class Raid_Contribute
	{
		public UISprite _uiIcon;
		public UILabel _uiLabel_Death;
		public UISprite _uiSprite_Death;
		public UILabel _uiLabel_Lv;
		public UILabel _uiLabel_ContributeNum;
		public UILabel _uiLabel_UserName;

        public long _i64UserID;
        public long _i64CharUnique;

        public List<UISprite> _uiSprite_NetWorkPing = new List<UISprite>();
	}

	/// <summary>
	/// Starts or refreshes the pre-battle countdown from the battle creation time. The text updates
	/// at once, but the timer is started only when the panel was hidden, so repeated calls leave
	/// the running timer alone.
	/// </summary>
	public void SetWaitTime(long i64BattleCreateTime)
    {
        _i64BattleCreateTime = i64BattleCreateTime;
        _SetWaitTime();

        if (!_tfWaitTime.gameObject.activeInHierarchy)
        {
            _tfWaitTime.gameObject.SetActive(true);

            _cTime.SetDotInterval(0.1f);
            _cTime.Play();
        }
    }

    void _SetWaitTime()
    {
        long ticks = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
        long i64BattleCreateTimeSpan = ticks - _i64BattleCreateTime;

        // Remaining time is the connect limit minus the elapsed time. For example, a limit of
        // 300,000,000 ticks with 125,000,000 elapsed leaves 175,000,000, shown as 17 after the
        // truncating division below.
        i64BattleCreateTimeSpan = _i64BattleRoomConnectTime - i64BattleCreateTimeSpan;

        long waitTime = 0;
        
        // Once the limit has passed, the remaining value is negative and the display stays at 0.
        if (i64BattleCreateTimeSpan >= 0)
        {
            waitTime = i64BattleCreateTimeSpan / 10000000L;
        }
        
        string format = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1217");
        // Text entry 1217 must contain the @time@ token for the seconds to appear.
        format = format.Replace("@time@", waitTime.ToString());

        _uiLabel_WaitTime.text = format;
    }

    /// <summary>
    /// Fills a row during the waiting phase. Indexes past the last row are ignored, and the
    /// contribution text is blanked because no points exist yet.
    /// </summary>
    public void SetWaitPlayer(int index, SUB_BATTLEUSER_STATE battleUserState)
    {
		if (index >= _contribute.Count)
		{
			return;
		}

        _contribute[index]._uiIcon.spriteName = foundation.NrTSingleton<TableCharInfo>.Instance.Get(battleUserState.Kind).szPortraitpath;
        _contribute[index]._uiLabel_ContributeNum.text = string.Empty;

        // A confirmed player or an empty seat (UserID 0) shows the given name; any other state
        // shows text entry 1216 in its place.
        if (battleUserState.byState == (byte)eWaitingGateConfirmState.Confirm || battleUserState.UserID == 0)
        {
            string name = StringBuilder.StringFormat("{0}{1}", COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.WHITE), TKString.NEWString(battleUserState.UserName));
            _contribute[index]._uiLabel_UserName.text = name;
        }
        else
        {
            string name = StringBuilder.StringFormat("{0}{1}", COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.WHITE), foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1216"));
            _contribute[index]._uiLabel_UserName.text = name;
        }
    }

    #region 숙련동
    /// <summary>
    /// One soldier slot of the temple panel, tied to slot number m_bySlot and to the character
    /// unique last set by SetInfo.
    /// </summary>
    private class UIDepravityTempleSoldier
    {
        public byte m_bySlot;
        public long m_i64charUnique;
        public Transform m_tfSoldier;            //아이콘 view Transform
        public UISprite m_spPortrait;            //초상화 spite
        public Transform m_tfDeath;              //죽음 view Transform
        public UISprite m_spHP;                  //체력 표현 Sprite
        public Transform m_tfWaiting;            //대기 상태 view Transform

        public void Bind(UIForm form, byte slot)
        {
            m_bySlot = slot;
            _bindUIControls(form);
            Initialize();
        }

        void _bindUIControls(UIForm form)
        {
            form.BindControl(ref m_tfSoldier, StringBuilder.StringFormat("Hero_{0}", m_bySlot));
            // Portrait, death, HP and waiting widgets are looked up relative to m_tfSoldier, so
            // that transform must be bound first.
            form.BindControl(m_tfSoldier, ref m_spPortrait, StringBuilder.StringFormat("Hero_{0}", m_bySlot), 0);
            form.BindControl(m_tfSoldier, ref m_tfDeath, StringBuilder.StringFormat("Death_{0}", m_bySlot), 0);
            form.BindControl(m_tfSoldier, ref m_spHP, "QuestRpt_Progress_Sprite", 0);
            form.BindControl(m_tfSoldier, ref m_tfWaiting, StringBuilder.StringFormat("Waiting_{0}", m_bySlot), 0);

        }

        /// <summary>
        /// Resets the slot: soldier and death marker hidden, HP bar and waiting marker shown. The
        /// null checks tolerate widgets that failed to bind.
        /// </summary>
        public void Initialize()
        {            
            if ( m_tfSoldier != null )
            {
                m_tfSoldier.gameObject.SetActive( false );
            }
            if ( m_tfDeath != null )
            {
                m_tfDeath.gameObject.SetActive( false );
            }
            if ( m_spHP != null )
            {
                m_spHP.gameObject.SetActive( true );
            }
            if ( m_tfWaiting != null )
            {
                m_tfWaiting.gameObject.SetActive( true );
            }
        }

        /// <summary>
        /// Resets the slot, then shows it with the actor's portrait and a full HP bar. If the actor
        /// cannot be found, the slot stays hidden and m_i64charUnique keeps its old value.
        /// </summary>
        public void SetInfo(long charUnique)
        {
            Initialize();

            Actor myDepravitySoldierActor = ActorManager.Instance.GetActor(charUnique);
            if(myDepravitySoldierActor == null)
            {
                return;
            }

            m_i64charUnique = charUnique;


            m_tfSoldier.gameObject.SetActive(true);
            m_spPortrait.spriteName = myDepravitySoldierActor.PlayData.CharInfo.szPortraitpath;
            m_spHP.fillAmount = 1.0f;
        }

        /// <summary>
        /// Refreshes the death, HP and waiting state of the tracked actor; called by the one-second
        /// poll and right after slot changes.
        /// </summary>
        public void UpdateInfo()
        {
            Actor myDepravitySoldierActor = ActorManager.Instance.GetActor(m_i64charUnique);
            if(myDepravitySoldierActor == null)
            {
                return;
            }

            //자신이 출전한 상태가 아니면 return
            if(!myDepravitySoldierActor.PlayData.IsFighting && !myDepravitySoldierActor.PlayData.isDie())
            {
                return;
            }

            // Once the actor is fighting or dead, the waiting marker is removed; only Initialize
            // shows it again.
            if(m_tfWaiting.gameObject.activeInHierarchy)
            {
                m_tfWaiting.gameObject.SetActive(false);
            }

            if(myDepravitySoldierActor.PlayData.isDie())
            {
                // If the death marker is already shown the update stops here, so the death state
                // is applied only once.
                if (m_tfDeath.gameObject.activeInHierarchy)
                    return;

                m_tfDeath.gameObject.SetActive(true);
                m_spHP.fillAmount = 0.0f;

            }
            else
            {
                // The HP bar fill is the ratio of current HP to maximum HP.
                m_spHP.fillAmount = (float)(myDepravitySoldierActor.PlayData.HP / myDepravitySoldierActor.PlayData.MAX_HP);
            }
        }



    }
    #endregion


    #region 숙련동 전용 포드 슬롯을 설정받는
    /// <summary>
    /// Resets the six bound slots to their initial hidden state.
    /// </summary>
    public void InitSoldier_DT()
    {
        for ( int i = 0; i < 6; ++i)
        {
            if(_uiDepravityTempleSoldier[i] != null)
            {
                _uiDepravityTempleSoldier[i].Initialize();
            }
        }
    }

    /// <summary>
    /// Assigns a character to the slot whose number equals slot, but only in temple and guild PvP
    /// rooms; a number outside 1 to 6 matches nothing. UpdateInfo runs at once, so the state shows
    /// without waiting for the next poll.
    /// </summary>
    public void SetSoldier_DT(long charUnique, byte slot)
    {
        if ( COMMON_Type.IsBattleTypeDepravityTemple( User.Instance.eRoomType ) ||
             COMMON_Type.IsBattleGuildPVP( User.Instance.eRoomType ) )
        {
            for (int i = 0; i < 6; ++i)
            {
                if (_uiDepravityTempleSoldier[i].m_bySlot == slot)
                {
                    _uiDepravityTempleSoldier[i].SetInfo(charUnique);
                    _uiDepravityTempleSoldier[i].UpdateInfo();

                    break;
                }
            }
        }
        else
        {
            return;
        }

    }
    /// <summary>
    /// Tags in the next reserve soldier for the given character. Slots are scanned in order 1 to 6,
    /// and the first soldier that exists, is alive, is not the given character and is not fighting
    /// gets swapped with it. If no slot matches, nothing happens.
    /// </summary>
    public void TagNextSoldier_DT(long charUnique)
	{
        if ( !COMMON_Type.IsBattleTypeDepravityTemple( User.Instance.eRoomType ) &&
             !COMMON_Type.IsBattleGuildPVP( User.Instance.eRoomType ) )
        {
			return;
		}
		Actor actor = ActorManager.Instance.GetActor(charUnique);
		if (actor == null)
		{
			return;
		}

		for (int i = 0; i < 6; ++i)
		{
			Actor tempActor = ActorManager.Instance.GetActor(_uiDepravityTempleSoldier[i].m_i64charUnique);
			if (tempActor == null)
			{
				continue;
			}

			if (tempActor.PlayData.isDie())
			{
				continue;
			}

			if (tempActor.CharUnique == charUnique)
			{
				continue;
			}

			if (!tempActor.PlayData.IsFighting)
			{
				ActorManager.Instance.GetUICharacters.ChangeTagPosition(tempActor, actor, false);
				ActorManager.Instance.GetUICharacters.ChangeCharInfo(tempActor, actor);

                // The slots refresh immediately after the swap rather than at the next one-second
                // tick.
                UpdateSoldierStateDT(); // Force Update

				break;
			}
		}
    }

    //외부에서 강제 업데이트를 요청할 때 호출합니다.
    public void UpdateSoldierStateDT()
    {
        // Null entries are skipped; the loop covers only the six bound slots.
        for (int i = 0; i < 6; ++i)
        {
            if(_uiDepravityTempleSoldier[i] != null)
            {
                _uiDepravityTempleSoldier[i].UpdateInfo();
            }
        }
    }

    #endregion
}
