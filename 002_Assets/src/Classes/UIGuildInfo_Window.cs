/*
 * Drives the guild window: the left side shows either a guild-creation panel or a guild's details,
 * and the right side holds five tabbed lists (recommended, members, ranking, search, applicants)
 * indexed by eTYPE. Open picks eSTATE.CREATE or JOIN from the user's guild ID. SetStateInfo then
 * shows the matching panels and tabs and starts the first list load. Tab and pager clicks send
 * requests through User.Instance, and the public Set*List, ShowOtherGuildInfo and SetGuild*
 * methods are called back with the results to rebuild the left panel or a tab's
 * ScrollGrid.CustomGrid. Most request clicks disable the window's buttons and re-enable them one
 * second later through the ButtonEnable coroutine. m_strText is a scratch string shared by nearly
 * every text-building method, and the targets of confirm dialogs wait in fields until the OK
 * callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Memory;
using Teldetec.Memory;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.COMMON;
using foundation;

/// <summary>
/// Derives from UIForm; BindUIControls, BindUIEvents, Init, Open, Close and CallbackClose are its
/// form lifecycle hooks, and Init must have filled the prefab, list and info arrays before any
/// Show* or Set*List call, since their elements start null.
/// </summary>
public class UIGuildInfo_Window : UIForm
{
    /// <summary>
    /// The values double as indexes into every five-slot per-tab array (m_btMenu, m_tfMenu,
    /// m_svMenu, m_cgMenu, m_ListMenu and others); MAX equals the slot count 5 and also marks "no
    /// tab chosen" in m_eType.
    /// </summary>
    public enum eTYPE
    {
        RECOMMAND,
        MEMBERINFO,
        RANK,
        SEARCH,
        APPLICANTLIST,
        MAX
    }

    /// <summary>
    /// CREATE is the user without a guild, JOIN the user's own guild, and OTHER_GUILD a read-only
    /// view of another guild reached from a list row; MAX is the unset value that InitControl
    /// writes.
    /// </summary>
    public enum eSTATE
    {
        CREATE,
        JOIN,
        OTHER_GUILD,
        MAX
    }
    //IIIIII Component IIIIIII
    Transform m_tfGuildCreate;
    Transform m_tfGuildInfo;

    Transform m_tfRightWindow;

    UIInput m_ipGuildCreateName;
    UILabel m_lbGuildCreateInfo;
    UIButton m_btGuildCreate;

    UILabel m_lbGuildName;
    UILabel m_lbGuildRank;
    UILabel m_lbGuildContributePoint;
    UILabel m_lbGuildMember;
    UILabel m_lbGuildLevel;
    UILabel m_lbGuildExp;
    UILabel m_lbSeasonTime;
    UISlider m_sdGuildExp;
    UILabel m_lbGuildNotice;
    UIButton m_btGuildMemberDelete;
    UIButton m_btChangeGuildNotice;
    UIButton m_btGuildHistory;
    UISprite m_spGuildHistoryNotice;
    UIButton m_btGuildManage;
    UILabel m_lbAutoJoin;

    Transform m_tfNotice;
    UILabel m_lbNoticeMaster;
    UILabel m_lbNoticeMember;

    Transform m_tfGuildIntroduce;
    UILabel m_lbGuildIntroduce;
    UILabel m_lbGuildIntroduceDefault;
    UILabel m_lbJoinCondition;
    UIButton m_btGuildJoin;

    Transform m_tfGrid;

    /// <summary>
    /// Five-slot arrays indexed by (int)eTYPE; their length must match eTYPE.MAX because the loops
    /// over them run i &lt; (int)eTYPE.MAX.
    /// </summary>
    UIButton[] m_btMenu = new UIButton[5];
    UISprite[] m_spMenuNotice = new UISprite[5];
    UIToggle[] m_tgMenu = new UIToggle[5];
    UILabel[] m_lbMenu = new UILabel[5];

    Transform[] m_tfMenu = new Transform[5];
    //  Info - Recommond
    UIButton m_btRefresh;
    // Info - Rank
    UIButton m_btRankReward;
    UIInput m_ipRankSearch;
    UIButton m_btRankSearch;
    //  Info - Search
    UIInput m_ipSearch;
    UIButton m_btSearch;

    Transform m_tfPage;
    UIButton m_btPrev_1;
    UIButton m_btPrev_2;
    UILabel m_lbPage;
    UIButton m_btNext_1;
    UIButton m_btNext_2;
    //  Symbol
    //Create
    UIButton m_btSymbolCreate;
    //Change
    UIButton m_btSymbolChange;

    UISprite m_CreateMark;
    UISprite m_CreateOutline;
    UISprite m_CreatePattern;

    UISprite m_ChangeMark;
    UISprite m_ChangeOutline;
    UISprite m_ChangePattern;

    Transform m_GuildSymbolEdit;

    /// <summary>
    /// Per-tab scroll view, grid and row prefab; m_goMenu is filled in Init, the other two in
    /// BindUIControls.
    /// </summary>
    private UIScrollViewEx[] m_svMenu = new UIScrollViewEx[5];
    private ScrollGrid.CustomGrid[] m_cgMenu = new ScrollGrid.CustomGrid[5];
    private GameObject[] m_goMenu = new GameObject[5];

    /// <summary>
    /// Per-tab list handed to the grid's Init; its Count is read before the next rebuild to know
    /// how many old rows to remove, and ChangeGuildMmeberInfo reads its entries back as
    /// clGuildRequest_List.
    /// </summary>
    private List<object>[] m_ListMenu = new List<object>[5];

    private UIButton _btnHelpInfo;

    //IIIIII Variable IIIIIII
    string m_strText = string.Empty;
    /// <summary>
    /// m_eType is the open tab; SetPrevNext reads it to decide which request a pager arrow sends,
    /// and ChangeGuildMmeberInfo does nothing unless it is MEMBERINFO.
    /// </summary>
    eTYPE m_eType = eTYPE.MAX;
    eSTATE m_eState = eSTATE.MAX;
    /// <summary>
    /// Zero-based page index and page count from the last list reply; SetPageInfo raises a count of
    /// 0 or less to 1 and shows them as index+1/count, so index 0 of 3 pages reads 1/3.
    /// </summary>
    int m_i32PageIndex = 0;
    int m_i32MaxPageIndex = 1;

    /// <summary>
    /// Targets held between opening a confirm box and its OK callback: MsgOKGuildApplicant sends
    /// for m_i64ApplicantGuildID and MsgOKGuildMemberDelete removes m_i64GuildDeleteUserID.
    /// </summary>
    long m_i64ApplicantGuildID = 0;
    long m_i64GuildDeleteUserID = 0;

    /// <summary>
    /// Ten preallocated slots per list, created in Init and refilled in place with AddInfo; a slot
    /// whose guild ID is 0 or less is skipped when rows are built. m_GuildListInfo is shared by the
    /// ranking and search tabs.
    /// </summary>
    cl_GuildListInfo[] m_GuildRecommandListInfo = new cl_GuildListInfo[10];
    cl_GuildListInfo[] m_GuildListInfo = new cl_GuildListInfo[10];
    /// <summary>
    /// Name captured when the create button passes its checks; MsgOKGuildCreate sends this value,
    /// not the input's text at the time of the OK click.
    /// </summary>
    string m_strGuildName = string.Empty;

    /// <summary>
    /// Working copy of the occupied member slots, cleared, refilled and sorted on each
    /// ShowGuildMemberInfo.
    /// </summary>
    List<cl_GuildMemberInfo> m_GuildMemberInfoList = new List<cl_GuildMemberInfo>();

    /// <summary>
    /// Copy of the guild last opened through a detail request; OnClick_GuildJoin checks the user
    /// against it. Open calls OnAcquire on it each time the window opens.
    /// </summary>
    cl_GuildBaseInfo m_OtherGuildBaseInfo = new cl_GuildBaseInfo();

    /// <summary>
    /// Set true only by OnClick_SymbolCreate and reset to false in Open; OnClick_GuildCreate will
    /// not reach the confirm box until it is true.
    /// </summary>
    bool m_bGuildMark = false;


    public eTYPE GetCurType() { return m_eType; }

    /// <summary>
    /// The setter writes m_eState directly, without the panel switching that SetStateInfo does.
    /// </summary>
    public eSTATE GetState { get { return m_eState; } set { m_eState = value; } }

    /// <summary>
    /// Lookups run in order because later ones search under transforms bound earlier
    /// (m_tfGuildCreate, m_tfGuildInfo, m_tfGrid, the tab roots); the same child names, such as
    /// Guild_SymbolIcon and Sprite_Mark, resolve to different objects under the create and info
    /// panels, which gives the two symbol sprite sets.
    /// </summary>
    public override void BindUIControls()
    {
        this.BindControl<Transform>(ref m_tfGuildCreate, "Left_Window_GuildCreate");
        this.BindControl<Transform>(ref m_tfGuildInfo, "Left_Window_MyGuild");

        this.BindControl<Transform>(ref m_tfRightWindow, "Right_Window");

        this.BindControl<UIInput>(m_tfGuildCreate, ref m_ipGuildCreateName, "GuildName_Slot");
        this.BindControl<UILabel>(m_tfGuildCreate, ref m_lbGuildCreateInfo, "Label_GuildCreateInfo");
        this.BindControl<UIButton>(m_tfGuildCreate, ref m_btGuildCreate, "Btn_GuildCreate");

        this.BindControl<UIButton>(m_tfGuildCreate, ref m_btSymbolCreate, "Guild_SymbolIcon");
        this.BindControl<UISprite>(m_tfGuildCreate, ref m_CreateMark, "Sprite_Mark");
        this.BindControl<UISprite>(m_tfGuildCreate, ref m_CreateOutline, "Sprite_Outline");
        this.BindControl<UISprite>(m_tfGuildCreate, ref m_CreatePattern, "Sprite_BackPattern");

        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildName, "Label_GuildCreate");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildRank, "Label_MyGuildRanking");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildContributePoint, "Label_MyGuildScore");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildMember, "Label_MyGuildPeopleNum");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildLevel, "Label_GuildLevel");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildExp, "Label_ExpNum_1");
        this.BindControl<UISlider>(m_tfGuildInfo, ref m_sdGuildExp, "Progress Bar_Exp_1");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbGuildNotice, "Label_NoticeSlot");
        this.BindControl<UIButton>(m_tfGuildInfo, ref m_btGuildMemberDelete, "Btn_GuildCreate");
        this.BindControl<UIButton>(m_tfGuildInfo, ref m_btChangeGuildNotice, "Btn_ChangeNotice");
        this.BindControl<UIButton>(m_tfGuildInfo, ref m_btGuildHistory, "Btn_GuildHistory");
        // Searches under the history button's transform, so m_btGuildHistory must already be
        // bound.
        this.BindControl<UISprite>(m_btGuildHistory.transform, ref m_spGuildHistoryNotice, "Sprite_Notice");

        this.BindControl<UIButton>(m_tfGuildInfo, ref m_btSymbolChange, "Guild_SymbolIcon");
        this.BindControl<UISprite>(m_tfGuildInfo, ref m_ChangeMark, "Sprite_Mark");
        this.BindControl<UISprite>(m_tfGuildInfo, ref m_ChangeOutline, "Sprite_Outline");
        this.BindControl<UISprite>(m_tfGuildInfo, ref m_ChangePattern, "Sprite_BackPattern");
        this.BindControl<Transform>(m_tfGuildInfo, ref m_GuildSymbolEdit, "Sprite_DesignEdit");
        this.BindControl<UIButton>(m_tfGuildInfo, ref m_btGuildManage, "Btn_Guild_Set");
        this.BindControl<UILabel>(m_tfGuildInfo, ref m_lbAutoJoin, "Label_JoinMethod");

        this.BindControl<Transform>(m_tfGuildInfo, ref m_tfNotice, "Sprite_NoticeSlot");
        this.BindControl<UILabel>(m_tfNotice, ref m_lbNoticeMaster, "Label_Master");
        this.BindControl<UILabel>(m_tfNotice, ref m_lbNoticeMember, "Label_Member");
        
        this.BindControl<Transform>(m_tfGuildInfo, ref m_tfGuildIntroduce, "Sprite_GuildIntroduce");
        this.BindControl<UILabel>(m_tfGuildIntroduce, ref m_lbGuildIntroduce, "Label_Introduce");
        this.BindControl<UILabel>(m_tfGuildIntroduce, ref m_lbGuildIntroduceDefault, "Label_Member");

        this.BindControl<UIButton>(m_tfGuildInfo, ref m_btGuildJoin, "Btn_GuildJoin");

        this.BindControl<Transform>(m_tfRightWindow, ref m_tfGrid, "Grid");

        // Each tab button also carries its toggle, red-dot sprite and label; SetToggleLabel later
        // receives the toggle and label arrays together.
        this.BindControl<UIButton>(m_tfGrid, ref m_btMenu[(int)eTYPE.RECOMMAND], "Btn_Recommend");
        this.BindControl<UIToggle>(m_tfGrid, ref m_tgMenu[(int)eTYPE.RECOMMAND], "Btn_Recommend");
        this.BindControl<UISprite>(m_btMenu[(int)eTYPE.RECOMMAND].transform, ref m_spMenuNotice[(int)eTYPE.RECOMMAND], "Sprite_Notice");
        this.BindControl<UILabel>(m_btMenu[(int)eTYPE.RECOMMAND].transform, ref m_lbMenu[(int)eTYPE.RECOMMAND], "Label_Btn");

        this.BindControl<UIButton>(m_tfGrid, ref m_btMenu[(int)eTYPE.MEMBERINFO], "Btn_PeopleInfo");
        this.BindControl<UIToggle>(m_tfGrid, ref m_tgMenu[(int)eTYPE.MEMBERINFO], "Btn_PeopleInfo");
        this.BindControl<UISprite>(m_btMenu[(int)eTYPE.MEMBERINFO].transform, ref m_spMenuNotice[(int)eTYPE.MEMBERINFO], "Sprite_Notice");
        this.BindControl<UILabel>(m_btMenu[(int)eTYPE.MEMBERINFO].transform, ref m_lbMenu[(int)eTYPE.MEMBERINFO], "Label_Btn");        

        this.BindControl<UIButton>(m_tfGrid, ref m_btMenu[(int)eTYPE.RANK], "Btn_Ranking");
        this.BindControl<UIToggle>(m_tfGrid, ref m_tgMenu[(int)eTYPE.RANK], "Btn_Ranking");
        this.BindControl<UISprite>(m_btMenu[(int)eTYPE.RANK].transform, ref m_spMenuNotice[(int)eTYPE.RANK], "Sprite_Notice");
        this.BindControl<UILabel>(m_btMenu[(int)eTYPE.RANK].transform, ref m_lbMenu[(int)eTYPE.RANK], "Label_Btn");

        this.BindControl<UIButton>(m_tfGrid, ref m_btMenu[(int)eTYPE.SEARCH], "Btn_Found");
        this.BindControl<UIToggle>(m_tfGrid, ref m_tgMenu[(int)eTYPE.SEARCH], "Btn_Found");
        this.BindControl<UISprite>(m_btMenu[(int)eTYPE.SEARCH].transform, ref m_spMenuNotice[(int)eTYPE.SEARCH], "Sprite_Notice");
        this.BindControl<UILabel>(m_btMenu[(int)eTYPE.SEARCH].transform, ref m_lbMenu[(int)eTYPE.SEARCH], "Label_Btn");

        this.BindControl<UIButton>(m_tfGrid, ref m_btMenu[(int)eTYPE.APPLICANTLIST], "Btn_Request");
        this.BindControl<UIToggle>(m_tfGrid, ref m_tgMenu[(int)eTYPE.APPLICANTLIST], "Btn_Request");
        this.BindControl<UISprite>(m_btMenu[(int)eTYPE.APPLICANTLIST].transform, ref m_spMenuNotice[(int)eTYPE.APPLICANTLIST], "Sprite_Notice");
        this.BindControl<UILabel>(m_btMenu[(int)eTYPE.APPLICANTLIST].transform, ref m_lbMenu[(int)eTYPE.APPLICANTLIST], "Label_Btn");

        // Each tab panel holds a scroll view whose child Grid is the CustomGrid that rows go into;
        // the rank and search panels also bind their own search input and magnifier button.
        this.BindControl<Transform>(m_tfRightWindow, ref m_tfMenu[(int)eTYPE.RECOMMAND], "Recommend_List");
        this.BindControl<UIScrollViewEx>(m_tfMenu[(int)eTYPE.RECOMMAND].transform, ref m_svMenu[(int)eTYPE.RECOMMAND], "Scroll View_Recommend_List");
        this.BindControl<ScrollGrid.CustomGrid>(m_svMenu[(int)eTYPE.RECOMMAND].transform, ref m_cgMenu[(int)eTYPE.RECOMMAND], "Grid");
        this.BindControl<UIButton>(m_tfMenu[(int)eTYPE.RECOMMAND].transform, ref m_btRefresh, "Btn_Refresh");

        this.BindControl<Transform>(m_tfRightWindow, ref m_tfMenu[(int)eTYPE.MEMBERINFO], "PeopleInfo_List");
        this.BindControl<UIScrollViewEx>(m_tfMenu[(int)eTYPE.MEMBERINFO].transform, ref m_svMenu[(int)eTYPE.MEMBERINFO], "Scroll View_PeopleInfo_List");
        this.BindControl<ScrollGrid.CustomGrid>(m_svMenu[(int)eTYPE.MEMBERINFO].transform, ref m_cgMenu[(int)eTYPE.MEMBERINFO], "Grid");

        this.BindControl<Transform>(m_tfRightWindow, ref m_tfMenu[(int)eTYPE.RANK], "Ranking_List");
        this.BindControl<UIScrollViewEx>(m_tfMenu[(int)eTYPE.RANK].transform, ref m_svMenu[(int)eTYPE.RANK], "Scroll View_Ranking_List");
        this.BindControl<ScrollGrid.CustomGrid>(m_svMenu[(int)eTYPE.RANK].transform, ref m_cgMenu[(int)eTYPE.RANK], "Grid");
        this.BindControl<UIButton>(m_tfMenu[(int)eTYPE.RANK].transform, ref m_btRankReward, "Btn_RewardInfo");
        this.BindControl<UILabel>(m_tfMenu[(int)eTYPE.RANK].transform, ref m_lbSeasonTime, "Label_Ranking");
        this.BindControl<UIInput>(m_tfMenu[(int)eTYPE.RANK].transform, ref m_ipRankSearch, "SerchFriends");
        this.BindControl<UIButton>(m_tfMenu[(int)eTYPE.RANK].transform, ref m_btRankSearch, "Btn_Magnifier");

        this.BindControl<Transform>(m_tfRightWindow, ref m_tfMenu[(int)eTYPE.SEARCH], "Found_List");
        this.BindControl<UIScrollViewEx>(m_tfMenu[(int)eTYPE.SEARCH].transform, ref m_svMenu[(int)eTYPE.SEARCH], "Scroll View_Found_List");
        this.BindControl<ScrollGrid.CustomGrid>(m_svMenu[(int)eTYPE.SEARCH].transform, ref m_cgMenu[(int)eTYPE.SEARCH], "Grid");
        this.BindControl<UIInput>(m_tfMenu[(int)eTYPE.SEARCH].transform, ref m_ipSearch, "SerchFriends");
        this.BindControl<UIButton>(m_tfMenu[(int)eTYPE.SEARCH].transform, ref m_btSearch, "Btn_Magnifier");

        this.BindControl<Transform>(m_tfRightWindow, ref m_tfMenu[(int)eTYPE.APPLICANTLIST], "Request_List");
        this.BindControl<UIScrollViewEx>(m_tfMenu[(int)eTYPE.APPLICANTLIST].transform, ref m_svMenu[(int)eTYPE.APPLICANTLIST], "Scroll View_Request_List");
        this.BindControl<ScrollGrid.CustomGrid>(m_svMenu[(int)eTYPE.APPLICANTLIST].transform, ref m_cgMenu[(int)eTYPE.APPLICANTLIST], "Grid");

        // The pager arrows and label are shared by the recommend, rank and search tabs; which list
        // they page is decided at click time from m_eType.
        this.BindControl<Transform>(m_tfRightWindow, ref m_tfPage, "Page");
        this.BindControl<UIButton>(m_tfRightWindow, ref m_btPrev_1, "Left_Arrow");
        this.BindControl<UIButton>(m_tfRightWindow, ref m_btPrev_2, "Left_Arrow2");
        this.BindControl<UILabel>(m_tfRightWindow, ref m_lbPage, "Label_Page");
        this.BindControl<UIButton>(m_tfRightWindow, ref m_btNext_1, "Right_Arrow");
        this.BindControl<UIButton>(m_tfRightWindow, ref m_btNext_2, "Right_Arrow2");

        this.BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");

        // Looked up under m_tfMenu[1], the member-info panel, so the join condition text appears
        // with the member list.
        this.BindControl<UILabel>(m_tfMenu[1], ref m_lbJoinCondition, "Label_Invite_Condition");
}

    /// <summary>
    /// Wires each button to one handler; all four pager arrows end in SetPrevNext, and the rank and
    /// search magnifiers both end in GuildSearch with different search types.
    /// </summary>
    public override void BindUIEvents()
    {
        // ## 길드 생성 
        BindEvent(m_btGuildCreate, OnClick_GuildCreate);
        // ## 길드 해산/탈퇴 
		BindEvent(m_btGuildMemberDelete, OnClick_GuildDelete);
        // ##  추천 길드
		BindEvent(m_btMenu[(int)eTYPE.RECOMMAND], OnClick_Recommand);
        // ##  길드원 정보
		BindEvent(m_btMenu[(int)eTYPE.MEMBERINFO], OnClick_MemberInfo);
        // ##  길드 랭킹
		BindEvent(m_btMenu[(int)eTYPE.RANK], OnClick_Rank);
        // ##  길드 찾기
		BindEvent(m_btMenu[(int)eTYPE.SEARCH], OnClick_Search);
        // ##  길드 가입신청 인원
		BindEvent(m_btMenu[(int)eTYPE.APPLICANTLIST], OnClick_ApplicantList);
        // ##  길드 검색 새로고침
		BindEvent(m_btRefresh, OnClick_Refresh);
        // ##  길드 시즌 랭킹 보상 버튼
		BindEvent(m_btRankReward, OnClick_RankReward);
        // ##  길드 시즌 랭킹 검색
		BindEvent(m_btRankSearch, OnClick_GuildRankSearch);
        // ##  길드 이름 찾기
		BindEvent(m_btSearch, OnClick_GuildSearch);
        // ##  페이지 이전
        BindEvent(m_btPrev_1, OnClick_Prev_1);
        // ##  페이지 이전 이전
        BindEvent(m_btPrev_2, OnClick_Prev_2);
        // ##  페이지 다음
        BindEvent(m_btNext_1, OnClick_Next_1);
        // ##  페이지 다음 다음
        BindEvent(m_btNext_2, OnClick_Next_2);
        // ##  길드 공지 변경
		BindEvent(m_btChangeGuildNotice, OnClick_ChangeNotice);
        // ##  길드 내역
        BindEvent(m_btGuildHistory, OnClick_GuildHistory);
        // ##  길드 심볼 생성
		BindEvent(m_btSymbolCreate, OnClick_SymbolCreate);
        // ##  길드 심볼 편집
		BindEvent(m_btSymbolChange, OnClick_SymbolChange);
        // ##  길드 도움말
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
        // ##  길드 관리
		BindEvent(m_btGuildManage, OnClick_GuildManage);
        // ##  길드 가입
		BindEvent(m_btGuildJoin, OnClick_GuildJoin);
    }
    
    /// <summary>
    /// Loads the row prefabs, allocates the per-tab lists and creates the twenty list-info slots
    /// once; recommend, rank and search share the Guild_InfoList prefab, while members and
    /// applicants share GuildRequest_List.
    /// </summary>
    public override void Init()
    {
        m_goMenu[(int)eTYPE.RECOMMAND] = ResourceCache.LoadFromResources("Mobile/UI/Controls/Guild_InfoList") as GameObject;
        m_goMenu[(int)eTYPE.MEMBERINFO] = ResourceCache.LoadFromResources("Mobile/UI/Controls/GuildRequest_List") as GameObject;
        m_goMenu[(int)eTYPE.RANK] = ResourceCache.LoadFromResources("Mobile/UI/Controls/Guild_InfoList") as GameObject;
        m_goMenu[(int)eTYPE.SEARCH] = ResourceCache.LoadFromResources("Mobile/UI/Controls/Guild_InfoList") as GameObject;
        m_goMenu[(int)eTYPE.APPLICANTLIST] = ResourceCache.LoadFromResources("Mobile/UI/Controls/GuildRequest_List") as GameObject;

        for (int i = 0; i < (int)eTYPE.MAX; ++i)
        {
            m_ListMenu[i] = new List<object>();
        }

        // Ten matches the loops in every list setter and Show* method; replies are copied into
        // these objects through AddInfo, so the arrays keep the same instances.
        for (int i = 0; i < 10; ++i)
        {
            m_GuildRecommandListInfo[i] = new cl_GuildListInfo();
            m_GuildListInfo[i] = new cl_GuildListInfo();
        }
    }

    /// <summary>
    /// Resets visible state on each Open: hides all five tab red dots, clears both search inputs,
    /// the create name and the page label, and sets tab and state to MAX so nothing left from the
    /// previous session drives the first SetStateInfo or SetType.
    /// </summary>
    void InitControl()
    {
        for (int i = 0; i < (int)eTYPE.MAX; ++i)
        {
            m_spMenuNotice[i].gameObject.SetActive(false);
        }

        m_eType = eTYPE.MAX;
        m_eState = eSTATE.MAX;

        m_ipGuildCreateName.value = string.Empty;
        m_ipSearch.value = string.Empty;

        m_lbPage.text = string.Empty;

        m_ipRankSearch.value = string.Empty;
          
    }

    /// <summary>
    /// Order: base open, reset controls, set the title with OnClick_Close as its back action, then
    /// SetStateInfo, which already starts the first list request; the create hint text, red dots,
    /// notice, season countdown and manage button are filled after that.
    /// </summary>
    public override void Open()
    {
        base.Open();

        m_OtherGuildBaseInfo.OnAcquire();

        InitControl();
        UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("282"), OnClick_Close, name);

        eSTATE eState = eSTATE.MAX;        

        // A guild ID of 0 or less means no guild, so the create panel is shown; any positive ID
        // opens the user's own guild.
        if (User.Instance.GetGuildID() <= 0)
        {
            eState = eSTATE.CREATE;
        }
        else
        {
            eState = eSTATE.JOIN;
        }
        SetStateInfo(eState);
        // Fills the create-panel hint by replacing @MinLevel@ and @Money@ with the same table
        // constants that OnClick_GuildCreate checks against.
        m_strText = TableText.Instance.GetTextByInterface("486");
        m_strText = m_strText.Replace("@MinLevel@", TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.MIN_GUILD_MAKE_LEVEL).Value.ToString());
        m_strText = m_strText.Replace("@Money@", TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.GUILD_MAKE_GOLD).Value.ToString());

        m_lbGuildCreateInfo.text = m_strText;

        CheckGuildMemberNotice();
        CheckGuildAppilcantNotice();
        SetGuildChangeNotice();
        SetGuildNotice();
        CheckGuildHistoryNotice();
        _SetSeasonTime();

        SetGuildManage(User.Instance.GuildInfo.GetGuildID());

        // Cleared on every open, so creating a guild again needs the symbol picker opened again.
        m_bGuildMark = false;
        // If the hero detail form exists, its team-out button is refreshed for the PVE room type;
        // nothing happens when it is not found.
        UIHeroManagement_HeroInfo pui = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
        if (pui != null)
        {
            pui.TeamOutButtonShow(eBattleRoomType.eBattleRoomType_PVE);
        }
    }

	public void SetJoinCondition(cl_GuildBaseInfo _GuildBaseInfo)
	{
		m_lbJoinCondition.text = StringBuilder.Replace(TableText.Instance.GetTextByInterface ("2508"),
		                                               "@LEVEL@", StringUtility.ConvertStringToMoney((long)_GuildBaseInfo.i16JoinLevel),
		                                               "@NUM@", StringUtility.ConvertStringToMoney((long)_GuildBaseInfo.i32JoinFightPower));
	}

    /// <summary>
    /// Counts down to the weekly guild-rank event: Day is the gap from today's DayOfWeek to the
    /// event's weekday value, Hour the hours left until the event hour, and Min 60 minus the
    /// current minute. Example: event weekday 3, today 1, now 10:15, event hour 12 gives Day 2,
    /// Hour 12-10-1 = 1, Min 45.
    /// </summary>
    void _SetSeasonTime()
    {
        int Day = 0;
        int Hour = 0;
        int Min = 0;

        string strMessage = string.Empty;

        NrTableEvent_Schedule_Info Info = TableEvent_Schedule_Info.Instance.GetByEventName(COMMON_Type.eEVENT_REPEAT_WEEK_NAME.GUILD_RANK);
        // When the event is inactive, all three counts stay 0 and the text still renders with
        // zeros.
        if (true == Info.bActive)
        {
            System.DateTime CurTime = System.DateTime.Now;

            // DayOfWeek counts Sunday as 0, so an event weekday earlier in the week than today
            // wraps by adding 7: event 1 on day 5 gives -4, then 3.
            Day = (int)Info.eEventRepeatWeekType - (int)CurTime.DayOfWeek;
            if (0 > Day)
            {
                Day = 7 + Day;
            }

            // Once the event hour has passed, an event on today's weekday is a week away, and the
            // hours left roll over midnight. Example: on the event day at 14:xx with event hour
            // 12, Day 0 becomes 7, Hour = 24-14+12-1 = 21, and Day then drops to 6.
            if (CurTime.Hour >= Info.i16Repeat_Hours_value)
            {
                if (Day == 0)
                {
                    Day = 7 + Day;
                }
                Hour = 24 - CurTime.Hour + Info.i16Repeat_Hours_value - 1;
                // Day loses one because Hour already carries the time across midnight: Day 3 at
                // 20:00 with event hour 12 ends as 2 days and 24-20+12-1 = 15 hours.
                if (Day > 0)
                {
                    Day--;
                }            
            }
            else
            {
                // The minus one pairs with Min = 60 - minute, so 10:15 toward 12:00 reads 1 hour
                // 45 minutes rather than 2 hours 45.
                Hour = Info.i16Repeat_Hours_value - CurTime.Hour - 1;
            }
            
            // Ranges from 1 to 60; at minute 0 it reads 60.
            Min = 60 - CurTime.Minute;
        }


        // The Day, Hour and Min parameters of the text entry are replaced by the computed counts.
        TextParser.Instance.ReplaceParam(ref strMessage, TableText.Instance.GetTextByInterface("2363"), 
            "Day" ,    Day.ToString(),
            "Hour",    Hour.ToString(),
            "Min",     Min.ToString());

        m_lbSeasonTime.text = strMessage;
    }

    /// <summary>
    /// Runs the checks in a fixed order and stops at the first failure: empty name, filtered
    /// characters, leader level, gold, rejoin cooldown, reserved names, then a chosen symbol. Only
    /// after all pass is a confirm box opened, and the request itself is sent from
    /// MsgOKGuildCreate.
    /// </summary>
    void OnClick_GuildCreate()
    {
        m_strGuildName = m_ipGuildCreateName.value;
        // C# string == compares by value, so only a zero-length input fails here.
        if (string.Empty == m_strGuildName)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("134"), 2.5f, 0f);
            return;
        }
        if (InputUtility.IsFilterSpecialCharacters(m_strGuildName))
        {
			UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByInterface("466"), 2.5f, 0f);
            return;
        }

        if (User.Instance.GetLeaderLevel() < TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.MIN_GUILD_MAKE_LEVEL).Value)
        {
            string strText = TableText.Instance.GetTextByNotify("117");
            strText = strText.Replace("@MinLevel@", TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.MIN_GUILD_MAKE_LEVEL).Value.ToString());
            UIFormManager.Instance.OpenNotify(strText, 2.5f, 0f);
            return;
        }

        // Too little gold opens the shop prompt on the gold tab instead of a notify.
        if (User.Instance.Money() < TableCommon_Constant.Instance.Get_CommonConstantInfo(eCommonConstantType.GUILD_MAKE_GOLD).Value)
        {
            User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
            return;
        }

        // The constant is added to the stored last-release time to form the moment creation
        // unlocks; while that moment is later than now, the notify shows the delay text built from
        // it.
        long i64CoolTime = 864000000000L;
        i64CoolTime += User.Instance.GetUserSubDataValue(eUSERSUBDATA_TYPE.LAST_GUILD_RELEASE_TIME);

        if (i64CoolTime > COMMON_Type.GetNowTimeTicks())
        {
            UIFormManager.Instance.OpenNotify(User.Instance.GetGuildJoinDelayText(i64CoolTime), 2.5f, 0f);
            return;
        }
        if (TableReservedID.Instance.CheckReservedID(m_strGuildName))
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("248"), 2.5f, 0f);
            return;
        }
        // Without a chosen symbol, the picker opens through OnClick_SymbolCreate, which also sets
        // m_bGuildMark, so the next click on create can pass this check.
        if (false == m_bGuildMark)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("339"), 2.5f, 0f);
            OnClick_SymbolCreate();
            return;
        }
        //길드창설 메세지 추가
        m_strText = TableText.Instance.GetTextByInterface("485");
        // The confirm text replaces @Day@ with the join cooldown constant and @Point@ with the
        // leave wait-point constant before the box is shown.
        m_strText = m_strText.Replace("@Day@", TableCommon_Constant.Instance.GetCommonConstantValueByType(
            eCommonConstantType.GUILD_JOIN_COOLTIME).ToString());
        
        m_strText = m_strText.Replace("@Point@", TableCommon_Constant.Instance.GetCommonConstantValueByType(
            eCommonConstantType.eCommonConstant_GuildJoinWaitPoint_GuildLeave).ToString());
        UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("483"), m_strText, MsgOKGuildCreate, null);
    }

    /// <summary>
    /// OK callback of the create confirm box; after a successful send, the window's buttons lock
    /// for one second so the request cannot be sent twice.
    /// </summary>
    void MsgOKGuildCreate(GameObject go)
    {
        if (User.Instance.Send_GS_GUILD_CREATE_REQ(m_strGuildName))
        {
            SetButtonEnable(false);
            // Unity looks the coroutine up by its string name, so renaming ButtonEnable would
            // leave the buttons disabled.
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    /// <summary>
    /// Grade 3 disbands the guild: refused while more than one member remains, otherwise a confirm
    /// box whose text depends on whether GetGuildMakeItemData finds an entry for the user and
    /// whether the cooldown constant is positive, four texts in all. Any other grade leaves the
    /// guild through OnClick_Member_Delete with the user's own ID.
    /// </summary>
    void OnClick_GuildDelete()
    {
        if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
        {
            if (User.Instance.GuildInfo.GetGuildMemberNum() > 1)
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("120"), 2.5f, 0f);
                return;
            }
            long i64CoolTime = TableCommon_Constant.Instance.GetCommonConstantValueByType(
                eCommonConstantType.GUILD_JOIN_COOLTIME);
            cl_GuildMakeItemData MakeItemData = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
            if (MakeItemData == null)
            {
                if (i64CoolTime > 0)
                {
                    m_strText = TableText.Instance.GetTextByInterface("544");
                    m_strText = m_strText.Replace("@Time@", i64CoolTime.ToString());
                }
                else
                {
                    m_strText = TableText.Instance.GetTextByInterface("2239");
                }
            }
            else
            {
                if (i64CoolTime > 0)
                {
                    // @GuildName@ is replaced first, then @Time@, each by a plain string Replace
                    // on the fetched text.
                    m_strText = TableText.Instance.GetTextByInterface("2098").Replace("@GuildName@",User.Instance.GuildInfo.GetGuildName());
                    m_strText = m_strText.Replace("@Time@", i64CoolTime.ToString());
                }
                else
                {
                    m_strText = TableText.Instance.GetTextByInterface("2242").Replace("@GuildName@", User.Instance.GuildInfo.GetGuildName());
                }
            }
            UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("510"), m_strText, MsgOKGuildDelete, null);
        }
        else
        {
            OnClick_Member_Delete(User.Instance.UserID);
        }

    }

    /// <summary>
    /// Sends the disband request only after confirmation; the same one-second lock follows a
    /// successful send.
    /// </summary>
    void MsgOKGuildDelete(GameObject go)
    {
        if (User.Instance.Send_GS_GUILD_DELETE_REQ())
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    /// <summary>
    /// Requests page 0 of recommendations and switches to the tab only if the send succeeds; the
    /// list arrives later through SetGuildRecommandList.
    /// </summary>
    void OnClick_Recommand()
    {        
        if (User.Instance.Send_GS_GUILD_RECOMMAND_INFO_REQ(0))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);

            SetType(eTYPE.RECOMMAND);
        }        
    }

    /// <summary>
    /// Sends no request: it redraws the member list from the user's cached guild info.
    /// </summary>
    void OnClick_MemberInfo()
    {        
        SetButtonEnable(false);
        StartCoroutine("ButtonEnable", 1.0f);

        SetType(eTYPE.MEMBERINFO);

        ShowGuildMemberInfo(User.Instance.GuildInfo.m_GuildBaseInfo, User.Instance.GuildInfo.m_GuildMemberInfo);
    }

    /// <summary>
    /// Opens ranking at page 0 with an empty name, the same request SetPrevNext sends for rank
    /// paging; replies arrive through SetGuildList.
    /// </summary>
    void OnClick_Rank()
    {

        if (User.Instance.Send_GS_GUILD_LIST_REQ(0, string.Empty, eGUILD_SEARCH_TPYE.GUILD_SEARCH_NAME_TYPE))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
            SetType(eTYPE.RANK);
        }        
    }

    /// <summary>
    /// Empties the ten shared slots so rows left from the ranking tab do not show, draws the empty
    /// search list and switches tab; no request is sent until the magnifier is used.
    /// </summary>
    void OnClick_Search()
    {
        for (int i = 0; i < 10; ++i)
        {
            m_GuildListInfo[i].Init();
        }

        ShowGuildSearchList();

        StartCoroutine("ButtonEnable", 1.0f);

        SetType(eTYPE.SEARCH);
    }

    /// <summary>
    /// Switches tab, then draws applicants from the cached m_GuildApplicantInfo without sending a
    /// request.
    /// </summary>
    void OnClick_ApplicantList()
    {        
        SetButtonEnable(false);
        StartCoroutine("ButtonEnable", 1.0f);

        SetType(eTYPE.APPLICANTLIST); 

        ShowApplicantListInfo();
    }

    

    /// <summary>
    /// Re-requests the current recommend page without the button lock used by the other request
    /// clicks.
    /// </summary>
    void OnClick_Refresh()
    {
        User.Instance.Send_GS_GUILD_RECOMMAND_INFO_REQ(m_i32PageIndex);
    }

    void OnClick_RankReward()
    {
        UIFormManager.Instance.OpenUIForm<UIGuild_RankRewardInfo>("GuildRanking_List");       
    }

    /// <summary>
    /// Waits fDelayTime seconds of scaled time, then re-enables every button that SetButtonEnable
    /// covers, whether or not a reply has arrived.
    /// </summary>
    IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        SetButtonEnable(true);
    }

    /// <summary>
    /// Covers the five tab buttons, create, delete, refresh, rank reward, search, the four arrows
    /// and join; the rank-search magnifier and the symbol, notice, history and manage buttons keep
    /// their state.
    /// </summary>
    void SetButtonEnable(bool bEnable)
    {
        for (int i = 0; i < (int)eTYPE.MAX; ++i)
        {
            m_btMenu[i].isEnabled = bEnable;
        }
        m_btGuildCreate.isEnabled = bEnable;
        m_btGuildMemberDelete.isEnabled = bEnable;        
        m_btRefresh.isEnabled = bEnable;
        m_btRankReward.isEnabled = bEnable;        
        m_btSearch.isEnabled = bEnable;
        m_btPrev_1.isEnabled = bEnable;
        m_btPrev_2.isEnabled = bEnable;
        m_btNext_1.isEnabled = bEnable;
        m_btNext_2.isEnabled = bEnable;
		m_btGuildJoin.isEnabled = bEnable;
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// From OTHER_GUILD it only steps the title back and restores the user's own JOIN or CREATE
    /// view, leaving the window open; from any other state it closes the window and refreshes the
    /// related lobby pieces.
    /// </summary>
    public void OnClick_Close()
    {
        if (m_eState == eSTATE.OTHER_GUILD)
        {
            UIFormManager.Instance.MoveBackTitle();
            if (User.Instance.GuildInfo.GetGuildID() > 0)
            {
                SetStateInfo(eSTATE.JOIN);
            }
            else
            {
                SetStateInfo(eSTATE.CREATE);
            }
        }
        else
        {
            UIFormManager.Instance.MoveBackTitle();
            Close();
            User.Instance.ShowGuildProduceInfo();
            User.Instance.CheckGuildNewNotice();
            // If the lobby achievement content is open, its left menu is shown again; if it is not
            // found, nothing happens.
            UILobbyContent_Achievement pUI = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            if (pUI != null)
            {
                pUI.SetLeftMenu(true);
            }
            User.Instance.ShowGuildProduceInfo();
        }
    }

    /// <summary>
    /// In OTHER_GUILD, the manage button is recomputed for the user's own guild and the inherited
    /// Closing flag is cleared before OnClick_Close switches back to the user's view instead of
    /// closing.
    /// </summary>
    override public void CallbackClose()
    {
		if (m_eState == eSTATE.OTHER_GUILD) {
			SetGuildManage (User.Instance.GuildInfo.GetGuildID ());
			Closing = false;
		}
		OnClick_Close ();
    }

    /// <summary>
    /// Sets which left panel, tab panels and tab buttons are active, then loads the default tab.
    /// CREATE shows recommend, search and rank and requests recommendations; JOIN shows members,
    /// applicants and rank and redraws from the cached guild info; OTHER_GUILD shows only the
    /// member tab and loads nothing, leaving the data to ShowOtherGuildInfo. MAX matches no case
    /// and is only stored.
    /// </summary>
    public void SetStateInfo(eSTATE eState)
    {
        m_eState = eState;        

        switch (m_eState)
        {
            case eSTATE.CREATE:
                {
                    m_tfGuildCreate.gameObject.SetActive(true);
                    m_tfGuildInfo.gameObject.SetActive(false);
                    m_tfNotice.gameObject.SetActive(false);
                    // The symbol-edit marker always shows while creating; in JOIN only grade 3
                    // sees it.
                    m_GuildSymbolEdit.gameObject.SetActive(true);

                    m_tfMenu[(int)eTYPE.RECOMMAND].gameObject.SetActive(true);
                    m_tfMenu[(int)eTYPE.MEMBERINFO].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.SEARCH].gameObject.SetActive(true);
                    m_tfMenu[(int)eTYPE.RANK].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.RECOMMAND].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.MEMBERINFO].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.SEARCH].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.RANK].gameObject.SetActive(true);
                    SetGuildSymbol(User.Instance.GuildInfo.m_GuildBaseInfo);

                    // Sends the first recommend request; if the send fails, SetType is not called
                    // here, but the toggle label below still selects RECOMMAND.
                    OnClick_Recommand();

                    User.Instance.SetToggleLabel(m_tgMenu, m_lbMenu, (int)eTYPE.RECOMMAND);                   
                }
                break;
            case eSTATE.JOIN:
                {
                    m_tfGuildCreate.gameObject.SetActive(false);
                    m_tfGuildInfo.gameObject.SetActive(true);
                    m_tfNotice.gameObject.SetActive(true);
                    m_tfGuildIntroduce.gameObject.SetActive(false);

                    if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
                    {
                        m_GuildSymbolEdit.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_GuildSymbolEdit.gameObject.SetActive(false);
                    }                    

                    m_tfMenu[(int)eTYPE.RECOMMAND].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.MEMBERINFO].gameObject.SetActive(true);
                    m_tfMenu[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(true);
                    m_tfMenu[(int)eTYPE.SEARCH].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.RANK].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.RECOMMAND].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.MEMBERINFO].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.SEARCH].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.RANK].gameObject.SetActive(true);

                    // Which sprite set is drawn depends on the user's guild ID inside
                    // SetGuildSymbol; with a guild, it is the info panel's set.
                    SetGuildSymbol(User.Instance.GuildInfo.m_GuildBaseInfo);
                    SetGuildInfo(User.Instance.GuildInfo.m_GuildBaseInfo, User.Instance.GuildInfo.m_GuildMemberInfo);
                    OnClick_MemberInfo();

                    User.Instance.SetToggleLabel(m_tgMenu, m_lbMenu, (int)eTYPE.MEMBERINFO);                   
                }
                break;
            case eSTATE.OTHER_GUILD:
                {
                    m_tfGuildCreate.gameObject.SetActive(false);
                    m_tfGuildInfo.gameObject.SetActive(true);
                    m_tfNotice.gameObject.SetActive(false);
                    m_tfGuildIntroduce.gameObject.SetActive(true);
                    m_GuildSymbolEdit.gameObject.SetActive(false);

                    m_tfMenu[(int)eTYPE.RECOMMAND].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.MEMBERINFO].gameObject.SetActive(true);
                    m_tfMenu[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.SEARCH].gameObject.SetActive(false);
                    m_tfMenu[(int)eTYPE.RANK].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.RECOMMAND].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.MEMBERINFO].gameObject.SetActive(true);
                    m_btMenu[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.SEARCH].gameObject.SetActive(false);
                    m_btMenu[(int)eTYPE.RANK].gameObject.SetActive(false);                    
                }
                break;
        }
    }

    /// <summary>
    /// Records the tab, updates toggles and labels, shows only that tab's panel, clears both search
    /// inputs, and shows the page bar only for RECOMMAND and RANK; SetPageInfo can show it again
    /// later when search results arrive.
    /// </summary>
    public void SetType(eTYPE eType)
    {
        m_eType = eType;         
        User.Instance.SetToggleLabel(m_tgMenu, m_lbMenu, (int)m_eType);
        for (int i = 0; i < (int)eTYPE.MAX; ++i)
        {
            if (m_eType == (eTYPE)i)
            {
                m_tfMenu[i].gameObject.SetActive(true);
            }
            else
            {
                m_tfMenu[i].gameObject.SetActive(false);
            }
        }
        m_ipSearch.value = string.Empty;
        m_ipRankSearch.value = string.Empty;
        switch (eType)
        {
            case eTYPE.RECOMMAND:                
            case eTYPE.RANK:                
                m_tfPage.gameObject.SetActive(true);
                break;            
            default:
                m_tfPage.gameObject.SetActive(false);
                break;
        }        
    }

    //  UI 
    public void SetGuildInfo(cl_GuildBaseInfo _GuildBaseInfo, cl_GuildMemberInfo[] _GuildMemberInfo)
    {
        // Fills the left panel from a base-info record and a member array. It serves both the
        // user's guild and, from ShowOtherGuildInfo, another guild, so button visibility is
        // decided near the end by comparing guild IDs.
        m_lbGuildName.text = TKString.NEWString(_GuildBaseInfo.strGuildName);

        // A rank is shown only when both ranking and contribution are positive; otherwise the
        // other text entry is used, with @RankNum@ replaced by a dash.
        if (_GuildBaseInfo.i16Ranking > 0 && _GuildBaseInfo.i64GuildContribute > 0)
        {
            m_strText = TableText.Instance.GetTextByInterface("1083");
            m_strText = m_strText.Replace("@RankNum@", _GuildBaseInfo.i16Ranking.ToString());
        }
        else
        {
            m_strText = TableText.Instance.GetTextByInterface("2362");
            m_strText = m_strText.Replace("@RankNum@", "-");
        }
        m_lbGuildRank.text = m_strText;

        m_strText = TableText.Instance.GetTextByInterface("1079");
        m_strText = m_strText.Replace("@num@", _GuildBaseInfo.i64GuildContribute.ToString());
        m_lbGuildContributePoint.text = m_strText;

        SetGuildMemberNum(_GuildBaseInfo, _GuildMemberInfo);

        m_lbGuildLevel.text = StringBuilder.StringFormat("Lv.{0}", _GuildBaseInfo.byGuildLevel);

        // Progress is measured within the current level: level threshold 1000, next threshold 2500
        // and guild exp 1600 give 600 / 1500 and a slider value of 0.4.
        byte byLevel = _GuildBaseInfo.byGuildLevel;
        byte byNextLevel = (byte)(byLevel + 1);

        NrTableGuild_Level_Exp Info = TableGuild_Level_Exp.Instance.GetGuild_Level_Exp(byLevel);
        NrTableGuild_Level_Exp NextInfo = TableGuild_Level_Exp.Instance.GetGuild_Level_Exp(byNextLevel);
        // If either level has no table row, for example the level after the last one, the label
        // reads MAX and the slider is full.
        if (null != Info && null != NextInfo)
        {
            long i64CurExp = _GuildBaseInfo.i64GuildExp - Info.i64GuildExp;
            long i64NeedExp = NextInfo.i64GuildExp - Info.i64GuildExp;

            m_lbGuildExp.text = StringBuilder.StringFormat("{0} / {1}", i64CurExp, i64NeedExp);
            m_sdGuildExp.value = ((float)i64CurExp / (float)i64NeedExp);
        }
        else
        {
            m_lbGuildExp.text = "MAX";
            m_sdGuildExp.value = 1.0f;
        }
        SetGuildAutoJoin(_GuildBaseInfo.byGuildAutoJoin);

        // The history and leave buttons show only for the user's own guild; the join button shows
        // only when viewing another guild while the user has none.
        if (User.Instance.GuildInfo.GetGuildID() > 0 &&
            _GuildBaseInfo.i64GuildID == User.Instance.GuildInfo.GetGuildID())
        {
            m_btGuildHistory.gameObject.SetActive(true);
            m_btGuildMemberDelete.gameObject.SetActive(true);
            m_btGuildJoin.gameObject.SetActive(false);
        }
        else
        {
            m_btGuildHistory.gameObject.SetActive(false);
            m_btGuildMemberDelete.gameObject.SetActive(false);
            if (User.Instance.GuildInfo.GetGuildID() <= 0)
            {
                m_btGuildJoin.gameObject.SetActive(true);
            }
            else
            {
                m_btGuildJoin.gameObject.SetActive(false);
            }
        }

		SetJoinCondition(_GuildBaseInfo);
    }

    /// <summary>
    /// Counts occupied slots among the first 30 entries, where an ID of 0 or less means empty, and
    /// shows the count against the capacity the level table gives for the guild level; the array
    /// must hold at least 30 entries.
    /// </summary>
    public void SetGuildMemberNum(cl_GuildBaseInfo _GuildBaseInfo, cl_GuildMemberInfo[] _GuildMemberInfo)
    {
        int i32Num = 0;
        for (int i = 0; i < 30; ++i)
        {
            if (_GuildMemberInfo[i].i64UserID <= 0)
                continue;
            i32Num++;
        }
        m_strText = TableText.Instance.GetTextByInterface("1987");
        m_strText = m_strText.Replace("@NowNum@", i32Num.ToString());
        m_strText = m_strText.Replace("@MaxNum@", TableGuild_Level_Exp.Instance.GetGuildMemberByLevel(_GuildBaseInfo.byGuildLevel).ToString());
        m_lbGuildMember.text = m_strText;
    }

    //## 어떤 Menu 선택할 지
    public void SetMenu(eTYPE eType)
    {
        // Shows only the chosen tab's panel, like SetType, then calls the per-tab setter; it does
        // not touch the toggles, the search inputs or the page bar.
        for (int i = 0; i < (int)eTYPE.MAX; ++i)
        {
            if (i == (int)eType)
            {
                m_tfMenu[i].gameObject.SetActive(true);
            }
            else
            {
                m_tfMenu[i].gameObject.SetActive(false);
            }
        }
        switch (eType)
        {
            case eTYPE.RECOMMAND:            
                SetRecommandInfo();
                break;            
            case eTYPE.MEMBERINFO:                
                SetMemberInfo();
                break;
            case eTYPE.RANK:                
                SetRankInfo();
                break;            
            case eTYPE.SEARCH:                
		        SetSearchInfo();
                break;
            case eTYPE.APPLICANTLIST:                
                SetApplicantInfo();
                break;
        }
    }
    #region Recommand
    void SetRecommandInfo()
    {

    }
    #endregion
    #region MemberInfo
    void SetMemberInfo()
    {

    }
    #endregion
    #region Rank
    void SetRankInfo()
    {
        
    }
    #endregion
    #region Search
    void SetSearchInfo()
    {
        
    }
    #endregion
    #region Applicant
    void SetApplicantInfo()
    {
        
    }
    #endregion
    //## 리스트 가져오기
    #region List
    public void SetGuildRecommandList(cl_GuildListInfo[] GuildListInfo, int i32PageIndex, int i32MaxPageIndex)
    {
        // Reply handler for recommendations: stores the paging values, refreshes the page label,
        // copies all ten received entries into the preallocated slots, then rebuilds the grid;
        // GuildListInfo must hold at least ten entries.
        m_i32PageIndex = i32PageIndex;
        m_i32MaxPageIndex = i32MaxPageIndex;
        SetPageInfo();
        for (int i = 0; i < 10; ++i)
        {
            m_GuildRecommandListInfo[i].AddInfo(GuildListInfo[i]);
        }
        ShowGuildRecommandList();
    }

    /// <summary>
    /// Activates the page bar whenever a paged reply arrives, so a search reply shows it even
    /// though SetType hid it for that tab.
    /// </summary>
    public void SetPageInfo()
    {        
        if (m_i32MaxPageIndex <= 0)
        {
            m_i32MaxPageIndex = 1;
        }
        m_lbPage.text = StringBuilder.StringFormat("{0}/{1}", m_i32PageIndex + 1, m_i32MaxPageIndex);

        m_tfPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Rebuild order: remove the grid rows counted by the old m_ListMenu entry, clear that list,
    /// build one row object per non-empty slot, then Init the grid with the list and prefab and
    /// insert the rows at index 0. RemoveRange must read Count before Clear runs, or it is asked to
    /// remove zero rows.
    /// </summary>
    public void ShowGuildRecommandList()
    {
        if (m_cgMenu[(int)eTYPE.RECOMMAND] != null)
        {
            m_cgMenu[(int)eTYPE.RECOMMAND].RemoveRange(0, m_ListMenu[(int)eTYPE.RECOMMAND].Count);
        }
        
        List<object> ListInfo = new List<object>();
        m_ListMenu[(int)eTYPE.RECOMMAND].Clear();

        for (int i = 0; i < 10; ++i)
        {
            if (m_GuildRecommandListInfo[i].i64GuildID <= 0)
                continue;
            UIGuildInfo_List.clGuildInfo_List GuildInfo_List = new UIGuildInfo_List.clGuildInfo_List();
            // Both list kinds route a row's apply action to OnClick_Applicant and its detail
            // action to OnClick_GuildDetailInfo; only the recommend list sets bRecommand to true.
            GuildInfo_List.OnClick = OnClick_Applicant;
            GuildInfo_List.OnClickDetailInfo = OnClick_GuildDetailInfo;
            GuildInfo_List._GuildListInfo = m_GuildRecommandListInfo[i];
            GuildInfo_List.bRecommand = true;
            ListInfo.Add(GuildInfo_List);
        }

        if (m_cgMenu[(int)eTYPE.RECOMMAND] != null)
        {
            m_cgMenu[(int)eTYPE.RECOMMAND].Init(m_ListMenu[(int)eTYPE.RECOMMAND], m_goMenu[(int)eTYPE.RECOMMAND]);
            m_cgMenu[(int)eTYPE.RECOMMAND].InsertRange(0, ListInfo);
            m_cgMenu[(int)eTYPE.RECOMMAND].CenterOnTarget(0, true);
        }
        // The scroll view position is reset even when the grid is null.
        m_svMenu[(int)eTYPE.RECOMMAND].ResetPosition();
    }
	
	/// <summary>
	/// Sends the apply request for a row's guild at once, with no confirm box and no button lock.
	/// </summary>
	void OnClick_Applicant(long i64GuildID)
    {        
        User.Instance.Send_GS_GUILD_MEMBER_APPLICANT_REQ(i64GuildID);
    }

    /// <summary>
    /// Reply handler for the ranking tab and ranking searches: copies ten entries into
    /// m_GuildListInfo. When one entry is the user's guild, its ranking and contribution are
    /// written into the cached base info and the left panel is redrawn so the two agree.
    /// </summary>
    public void SetGuildList(cl_GuildListInfo[] GuildListInfo, int i32PageIndex, int i32MaxPageIndex)
    {
        m_i32PageIndex = i32PageIndex;
        m_i32MaxPageIndex = i32MaxPageIndex;

        SetPageInfo();

        for (int i = 0; i < 10; ++i)
        {
            m_GuildListInfo[i].AddInfo(GuildListInfo[i]);

            if (m_GuildListInfo[i].i64GuildID == User.Instance.GuildInfo.m_GuildBaseInfo.i64GuildID)
            {
                User.Instance.GuildInfo.m_GuildBaseInfo.i16Ranking = m_GuildListInfo[i].i16Ranking;
                User.Instance.GuildInfo.m_GuildBaseInfo.i64GuildContribute = m_GuildListInfo[i].i64GuildContribute;
                SetGuildInfo(User.Instance.GuildInfo.m_GuildBaseInfo, User.Instance.GuildInfo.m_GuildMemberInfo);
            }
        }

        ShowGuildList();
    }

    /// <summary>
    /// The same rebuild as the recommend list, but into the RANK grid and with bRecommand set to
    /// false.
    /// </summary>
    public void ShowGuildList()
    {
        if (m_cgMenu[(int)eTYPE.RANK] != null)
        {
            m_cgMenu[(int)eTYPE.RANK].RemoveRange(0, m_ListMenu[(int)eTYPE.RANK].Count);
        }

        List<object> ListInfo = new List<object>();
        m_ListMenu[(int)eTYPE.RANK].Clear();

        for (int i = 0; i < 10; ++i)
        {
            if (m_GuildListInfo[i].i64GuildID <= 0)
                continue;
            UIGuildInfo_List.clGuildInfo_List GuildInfo_List = new UIGuildInfo_List.clGuildInfo_List();
            GuildInfo_List.OnClick = OnClick_Applicant;
            GuildInfo_List.OnClickDetailInfo = OnClick_GuildDetailInfo;
            GuildInfo_List._GuildListInfo = m_GuildListInfo[i];
            GuildInfo_List.bRecommand = false;
            ListInfo.Add(GuildInfo_List);
        }

        if (m_cgMenu[(int)eTYPE.RANK] != null)
        {
            m_cgMenu[(int)eTYPE.RANK].Init(m_ListMenu[(int)eTYPE.RANK], m_goMenu[(int)eTYPE.RANK]);
            m_cgMenu[(int)eTYPE.RANK].InsertRange(0, ListInfo);
            m_cgMenu[(int)eTYPE.RANK].CenterOnTarget(0, true);
        }
        m_svMenu[(int)eTYPE.RANK].ResetPosition();
    }

    /// <summary>
    /// The ranking tab's magnifier searches by leader type, while the search tab's searches by
    /// name; both go through GuildSearch.
    /// </summary>
    void OnClick_GuildRankSearch()
    {
        GuildSearch(m_ipRankSearch, eGUILD_SEARCH_TPYE.GUILD_SEARCH_LEADER_TYPE);
    }

    void OnClick_GuildSearch()
    {
        GuildSearch(m_ipSearch, eGUILD_SEARCH_TPYE.GUILD_SEARCH_NAME_TYPE);
    }

    /// <summary>
    /// Sends page 0 of a filtered guild list; an empty or filtered input returns early after
    /// GetGuildNameSearch has shown its notify.
    /// </summary>
    void GuildSearch(UIInput input, eGUILD_SEARCH_TPYE  eGuildSearchType)
    {
        string strGuildName = GetGuildNameSearch(input, true);
        if (strGuildName.Equals(string.Empty))
        {
            return;
        }
        if (User.Instance.Send_GS_GUILD_LIST_REQ(0, strGuildName, eGuildSearchType))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    /// <summary>
    /// The single-step arrows wrap around: with 5 pages, Prev from index 0 requests index 4, and
    /// Next from index 4 requests index 0.
    /// </summary>
    void OnClick_Prev_1()
    {
        int i32PageIndex = 0;
        i32PageIndex = m_i32PageIndex - 1;
        if (i32PageIndex < 0)
        {
            i32PageIndex = m_i32MaxPageIndex - 1;
        }
        SetPrevNext(i32PageIndex);
    }

    /// <summary>
    /// The ten-page jumps clamp instead of wrapping: from index 3, Prev_2 goes to 0; with 5 pages,
    /// Next_2 from index 3 computes 13 and is clamped to 4.
    /// </summary>
    void OnClick_Prev_2()
    {
        
        int i32PageIndex = 0;
        i32PageIndex = m_i32PageIndex - 10;
        if (i32PageIndex < 0)
        {
            i32PageIndex = 0;
        }
        SetPrevNext(i32PageIndex);
    }

    void OnClick_Next_1()
    {
        int i32PageIndex = 0;
        i32PageIndex = m_i32PageIndex + 1;
        if (i32PageIndex >= m_i32MaxPageIndex)
        {
            i32PageIndex = 0;
        }
        SetPrevNext(i32PageIndex);
    }

    void OnClick_Next_2()
    {
        int i32PageIndex = 0;
        i32PageIndex = m_i32PageIndex + 10;
        if (i32PageIndex >= m_i32MaxPageIndex)
        {
            i32PageIndex = m_i32MaxPageIndex - 1;
        }
        SetPrevNext(i32PageIndex);
    }

    /// <summary>
    /// Sends the page request for the open tab: recommendations, the unfiltered ranking, or the
    /// search tab's current name. The new index takes effect only when the reply calls a Set*List
    /// method, and other tabs send nothing.
    /// </summary>
    void SetPrevNext(int i32PageIndex)
    {
        switch (m_eType)
        {
            case eTYPE.RECOMMAND:


                if (User.Instance.Send_GS_GUILD_RECOMMAND_INFO_REQ(i32PageIndex))
                {
                    SetButtonEnable(false);
                    StartCoroutine("ButtonEnable", 1.0f);
                }

                break;
            case eTYPE.RANK:

                if (User.Instance.Send_GS_GUILD_LIST_REQ(i32PageIndex, string.Empty, eGUILD_SEARCH_TPYE.GUILD_SEARCH_NAME_TYPE))
                {
                    SetButtonEnable(false);
                    StartCoroutine("ButtonEnable", 1.0f);
                }

                break;
            case eTYPE.SEARCH:
                // The search text is read again and validated without notifies; if it is now empty
                // or filtered, a single notify is shown here instead.
                string strGuildName = GetGuildNameSearch(m_ipSearch, false);
                
                if (strGuildName.Equals(string.Empty))
                {
                    UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("266"), 2.5f, 0f);
                    return;
                }
                if (User.Instance.Send_GS_GUILD_LIST_REQ(i32PageIndex, strGuildName, eGUILD_SEARCH_TPYE.GUILD_SEARCH_NAME_TYPE))
                {
                    SetButtonEnable(false);
                    StartCoroutine("ButtonEnable", 1.0f);
                }
                break;
        }
    }
    /// <summary>
    /// Copies into m_GuildListInfo as the ranking reply does, but counts the non-empty incoming
    /// entries and shows a no-result notify when none arrived; the list is still redrawn so old
    /// rows disappear.
    /// </summary>
    public void SetGuildSearchList(cl_GuildListInfo[] GuildListInfo, int i32PageIndex, int i32MaxPageIndex)
    {
        m_i32PageIndex = i32PageIndex;
        m_i32MaxPageIndex = i32MaxPageIndex;

        SetPageInfo();

        int i32ViewCount = 0;
        for (int i = 0; i < 10; ++i)
        {
            m_GuildListInfo[i].AddInfo(GuildListInfo[i]);

            if (GuildListInfo[i].i64GuildID <= 0)
                continue;
            ++i32ViewCount;
        }
        if (i32ViewCount <= 0)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("250"), 2.5f, 0f);
        }
        ShowGuildSearchList();
    }

    public void ShowGuildSearchList()
    {
        if (m_cgMenu[(int)eTYPE.SEARCH] != null)
        {
            m_cgMenu[(int)eTYPE.SEARCH].RemoveRange(0, m_ListMenu[(int)eTYPE.SEARCH].Count);
        }

        List<object> ListInfo = new List<object>();
        m_ListMenu[(int)eTYPE.SEARCH].Clear();

        for (int i = 0; i < 10; ++i)
        {
            if (m_GuildListInfo[i].i64GuildID <= 0)
                continue;
            UIGuildInfo_List.clGuildInfo_List GuildInfo_List = new UIGuildInfo_List.clGuildInfo_List();
            GuildInfo_List.OnClick = OnClick_Applicant;
            GuildInfo_List.OnClickDetailInfo = OnClick_GuildDetailInfo;
            GuildInfo_List._GuildListInfo = m_GuildListInfo[i];
            GuildInfo_List.bRecommand = false;
            ListInfo.Add(GuildInfo_List);
        }
        if (m_cgMenu[(int)eTYPE.SEARCH] != null)
        {
            m_cgMenu[(int)eTYPE.SEARCH].Init(m_ListMenu[(int)eTYPE.SEARCH], m_goMenu[(int)eTYPE.SEARCH]);
            m_cgMenu[(int)eTYPE.SEARCH].InsertRange(0, ListInfo);
            m_cgMenu[(int)eTYPE.SEARCH].CenterOnTarget(0, true);
        }
        m_svMenu[(int)eTYPE.SEARCH].ResetPosition();
    }

    /// <summary>
    /// Sets the member red dot from NewMember before clearing that flag, so the dot reflects the
    /// state before this view. It then collects the occupied slots among the first 30, sorts them,
    /// and builds rows carrying all four member callbacks and the guild ID; the page bar is hidden
    /// and the count label refreshed.
    /// </summary>
    public void ShowGuildMemberInfo(cl_GuildBaseInfo _GuildBaseInfo, cl_GuildMemberInfo[] _GuildMemberInfo)
    {        
        CheckGuildMemberNotice();
        if (User.Instance.GuildInfo.NewMember)
        {
            User.Instance.GuildInfo.NewMember = false;
        }
        if (m_cgMenu[(int)eTYPE.MEMBERINFO] != null)
        {
            m_cgMenu[(int)eTYPE.MEMBERINFO].RemoveRange(0, m_ListMenu[(int)eTYPE.MEMBERINFO].Count);
        }

        List<object> ListInfo = new List<object>();
        m_ListMenu[(int)eTYPE.MEMBERINFO].Clear();
        m_GuildMemberInfoList.Clear();
        for (int i = 0; i < 30; ++i)
        {
            if (_GuildMemberInfo[i].i64UserID <= 0)
                continue;

            m_GuildMemberInfoList.Add(_GuildMemberInfo[i]);
        }
        // With zero or one member there is nothing to order, so the sort is skipped.
        if (m_GuildMemberInfoList.Count > 1)
        {
            m_GuildMemberInfoList.Sort(SortGuildMember);
        }
        for (int i = 0; i < m_GuildMemberInfoList.Count; ++i)
        {
            UIGuildRequest_List.clGuildRequest_List GuildRequest_List = new UIGuildRequest_List.clGuildRequest_List();
            GuildRequest_List.OnClick_Join = OnClick_Applicant_Join;
            GuildRequest_List.OnClick_Cancel = OnClick_Applicant_Cancel;
            GuildRequest_List.OnClick_Change = OnClick_Member_Change;
            GuildRequest_List.OnClick_Delete = OnClick_Member_Delete;

            GuildRequest_List._GuildMemberInfo = m_GuildMemberInfoList[i];
            GuildRequest_List.i64GuildID = _GuildBaseInfo.i64GuildID;
            ListInfo.Add(GuildRequest_List);
        }
        if (m_cgMenu[(int)eTYPE.MEMBERINFO] != null)
        {
            m_cgMenu[(int)eTYPE.MEMBERINFO].Init(m_ListMenu[(int)eTYPE.MEMBERINFO], m_goMenu[(int)eTYPE.MEMBERINFO]);
            m_cgMenu[(int)eTYPE.MEMBERINFO].InsertRange(0, ListInfo);
            m_cgMenu[(int)eTYPE.MEMBERINFO].CenterOnTarget(0, true);
        }
        m_svMenu[(int)eTYPE.MEMBERINFO].ResetPosition();
        m_tfPage.gameObject.SetActive(false);
        SetGuildMemberNum(_GuildBaseInfo, _GuildMemberInfo);
    }

    /// <summary>
    /// Accepts an applicant unless the user's guild already holds 30 members, the same slot count
    /// the member arrays use.
    /// </summary>
    void OnClick_Applicant_Join(long i64UserID)
    {
        if (User.Instance.GuildInfo.GetGuildMemberNum() >= 30)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("122"), 2.5f, 0f);
            return;
        }

        if (User.Instance.Send_GS_GUILD_MEMBER_JOIN_REQ(i64UserID))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    /// <summary>
    /// Refuses an applicant; a successful send locks the buttons for a second.
    /// </summary>
    void OnClick_Applicant_Cancel(long i64UserID)
    {
        if (User.Instance.Send_GS_GUILD_MEMBER_REFUSE_REQ(i64UserID))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    /// <summary>
    /// Opens the duty-change popup for a member of the user's guild; an ID that is not found there
    /// is only logged.
    /// </summary>
    void OnClick_Member_Change(long i64UserID)
    {
        cl_GuildMemberInfo _GuildMemberInfo = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(i64UserID);
        if (null == _GuildMemberInfo)
        {
            Debug.LogError("OnClick_Member_Change _GuildMemberInfo == null : " + i64UserID);
            return;
        }
        UIGuild_DutyChange pUI = UIFormManager.Instance.OpenUIForm<UIGuild_DutyChange>("Popup_GuildDutyChange");
        if (null != pUI)
        {
            pUI.SetMemberInfo(_GuildMemberInfo);
        }
    }

    /// <summary>
    /// Stores the target for MsgOKGuildMemberDelete, then asks for confirmation. The user's own ID
    /// means leaving, with the text chosen by cooldown and make-item data; any other ID means
    /// expelling, with the member's name in the text.
    /// </summary>
    void OnClick_Member_Delete(long i64UserID)
    {
        cl_GuildMemberInfo _GuildMemberInfo = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(i64UserID);
        if (null == _GuildMemberInfo)
        {
            Debug.LogError("OnClick_Member_Delete _GuildMemberInfo == null: " + i64UserID);
            return;
        }

        // Stored before either confirm box opens, so a second prompt before OK replaces it.
        m_i64GuildDeleteUserID = i64UserID;
        //  My 길드 탈퇴
        // 추방
        if (User.Instance.UserID == i64UserID)
        {
            cl_GuildMakeItemData MakeItemData = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
            long i64CoolTime = TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.GUILD_JOIN_COOLTIME);
            if (i64CoolTime > 0)
            {                
                if (MakeItemData == null)
                {
                    m_strText = TableText.Instance.GetTextByInterface("544");                    
                }
                else
                {
                    m_strText = TableText.Instance.GetTextByInterface("1929");                    
                }
                m_strText = m_strText.Replace("@Time@", i64CoolTime.ToString());
                
            }
            else
            {
                if (MakeItemData == null)
                {
                    m_strText = TableText.Instance.GetTextByInterface("2239") ;
                }
                else
                {
                    m_strText = TableText.Instance.GetTextByInterface("2240");                    
                }
            }
            UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("471"), m_strText, MsgOKGuildMemberDelete, null);
        }
        else
        {
            ShowMsgBoxGuildMemberDelete(_GuildMemberInfo);
        }        
    }

    void ShowMsgBoxGuildMemberDelete(cl_GuildMemberInfo _GuildMemberInfo)
    {
        m_strText = TableText.Instance.GetTextByInterface("525");
        m_strText = m_strText.Replace("@UserName@", _GuildMemberInfo.GetName());
        UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("1067"), m_strText, MsgOKGuildMemberDelete, null);
    }

    /// <summary>
    /// Sends removal for the stored ID; the same request covers leaving and expelling.
    /// </summary>
    void MsgOKGuildMemberDelete(GameObject go)
    {
        if (User.Instance.Send_GS_GUILD_MEMBER_DELETE_REQ(m_i64GuildDeleteUserID))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    /// <summary>
    /// Rebuilds the applicant grid from the first 20 cached applicant slots, skipping IDs of 0 or
    /// less. The rows get the same four callbacks as member rows but carry applicant info instead
    /// of member info, and no guild ID.
    /// </summary>
    public void ShowApplicantListInfo()
    {
        CheckGuildMemberNotice();
        CheckGuildAppilcantNotice();
        if (m_cgMenu[(int)eTYPE.APPLICANTLIST] != null)
        {
            m_cgMenu[(int)eTYPE.APPLICANTLIST].RemoveRange(0, m_ListMenu[(int)eTYPE.APPLICANTLIST].Count);
        }

        List<object> ListInfo = new List<object>();
        m_ListMenu[(int)eTYPE.APPLICANTLIST].Clear();
        for (int i = 0; i < 20; ++i)
        {
            if (User.Instance.GuildInfo.m_GuildApplicantInfo[i].i64UserID <= 0)
                continue;

            UIGuildRequest_List.clGuildRequest_List GuildRequest_List = new UIGuildRequest_List.clGuildRequest_List();
            GuildRequest_List.OnClick_Join = OnClick_Applicant_Join;
            GuildRequest_List.OnClick_Cancel = OnClick_Applicant_Cancel;
            GuildRequest_List.OnClick_Change = OnClick_Member_Change;
            GuildRequest_List.OnClick_Delete = OnClick_Member_Delete;
            GuildRequest_List._GuildApplicantInfo = User.Instance.GuildInfo.m_GuildApplicantInfo[i];

            ListInfo.Add(GuildRequest_List);
        }
        if (m_cgMenu[(int)eTYPE.APPLICANTLIST] != null)
        {
            m_cgMenu[(int)eTYPE.APPLICANTLIST].Init(m_ListMenu[(int)eTYPE.APPLICANTLIST], m_goMenu[(int)eTYPE.APPLICANTLIST]);
            m_cgMenu[(int)eTYPE.APPLICANTLIST].InsertRange(0, ListInfo);
            m_cgMenu[(int)eTYPE.APPLICANTLIST].CenterOnTarget(0, true);
        }
        m_svMenu[(int)eTYPE.APPLICANTLIST].ResetPosition();        
        m_tfPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the guild ID and opens a confirm box naming the guild; on OK, MsgOKGuildApplicant
    /// sends the apply request with the force flag.
    /// </summary>
    public void SetGuildApplicant(long i64GuildID, string strGuildName)
    {
        m_i64ApplicantGuildID = i64GuildID;
        TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByInterface("533"), "GuildName", strGuildName);
        UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("534"), m_strText, MsgOKGuildApplicant, null);
    }

    /// <summary>
    /// Takes the packet from the object pool, sends it directly through SendPacket rather than a
    /// User.Instance helper, and returns it to the pool right after sending.
    /// </summary>
    public void MsgOKGuildApplicant(GameObject go)
    {
        GS_GUILD_MEMBER_APPLICANT_REQ sPacket = ObjectPools.Acquire<GS_GUILD_MEMBER_APPLICANT_REQ>();
        sPacket.i64GuildID = m_i64ApplicantGuildID;
        sPacket.byForce = (byte)eGUILD_JOIN_FORCE_TYPE.GUILD_JOIN_FORCE;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ, sPacket);
        ObjectPools.Release(sPacket);
    }

    /// <summary>
    /// Orders by contribution high to low, then byClass high to low, then join date oldest first.
    /// Example: two members with contribution 500 and classes 2 and 1 put class 2 first; with equal
    /// classes, the smaller i64JoinDate comes first.
    /// </summary>
    public int SortGuildMember(cl_GuildMemberInfo _A, cl_GuildMemberInfo _B)
    {
        if (_B.i64Contribute == _A.i64Contribute)
        {
            if (_B.byClass == _A.byClass)
            {
                return _A.i64JoinDate.CompareTo(_B.i64JoinDate);
            }
            return _B.byClass.CompareTo(_A.byClass);
        }            
        return _B.i64Contribute.CompareTo(_A.i64Contribute);        
    }
    #endregion

    /// <summary>
    /// Returns the input text unchanged, or an empty string when it is empty or flagged by the
    /// special-character filter; the notify for both cases shows only when bNotify is true, so
    /// callers detect failure by the empty result.
    /// </summary>
    public string GetGuildNameSearch(UIInput input, bool bNotify)
    {
        string strGuildName = input.value;
        if (strGuildName.Equals(string.Empty))
        {
            if(bNotify) 
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("265"), 2.5f, 0f);
            return string.Empty;
        }
        if (InputUtility.IsFilterSpecialCharacters(strGuildName))
        {
            if(bNotify)
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("265"), 2.5f, 0f);
            return string.Empty;
        }
        return strGuildName;
    }

    /// <summary>
    /// The member tab's red dot follows GuildInfo.NewMember.
    /// </summary>
    public void CheckGuildMemberNotice()
    {
        if (User.Instance.GuildInfo.NewMember)
        {
            m_spMenuNotice[(int)eTYPE.MEMBERINFO].gameObject.SetActive(true);
        }
        else
        {
            m_spMenuNotice[(int)eTYPE.MEMBERINFO].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The applicant tab's red dot follows IsGuildApplicant.
    /// </summary>
    public void CheckGuildAppilcantNotice()
    {
        if (User.Instance.IsGuildApplicant())
        {
            m_spMenuNotice[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(true);
        }
        else
        {
            m_spMenuNotice[(int)eTYPE.APPLICANTLIST].gameObject.SetActive(false);
        }
    }

    #region Notice
    /// <summary>
    /// Opens the notice editor only for grade 3; SetGuildChangeNotice hides the button for other
    /// grades.
    /// </summary>
    void OnClick_ChangeNotice()
    {
        if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
        {
            UIFormManager.Instance.OpenUIForm<UIGuild_Notice>("GuildInfo_Notice");
        }
    }

    /// <summary>
    /// Writes the user's guild notice and, when it is empty, shows one placeholder label: the
    /// master label for grade 3, the member label otherwise. Both labels are hidden when a notice
    /// exists.
    /// </summary>
    public void SetGuildNotice()
    {
        if (m_lbGuildNotice == null)
            return;
        m_strText = TKString.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strGuildNotice);       
        if(User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
        {
            m_lbNoticeMember.gameObject.SetActive(false);

            if (m_strText == string.Empty)
            {
                m_lbNoticeMaster.gameObject.SetActive(true);
            }
            else
            {
                m_lbNoticeMaster.gameObject.SetActive(false);
            }
        }
        else
        {
            m_lbNoticeMaster.gameObject.SetActive(false);
            
            if (m_strText == string.Empty)
            {
                m_lbNoticeMember.gameObject.SetActive(true);
            }
            else
            {
                m_lbNoticeMember.gameObject.SetActive(false);
            }
        }
        m_lbGuildNotice.text = m_strText;
    }

    public void SetGuildChangeNotice()
    {
        if (m_btChangeGuildNotice == null)
            return;
        if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
        {
            m_btChangeGuildNotice.gameObject.SetActive(true);
        }
        else
        {
            m_btChangeGuildNotice.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Symbol
    /// <summary>
    /// Sets m_bGuildMark when the picker opens, not when a symbol is confirmed.
    /// </summary>
    void OnClick_SymbolCreate()
    {
        m_bGuildMark = true;
        UIFormManager.Instance.OpenUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
    }

    void OnClick_SymbolChange()
    {
        if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
        {
            UIFormManager.Instance.OpenUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
        }
    }

    /// <summary>
    /// Unpacks the six symbol bytes; for a user without a guild it also tells an open symbol picker
    /// to reset its preview.
    /// </summary>
    void SetGuildSymbol(cl_GuildBaseInfo GuildBaseInfo)
    {
        if (null != GuildBaseInfo)
        {
            SetGuildSymbol(
                    GuildBaseInfo.byGuildMark,
                    GuildBaseInfo.byGuildMarkColor,
                    GuildBaseInfo.byGuildOutline,
                    GuildBaseInfo.byGuildOutlineColor,
                    GuildBaseInfo.byGuildPattern,
                    GuildBaseInfo.byGuildPatternColor);

            if (User.Instance.GetGuildID() <= 0)
            {
                UIGuild_SelectSymbol ui = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
                if(ui != null)
                {
                    ui.ResetPreGuildSymbol();
                }
            }
        }
    }

    /// <summary>
    /// Draws a symbol into the create-panel sprites when the user has no guild and into the
    /// info-panel sprites otherwise, whoever's symbol it is. Each part's sprite name and hex color
    /// come from TableGuildSymbol by index, and the method returns early if the table or the target
    /// sprites are null.
    /// </summary>
    public void SetGuildSymbol(byte byGuildMark, byte byGuildMarkColor, byte byGuildOutline, byte byGuildOutlineColor, byte byGuildPattern, byte byGuildPatternColor)
    {
        TableGuildSymbol Instance = TableGuildSymbol.Instance;
        if (null == Instance)
            return;
        if (User.Instance.GetGuildID() <= 0)
        {
            if (m_CreateMark == null || m_CreateOutline == null || m_CreatePattern == null)
                return;

            m_CreateMark.spriteName = Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Mark, byGuildMark);

            m_CreateMark.color = StringUtility.GetColorToHex(TableGuildSymbol.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_MarkColor, byGuildMarkColor));
           

            m_CreateOutline.spriteName = Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Outline, byGuildOutline);
            m_CreateOutline.color = StringUtility.GetColorToHex(TableGuildSymbol.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_OutlineColor, byGuildOutlineColor));


            m_CreatePattern.spriteName = Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Pattern, byGuildPattern);
            m_CreatePattern.color = StringUtility.GetColorToHex(TableGuildSymbol.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_PatternColor, byGuildPatternColor));
        }
        else
        {
            if (m_ChangeMark == null || m_ChangeOutline == null || m_ChangePattern == null)
                return;

            m_ChangeMark.spriteName = Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Mark, byGuildMark);
            m_ChangeMark.color = StringUtility.GetColorToHex(TableGuildSymbol.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_MarkColor, byGuildMarkColor));

            m_ChangeOutline.spriteName = Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Outline, byGuildOutline);
            m_ChangeOutline.color = StringUtility.GetColorToHex(TableGuildSymbol.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_OutlineColor, byGuildOutlineColor));

            m_ChangePattern.spriteName = Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Pattern, byGuildPattern);
            m_ChangePattern.color = StringUtility.GetColorToHex(TableGuildSymbol.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_PatternColor, byGuildPatternColor));
        }
    }    
    #endregion
    #region GuildHistory

    void OnClick_GuildHistory()
    {
        UIFormManager.Instance.OpenUIForm<UIGuild_History>("Guild_History");
    }

    /// <summary>
    /// The history button's red dot follows GuildInfo.GuildHistory.
    /// </summary>
    public void CheckGuildHistoryNotice()
    {
        if (User.Instance.GuildInfo.GuildHistory)
        {
            m_spGuildHistoryNotice.gameObject.SetActive(true);
        }
        else
        {
            m_spGuildHistoryNotice.gameObject.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// The help page depends on membership: the create help without a guild, the info help with
    /// one.
    /// </summary>
    void BtnClick_HelpInfo() //도움말
    {
        int nIndex = 0;

        if (User.Instance.GetGuildID() <= 0)
        {
            nIndex = (int)eTEXTID.GUILD_CREATE_HELP; // 길드를 생성하지 못했을 때의 도움말
        }
        else
        {
            nIndex = (int)eTEXTID.GUILD_INFO_HELP; // 길드에 가입되있을 때의 도움말
        }
        

        UIHelpInfo ui = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
        if (ui != null)
        {
            ui.OpenHelpInfo(nIndex,false);
        }
    }

    /// <summary>
    /// Requests another guild's details; ShowOtherGuildInfo takes the matching detail ACK and
    /// switches the window to OTHER_GUILD.
    /// </summary>
    void OnClick_GuildDetailInfo(long i64GuildID)
    {
        if (User.Instance.Send_GS_GUILD_DETAIL_INFO_REQ(i64GuildID))
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }
    #region GuildManage
    /// <summary>
    /// Opens the settings popup only for grade 3.
    /// </summary>
    void OnClick_GuildManage()
    {
        if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
        {
            UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
        }
    }

    public void SetGuildAutoJoin(byte byGuildAutoJoin)
    {
        if (byGuildAutoJoin == 1)
        {
            m_lbAutoJoin.text = StringBuilder.Replace(TableText.Instance.GetTextByInterface("2230"),
                                                       "@method@", TableText.Instance.GetTextByInterface("2215"));
        }
        else
        {
            m_lbAutoJoin.text = StringBuilder.Replace(TableText.Instance.GetTextByInterface("2230"),
                                                       "@method@", TableText.Instance.GetTextByInterface("2216"));
        }
    }

    //## GuildID가 내 길드일 때만 동작
    public void SetGuildManage(long i64GuildID)
    {
        // Shows the manage button only when the guild shown is the user's own and the user is
        // grade 3.
        if (i64GuildID == User.Instance.GuildInfo.GetGuildID())
        {
            if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) == 3)
            {
                m_btGuildManage.gameObject.SetActive(true);
            }
            else
            {
                m_btGuildManage.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btGuildManage.gameObject.SetActive(false);
        }
    }
    #endregion
    #region ChangeMember
    /// <summary>
    /// Refreshes one row in place when a member's data changes, and only while the member tab is
    /// open. It scans m_ListMenu for the row whose bound UI has the user ID and calls SetInfo with
    /// that row's own data object, stopping at the first match; entries without a live UI row are
    /// skipped.
    /// </summary>
    public void ChangeGuildMmeberInfo(long i64UserID)
    {
        if (m_eType != eTYPE.MEMBERINFO)
        {
            return;
        }
        int i32MemberCount = m_ListMenu[(int)eTYPE.MEMBERINFO].Count;
        UIGuildRequest_List.clGuildRequest_List GuildRequest_List = null;
        for (int i = 0; i < i32MemberCount; ++i)
        {
            GuildRequest_List = (UIGuildRequest_List.clGuildRequest_List)m_ListMenu[(int)eTYPE.MEMBERINFO][i];
            if (GuildRequest_List == null || GuildRequest_List._UIGuildRequest_List == null)
                continue;
            if (GuildRequest_List._UIGuildRequest_List.m_i64UserID != i64UserID)
                continue;
            GuildRequest_List._UIGuildRequest_List.SetInfo(GuildRequest_List);
            return;
        }
    }
    #endregion

    public void ShowOtherGuildInfo(GS_GUILD_DETAIL_INFO_ACK ack)
    {
        // Copies the detail reply into m_OtherGuildBaseInfo for the join checks. It then switches
        // to the member tab and sets OTHER_GUILD so only that tab shows, draws the symbol, info,
        // members and introduction from the reply, and sets the title with OnClick_Close as its
        // back action, which later restores the user's own view.
        m_OtherGuildBaseInfo.AddInfo(ack._GuildBaseInfo);
        //길드 정보창 종료 하고 상세보기 창 시작
        SetMenu(eTYPE.MEMBERINFO);
        SetType(eTYPE.MEMBERINFO);
        SetStateInfo(eSTATE.OTHER_GUILD);
        SetGuildSymbol(ack._GuildBaseInfo);        
        SetGuildInfo(ack._GuildBaseInfo, ack._GuildMemberInfo);        
        ShowGuildMemberInfo(ack._GuildBaseInfo, ack._GuildMemberInfo);
        SetGuildIntroduce(ack._GuildBaseInfo.strIntroduce);        
        SetGuildManage(ack._GuildBaseInfo.i64GuildID);

        UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("2220"), OnClick_Close, name);
    }

    /// <summary>
    /// An empty introduction shows the default label instead.
    /// </summary>
    public void SetGuildIntroduce(char[] strIntroduce)
    {
        m_lbGuildIntroduce.text = TKString.NEWString(strIntroduce);
        if (m_lbGuildIntroduce.text == string.Empty)
        {
            m_lbGuildIntroduceDefault.gameObject.SetActive(true);
        }
        else
        {
            m_lbGuildIntroduceDefault.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies to the guild last shown in detail: it needs a positive ID, a leader level at least
    /// the guild's join level, and fight power at least its minimum. A successful send closes the
    /// detail view and returns to the user's own state.
    /// </summary>
    void OnClick_GuildJoin()
    {
        if (m_OtherGuildBaseInfo.i64GuildID <= 0)
            return;

        if (m_OtherGuildBaseInfo.i16JoinLevel > User.Instance.GetLeaderLevel())
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("365"), 2.5f, 0f);
            return;
        }

        if (m_OtherGuildBaseInfo.i32JoinFightPower > User.Instance.GetLeaderFightPower())
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("366"), 2.5f, 0f);
            return;
        }

        if (User.Instance.Send_GS_GUILD_MEMBER_APPLICANT_REQ(m_OtherGuildBaseInfo.i64GuildID))
        {
            OnClick_Close();
        }
    }
}
