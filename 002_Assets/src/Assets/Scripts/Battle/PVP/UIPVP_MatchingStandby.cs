/*
 * Drives the PVP matching wait screen: six player slots, a countdown label and a cancel button.
 * BindUIControls splits the slots into two teams of three and must run before the other methods,
 * because SetData and ClearSlot use the bound controls. SetMatchingStart starts the 0.1 s refresh
 * timer, seats the local player and records them through User.Instance.SetPvpUserData. SetPlayer
 * then fills or clears slots as other players join or leave. SetTimer later switches the countdown
 * to the match-start duration. Cancelling, or closing through the form callback, closes the form
 * and sends a cancel request.
 */
using System;
using UnityEngine;
using MelreLix;
using foundation;

public class UIPVP_MatchingStandby : UIForm
{
    /// <summary>
    /// One seat on the wait screen. i64UserID 0 marks the seat as empty, and that is what SetPlayer
    /// looks for when placing a joining player.
    /// </summary>
    public class PVPMatchingUser
	{
        public long i64UserID;
        public Teldetec.COMMON.eAllyType i32BattleAlly;
        public UISprite sp_HeroIcons;
        public UILabel l_HeroNames;
        public Transform tfWaits;

        /// <summary>
        /// Init leaves the control references null, so they must be bound before SetData or
        /// ClearSlot runs.
        /// </summary>
        public PVPMatchingUser()
            : base()
        {
            this.Init();
        }

		public void Init()
		{
			this.i64UserID = 0L;
			this.i32BattleAlly = Teldetec.COMMON.eAllyType.None;
			this.sp_HeroIcons = null;
			this.l_HeroNames = null;
			this.tfWaits = null;
		}

		public void SetData(long userID, string spName, string name)
		{
			this.i64UserID = userID;
			this.sp_HeroIcons.enabled = true;
			this.sp_HeroIcons.spriteName = spName;
			this.l_HeroNames.text = name;
			this.tfWaits.gameObject.SetActive(false);
		}

		public void ClearSlot()
		{
			this.i64UserID = 0L;
			this.sp_HeroIcons.enabled = false;
			this.l_HeroNames.text = string.Empty;
			this.tfWaits.gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// Slots 0–2 belong to Ally1 and slots 3–5 to Ally2, as assigned in BindUIControls.
    /// </summary>
    private UIPVP_MatchingStandby.PVPMatchingUser[] matchingUser = new UIPVP_MatchingStandby.PVPMatchingUser[6];

    private UIButton _cancel;
    private UILabel _matchingTime;
    /// <summary>
    /// Paces UpdateForm's label refresh; it is started in SetMatchingStart and stopped in Close.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cTime = new MelreLix.TimesUtility.CDelayTime();
    private System.TimeSpan _StartSpan;
    private System.DateTime _startTime;
    private long _i64StartTime;
    /// <summary>
    /// Countdown length in ticks (10,000,000 per second), taken from a common-constant table in
    /// seconds.
    /// </summary>
    private long _i64StandardTime;

    public override void BindUIControls()
    {
        this.BindControl<UIButton>(ref this._cancel, "Btn_MatchingCancel");
        this.BindControl<UILabel>(ref this._matchingTime, "Label_Matching_Time");

        for (int i = 0; i < 6; i++)
        {
            this.matchingUser[i] = new UIPVP_MatchingStandby.PVPMatchingUser();
            if (i < 3)
                this.matchingUser[i].i32BattleAlly = Teldetec.COMMON.eAllyType.eAllyType_Ally1;
            else
                this.matchingUser[i].i32BattleAlly = Teldetec.COMMON.eAllyType.eAllyType_Ally2;

            // The controls are named with a one-based index: for i = 0 this gives
            // "Sprite_HeroIcn01", and for i = 5 it gives "…06".
            string name = MelreLix.StringBuilder.StringFormat("Sprite_HeroIcn0{0}", (i + 1));
            this.BindControl<UISprite>(ref this.matchingUser[i].sp_HeroIcons, name);

            name = MelreLix.StringBuilder.StringFormat("Label_UserName0{0}", (i + 1));
            this.BindControl<UILabel>(ref this.matchingUser[i].l_HeroNames, name);

            name = MelreLix.StringBuilder.StringFormat("Waiting0{0}", (i + 1));
            this.BindControl<Transform>(ref this.matchingUser[i].tfWaits, name);
            this.matchingUser[i].tfWaits.gameObject.SetActive(true);
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(this._cancel, new EventDelegate.Callback(this.BtnCancel));
    }

    /// <summary>
    /// Remaining time is the standard duration minus the span returned for the start time, shown as
    /// minutes and seconds. For example, 905,000,000 ticks left is 90 seconds after integer
    /// division, which displays "01 : 30". A negative remainder is shown as "00 : 00".
    /// </summary>
    public override void UpdateForm()
    {
        if (this._cTime.CheckDotInterval())
        {
            long delay = this._i64StandardTime - Define.GetTimeSpanByStartTime(this._StartSpan, this._i64StartTime).Ticks;
            if (delay >= 0)
            {
                delay = delay / 10000000L;
                this._matchingTime.text = MelreLix.StringBuilder.StringFormat("{0:00} : {1:00}", (delay / 60L), (delay % 60L));
            }
            else
            {
                this._matchingTime.text = MelreLix.StringBuilder.StringFormat("00 : 00");
            }
        }
    }

    public override void Open()
    {
        base.Open();

        // Empties every slot, so the screen starts blank on each open.
        if (this.matchingUser != null)
        {
            for (int i = 0; i < this.matchingUser.Length; i++)
            {
                if (this.matchingUser[i] != null)
                    this.matchingUser[i].ClearSlot();
            }
        }

        this.SetBtnCancel(true);
    }

    /// <summary>
    /// Stopping _cTime here keeps UpdateForm from refreshing the label while the form is closed.
    /// </summary>
    public override void Close()
    {
        base.Close();
        this._cTime.Stop();
    }

    public void SetMatchingStart(long time, int kind, int battleAlly)
    {
        // The timer must be running before UpdateForm will refresh the countdown; SetTimer does
        // not restart it.
        this._cTime.SetDotInterval(0.1f);
        this._cTime.Play();
        this._i64StartTime = 0L;
        // The constant is in seconds and is scaled by 10,000,000 to ticks. For example, 30 becomes
        // 300,000,000.
        this._i64StandardTime = (long)(NrTSingleton<TableCommon_Constant>.Instance.
            Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.BATTLE_PVP_MATCH_WAIT_TIME).Value * 10000000f);
        this._StartSpan = Define.GetTimeSpanWithSetUpTick(this._i64StandardTime, time, ref this._i64StartTime);

        int index = 0;
        // Team 2 starts at slot 3 (Length / 2); any other value starts at slot 0.
        if (battleAlly == 2)
            index = this.matchingUser.Length / 2;

        string charPortaitPath = NrTSingleton<TableCharInfo>.Instance.Get(kind).szPortraitpath;
        this.matchingUser[index].SetData(User.Instance.UserID, charPortaitPath, User.Instance.
            Name);

        Teldetec.COMMON.cl_PVPUSER_DATA data = new Teldetec.COMMON.cl_PVPUSER_DATA();
        data.UserID = User.Instance.UserID;
        data.UserBattleAlly = battleAlly;
        data.HeroKind = kind;
        TKString.StringChar(User.Instance.Name, ref data.name);

        User.Instance.SetPvpUserData(true, data);
    }

    /// <summary>
    /// The user data is updated even when no slot matches. On add, the player takes the first empty
    /// slot of their team; if the team is full, nothing is shown. On removal, the first slot
    /// holding that UserID is cleared.
    /// </summary>
    public void SetPlayer(bool isADD, Teldetec.COMMON.cl_PVPUSER_DATA data)
    {
        User.Instance.SetPvpUserData(isADD, data);

        for (int i = 0; i < this.matchingUser.Length; i++)
        {
            if (isADD == true)
            {
                if ((int)this.matchingUser[i].i32BattleAlly == data.UserBattleAlly && this.
                    matchingUser[i].i64UserID == 0L)
                {
                    string charPortaitPath = NrTSingleton<TableCharInfo>.Instance.Get(data.HeroKind).szPortraitpath;
                    this.matchingUser[i].SetData(data.UserID, charPortaitPath, TKString.NEWString(data.name));
                    break;
                }
            }
            else
            {
                if (this.matchingUser[i].i64UserID == data.UserID)
                {
                    this.matchingUser[i].ClearSlot();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reuses the running timer and replaces the wait duration with the match-start duration, so
    /// the countdown restarts from the new length.
    /// </summary>
    public void SetTimer(long time)
    {
        this._i64StartTime = 0L;
        this._i64StandardTime = (long)(NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.BATTLE_PVP_MATCH_START_TIME).Value * 10000000f);
        this._StartSpan = Define.GetTimeSpanWithSetUpTick(this._i64StandardTime, time, ref this._i64StartTime);
    }

    /// <summary>
    /// The form is closed before the cancel request is sent. The pooled request object is released
    /// right after SendObject.
    /// </summary>
    public void BtnCancel()
    {
        UIFormManager.Instance.CloseUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
        PROTOCOL.GAME.GS_PVP_MATCHING_CANCEL_REQ req = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_PVP_MATCHING_CANCEL_REQ>();
        req.param = 0;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PVP_MATCHING_CANCEL_REQ, (object)req);
        Core.Memory.ObjectPools.Release(req);
    }

    public void SetBtnCancel(bool enable)
    {
        this._cancel.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Closing the form through its close callback therefore also sends a matching-cancel request.
    /// </summary>
    public override void CallbackClose()
    {
        this.BtnCancel();
    }
}
