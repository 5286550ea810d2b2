/*
 * Shows one stage marker on an adventure map. SetDungeonInfo looks up the battle table by stage
 * index and caches the map, floor, scenario, difficulty and boss flags. It then hides every
 * sub-object and turns on only the parts for a depravity-temple stage or a scenario stage, and
 * shows an event box when a matching continue event exists. ClearDungeon later adds the clear mark
 * and star rank for the same boss, mid-boss or normal branch. Each SetDungeonInfo leaves the icon
 * locked, and clicks reach the callback only after EnterDungeon or ClearDungeon has been called.
 */
using foundation;
using System;
using UnityEngine;

public class UIDungeonIcon : MonoBehaviour
{
    /// <summary>
    /// Receives the stage index stored in _battleIndex, not the map ID.
    /// </summary>
    public delegate void ClickCallback(short i16BattleIndex);

    /// <summary>
    /// Set only through Click and may stay null, in which case a click just plays the sound.
    /// </summary>
    private UIDungeonIcon.ClickCallback _onclick;

    [SerializeField]
    private Transform _tranNormal;

    [SerializeField]
    private Transform _tranBoss;

    [SerializeField]
    private Transform _tranMiddleBoss;

    [SerializeField]
    private Transform _tranRewardBox;

    [SerializeField]
    private Transform _tranEventBox;

    [SerializeField]
    private UISprite _uiIcon_Normal;

    [SerializeField]
    private UISprite _uiIcon_Boss;

    [SerializeField]
    private UISprite _uiIcon_MiddleBoss;

    [SerializeField]
    private UISprite _uiCompleteIcon_Normal;

    [SerializeField]
    private UISprite _uiCompleteIcon_Boss;

    [SerializeField]
    private UISprite _uiCompleteIcon_MiddleBoss;

    [SerializeField]
    private UISprite _uiRank_Normal;

    [SerializeField]
    private UISprite _uiRank_Boss;

    [SerializeField]
    private UISprite _uiRank_MiddleBoss;

    [SerializeField]
    private UISprite _uiPortrait_Boss;

    [SerializeField]
    private UISprite _uiPortrait_MiddleBoss;
    [SerializeField]
    private UILabel _uiLabel;

    [SerializeField]
    private UISprite _uiSprite_Specialize_Boss;
    [SerializeField]
    private UISprite _uiSprite_Specialize_MiddleBoss;
    [SerializeField]
    private UISprite _uiSprite_Specialize_Normal;

    [SerializeField]
    private UILabel _uiLabel_Specialize_Boss;
    [SerializeField]
    private UILabel _uiLabel_Specialize_MiddleBoss;
    [SerializeField]
    private UILabel _uiLabel_Specialize_Normal;

    [SerializeField]
    private UISprite _uiLock_Normal;

    [SerializeField]
    private UILabel _uiLabel_RewardComplete;
    [SerializeField]
    private UILabel _uiLabel_RewardInfo;

    /// <summary>
    /// These inspector values are overwritten by SetDungeonInfo whenever the battle lookup
    /// succeeds.
    /// </summary>
    [SerializeField]
    private int _battleMapID = 1;

    [SerializeField]
    private int _floorID;

    [SerializeField]
    private int _senarioID;

    [SerializeField]
    private short _difficultyLv;

    [SerializeField]
    private short _battleIndex;  // 해당 스테이지 인덱스(배틀맵딴 것 아님)

    /// <summary>
    /// Both flags come from the battle table's boss type, so at most one is true. They pick the
    /// branch in the scenario layout, in ClearDungeon and for the click sound.
    /// </summary>
    private bool _isBoss = false;
    private bool _isMiddleBoss = false;

    /// <summary>
    /// Gate for the click callback. Each SetDungeonInfo clears it, and EnterDungeon sets it, which
    /// ClearDungeon also calls.
    /// </summary>
    private bool _isEnterDungeon;


    public UIDungeonIcon.ClickCallback Click
    {
        set { this._onclick = value; }
    }


    public int FloorID
    {
        get { return this._floorID; }
    }

    public int BattleMapID
    {
        get { return this._battleMapID; }
    }

    public int ScenarioID
    {
        get { return this._senarioID; }
    }

    public short DifficultyLv
    {
        get { return this._difficultyLv; }
    }

    public short BattleIndex
    {
        get { return this._battleIndex; }
    }

    public bool IsBoss
    {
        get { return this._isBoss; }
    }

    public bool IsMiddleBoss
    {
        get { return this._isMiddleBoss; }
    }

    /// <summary>
    /// episodeNum is used only on the scenario path, as the second key of the button position table
    /// that supplies boss portraits.
    /// </summary>
    public void SetDungeonInfo(short i16BattleIndex, int episodeNum)
    {
        // 조건 설정
        {
            // Re-locks the icon on every refresh, so a reused icon does not stay enterable from an
            // earlier stage.
            this._isEnterDungeon = false;
        }

        NrTableBattleInfo battleInfo = foundation.NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(i16BattleIndex);
        // On a missing entry it returns before any field or visibility change, so the icon keeps
        // whatever it showed before.
        if (battleInfo == null)
        {
            Debug.LogError("UIDungeonIcon battleInfo is null!!");
            return;
        }

        this._battleIndex = i16BattleIndex;
        this._senarioID = battleInfo.ScenarioID;
        this._battleMapID = battleInfo.MapID;
        this._floorID = battleInfo.FloorID;
        this._difficultyLv = battleInfo.Difficulty_level;
        this._isBoss = (battleInfo.StageBossType == Teldetec.COMMON.eStageBossType.STAGE_BOSS_TYPE_BOSS) ? true : false;
        this._isMiddleBoss = (battleInfo.StageBossType == Teldetec.COMMON.eStageBossType.midboss) ? true : false;

        // Everything is switched off first so the branches below only need to turn on their own
        // parts. Without this, a reused icon could show a boss frame and a normal frame together.
        this._tranBoss.gameObject.SetActive(false);
        this._tranMiddleBoss.gameObject.SetActive(false);
        this._tranNormal.gameObject.SetActive(false);
        this._uiCompleteIcon_Boss.gameObject.SetActive(false);
        this._uiIcon_Boss.gameObject.SetActive(false);
        this._uiRank_Boss.gameObject.SetActive(false);
        this._uiSprite_Specialize_Boss.gameObject.SetActive(false);

        this._uiCompleteIcon_MiddleBoss.gameObject.SetActive(false);
        this._uiIcon_MiddleBoss.gameObject.SetActive(false);
        this._uiRank_MiddleBoss.gameObject.SetActive(false);
        this._uiSprite_Specialize_MiddleBoss.gameObject.SetActive(false);

        this._uiCompleteIcon_Normal.gameObject.SetActive(false);
        this._uiIcon_Normal.gameObject.SetActive(false);
        this._uiLock_Normal.gameObject.SetActive(false);
        this._uiRank_Normal.gameObject.SetActive(false);
        this._uiSprite_Specialize_Normal.gameObject.SetActive(false);

        this._tranRewardBox.gameObject.SetActive(false);
        this._tranEventBox.gameObject.SetActive(false);

        this._uiLabel_RewardComplete.gameObject.SetActive(false);
        this._uiLabel_RewardInfo.gameObject.SetActive(false);

        // Temple membership is decided by the stage index alone, and temple stages ignore
        // episodeNum and the specialization badges.
        if (foundation.NrTSingleton<TableDepravity_Temple_Info>.Instance.IsDepravityTempleBattle(this._battleIndex) == true)
        {
            SetDungeonInfo_DepravityTemple();
        }
        else
        {
            SetDungeonInfo_Scenario(episodeNum);
        }

        this._tranEventBox.gameObject.SetActive(false);
        // Scans event slots 0 to 49. The first continue-type event whose first parameter equals
        // this stage index shows the event box and stops the scan, while empty slots and other
        // event types are skipped.
        for (int i = 0; i < 50; ++i)
        {
            Teldetec.COMMON.EVENT_DETAIL_DATA data = User.Instance.GetEventDetailDataByIndex(i);
            if (data == null)
                continue;

            if (data.i16EventType == (Int16)Teldetec.COMMON.eEventType.EVENT_TYPE_CONTINUE)
            {
                if (data.Geti64ParamByIndex(0) == i16BattleIndex)
                {
                    this._tranEventBox.gameObject.SetActive(true); 
                    break;
                }
            }
            else
                continue;
            
        }
    }

    private void SetDungeonInfo_Scenario(int episodeNum)
    {
        // Fetches the same row again by the cached index, which SetDungeonInfo has already found,
        // so the null branch just logs and returns.
        NrTableBattleInfo battleInfo = foundation.NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(this._battleIndex);
        if (battleInfo == null)
        {
            Debug.LogError("SetDungeonInfo_Scenario battleInfo is null!!");
            return;
        }

        // 요일 이벤트 - 특화 던전 확인
        bool isRatioEventOrBuff = (battleInfo.StageSpecialize == Teldetec.COMMON.eStage_Specialize.NONE) ? false : true;
        // Any specialization other than the three handled below still shows the badge, but with an
        // empty text key and a white tint.
        string specialText = string.Empty;
        Color specialColor = Color.white;

        if (battleInfo.StageSpecialize == Teldetec.COMMON.eStage_Specialize.ITEM)
        {
            specialText = "2020"; // 전리품 특화
        }
        else if (battleInfo.StageSpecialize == Teldetec.COMMON.eStage_Specialize.STAGE_Bonus_Specialize)
        {
            specialText = "2021"; // 보너스 특화
        }
        else if (battleInfo.StageSpecialize == Teldetec.COMMON.eStage_Specialize.STAGE_Relic_Specialize)
        {
            specialText = "2729"; // 유물 특화
            // Only relic specialization changes the tint; the other cases keep white.
            specialColor = new Color(0.0f, 1.0f, 0.188f);
        }

        if (this._isBoss)
        {
            this._tranBoss.gameObject.SetActive(true);
            this._uiIcon_Boss.gameObject.SetActive(true);
            // The portrait is keyed by scenario ID and episode, not by stage index.
            this._uiPortrait_Boss.spriteName = foundation.NrTSingleton<TableButton_PosInfo>.Instance.Get(this._senarioID, episodeNum).Boss_portrait;

            // Badge visibility follows the flag directly, and the text and tint are written only
            // when the badge shows.
            this._uiSprite_Specialize_Boss.gameObject.SetActive(isRatioEventOrBuff);
            if (isRatioEventOrBuff)
            {
                this._uiLabel_Specialize_Boss.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(specialText);
                this._uiSprite_Specialize_Boss.color = specialColor;
            }
        }
        else if (this.IsMiddleBoss)
        {
            this._tranMiddleBoss.gameObject.SetActive(true);
            this._uiIcon_MiddleBoss.gameObject.SetActive(true);
            this._uiPortrait_MiddleBoss.spriteName = foundation.NrTSingleton<TableButton_PosInfo>.Instance.Get(this._senarioID, episodeNum).MiddleBoss_portrait;

            this._uiSprite_Specialize_MiddleBoss.gameObject.SetActive(isRatioEventOrBuff);
            if (isRatioEventOrBuff)
            {
                this._uiLabel_Specialize_MiddleBoss.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(specialText);
                this._uiSprite_Specialize_MiddleBoss.color = specialColor;

            }
        }
        else
        {
            this._tranNormal.gameObject.SetActive(true);
            this._uiIcon_Normal.gameObject.SetActive(true);
            // The lock sprite starts visible, and SetHideLock, called from ClearDungeon, removes
            // it.
            this._uiLock_Normal.gameObject.SetActive(true);

            // The label is map-floor with the map ID shifted by one, e.g. map 0 floor 3 gives
            // "1-3".
            this._uiLabel.text = MelreLix.StringBuilder.StringFormat("{0}-{1}", new object[] { this._battleMapID + 1, this._floorID });

            this._uiSprite_Specialize_Normal.gameObject.SetActive(isRatioEventOrBuff);
            if (isRatioEventOrBuff)
            {
                this._uiLabel_Specialize_Normal.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(specialText);
                this._uiSprite_Specialize_Normal.color = specialColor;
            }
        }
    }

    private void SetDungeonInfo_DepravityTemple()
    {
        // A missing temple row returns with everything still hidden by SetDungeonInfo, leaving an
        // empty icon.
        NrTableDepravity_Temple_Info TableData = foundation.NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(this._battleIndex);
        if (TableData == null)
        {
            return;
        }

        // The branch is chosen by the temple stage type, not by the battle table boss flags that
        // ClearDungeon and the click sound use.
        if (TableData.StageType == Teldetec.COMMON.eDT_StageType.weekreward) // 보상 상자
        {
            this._tranRewardBox.gameObject.SetActive(true);
            // Week reward state is checked per area and stage ID, and exactly one of the two
            // reward labels is turned on.
            if (User.Instance.m_NewDepravityTempleManager.IsAlreadyGetWeekReward(TableData.i16AreaID, TableData.i32StageID))
            {
                // 보상 획득 했음 체크
                this._uiLabel_RewardComplete.gameObject.SetActive(true);
            }
            else
            {
                // 보상 획득 안했음 체크
                this._uiLabel_RewardInfo.gameObject.SetActive(true);
            }
        }
        else if (TableData.StageType == Teldetec.COMMON.eDT_StageType.boss) // 보스
        {
            this._tranBoss.gameObject.SetActive(true);
            this._uiIcon_Boss.gameObject.SetActive(true);

            this._uiPortrait_Boss.spriteName = TableData.Boss_portrait;
        }
        else // 일반
        {
            this._tranNormal.gameObject.SetActive(true);
            this._uiIcon_Normal.gameObject.SetActive(true);
            this._uiLock_Normal.gameObject.SetActive(true);

            // Unlike scenario stages, the first number is the difficulty level as stored, e.g.
            // difficulty 2 floor 5 gives "2-5".
            this._uiLabel.text = MelreLix.StringBuilder.StringFormat("{0}-{1}", new object[] { this._difficultyLv, this._floorID });
        }
    }

    /// <summary>
    /// Call after SetDungeonInfo so the boss flags match the stage; it also unlocks clicks through
    /// EnterDungeon. An i32RankPoint of zero or less shows the clear mark without stars.
    /// </summary>
    public void ClearDungeon(int i32RankPoint)
    {
        this.EnterDungeon();

        // Resets all three variants so a repeated call leaves only the current branch's marks on.
        this._uiCompleteIcon_Boss.gameObject.SetActive(false);
        this._uiRank_Boss.gameObject.SetActive(false);

        this._uiCompleteIcon_MiddleBoss.gameObject.SetActive(false);
        this._uiRank_MiddleBoss.gameObject.SetActive(false);

        this._uiCompleteIcon_Normal.gameObject.SetActive(false);
        this._uiRank_Normal.gameObject.SetActive(false);

        if (this._isBoss)
        {
            this._uiCompleteIcon_Boss.gameObject.SetActive(true);

            if (i32RankPoint > 0)
            {
                this._uiRank_Boss.gameObject.SetActive(true);
                // The sprite name is built from the rank, e.g. 3 gives "quest_star_03".
                this._uiRank_Boss.spriteName = MelreLix.StringBuilder.StringFormat("quest_star_0{0}", new object[] { i32RankPoint });
            }
        }
        else if (this._isMiddleBoss)
        {
            this._uiCompleteIcon_MiddleBoss.gameObject.SetActive(true);

            if (i32RankPoint > 0)
            {
                this._uiRank_MiddleBoss.gameObject.SetActive(true);
                this._uiRank_MiddleBoss.spriteName = MelreLix.StringBuilder.StringFormat("quest_star_0{0}", new object[] { i32RankPoint });
            }
        }
        else
        {
            this._uiCompleteIcon_Normal.gameObject.SetActive(true);
            // Only the normal layout has a lock sprite, so only this branch hides it.
            this.SetHideLock();

            if (i32RankPoint > 0)
            {
                this._uiRank_Normal.gameObject.SetActive(true);
                this._uiRank_Normal.spriteName = MelreLix.StringBuilder.StringFormat("quest_star_0{0}", new object[] { i32RankPoint });
            }
        }
    }

    /// <summary>
    /// Lets a click reach the callback without marking the stage cleared.
    /// </summary>
    public void EnterDungeon()
    {
        this._isEnterDungeon = true;
    }

    public void SetHideLock()
    {
        // Does nothing when the lock is already hidden.
        if (this._uiLock_Normal.gameObject.activeSelf)
        {
            this._uiLock_Normal.gameObject.SetActive(false);
        }
    }

    // UI Button
    public void BtnClick_OnUIButtonClick()
    {
        // The sound plays on every click, even while the icon is still locked.
        if(this._isBoss || this._isMiddleBoss)
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "ADVENTURE", "BOSS-STAGE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
        else
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "ADVENTURE", "COMMON-STAGE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }

        if (this._isEnterDungeon == false)
            return;   // 아직 들어갈 수 없는 던전

        // The callback receives the stage index from the last successful SetDungeonInfo.
        if (this._onclick != null)
        {
            this._onclick(this._battleIndex);
        }
    }
}
