/*
 * Drives a movable hero-detail panel inside the hero management screen, for the local player's own
 * heroes and for another user's profile. Init binds every control by name from a UIForm and then
 * wires button callbacks, so binding must finish before events are attached. SetHeroInfo copies
 * the chosen hero into _clHeroInfo; the stat, level, equipment-slot and inventory-tab builders all
 * read that shared copy, and _selectedTab keeps a tab from being rebuilt twice. The other-user
 * flow is SetOhterUserInfo, then AddOhterHeroList once per hero, then SetOhterHeroList; it fills
 * three parallel lists whose shared index ties each hero to its equipment and constellation data.
 * A second, bottom hero list sorts the local heroes by a chosen stat, with two delay timers polled
 * in UpdateForm.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MelreLix;
using static MelreLix.TimesUtility;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;
using ResourcesUtility = MelreLix.ResourcesUtility;
using Memory = Core.Memory;

/// <summary>
/// Panel built on CMovePanel. The base class supplies _trMovePanel, which _bindUIControls fills
/// first and then uses as the parent for most lookups. Nothing here works until Init has run,
/// because every UI field starts null and is assigned only there.
/// </summary>
public class UIHeroManagement_HeroInfo_CMovePanel : CMovePanel
{
    ///TabMenu-----------------------------------------
    private UIButton[] _btnMenuTab = new UIButton[(int)UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.eMax];
    /// <summary>
    /// The menu-tab arrays are parallel and indexed by eHERO_INFO_TAB (0 to 3), with eMax as their
    /// length. Index 3, the costume tab, is also moved on the z axis by _setHeroInfo.
    /// </summary>
    private UIToggle[] _tgMenuTab = new UIToggle[(int)UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.eMax];
    /// <summary>
    /// Tab labels are passed with _tgMenuTab to User.SetToggleLabel so the selected tab's label can
    /// be styled apart from the rest.
    /// </summary>
    private UILabel[] _lbMenuTab = new UILabel[(int)UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.eMax];

    ///TabMenu_Page2-----------------------------------
    private Transform[] _tfItemPosition = new Transform[9];
    /// <summary>
    /// Scroll view around the inventory grid. It must be bound before m_cgInventoryItem, because
    /// that grid is looked up under its transform.
    /// </summary>
    private UIScrollViewEx m_svInventoryItem;
    /// <summary>
    /// Grid showing the inventory items the current tab allows. SetItemList empties and refills it
    /// through m_ListInventoryItem.
    /// </summary>
    private ScrollGrid.CustomGrid m_cgInventoryItem;

    /// <summary>
    /// One wrapper per equipment slot, nine in all. The array index is the eEQUIPITEM_POSTYPE value
    /// given to InitInventoryItem. Slots 7 and 8 also host the costume cap and dress on/off
    /// buttons.
    /// </summary>
    private UIHeroManagement_HeroInfo_CMovePanel.InvenEquipItemInfo[] _invenEquipItemInfo = new UIHeroManagement_HeroInfo_CMovePanel.InvenEquipItemInfo[9];

    ///BaseInfo----------------------------------------
    Transform _trBaseInfo;
    /// <summary>
    /// Clicking it slides _trBaseInfo between m_vBaseInfoPos_Up and m_vBaseInfoPos_Down.
    /// </summary>
    UIButton _btnBaseInfo;
    /// <summary>
    /// Only one of the two arrows is shown at a time, and it records the slide state. An active up
    /// arrow means the block sits at the down position.
    /// </summary>
    UISprite _spArrow_Up;
    UISprite _spArrow_Down;

    UILabel _lbHeroName;
    UISprite _spHeroElement;
    UILabel _lbHeroLevel;
    UISlider _slHeroLevel;
    UILabel _lbHeroLevelPercent;
    UILabel _lbHeroStat_Attack;
    UILabel _lbHeroStat_Defense_Physical;
    UILabel _lbHeroStat_Defense_Magic;
    UILabel _lbHeroStat_HP;
    /// <summary>
    /// Six grade stars. _setHeroInfo lights the first GetGrade() of them, so grade 4 shows stars 1
    /// to 4.
    /// </summary>
    UISprite[] _spHeroGrade = new UISprite[6];
    UILabel _lbStat_BattlePower;
    /// <summary>
    /// Scroll view of the detail stat grid m_cgDetailStat. _setHeroDetailInfo resets it and cycles
    /// its active state after each rebuild.
    /// </summary>
    UIScrollViewEx m_svDetailStat;

    UIButton _btnHeroStory;
    UIButton _btnChangeWeapon;
    UIButton _btnPromotion;
    UIButton _btnShowCostumeCap;
    UIButton _btnShowCostumeDress;
    UIButton _btnShowHeroGet;
    /// <summary>
    /// Marker sprite inside the cap on/off button. Its active state is read as the current cap
    /// visibility by both _onClickShowCostumeCap and ShowCostume.
    /// </summary>
    UISprite _spShowCostumeCap;
    UISprite _spShowCostumeDress;
    /// <summary>
    /// The auto-equip and auto-unequip buttons are hidden on the costume tab and disabled together
    /// with the other action buttons by SetButtonEnable.
    /// </summary>
    UIButton _btAutoEquip;
    UIButton _btAutoUnEquip;

    /// <summary>
    /// Toggle on the same Btn_HeroInfo object as _btHeroInfo. SetOhterHeroList forces it on so the
    /// guild-info tab opens first.
    /// </summary>
    UIToggle _tgHeroInfo;

    /// <summary>
    /// The two tabs of the other-user view: _btHeroInfo shows the guild and record info, and
    /// _btUserHero shows that user's hero list.
    /// </summary>
    UIButton _btHeroInfo;
    UIButton _btUserHero;
    /// <summary>
    /// Inventory area for the player's own hero. SetHeroInfo shows it and SetOhterUserInfo hides
    /// it.
    /// </summary>
    Transform _trItemList;

    /// <summary>
    /// Root of the other-user view. _onClickEquipItem checks whether it is active in the hierarchy
    /// to choose between the other user's equip data and the local inventory.
    /// </summary>
    Transform _trOhterUserInfo;

    /// <summary>
    /// Block holding the other user's guild, maze, PVP and raid labels. _onClickHeroInfo shows it
    /// and _onClickUserHero hides it.
    /// </summary>
    Transform _trHeroInfo;

    UILabel _lbGuildName;
    UILabel _lbGuildClass;
    UILabel _lbClass;
    UILabel _lbContribution;
    UILabel _lbLastWeekContribution;
    UILabel _lbMaze;
    UILabel _lbPVP;
    UILabel _lbRaid;

    UIButton _btMailSend;
    UIButton _btFriendRequest;
    UIButton _btFriendlyMatch;
    
    /// <summary>
    /// Scroll view and grid for the other user's heroes. _objHeroItem is the card prefab both this
    /// grid and the bottom hero list are initialised with.
    /// </summary>
    UIScrollViewEx _svHeroList;
    ScrollGrid.CustomGrid _grHeroList;
    GameObject _objHeroItem;

    /// <summary>
    /// Id of the other user's leader hero. A hero with this id gets the other user's name as its
    /// title, and it is the only one whose 3D model receives equipment data.
    /// </summary>
    long _i64OhterUser_LeaderHeroID;
    /// <summary>
    /// Hero currently shown in the other-user view. Zero means none yet. _clickHeroList uses it to
    /// ignore repeated clicks, and _onClickEquipItem uses it to find that hero's equipment.
    /// </summary>
    long _i64ClickedHeroID = 0;
    string _strOhterUser_Name = string.Empty;

    /// <summary>
    /// Indexes _lbInfoTap and the tab number passed to SetToggleLabel. MAX is the array length.
    /// </summary>
    public enum eOTHER_USER_INFO_TAP
    { 
        USER_INFO = 0,
        HERO_INFO,
        MAX,
    };

    /// <summary>
    /// Backing list handed to _grHeroList.Init. Its Count is the number of cards RemoveRange drops
    /// before the next fill.
    /// </summary>
    private List<object> _listHeroInfoObject = new List<object>();
    /// <summary>
    /// These three lists run in parallel: AddOhterHeroList appends to all of them at once and
    /// ClearOhterHeroList empties all of them. Index i in each therefore describes the same hero,
    /// which SetOhterHeroList, _clickHeroList and _onClickEquipItem rely on.
    /// </summary>
    private List<clHeroInfo> _listHeroInfo = new List<clHeroInfo>();
    private List<clCHAR_EQUIPITEM_DATA> _listEquipData = new List<clCHAR_EQUIPITEM_DATA>();
    private List<clHeroConstellation> _listConstellationData = new List<clHeroConstellation>();

    /// <summary>
    /// Empty; all setup is done in Init.
    /// </summary>
    public UIHeroManagement_HeroInfo_CMovePanel()
    {

    }

    /// <summary>
    /// Entry point for the owning form. Controls are bound before events because BindEvent takes
    /// the bound buttons. The costume markers can only be set afterwards, since they are bound
    /// inside the costume buttons.
    /// </summary>
    public void Init(UIForm form)
    {
        _init(form);

        _bindUIControls(form);

        _bindUIEvents(form);

        // Card prefab used by both the other-user hero grid and the bottom hero list.
        _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/SolCard") as GameObject;

        // The cap and dress markers start from the visibility flags stored on User. This gives the
        // two toggle handlers a current state to flip.
        bool bShowCostume = true;
        bShowCostume = User.Instance.ShowCostumeCap();
        _spShowCostumeCap.gameObject.SetActive(bShowCostume);
        bShowCostume = User.Instance.ShowCostumeDress();
        _spShowCostumeDress.gameObject.SetActive(bShowCostume);
    }

    void _init(UIForm form)
    {
    }

    /// <summary>
    /// Resolves every UI field by object name. Calls that pass a transform first give the parent to
    /// look under. The order matters where one binding's result is the next binding's parent.
    /// </summary>
    void _bindUIControls(UIForm form)
    {
        ///[묶음] UI필드 / UI 객체 / object----------------------
        form.BindControl(                                       ref _trMovePanel				        ,"DLG_HeroInfo"			                                );
        form.BindControl(                                       ref _trBaseInfo				            ,"DLG_BaseInfo"			                                );
        form.BindControl(                                       ref _trItemList				            ,"DLG_ItemList"			                                );
        form.BindControl(                                       ref _trOhterUserInfo	                    ,"DLG_UserInfo_Other"                                   );

        form.BindControl(base._trMovePanel                      ,ref _lbHeroName                          ,"Label_SolName"                                          );
        form.BindControl(base._trMovePanel                      ,ref _spHeroElement                       ,"Sprite_Elemental"                                       );

        // Star names are 1-based: i = 0 binds "Sprite_Star01" and i = 5 binds "Sprite_Star06".
        for (int i = 0; i < _spHeroGrade.Length; i++)
            form.BindControl(base._trMovePanel                  ,ref _spHeroGrade[i]                      , StringBuilder.StringFormat("Sprite_Star0{0}", i + 1)    );

        form.BindControl(                                       ref _lbHeroLevel                           , "Label_Lv"                                           );
        form.BindControl(                                       ref _slHeroLevel                           , "Lv_Progress Bar"                                    );
        form.BindControl(                                       ref _lbHeroLevelPercent                    , "Label_LvNum"                                        );
        form.BindControl(                                       ref _lbHeroStat_Attack                     , "Label_Stat_Attack_num"                              );
        form.BindControl(                                       ref _lbHeroStat_Defense_Physical           , "Label_Stat_Pdefense_num"                            );
        form.BindControl(                                       ref _lbHeroStat_Defense_Magic              , "Label_Stat_Mdefense_num"                            );
        form.BindControl(                                       ref _lbHeroStat_HP                         , "Label_Stat_HP_num"                                  );
        form.BindControl(                                       ref _lbStat_BattlePower                    , "Label_DetailStat_BattlePower_num"                   );

        form.BindControl(                                       ref m_svDetailStat                         , "Scroll View DetailStat"                             );
        form.BindControl(                                       ref m_cgDetailStat                         , "Grid_DetailStat"                                    );

        // Sets the grid's maxPerLine to half the number of detail-stat table rows, rounded up. For
        // example, 13 rows give (13 + 1) / 2 = 7 and 12 rows give 6. The value is only set when
        // both the grid and its serialized info exist.
        if (( m_cgDetailStat != null ) && ( m_cgDetailStat._serializeInfo != null ))
        {
            List<NrTableDetatilStat_Info> listAllDetailStat = NrTSingleton<TableDetatilStat_Info>.Instance.GetListAlI();
            if ( listAllDetailStat != null )
            {
                m_cgDetailStat._serializeInfo.maxPerLine = (listAllDetailStat.Count + 1) / 2;
                
            }
        }

        form.BindControl(                                       ref m_svInventoryItem                      ,"Scroll View_Item"                                    );
        // Looks up the grid under the inventory scroll view's transform, so that scroll view has
        // to be bound just before.
        form.BindControl( m_svInventoryItem.transform           , ref m_cgInventoryItem                    ,"Grid_ItemList"                                       );

        form.BindControl(                                       ref _btnBaseInfo				           ,"Btn_BaseInfo"			                                 );

        form.BindControl(						                ref _spArrow_Up                            , "Sprite_Arrow_Up"                                     );
        form.BindControl(						                ref _spArrow_Down                          , "Sprite_Arrow_Down"                                   );

        ///[묶음] Tab-----------------------------------
        form.BindControl(base._trMovePanel                      , ref _btnMenuTab[ (int)eHERO_INFO_TAB.eWeapon  ]       ,"Btn_Weapon"                           );
        form.BindControl(base._trMovePanel                      , ref _tgMenuTab[ (int)eHERO_INFO_TAB.eWeapon	]       ,"Btn_Weapon"		                    );
        form.BindControl(base._trMovePanel                      , ref _lbMenuTab[ (int)eHERO_INFO_TAB.eWeapon	]       ,"Label_Weapon"		                    );

        form.BindControl(base._trMovePanel                      , ref _btnMenuTab[ (int)eHERO_INFO_TAB.eArmor	]       ,"Btn_Armor"			                );
        form.BindControl(base._trMovePanel                      , ref _tgMenuTab[ (int)eHERO_INFO_TAB.eArmor	]       ,"Btn_Armor"			                );
        form.BindControl(base._trMovePanel                      , ref _lbMenuTab[ (int)eHERO_INFO_TAB.eArmor	]       ,"Label_Armor"	                        );

        form.BindControl(base._trMovePanel                      , ref _btnMenuTab[ (int)eHERO_INFO_TAB.eAccessory] ,"Btn_Accessory"                      ); 
        form.BindControl(base._trMovePanel                      , ref _tgMenuTab[ (int)eHERO_INFO_TAB.eAccessory ] ,"Btn_Accessory"		                );
        form.BindControl(base._trMovePanel                      , ref _lbMenuTab[ (int)eHERO_INFO_TAB.eAccessory ] ,"Label_Accessory"	                );

        form.BindControl(base._trMovePanel                      , ref _btnMenuTab[ (int)eHERO_INFO_TAB.eCostume	]    ,"Btn_Costume"			                );
        form.BindControl(base._trMovePanel                      , ref _tgMenuTab[ (int)eHERO_INFO_TAB.eCostume	]    ,"Btn_Costume"			                );
        form.BindControl(base._trMovePanel                      , ref _lbMenuTab[	(int)eHERO_INFO_TAB.eCostume ]    ,"Label_Costume"	                    );

        
        // Sets up the nine equipment slots. A wrapper is created once, bound to "InventoryItem1"
        // through "InventoryItem9", given the slot position (index i cast to eEQUIPITEM_POSTYPE)
        // and pointed at _onClickEquipItem for clicks.
        for (int i = 0; i < 9; i++)
        {
            if (_invenEquipItemInfo[i] == null)
            {
                _invenEquipItemInfo[i] = new InvenEquipItemInfo();
            }
            form.BindControl(base._trMovePanel                      , ref _tfItemPosition[i]                , StringBuilder.StringFormat( "InventoryItem{0}", i + 1 ) );
            _invenEquipItemInfo[i].InitInventoryItem(_tfItemPosition[i], (eEQUIPITEM_POSTYPE)i);
            _invenEquipItemInfo[i].Click = _onClickEquipItem;
        }

        form.BindControl(                                       ref _btnChangeWeapon	                  ,"Btn_ChangeWeapon"                                      ); 
        form.BindControl(                                       ref _btnPromotion                         ,"Btn_Promotion"                                         ); 
        form.BindControl(                                       ref _btAutoEquip                          ,"Btn_Auto_Equip"		                                 ); 
        form.BindControl(                                       ref _btAutoUnEquip                        ,"Btn_Unequip"		                                     ); 
        form.BindControl(                                       ref _btnShowHeroGet                       ,"Btn_ShowHeroGet") ;

        // The costume buttons live inside slots 7 and 8, so those slot transforms must already be
        // bound. Each on-sprite is then found inside its button.
        form.BindControl(_tfItemPosition[7]                     , ref _btnShowCostumeCap                  ,"Btn_OnOff_01"                                         );
        form.BindControl(_tfItemPosition[8]                     , ref _btnShowCostumeDress                ,"Btn_OnOff_02"                                         );
        form.BindControl(_btnShowCostumeCap.transform           , ref _spShowCostumeCap                   ,"Background_On01"                                      );
        form.BindControl(_btnShowCostumeDress.transform         , ref _spShowCostumeDress                 ,"Background_On02"                                      );

        // Btn_HeroInfo is bound both as the toggle and as the button of the other-user info tab.
        form.BindControl(										ref _tgHeroInfo							,"Btn_HeroInfo"											);
        form.BindControl(										ref _btHeroInfo 						,"Btn_HeroInfo"											);
        form.BindControl(										ref _btUserHero							,"Btn_UserHero"											);


        // The other-user tab labels reuse the object names Label_Weapon and Label_Costume under
        // their own buttons.
        form.BindControl(_btHeroInfo.transform                  ,ref _lbInfoTap[0]                      ,"Label_Weapon"                                           );
        form.BindControl(_btUserHero.transform                  ,ref _lbInfoTap[1]                      ,"Label_Costume"                                          );


        form.BindControl(										ref _btMailSend							,"Btn_MailSend"											);
        form.BindControl(										ref _btFriendRequest					,"Btn_Friend"											);
        form.BindControl(										ref _btFriendlyMatch					,"Btn_friendlyMatch"									);

        // The other-user hero list is looked up under _trOhterUserInfo. The bottom list later
        // binds the same names under _trSolList.
        form.BindControl(										_trOhterUserInfo,ref _svHeroList		,"Scroll View_SolList"									);
        form.BindControl(										_trOhterUserInfo,ref _grHeroList		,"Grid_Sol"												);

        form.BindControl(										ref _trHeroInfo        					,"Hero_Info"											);

        form.BindControl(										_trHeroInfo, ref _lbGuildName			,"Label_GuildName"										);
        form.BindControl(										_trHeroInfo, ref _lbGuildClass			,"Label_GuildClass"										);
        form.BindControl(										_trHeroInfo, ref _lbClass				,"Label_Class"											);
        form.BindControl(										_trHeroInfo, ref _lbContribution		,"Label_Contribution"									);
        form.BindControl(										_trHeroInfo, ref _lbLastWeekContribution,"Label_LastWeekContribution"							);
        form.BindControl(										_trHeroInfo, ref _lbMaze					,"Label_Maze"											);
        form.BindControl(										_trHeroInfo, ref _lbPVP					,"Label_PVP"											);
        form.BindControl(										_trHeroInfo, ref _lbRaid					,"Label_Raid"											);

        // Prefabs that the detail-stat grid and the inventory grid instantiate for each entry.
        m_goDetailStat                                          = ResourceCache.LoadFromResources("Mobile/UI/Controls/DetailStat") as GameObject;
        m_goInventoryItem                                       = ResourceCache.LoadFromResources("Mobile/UI/Controls/UIHeroManagement_WearableItem") as GameObject;

        
        // End points of the base-info slide. Both share x = -303 and differ only in y, -71 when up
        // and -517.95 when down.
        m_vBaseInfoPos_Up                                       = new Vector3(-303.00f, -71.00f, 0.00f) ;
        m_vBaseInfoPos_Down                                     = new Vector3(-303.00f, -517.95f, 0.00f);

        // Left-side tabs switching between the base info block and the bottom hero list. The
        // button and toggle come from the same object.
        form.BindControl(_trMovePanel, ref _btnDefaultInfo, "Btn_Default", 0);
        form.BindControl(_trMovePanel, ref _togDefaultInfo, "Btn_Default", 0);

        form.BindControl(_trMovePanel, ref _btnHeroList, "Btn_HeroList", 0);
        form.BindControl(_trMovePanel, ref _togHeroList, "Btn_HeroList", 0);
        form.BindControl(_togHeroList.transform, ref _lbHeroList, "Label_Costume", 0);

        form.BindControl(_btnDefaultInfo.transform, ref _lbDefaultInfo, "Label_Weapon", 0);

        // The bottom hero list with its sort button, the current-filter label and the filter
        // option popup.
        form.BindControl(ref _trSolList, "DLG_SolList");
        form.BindControl(_trSolList, ref _btnHeroListOrder, "Btn_Order", 0);
        form.BindControl(_trSolList, ref _lbFilter, "Label_Order", 0);
        form.BindControl(_trSolList, ref _trFilterOption, "Filter_Option", 0);

        // Filter buttons are stored by eFilter value, so index 0 is ATTACK and index 6 is
        // POTENTIAL.
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.ATTACK], "Btn_Attack", 0);
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.DEFENCE], "Btn_Defence", 0);
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.FIGHTING_POWER], "Btn_FightingPower", 0);
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.LEVEL], "Btn_Level", 0);
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.LIFE], "Btn_Life", 0);
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.MAGIC_DEFENCE], "Btn_MagicDefence", 0);
        form.BindControl(_trFilterOption, ref _arrFilterBtns[(int)eFilter.POTENTIAL], "Btn_potential", 0);

        // Press_On sprites under each filter button. The positional indices 0 to 6 match the
        // eFilter order used when the buttons were stored.
        form.BindControl(_arrFilterBtns[0].transform, ref _arrPressOn[(int)eFilter.ATTACK], "Press_On", 0);
        form.BindControl(_arrFilterBtns[1].transform, ref _arrPressOn[(int)eFilter.DEFENCE], "Press_On", 0);
        form.BindControl(_arrFilterBtns[2].transform, ref _arrPressOn[(int)eFilter.FIGHTING_POWER], "Press_On", 0);
        form.BindControl(_arrFilterBtns[3].transform, ref _arrPressOn[(int)eFilter.LEVEL], "Press_On", 0);
        form.BindControl(_arrFilterBtns[4].transform, ref _arrPressOn[(int)eFilter.LIFE], "Press_On", 0);
        form.BindControl(_arrFilterBtns[5].transform, ref _arrPressOn[(int)eFilter.MAGIC_DEFENCE], "Press_On", 0);
        form.BindControl(_arrFilterBtns[6].transform, ref _arrPressOn[(int)eFilter.POTENTIAL], "Press_On", 0);

        // Press_Off sprites. FilterSetting shows Off on every button and then On only for the
        // selected one.
        form.BindControl(_arrFilterBtns[0].transform, ref _arrPressOff[(int)eFilter.ATTACK], "Press_Off", 0);
        form.BindControl(_arrFilterBtns[1].transform, ref _arrPressOff[(int)eFilter.DEFENCE], "Press_Off", 0);
        form.BindControl(_arrFilterBtns[2].transform, ref _arrPressOff[(int)eFilter.FIGHTING_POWER], "Press_Off", 0);
        form.BindControl(_arrFilterBtns[3].transform, ref _arrPressOff[(int)eFilter.LEVEL], "Press_Off", 0);
        form.BindControl(_arrFilterBtns[4].transform, ref _arrPressOff[(int)eFilter.LIFE], "Press_Off", 0);
        form.BindControl(_arrFilterBtns[5].transform, ref _arrPressOff[(int)eFilter.MAGIC_DEFENCE], "Press_Off", 0);
        form.BindControl(_arrFilterBtns[6].transform, ref _arrPressOff[(int)eFilter.POTENTIAL], "Press_Off", 0);

        // Button captions. FilterSetting copies the selected caption into _lbFilter.
        form.BindControl(_arrFilterBtns[0].transform, ref _arrLabel[(int)eFilter.ATTACK], "Label_Attack", 0);
        form.BindControl(_arrFilterBtns[1].transform, ref _arrLabel[(int)eFilter.DEFENCE], "Label_Defence", 0);
        form.BindControl(_arrFilterBtns[2].transform, ref _arrLabel[(int)eFilter.FIGHTING_POWER], "Label_FightingPower", 0);
        form.BindControl(_arrFilterBtns[3].transform, ref _arrLabel[(int)eFilter.LEVEL], "Label_Level", 0);
        form.BindControl(_arrFilterBtns[4].transform, ref _arrLabel[(int)eFilter.LIFE], "Label_Life", 0);
        form.BindControl(_arrFilterBtns[5].transform, ref _arrLabel[(int)eFilter.MAGIC_DEFENCE], "Label_MagicDefence", 0);
        form.BindControl(_arrFilterBtns[6].transform, ref _arrLabel[(int)eFilter.POTENTIAL], "Label_potential", 0);

        // The bottom list's grid, and the button that flips the sort direction.
        form.BindControl(_trSolList, ref _svHeroList_Bottom, "Scroll View_SolList", 0);
        form.BindControl(_trSolList, ref _grHeroList_Bottom, "Grid_Sol", 0);
        form.BindControl(_trSolList, ref _btnFilterToggle, "Btn_UpOrDown", 0);

        form.BindControl(_trSolList, ref _lbDown, "Label_Down", 0);

        // Slot sprite inside the filter popup. Clicking it closes the popup through
        // _btnClickCloseFilter.
        form.BindControl(_trFilterOption, ref _btnColliderBox, "Sprite_Slot", 0);

        // Both left tabs start visible. UpdateForm may hide the hero-list tab again in team-edit
        // modes or the friend view.
        if (null != _btnDefaultInfo)
            _btnDefaultInfo.gameObject.SetActive(true);

        if (null != _btnHeroList)
           _btnHeroList.gameObject.SetActive(true);
    }

	/// <summary>
	/// Attaches a callback to every bound button. Each callback is a parameterless method of this
	/// class, so this must run after _bindUIControls.
	/// </summary>
	void _bindUIEvents(UIForm form)
	{
        //TabSelect_Event
        form.BindEvent						(_btnMenuTab[ (int)eHERO_INFO_TAB.eWeapon   ], new EventDelegate.Callback(_onOpenWeapon));
		form.BindEvent						(_btnMenuTab[ (int)eHERO_INFO_TAB.eArmor    ], new EventDelegate.Callback(_onOpenArmor));
		form.BindEvent						(_btnMenuTab[ (int)eHERO_INFO_TAB.eAccessory], new EventDelegate.Callback(_onOpenAccessory));
		form.BindEvent						(_btnMenuTab[ (int)eHERO_INFO_TAB.eCostume  ], new EventDelegate.Callback(_onOpenCostume));
		
		form.BindEvent						(_btnBaseInfo				                , new EventDelegate.Callback(_onClickBaseInfo));
		form.BindEvent						(_btnChangeWeapon			                , new EventDelegate.Callback(_onClickChangeWeapon));
		form.BindEvent						(_btnPromotion                              , new EventDelegate.Callback(_onClickPromotion));
        form.BindEvent(_btAutoEquip                                                        , new EventDelegate.Callback(_onClickAutoEquip));
        form.BindEvent(_btAutoUnEquip                                                      , new EventDelegate.Callback(_onClickAutoUnEquip));
        form.BindEvent(_btnShowHeroGet                                                     , new EventDelegate.Callback(_onClickShowHeroGet));

        // Tabs of the other-user view, switching between guild info and the hero list.
        form.BindEvent						(_btHeroInfo                                , new EventDelegate.Callback(_onClickHeroInfo));
		form.BindEvent						(_btUserHero		                        , new EventDelegate.Callback(_onClickUserHero));

		// Actions aimed at the other user, each keyed on _strOhterUser_Name, or on the stored user
		// data for the match.
		form.BindEvent						(_btMailSend                                , new EventDelegate.Callback(_onClickMailSend));
		form.BindEvent						(_btFriendRequest                           , new EventDelegate.Callback(_onClickFriendRequest));
		form.BindEvent						(_btFriendlyMatch                           , new EventDelegate.Callback(_onClickFriendlyMatch));

        // Costume cap and dress visibility toggles. Each one disables its own button until
        // UpdateForm re-enables it.
        form.BindEvent						(_btnShowCostumeCap                         , new EventDelegate.Callback(_onClickShowCostumeCap));
        form.BindEvent						(_btnShowCostumeDress                       , new EventDelegate.Callback(_onClickShowCostumeDress));

        // Bottom hero list controls: tab switching, opening the filter popup, the seven filter
        // choices, sort direction and closing the popup.
        form.BindEvent(_btnDefaultInfo, new EventDelegate.Callback(_onClickDefaultInfo));
        form.BindEvent(_btnHeroList, new EventDelegate.Callback(_onClickHeroList));
        form.BindEvent(_btnHeroListOrder, new EventDelegate.Callback(_onClickOrder));
        form.BindEvent(_arrFilterBtns[(int)eFilter.ATTACK], new EventDelegate.Callback(_btnClickFilterAttack));
        form.BindEvent(_arrFilterBtns[(int)eFilter.DEFENCE], new EventDelegate.Callback(_btnClickFilterDeffence));
        form.BindEvent(_arrFilterBtns[(int)eFilter.FIGHTING_POWER], new EventDelegate.Callback(_btnClickFilterFightingPower));
        form.BindEvent(_arrFilterBtns[(int)eFilter.LEVEL], new EventDelegate.Callback(_btnClickFilterLevel));
        form.BindEvent(_arrFilterBtns[(int)eFilter.LIFE], new EventDelegate.Callback(_btnClickFilterLife));
        form.BindEvent(_arrFilterBtns[(int)eFilter.MAGIC_DEFENCE], new EventDelegate.Callback(_btnClickFilterMagicDefence));
        form.BindEvent(_arrFilterBtns[(int)eFilter.POTENTIAL], new EventDelegate.Callback(_btnClickFilterPotential));
        form.BindEvent(_btnFilterToggle, new EventDelegate.Callback(_btnClickFilterUpDown));

        form.BindEvent(_btnColliderBox, new EventDelegate.Callback(_btnClickCloseFilter));
    }

    /// <summary>
    /// Each call polls the two costume delay timers. When one fires, it is stopped and its button's
    /// enabled flag is flipped back, undoing the disable done by the click handler after the 0.2 s
    /// delay. In the two team-edit UI types, or in friend view, each call also hides the hero-list
    /// tab.
    /// </summary>
    public void UpdateForm()
    {
        if (_showBtnCostumeCapTime.CheckTime())
        {
            _showBtnCostumeCapTime.Stop();
            _btnShowCostumeCap.isEnabled = !_btnShowCostumeCap.isEnabled;
        }
        if (_showBtnCostumeDressTime.CheckTime())
        {
            _showBtnCostumeDressTime.Stop();
            _btnShowCostumeDress.isEnabled = !_btnShowCostumeDress.isEnabled;
        }

        //배틀팀에디트면 히어로 리스트 버튼을 비활성화하자
        if (foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.UIType == UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT ||
            foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.UIType == UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT ||
            _isFriendView)
        {
            _btnHeroList.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Set by the owner through _setFriendView and read only by UpdateForm to hide the hero-list
    /// tab.
    /// </summary>
    bool _isFriendView = false;
    public void _setFriendView(bool isFriendView)
    {
        _isFriendView = isFriendView;
    }

    /// <summary>
    /// An active up arrow means the block is at the down position, so it tweens up over 0.3 s and
    /// the arrows swap; otherwise it tweens back down. Style.Once plays the tween a single time.
    /// </summary>
    private void _onClickBaseInfo()
    {
        if (_spArrow_Up.gameObject.activeSelf == true)
        {
            _spArrow_Up.gameObject.SetActive(false);
            _spArrow_Down.gameObject.SetActive(true);

            TweenPosition tweenPos = TweenPosition.Begin(_trBaseInfo.gameObject, 0.3f, m_vBaseInfoPos_Up);
            tweenPos.style = UITweener.Style.Once;
        }
        else
        {
            _spArrow_Up.gameObject.SetActive(true);
            _spArrow_Down.gameObject.SetActive(false);

            TweenPosition tweenPos = TweenPosition.Begin(_trBaseInfo.gameObject, 0.3f, m_vBaseInfoPos_Down);
            tweenPos.style = UITweener.Style.Once;
        }
    }
    /// <summary>
    /// Sends the player to where this hero can be obtained. The hero's character row gives
    /// i32GetHero, which keys the shortcut table; the first four shortcut values are logged and
    /// passed to Process_MoveWorkPlace. A missing character row or a missing shortcut shows the
    /// same notice for 2.5 s.
    /// </summary>
    void _onClickShowHeroGet()
    {
        NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_clHeroInfo.Kind);
        if (tableCharInfo != null)
        {
            NrTableHero_Get_ShortCut tableShortCut = NrTSingleton<TableHero_Get_ShortCut>.Instance.GetShortCut(tableCharInfo.i32GetHero);

            if (tableShortCut != null)
            {   
                UnityEngine.Debug.Log( string.Format("드랍정보::{0}막,{1}장,{2}스테이지,난이도{3}", tableShortCut.Datas[0],
                    tableShortCut.Datas[1],tableShortCut.Datas[2],tableShortCut.Datas[3]) );

                User.Instance.Process_MoveWorkPlace(new int[] { tableShortCut.Datas[0], tableShortCut.Datas[1], tableShortCut.Datas[2], tableShortCut.Datas[3] });
            }
            else
                UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "133" ), 2.5f, 0 );
        }
        else
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "133" ), 2.5f, 0 );
    }
    /// <summary>
    /// Checks run in order: a content limit shows its own message, a hero at grade 6 or more gets a
    /// notice, and only otherwise does the promotion submenu open. Grade 6 matches the six grade
    /// stars.
    /// </summary>
    void _onClickPromotion()
    {
        if (NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.Promotion))
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<Hero_Contentlimit>.Instance.GetString(eHEROCONTENTLIMIT.Promotion), 2.5f, 0);
            return;
        }

        if (_clHeroInfo.GetGrade() >= 6)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("217"), 2.5f, 0);
            return;
        }
        
        foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_PROMOTION);	
	}

    /// <summary>
    /// Asks the server to auto-equip the current hero. A hero id of zero is ignored. The temple
    /// flag from IsDepravityTempleInfo is passed along. When the send succeeds, the action buttons
    /// are disabled and the HeroInfo form is asked to run its ButtonEnable coroutine with the value
    /// 5.
    /// </summary>
    void _onClickAutoEquip()
    {
        if (_clHeroInfo.i64HeroID == 0)
            return;

        if (User.Instance.SendHeroAutoEquip(_clHeroInfo.i64HeroID, eEQUIPITEM_POSTYPE.WEAPON, true, IsDepravityTempleInfo()))
        {
            UIHeroManagement_HeroInfo uiHeroManager = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4") as UIHeroManagement_HeroInfo;
            if (uiHeroManager != null)
            {
                SetButtonEnable(false);
                uiHeroManager.StartCoroutine("ButtonEnable", 5f);
            }
        }
    }

    /// <summary>
    /// Same flow for unequipping, except there is no hero-id check and no temple flag. The buttons
    /// are disabled only when the send succeeds and the HeroInfo form is found.
    /// </summary>
    void _onClickAutoUnEquip()
    {
        if (User.Instance.SendHeroAutoUnEquip(_clHeroInfo.i64HeroID, eEQUIPITEM_POSTYPE.WEAPON, true))
        {
            UIHeroManagement_HeroInfo uiHeroManager = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4") as UIHeroManagement_HeroInfo;
            if (uiHeroManager != null)
            {
                SetButtonEnable(false);
                uiHeroManager.StartCoroutine("ButtonEnable", 5f);
            }
        }
    }

	/// <summary>
	/// Shows the guild and record block, hides the hero list and styles the labels. SetToggleLabel
	/// gets null toggles, so only the labels change.
	/// </summary>
	void _onClickHeroInfo()
	{
		_trHeroInfo.gameObject.SetActive(true);
		_svHeroList.gameObject.SetActive(false);

        User.Instance.SetToggleLabel(null, _lbInfoTap, (int)eOTHER_USER_INFO_TAP.USER_INFO);

		return;
	}

	/// <summary>
	/// Shows the other user's hero list. The grid's full data list is sorted by rarity before
	/// RefreshData, so the cards redraw in that order, and then the first card is centred.
	/// </summary>
	void _onClickUserHero()
	{
		_trHeroInfo.gameObject.SetActive(false);
		_svHeroList.gameObject.SetActive(true);

        _grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoRarity);
        _grHeroList._initializer.RefreshData();
        _grHeroList.CenterOnTarget(0);


        User.Instance.SetToggleLabel(null, _lbInfoTap, (int)eOTHER_USER_INFO_TAP.HERO_INFO);
        
		return;
	}

	/// <summary>
	/// Fetches the mail form, puts it in write mode and fills the recipient with the other user's
	/// name, and only then opens it. Nothing happens if the form cannot be obtained.
	/// </summary>
	void _onClickMailSend()
	{
        UIMailInfo uiMailInfo = UIFormManager.Instance.GetUIForm<UIMailInfo>("Lobby_Community_MailInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if(uiMailInfo != null)
		{
			uiMailInfo.SetMailInfo(eMailInfoType.WriteMail);
			uiMailInfo.SetSendTarget(_strOhterUser_Name);
            UIFormManager.Instance.OpenUIForm<UIMailInfo>("Lobby_Community_MailInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
		return;
	}

	/// <summary>
	/// The other user is removed from the recommendation list only when the friend request was sent
	/// successfully.
	/// </summary>
	void _onClickFriendRequest()
	{
		if(User.Instance.FriendManager.Send_FriendRequest(_strOhterUser_Name) == true)
		{
			User.Instance.FriendManager.RemoveRecommandInfo(_strOhterUser_Name);
		}
		return;
	}

	void _onClickFriendlyMatch()
	{
		string strTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("2405");
		string strMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("2406");

		strMessage = strMessage.Replace("@name@", _strOhterUser_Name);
        UIFormManager.Instance.OpenMsgBox(strTitle, strMessage, _onStartFriendlyMatch);
	}

    /// <summary>
    /// Without a valid PVP team a notice is shown. Otherwise a practice-match request goes out for
    /// the target user id stored in m_OtherUserDetailData. The match lobby opens only if it is not
    /// already active; in that case both 3D models are hidden, the HeroInfo form is closed and this
    /// panel closes.
    /// </summary>
    void _onStartFriendlyMatch(GameObject go)
    {
        if(User.Instance.CheckTeamMember(eBattleStateType.eBattleStateType_PvPBattle) == false)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("207"), 2.5f, 0);
        }
        else
        {
            PROTOCOL.GAME.GS_AI_PVP_PRACTICE_BATTLE_MATCHING_REQ packet = new PROTOCOL.GAME.GS_AI_PVP_PRACTICE_BATTLE_MATCHING_REQ();
            packet.UserID = m_OtherUserDetailData.i64TargetUserID;

            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_AI_PVP_PRACTICE_BATTLE_MATCHING_REQ, packet);
            
            UIPVP_LobbyBattleMatch uiPVP_LobbyBattleMatch = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (false == uiPVP_LobbyBattleMatch.isActiveAndEnabled)
            {
                uiPVP_LobbyBattleMatch.Open();
                foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.SetViewLeader3DModel(false);
                foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.SetViewSoldier3DModel(false);

                UIFormManager.Instance.CloseUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                Close();
            }
        }
    }
    
	/// <summary>
	/// bShow is the opposite of the marker's current state, and the request is sent with !bShow,
	/// i.e. the current state. The marker itself is left for ShowCostume to change. The button is
	/// disabled and the 0.2 s timer started so UpdateForm can re-enable it.
	/// </summary>
	void _onClickShowCostumeCap()
	{
        bool bShow = !_spShowCostumeCap.gameObject.activeInHierarchy;

        User.Instance.Send_GS_USER_COMMON_ATB_REQ(!bShow, eUSER_COMMON_ATB_TYPE.SHOW_COSTUME_CAP);
        _btnShowCostumeCap.isEnabled = false;
        _showBtnCostumeCapTime.Set(0.2f);
        _showBtnCostumeCapTime.Play();
	}
	/// <summary>
	/// Dress counterpart of _onClickShowCostumeCap, with the same send, disable and 0.2 s re-enable
	/// sequence.
	/// </summary>
	void _onClickShowCostumeDress()
	{
        bool bShow = !_spShowCostumeDress.gameObject.activeInHierarchy;

        User.Instance.Send_GS_USER_COMMON_ATB_REQ(!bShow,eUSER_COMMON_ATB_TYPE.SHOW_COSTUME_DRESS);
        _btnShowCostumeDress.isEnabled = false;
        _showBtnCostumeDressTime.Set(0.2f);
        _showBtnCostumeDressTime.Play();
	}
    /// <summary>
    /// Flips a costume part's visibility on the leader actor. The new state is the opposite of the
    /// matching marker; for any other part it is true. The marker is updated only when
    /// partLoad.ShowCostume returns true, so a refused change leaves the UI as it was. Without a
    /// leader actor nothing happens.
    /// </summary>
    public void ShowCostume(PartSystem.ePartType part)
    {
        Actor actor = ActorManager.Instance.GetLeaderActor();
        if (actor != null)
        {
            bool bShow = true;
            if (part == PartSystem.ePartType.costume_cap)
            {
                bShow = !_spShowCostumeCap.gameObject.activeInHierarchy;
            }
            else if (part == PartSystem.ePartType.costume_dress)
            {
                bShow = !_spShowCostumeDress.gameObject.activeInHierarchy;
            }
            if (actor.partLoad.ShowCostume(bShow, part))
            {
                if (part == PartSystem.ePartType.costume_cap)
                {
                    _spShowCostumeCap.gameObject.SetActive(bShow);
                }
                else if (part == PartSystem.ePartType.costume_dress)
                {
                    _spShowCostumeDress.gameObject.SetActive(bShow);
                }
            }
        }
    }
	
    /// <summary>
    /// Enables or disables the five action buttons together. The auto-equip handlers call it with
    /// false while their request is pending.
    /// </summary>
    public void	SetButtonEnable(bool bEnable)
    {
        _btnChangeWeapon.isEnabled  = bEnable;
        _btnPromotion.isEnabled	  = bEnable;
        _btAutoEquip.isEnabled    = bEnable;
        _btAutoUnEquip.isEnabled  = bEnable;
        _btnShowHeroGet.isEnabled = bEnable;
    }

    /// <summary>
    /// The weapon-change and hero-get buttons are set to opposite states.
    /// </summary>
    public void	ChangeWeaponEnable( bool bEnable )
    {
        _btnChangeWeapon.isEnabled  = bEnable;
        _btnShowHeroGet.isEnabled = !bEnable;
    }

    public void ShowHeroGetEnable(bool bEnable)
    {        
        _btnShowHeroGet.isEnabled = bEnable;
    }

	
	/// <summary>
	/// Opens the weapon-change submenu through the management manager. The button is shown only for
	/// the local leader hero.
	/// </summary>
	void _onClickChangeWeapon()
	{
        foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenSubMenu( UIHeroManagement_Manager.eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_CHANGE_WEAPON );
	}

	/// <summary>
	/// Each tab handler styles the tab labels first and then rebuilds the slots and the item list
	/// for that tab.
	/// </summary>
	void _onOpenWeapon()
	{
        User.Instance.SetToggleLabel(_tgMenuTab, _lbMenuTab, (int)eHERO_INFO_TAB.eWeapon);

        _setTabMenu(eHERO_INFO_TAB.eWeapon);
	}

	void _onOpenArmor()
	{
        User.Instance.SetToggleLabel(_tgMenuTab, _lbMenuTab, (int)eHERO_INFO_TAB.eArmor);
        _setTabMenu(eHERO_INFO_TAB.eArmor);
	}
	void _onOpenAccessory()
	{
        User.Instance.SetToggleLabel(_tgMenuTab, _lbMenuTab, (int)eHERO_INFO_TAB.eAccessory);
        _setTabMenu(eHERO_INFO_TAB.eAccessory);
	}
	void _onOpenCostume()
	{
        User.Instance.SetToggleLabel(_tgMenuTab, _lbMenuTab, (int)eHERO_INFO_TAB.eCostume);
        _setTabMenu(eHERO_INFO_TAB.eCostume);
	}

    /// <summary>
    /// Rebuilds the current tab even though it has not changed. Clearing _selectedTab to None
    /// defeats the same-tab guard in _setTabMenu. If no tab was ever chosen, the saved value is
    /// eMax, which falls into the branch that empties the list.
    /// </summary>
    public void RefreshInventory()
    {
        eHERO_INFO_TAB iCurrentTab = _selectedTab;
        _selectedTab = UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.None;

        _setTabMenu(iCurrentTab);
    }

    /// <summary>
    /// Starts at eMax, which matches no tab, so the first _setTabMenu call always runs.
    /// </summary>
    UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB _selectedTab = UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.eMax;
    /// <summary>
    /// Does nothing when the tab is already selected. Otherwise it sets which equipment slots and
    /// auto buttons are visible and rebuilds the inventory list from items that fit the tab.
    /// </summary>
    private void _setTabMenu(eHERO_INFO_TAB eHeroTab)
    {
        if (_selectedTab == eHeroTab)
            return;
        
        _selectedTab = eHeroTab;
        {
            bool bActive = true;
            // On the costume tab only the CAP and DRESS slots are shown; on every other tab those
            // two are hidden and the rest shown.
            for (int i = 0; i < (int)eEQUIPITEM_POSTYPE.MAX; i++)
            {
                bActive = true;
                if (_selectedTab != UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.eCostume)
                {
                    if (i == (int)eEQUIPITEM_POSTYPE.CAP || i == (int)eEQUIPITEM_POSTYPE.DRESS)
                    {
                        bActive = false;
                    }
                }
                else
                {
                    bActive = false;
                    if (i == (int)eEQUIPITEM_POSTYPE.CAP || i == (int)eEQUIPITEM_POSTYPE.DRESS)
                    {
                        bActive = true;
                    }
                }

                _tfItemPosition[i].gameObject.SetActive(bActive);
            }

            // The auto-equip and auto-unequip buttons are shown on every tab but costume.
            // SetActive is called only when the state differs.
            bool bActiveAutoEquip = (_selectedTab != UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.eCostume) ? true : false;
            if (_btAutoEquip.gameObject.activeInHierarchy != bActiveAutoEquip)
            {
                _btAutoEquip.gameObject.SetActive(bActiveAutoEquip);
            }
            if (_btAutoUnEquip.gameObject.activeInHierarchy != bActiveAutoEquip)
            {
                _btAutoUnEquip.gameObject.SetActive(bActiveAutoEquip);
            }

        }

        // Weapon tab: keeps equipment-inventory items that have a positive unique, a known item
        // info and the WEAPON rank, and whose weapon type matches the current hero's character
        // row. The hero row is looked up per item, so if it is missing every item is skipped and
        // the list is empty.
        if (eHeroTab == eHERO_INFO_TAB.eWeapon)
        {
            m_ListItem.Clear();

            Teldetec.COMMON.ITEM[] items = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
            ITEM_INFO temp_Item_Info = null;
            NrTableCharInfo tableCharInfo = null;
            for (int i = 0; i < items.Length; i++)
            {
                // A unique of zero or less marks an empty inventory entry.
                if (items[i].i32ItemUnique <= 0)
                {
                    continue;
                }

                temp_Item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo(items[i].i32ItemUnique);
                if (temp_Item_Info == null)
                {
                    continue;
                }

                if (temp_Item_Info.GetItemRankType() != eITEM_RANK_TYPE.WEAPON)
                {
                    continue;
                }

                tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_clHeroInfo.Kind);
                if (tableCharInfo == null)
                {
                    continue;
                }

                if (tableCharInfo.eWeaponType != temp_Item_Info.GetWeaponType())
                {
                    continue;
                }

                m_ListItem.Add(items[i]);
            }

            SetItemList(m_ListItem);
        }
        else if (eHeroTab == eHERO_INFO_TAB.eArmor)
        {
            m_ListItem.Clear();

            Teldetec.COMMON.ITEM[] items = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
            ITEM_INFO temp_Item_Info = null;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].i32ItemUnique <= 0)
                {
                    continue;
                }

                temp_Item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo(items[i].i32ItemUnique);
                if (temp_Item_Info == null)
                {
                    continue;
                }

                if (temp_Item_Info.GetItemRankType() != eITEM_RANK_TYPE.DEFENSE)
                {
                    continue;
                }

                m_ListItem.Add(items[i]);
            }

            SetItemList(m_ListItem);
        }
        else if (eHeroTab == eHERO_INFO_TAB.eAccessory)
        {
            User.Instance.ItemInventory.GetItemsByItemPosTypeAndSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.NECKLACE, m_ListItem);
            SetItemList(m_ListItem);
        }
        else if (eHeroTab == eHERO_INFO_TAB.eCostume)
        {
            m_ListItem.Clear();

            Teldetec.COMMON.ITEM[] items = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_COSTUME);
            ITEM_INFO temp_Item_Info = null;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].i32ItemUnique <= 0)
                {
                    continue;
                }

                temp_Item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo(items[i].i32ItemUnique);
                if (temp_Item_Info == null)
                {
                    continue;
                }

                if (temp_Item_Info.GetItemRankType() != eITEM_RANK_TYPE.COSTUME)
                {
                    continue;
                }

                m_ListItem.Add(items[i]);
            }

            SetItemList(m_ListItem);
        }
        else
        {
            m_ListItem.Clear();

            SetItemList(m_ListItem);
        }
    }


    /// <summary>
    /// Backing list handed to the inventory grid's Init. Its Count tells RemoveRange how many old
    /// cards to drop.
    /// </summary>
    List<object> m_ListInventoryItem = new List<object>();
    /// <summary>
    /// Reused buffer for the items a tab selects. Each tab branch clears and refills it before
    /// SetItemList.
    /// </summary>
    List<ITEM> m_ListItem = new List<ITEM>();
    /// <summary>
    /// Replaces the grid contents with one card per item. Items with id 0 or unknown info are
    /// skipped. Each card is flagged as blocked when the temple room is open and the item is
    /// disabled there. Its click opens a comparison if the hero already has something in that
    /// item's slot, and a plain detail view otherwise. Cards are sorted with SortItem before
    /// insertion, and the grid is centred on the first one.
    /// </summary>
    private void SetItemList(List<ITEM> _ListItem)
    {
        if ( m_cgInventoryItem != null ) m_cgInventoryItem.RemoveRange(0, m_ListInventoryItem.Count );
        m_ListInventoryItem.Clear();

        List<object> listItemInfo = new List<object>();

        for ( short siCount = 0 ; siCount < _ListItem.Count ; siCount++ )
        {
            if (_ListItem[siCount].i64ItemID == 0)
                continue;

            UIHeroManagement_WearableItem.WearableItemInfo WearableItemInfo = new UIHeroManagement_WearableItem.WearableItemInfo();
            WearableItemInfo.clItem.AddItem( _ListItem[siCount] );
            WearableItemInfo.heroInfo.Set(_clHeroInfo);

            WearableItemInfo.IsBlockStateDT = false;
            if (IsDepravityTempleInfo() && User.Instance.m_NewDepravityTempleManager.IsDisableItem(_ListItem[siCount].i64ItemID))
            {
                WearableItemInfo.IsBlockStateDT = true; 
            }

            ITEM_INFO tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_ListItem[siCount].i32ItemUnique);
            if (tempItemInfo == null)
                continue;
             
            // A pooled ITEM receives the hero's current item for the slot this item type belongs
            // to. A non-zero unique means the slot is occupied. The ITEM is released as soon as
            // that flag is read.
            ITEM swapItem = Memory.ObjectPools.Acquire<ITEM>();
            User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_clHeroInfo.i64HeroID, Define_Item.GetEquipPosTypeByItemType(tempItemInfo.eItemType), ref swapItem);
            bool bIsEquipItem = false;
            if (swapItem.i32ItemUnique != 0) bIsEquipItem = true;
            Memory.ObjectPools.Release(swapItem);

            if (bIsEquipItem == true)
                WearableItemInfo.OnClick	 = BtnClick_CompareItem;
            else
			    WearableItemInfo.OnClick	 = BtnClick_ItemCard;

            listItemInfo.Add(WearableItemInfo);
        }
        listItemInfo.Sort(SortItem);
        if (m_cgInventoryItem != null)
        {
            m_cgInventoryItem.Init(m_ListInventoryItem, m_goInventoryItem);
            m_cgInventoryItem.InsertRange(0, listItemInfo);
            m_cgInventoryItem.CenterOnTarget(0);
        }

        m_svInventoryItem.ResetPosition();

        return;
    }

    /// <summary>
    /// Comparer for the inventory cards. Higher grade comes first, then higher rank, then the lower
    /// equip-slot type, and for the same slot the higher value from GetFightPowerByAddItem for the
    /// hero. For example, grades 5 and 4 put 5 first; equal grade and rank with slot types 0 and 2
    /// put 0 first. Pairs with a null card or unknown item info compare as equal.
    /// </summary>
    public int SortItem(object _A, object _B)
    {
        UIHeroManagement_WearableItem.WearableItemInfo objA = (UIHeroManagement_WearableItem.WearableItemInfo)_A;
        UIHeroManagement_WearableItem.WearableItemInfo objB = (UIHeroManagement_WearableItem.WearableItemInfo)_B;

        if (objA == null || objB == null)
            return 0;

        ITEM_INFO tempItemInfoA = NrTSingleton<ItemManager>.Instance.GetItemInfo(objA.clItem.i32ItemUnique);
        ITEM_INFO tempItemInfoB = NrTSingleton<ItemManager>.Instance.GetItemInfo(objB.clItem.i32ItemUnique);

        if (tempItemInfoA == null || tempItemInfoB == null)
            return 0;

        if (objB.clItem.byItemGrade == objA.clItem.byItemGrade)
        {
            if (objB.clItem.byItemRank == objA.clItem.byItemRank)
            {
                if (Define_Item.GetEquipPosTypeByItemType(tempItemInfoB.eItemType) == Define_Item.GetEquipPosTypeByItemType(tempItemInfoA.eItemType))
                {
                    int iAFightPower = CBattleManager.Instance.GetFightPowerByAddItem(_clHeroInfo.i64HeroID, objA.clItem);
                    // B is compared against A, which reverses the order, so the larger fight power
                    // sorts first.
                    return CBattleManager.Instance.GetFightPowerByAddItem(_clHeroInfo.i64HeroID, objB.clItem).CompareTo(iAFightPower);
                }
                    
                return (Define_Item.GetEquipPosTypeByItemType(tempItemInfoA.eItemType).CompareTo(Define_Item.GetEquipPosTypeByItemType(tempItemInfoB.eItemType)));
            }

            return objB.clItem.byItemRank.CompareTo(objA.clItem.byItemRank);
        }

        return objB.clItem.byItemGrade.CompareTo(objA.clItem.byItemGrade);
    }

    /// <summary>
    /// Opens the detail view in compare mode. It shows the clicked item next to the item the hero
    /// wears in the same slot, the hero's current equipment ability, and the ability after swapping
    /// in the clicked item. It requires a hero id, a non-zero unique and known item info. All three
    /// pooled objects are released after the view has been filled.
    /// </summary>
    private void BtnClick_CompareItem(ITEM item)
    {
        if (_clHeroInfo.i64HeroID == 0)
            return;

        if ( item.i32ItemUnique == 0 )
            return;

        ITEM_INFO tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
        if (tempItemInfo == null)
            return;

        UIItemDetailViewManager uiItemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)") as UIItemDetailViewManager;
        if (uiItemDetailView != null )
        {
            NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_clHeroInfo.Kind);
            ITEM currItem = Memory.ObjectPools.Acquire<ITEM>();
            uiItemDetailView.SelectHeroSerial = _clHeroInfo.i64HeroID;

            eEQUIPITEM_POSTYPE postype = Define_Item.GetEquipPosTypeByItemType(tempItemInfo.eItemType);

            User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_clHeroInfo.i64HeroID, postype, ref currItem );
            uiItemDetailView.SetItemCompare(item, currItem, tableCharInfo.eWeaponType, postype);

            ITEM_ABILITY equipItemAbillity = Memory.ObjectPools.Acquire<ITEM_ABILITY>();
            User.Instance.ItemInventory.GetEquipItemAbility(_clHeroInfo.i64HeroID, equipItemAbillity);

            ITEM_ABILITY changeItemAbillity = Memory.ObjectPools.Acquire<ITEM_ABILITY>();
            User.Instance.ItemInventory.GetChangeEquipItemAbility(_clHeroInfo.i64HeroID, currItem.i64ItemID, item, changeItemAbillity);

            uiItemDetailView.SetCompareAbillity(changeItemAbillity, equipItemAbillity);

            Memory.ObjectPools.Release(currItem);
            Memory.ObjectPools.Release(equipItemAbillity);
            Memory.ObjectPools.Release(changeItemAbillity);
        }
    }

    /// <summary>
    /// Opens the plain detail view in NORMAL state for an item whose slot on the hero is empty,
    /// with no weapon type passed.
    /// </summary>
    private void BtnClick_ItemCard(ITEM item)
    {
        ITEM_INFO tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
        if (tempItemInfo == null)
            return;

        UIItemDetailViewManager uiItemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)") as UIItemDetailViewManager;
        if (uiItemDetailView != null)
        {
            uiItemDetailView.SelectHeroSerial = _clHeroInfo.i64HeroID;
            uiItemDetailView.SetInfo( item, Define_Item.GetEquipPosTypeByItemType(tempItemInfo.eItemType), eWEAPON_TYPE.WEAPON_NONE, UIItemDetailViewManager.eWINDOW_STATE.NORMAL);
        }
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool ShowEffectSellItem()
    {
        return true;
    }
    public void SetSellItem( ITEM _Item)
    { 
    }

    /// <summary>
    /// Pushes a new state attribute for one item id into both places it may appear: the first
    /// equipment slot holding it, and the first inventory card holding it. The card's stored item
    /// is updated as well as its UI.
    /// </summary>
    public void RefreshItemInfo( System.Int64 i64ItemID, System.Int64 i64StateAtb )
    {
        for ( int i = 0; i < _invenEquipItemInfo.Length; ++i )
        {
            if ( _invenEquipItemInfo[i] == null ) continue;

            if ( _invenEquipItemInfo[i]._item.ItemID == i64ItemID )
            {
                _invenEquipItemInfo[i]._item.RefreshItemInfo(i64ItemID, i64StateAtb );
                break;
            }
        }
        
        
        UIHeroManagement_WearableItem.WearableItemInfo uiItem = null;
        for ( int i = 0; i < m_ListInventoryItem.Count; ++i )
        {	
            uiItem = m_ListInventoryItem[i] as UIHeroManagement_WearableItem.WearableItemInfo;
            if ( uiItem == null ) continue;

            if (uiItem.clItem.i64ItemID != i64ItemID)
                continue;

            uiItem.clItem.i64StateAtb = i64StateAtb;
            uiItem._UIHeroManagement_WearableItem.RefreshItemInfo(i64ItemID, i64StateAtb);
            break;
        }
    }

    /// <summary>
    /// Fills the panel for one of the player's own heroes and switches to the inventory layout. The
    /// order matters: _setHeroInfo copies the hero into _clHeroInfo, which the detail, equipment
    /// and weapon-tab steps all read.
    /// </summary>
    public void SetHeroInfo(clHeroInfo heroInfo)
    {
        _selectedTab = UIHeroManagement_HeroInfo_CMovePanel.eHERO_INFO_TAB.None;  // 이거 없으면 현재 탭 다름으로 판정되서 무기, 인벤토리 셋팅이 제대로 처리 안 됨
        _trItemList.gameObject.SetActive(true);
        _trOhterUserInfo.gameObject.SetActive(false);

        _setHeroInfo(heroInfo);
        _setHeroDetailInfo();
        SetHeroEquipInfo(heroInfo.i64HeroID);
        _onOpenWeapon();
    }

    /// <summary>
    /// Fills the other-user view from server data: stores it, switches layouts, resets the clicked
    /// hero and writes the guild and record labels. An empty guild name shows "-" for guild and
    /// contribution, a guild class of 0 or less shows "-", and a maze floor of 0 shows "-" instead
    /// of the floor text. The hero lists are cleared here, so AddOhterHeroList and SetOhterHeroList
    /// must come after this call.
    /// </summary>
    public void SetOhterUserInfo(OTHER_USER_DETAIL_DATA userData)
    {
        m_OtherUserDetailData.Set ( userData );
        _trItemList.gameObject.SetActive(false);
        _trOhterUserInfo.gameObject.SetActive(true);
        _i64ClickedHeroID = 0;
        _strOhterUser_Name = TKString.NEWString(userData.strName);
        _i64OhterUser_LeaderHeroID = userData.i64LeaderHeroID;

        if ( TKString.NEWString( userData.strGuildName ) != string.Empty )
        {
            _lbGuildName.text = StringBuilder.StringFormat("Lv.{0} {1}", userData.byGuildLevel, TKString.NEWString( userData.strGuildName ));
            _lbContribution.text = StringUtility.ConvertStringToMoney(userData.i64GuildContribute);
            
        }
        else
        {
            _lbGuildName.text = "-";
            _lbContribution.text = "-";
        }

        _lbLastWeekContribution.gameObject.SetActive(false);

        if (userData.byGuildClass <= 0)
        {
            _lbClass.text = "-";
        }
        else
        {
            _lbClass.text = User.Instance.GetStringByGuildMemberClass(userData.byGuildClass);
        }

        _lbGuildClass.text = User.Instance.GetGuildGradeName(userData.byGuildMemberGrade);

        if (userData.i32MazeClearFloor != 0)
        {
            string strTextFloor = NrTSingleton<TableText>.Instance.GetTextByInterface("1659");
            _lbMaze.text = strTextFloor.Replace("@count@", userData.i32MazeClearFloor.ToString());
        }
        else
        {
            _lbMaze.text = "-";
        }

        _lbPVP.text = StringBuilder.StringFormat("{0}", userData.i64PVPPoint);
        _lbRaid.text = StringBuilder.StringFormat("{0}", userData.i64RaidPoint);

        ClearOhterHeroList();
        // Slots 0 to 6 are shown and the two costume slots 7 and 8 are hidden for another user.
        for (int i = 0; i < 7; ++i)
        {
            _tfItemPosition[i].gameObject.SetActive(true);
        }
        for (int i = 7; i < 9; ++i)
        {
            _tfItemPosition[i].gameObject.SetActive(false);
        }

        // When PVP is content-limited, the match button is hidden and mail and friend move to a
        // two-button layout at x -106.1 and 115.9. Otherwise the three-button layout uses x -2.9
        // and 190.1. All share y = -312.7.
        if (NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.PVP))
        {
            _btFriendlyMatch.gameObject.SetActive(false);

            _btMailSend.transform.localPosition = new Vector3(-106.10f, -312.70f, 0);
            _btFriendRequest.transform.localPosition = new Vector3(115.90f, -312.70f, 0);
        }
        else
        {
            _btFriendlyMatch.gameObject.SetActive(true);

            _btMailSend.transform.localPosition = new Vector3(-2.9f, -312.70f, 0);
            _btFriendRequest.transform.localPosition = new Vector3(190.10f, -312.70f, 0);
        }
    }

    /// <summary>
    /// Returns the stored other-user data that SetOhterUserInfo filled.
    /// </summary>
    public OTHER_USER_DETAIL_DATA GetOtherUserInfo()
    {
        return m_OtherUserDetailData;
    }

    /// <summary>
    /// Shows one of the other user's heroes. Passing non-null equipment data makes each step take
    /// its other-user branch instead of reading the local inventory.
    /// </summary>
    void _SetOhterHeroInfo(clHeroInfo heroInfo, clCHAR_EQUIPITEM_DATA equipData, clHeroConstellation heroConstellation)
    {
        _setHeroInfo(heroInfo, equipData, heroConstellation);
        _setHeroDetailInfo(equipData, heroConstellation);
        _setHeroEquipInfo(heroInfo, equipData);
    }

    /// <summary>
    /// Linear search of the other user's heroes. Returns the first hero with the id, or null when
    /// none matches.
    /// </summary>
    public clHeroInfo GetOtherHeroInfo(long i64HeroID)
    {
        for (int i = 0; i < _listHeroInfo.Count; ++i)
        {
            if (_listHeroInfo[i].i64HeroID != i64HeroID)
                continue;

            return _listHeroInfo[i];
        }
        return null;
    }

    /// <summary>
    /// Same search over the equipment list. It compares each entry's own i64HeroID, not the list
    /// index.
    /// </summary>
    public clCHAR_EQUIPITEM_DATA GetOtherCharEquipItemData(long i64HeroID)
    {
        for(int i = 0; i < _listEquipData.Count; ++i)
        {
            if (_listEquipData[i].i64HeroID != i64HeroID)
                continue;

            return _listEquipData[i];
        }
        return null;
    }

    /// <summary>
    /// All three lists are cleared together so their indexes stay aligned.
    /// </summary>
    public void ClearOhterHeroList()
    {
        _listHeroInfo.Clear();
        _listEquipData.Clear();
        _listConstellationData.Clear();
    }

    /// <summary>
    /// Appends to all three lists at once. This keeps index i in each list pointing at the same
    /// hero.
    /// </summary>
    public void AddOhterHeroList(clHeroInfo heroInfo, clCHAR_EQUIPITEM_DATA equipData, clHeroConstellation heroConstellation)
    {
        clHeroInfo clInfo = heroInfo;
        clCHAR_EQUIPITEM_DATA clEquipData = equipData;

        _listHeroInfo.Add(clInfo);
        _listEquipData.Add(clEquipData);
        _listConstellationData.Add(heroConstellation);
    }

    /// <summary>
    /// Builds the other user's hero cards. The scroll view is activated so the grid can be filled,
    /// old cards are removed by the backing list's count, and one card is created per hero. When a
    /// hero matches the leader id, it is shown on the panel, its 3D model gets the equipment data
    /// and it becomes the clicked hero. At the end the list is hidden again and the info tab is
    /// selected.
    /// </summary>
    public void SetOhterHeroList()
    {
        _svHeroList.gameObject.SetActive(true);

        if (_grHeroList != null) _grHeroList.RemoveRange(0, _listHeroInfoObject.Count);

        List<object> insertHeroInfo = new List<object>();
        for (int i = 0; i < _listHeroInfo.Count; ++i)
        {
            byte byBattleSlot = 0;
            // The battle slot comes from the local player's hero inventory, looked up by this
            // hero's id for single battle.
            byBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, _listHeroInfo[i].i64HeroID);

            UISoldierCard.SoldierInfo soldierCardInfo = new UISoldierCard.SoldierInfo();
            soldierCardInfo.BattleSlot = byBattleSlot;
            soldierCardInfo._HeroSortData.Kind = _listHeroInfo[i].Kind;
            soldierCardInfo._HeroSortData.i64HeroID = _listHeroInfo[i].i64HeroID;
            soldierCardInfo._HeroSortData.Level = _listHeroInfo[i].GetLevel();
            soldierCardInfo._HeroSortData.byGrade = _listHeroInfo[i].GetGrade();
            soldierCardInfo._HeroSortData.i32HeroRarity = _listHeroInfo[i].byRarity;

            soldierCardInfo._HeroSortData.FightPower = _listHeroInfo[i].GetFightPower();
            // Lets User derive the remaining sort fields from the values set above, for later
            // sorting of the cards.
            User.Instance.CalcHeroSortData(soldierCardInfo._HeroSortData);

            bool bEvolve = false;
            if (_listHeroInfo[i].iGrade >= 6)
            {
                bEvolve = false;
            }
            soldierCardInfo.IsEvolution = bEvolve;
            soldierCardInfo.Click = _clickHeroList;
    
            if (_listHeroInfo[i].i64HeroID == _i64OhterUser_LeaderHeroID)
            {
                _SetOhterHeroInfo(_listHeroInfo[i], _listEquipData[i], _listConstellationData[i]);
                foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OhterUser3DModel(_listHeroInfo[i].Kind, _listEquipData[i]);
                _i64ClickedHeroID = _listHeroInfo[i].i64HeroID;
            }

            insertHeroInfo.Add(soldierCardInfo);
        }

        if (_grHeroList != null)
        {
            _grHeroList.Init(_listHeroInfoObject, _objHeroItem);
            _grHeroList.InsertRange(0, insertHeroInfo);
            _grHeroList.CenterOnTarget(0);
        }
        _svHeroList.ResetPosition();

        _svHeroList.gameObject.SetActive(false);
        _tgHeroInfo.value = true;
        _onClickHeroInfo();
    }

    /// <summary>
    /// Handles a click on one of the other user's hero cards. A click on the hero already shown is
    /// ignored. Otherwise the matching hero is shown with its own equipment and constellation; only
    /// the leader's 3D model gets equipment data, and the rest get null.
    /// </summary>
    void _clickHeroList(UISoldierCard uiSoldierCard)
    {
        if (_i64ClickedHeroID == uiSoldierCard.HeroSerialNumber)
            return;

        _i64ClickedHeroID = uiSoldierCard.HeroSerialNumber;

        for (int i = 0; i < _listHeroInfo.Count; ++i)
        {
            if (_listHeroInfo[i].i64HeroID == _i64ClickedHeroID)
            {
                _SetOhterHeroInfo(_listHeroInfo[i], _listEquipData[i], _listConstellationData[i]);

                if (_i64OhterUser_LeaderHeroID == _listHeroInfo[i].i64HeroID)
                    foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OhterUser3DModel(_listHeroInfo[i].Kind, _listEquipData[i]);
                else
                    foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OhterUser3DModel(_listHeroInfo[i].Kind, null);

                break;
            }
        }
    }

    /// <summary>
    /// Copy of the hero being shown, filled through Set. The click handlers, tab builders and stat
    /// builders read it, so it must be set before any of them runs.
    /// </summary>
    clHeroInfo _clHeroInfo = new clHeroInfo();

    /// <summary>
    /// Fills the hero header. Null equipment data means a local hero and non-null means another
    /// user's hero. It sets the grade stars, level, experience bar, name, button visibility and
    /// element icon. Detail stats are computed first, from the same arguments.
    /// </summary>
    void _setHeroInfo(clHeroInfo heroInfo, clCHAR_EQUIPITEM_DATA _CharEquipItemData = null,clHeroConstellation heroConstellation = null)
    {
        _clHeroInfo.Set(heroInfo);       
        _setHeroDetailStatInfo(_CharEquipItemData, heroConstellation);

        for (int i = 0; i < 6; ++i)
        {
            if (i < _clHeroInfo.GetGrade())
            {
                NGUITools.SetActive(_spHeroGrade[i].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(_spHeroGrade[i].gameObject, false);
            }
        }

        _lbHeroLevel.text = StringBuilder.StringFormat("[9faefc]Lv.[e3e8ff]{0}", _clHeroInfo.GetLevel());

        // The local hero's level comes from the inventory; another user's hero uses its stored
        // i16Level.
        long lHeroLevel = 1;
        if (_CharEquipItemData == null)
        {
             lHeroLevel = User.Instance.HerosInvetory.GetHeroLevel(_clHeroInfo.i64HeroID);
        }
        else
        {
            lHeroLevel = (long)_clHeroInfo.i16Level;
        }

        long lHeroMaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(_clHeroInfo.GetGrade());

        // The next level is capped at the grade's level limit. For example, level 29 with limit 30
        // gives 30, and level 30 also gives 30.
        long lHeroLevelnext = 1;
        if (lHeroLevel+1 <= lHeroMaxLevel)
        {
            lHeroLevelnext = lHeroLevel+1;
        }
        else
        {
            lHeroLevelnext = lHeroMaxLevel;
        }
        
        NrTableLevel_Exp currLevel = NrTSingleton<TableLevel_Exp>.Instance.Get((short)lHeroLevel);
        NrTableLevel_Exp nextLevel = NrTSingleton<TableLevel_Exp>.Instance.Get((short)lHeroLevelnext);

        // Experience progress is (Exp - current level EXP) / (next level EXP - current level EXP).
        // For example, with a level table of 1000 and 1500 and Exp 1250, the bar is 0.5 and the
        // label shows "50.00%". If either table row is missing, the ratio is 0 / 1 = 0.
        float exp_Build = 1;
        float exp_curr  = 0;

        if (currLevel != null && nextLevel != null)
        {
            exp_Build = nextLevel.EXP - currLevel.EXP;
            exp_curr  = _clHeroInfo.Exp - currLevel.EXP;
        }
        
        // At the level limit, next and current level are the same, so the label shows a fixed text
        // and the bar is full, and this branch never divides.
        if (lHeroLevel == lHeroMaxLevel)
        {
            _lbHeroLevelPercent.text = StringBuilder.StringFormat("[fbbb77]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("377"));
            _slHeroLevel.value = 1.0f;
        }
        else
        {
            _lbHeroLevelPercent.text = StringBuilder.StringFormat("[fbbb77]{0}%", ((exp_curr / exp_Build) * 100).ToString("N2"));
            _slHeroLevel.value = (exp_curr / exp_Build);
        }

        // A bar value of zero or less hides the slider.
        if(_slHeroLevel.value <= 0)
        {
            NGUITools.SetActive(_slHeroLevel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_slHeroLevel.gameObject, true);
        }


        NrTableCharInfo tempCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_clHeroInfo.Kind);
        if (tempCharInfo == null)
            return;

        // For a local hero, the leader shows the player's name, the weapon-change button and the
        // costume tab at z = 0. Every other hero shows its table name and the hero-get button, and
        // the costume tab is moved to z = 10000.
        if (_CharEquipItemData == null)
        {
            if (User.Instance.HerosInvetory.IsLeader(_clHeroInfo.i64HeroID) == true)
            {
                _lbHeroName.text = StringBuilder.StringFormat("[fff4d3]{0}", User.Instance.Name);

                //지휘관은 무기변경
                _btnChangeWeapon.gameObject.SetActive(true);
                _btnShowHeroGet.gameObject.SetActive(false);
                
                //지휘관은 코스튬 선택 컨디션
                Vector3 tempPos = _btnMenuTab[3].gameObject.transform.localPosition;
                _btnMenuTab[3].gameObject.transform.localPosition = new Vector3(tempPos.x, tempPos.y, 0f);
            }
            else
            {
                _lbHeroName.text = StringBuilder.StringFormat("[fff4d3]{0}", tempCharInfo.strName);

                //지휘관이 아니면 무기변경 불가
                _btnChangeWeapon.gameObject.SetActive(false);
                _btnShowHeroGet.gameObject.SetActive(true);
                
                //단원은 코스튬 선택 컨디션
                Vector3 tempPos = _btnMenuTab[3].gameObject.transform.localPosition;
                _btnMenuTab[3].gameObject.transform.localPosition = new Vector3(tempPos.x, tempPos.y, 10000f);
            }
        }
        else
        {
            // For another user's hero, the leader shows that user's name and others show their
            // table name. Weapon change is always hidden.
            if (heroInfo.i64HeroID == _i64OhterUser_LeaderHeroID)
            {
                _lbHeroName.text = StringBuilder.StringFormat("[fff4d3]{0}", _strOhterUser_Name );
            }
            else
            {
                _lbHeroName.text = StringBuilder.StringFormat("[fff4d3]{0}", tempCharInfo.strName);
            }

            _btnChangeWeapon.gameObject.SetActive(false);
        }

        _spHeroElement.spriteName = ItemManager.GetElementIconName(tempCharInfo.ElementType);

        //최대 진화시 진화 버튼 사라지게
        if (_clHeroInfo.IsMaxGrade() || _CharEquipItemData != null)
            _btnPromotion.gameObject.SetActive(false);
        else
            _btnPromotion.gameObject.SetActive(true);
        
        // Resizes the name label after its text has changed.
        _lbHeroName.MakePixelPerfect();
    }

    /// <summary>
    /// Computes the four headline stats and battle power. Base values come from GetHero_Ability.
    /// Bonus values come from CBattleManager.GetStatValue, using equipment ability, grade options
    /// and a skill tree built from the constellation. Null arguments read the local inventory;
    /// given data is used for another user's hero.
    /// </summary>
    public void _setHeroDetailStatInfo(clCHAR_EQUIPITEM_DATA _CharEquipItemData = null, clHeroConstellation heroConsellation = null)
    {
        HeroDetailInfo tempHeroDatelInfo = Memory.ObjectPools.Acquire<HeroDetailInfo>();
        if (_CharEquipItemData == null)
        {
            User.Instance.ItemInventory.GetEquipItemAbility(_clHeroInfo.i64HeroID, tempHeroDatelInfo.ItemAbility);
        }
        else
        {
            User.Instance.ItemInventory.GetEquipItemAbility(_CharEquipItemData, tempHeroDatelInfo.ItemAbility);
        }
        User.Instance.HerosInvetory.GetHero_Ability(ref tempHeroDatelInfo.ItemAbility, ref tempHeroDatelInfo.CharAbility, _clHeroInfo.GetLevel(), _clHeroInfo.GetGrade(), _clHeroInfo.Kind, _clHeroInfo.byRarity);

        if (tempHeroDatelInfo == null)
            return;

        NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(_clHeroInfo.Kind);
        if (charInfo == null)
            return;

        NrTableHero_Detail heroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, _clHeroInfo.iGrade);
        if (heroDetail == null)
            return;

        ITEM_ABILITY equipItemAbillity =  Memory.ObjectPools.Acquire<ITEM_ABILITY>();
        clCHAR_ABILITY charAbillity =  Memory.ObjectPools.Acquire<clCHAR_ABILITY>();

        BattleItemOption gradeOption =  Memory.ObjectPools.Acquire<BattleItemOption>();
        clHeroConstellation tempConstellation = Memory.ObjectPools.Acquire<clHeroConstellation>();
        BattleSkillTree skillTree = Memory.ObjectPools.Acquire<BattleSkillTree>();

        if (_CharEquipItemData == null)
        {
            User.Instance.ItemInventory.GetEquipItemAbility(_clHeroInfo.i64HeroID, equipItemAbillity);
            User.Instance.ItemInventory.GetEquipItemGradeOption(_clHeroInfo.i64HeroID, gradeOption);
        }
        else
        {
            User.Instance.ItemInventory.GetEquipItemAbility(_CharEquipItemData, equipItemAbillity);
            User.Instance.ItemInventory.GetEquipItemGradeOption(_CharEquipItemData, gradeOption);
        }

        // With no constellation passed, the local hero's constellation is read by id; otherwise
        // the given one is added to a pooled object.
        if (heroConsellation == null)
        {
            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(_clHeroInfo.i64HeroID, ref tempConstellation);
        }
        else
        {
            tempConstellation.Add(heroConsellation);
        }

        User.Instance.HerosInvetory.GetHero_Ability(ref equipItemAbillity, ref charAbillity, _clHeroInfo.GetLevel(), _clHeroInfo.GetGrade(), _clHeroInfo.Kind, _clHeroInfo.byRarity);
        skillTree.SkillTreeSet(charInfo.szSkillTreeGroup, tempConstellation, _clHeroInfo.byRarity);

        double dbValue = 0;
        //생명력
        dbValue = CBattleManager.Instance.GetStatValue(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, eHERO_DETAIL_STAT.INC_HP);
        // HP is the base max HP plus the flat bonus, rounded. For example, 4800 + 120.4 gives
        // 4920.
        _lbHeroStat_HP.text = StringBuilder.StringFormat("{0}", (int)System.Math.Round(tempHeroDatelInfo.CharAbility.MaxHP + dbValue));

        //공격력
        int i32AttackType       = (int)CBattleManager.Instance.GetStatValue(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, eHERO_DETAIL_STAT.INC_ATTACK);
        int i32AttackValue      = tempHeroDatelInfo.CharAbility.GetAttackValue();
        int i32Attack           = (int)System.Math.Round(i32AttackValue + i32AttackValue * i32AttackType * 0.01f );
        _lbHeroStat_Attack.text = StringBuilder.StringFormat("{0}", i32Attack);
            
        //물리방어력
        int i32PhysicalType       = (int)CBattleManager.Instance.GetStatValue(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, eHERO_DETAIL_STAT.INC_PDEFENSE_RATE);
        int i32PhysicalFlat       = ( int )CBattleManager.Instance.GetStatValue(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, eHERO_DETAIL_STAT.INC_PDEFENSE);
        int i32Defense            = tempHeroDatelInfo.CharAbility.DEFENSE; 
        int i32TotalDefense       = ( int )System.Math.Round(i32Defense + i32Defense * i32PhysicalType * 0.01f + i32PhysicalFlat);
        _lbHeroStat_Defense_Physical.text = StringBuilder.StringFormat("{0}", i32TotalDefense);

        //마법방어력
        int i32MagicType        = (int)CBattleManager.Instance.GetStatValue(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, eHERO_DETAIL_STAT.INC_MDEFENSE_RATE);
        int i32MagicFlat        = ( int )CBattleManager.Instance.GetStatValue(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, eHERO_DETAIL_STAT.INC_MDEFENSE);
        int i32MagicDefense     = tempHeroDatelInfo.CharAbility.MAG_DEFENSE;
        int i32MagicTotalDefense = ( int )System.Math.Round(i32MagicDefense + i32MagicDefense * i32MagicType * 0.01f + i32MagicFlat);
        _lbHeroStat_Defense_Magic.text = StringBuilder.StringFormat("{0}", i32MagicTotalDefense);

        //용사력
        if (_CharEquipItemData == null)
        {
            _lbStat_BattlePower.text = User.Instance.HerosInvetory.GetFightPower( _clHeroInfo.i64HeroID ).ToString ();
        }
        else
        {
            _lbStat_BattlePower.text = _clHeroInfo.i32FightPower.ToString();
        }
        
        // Every pooled object acquired above goes back to the pool here.
        Memory.ObjectPools.Release(equipItemAbillity);
        Memory.ObjectPools.Release(charAbillity);
        Memory.ObjectPools.Release(gradeOption);
        Memory.ObjectPools.Release(tempHeroDatelInfo);
        Memory.ObjectPools.Release(tempConstellation);
        Memory.ObjectPools.Release(skillTree);
    }

    /// <summary>
    /// Clears all nine slot cards so the next fill starts from empty.
    /// </summary>
    private void _removeEquipItemSprite()
    {
        for(int i = 0; i<9; ++i)
        {
            _invenEquipItemInfo[i].Init();
        }
    }

    /// <summary>
    /// Reads a local hero's equipment and hero info by id and passes them to _setHeroEquipInfo.
    /// </summary>
    public void SetHeroEquipInfo(long i64HeroID)
    {
        clCHAR_EQUIPITEM_DATA _CharEquipItemData =  User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(i64HeroID);
        clHeroInfo _HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID( i64HeroID );

        _setHeroEquipInfo(_HeroInfo, _CharEquipItemData);
    }

    /// <summary>
    /// True only when the team-edit form exists, is active and is in the temple battle room. Slot
    /// cards and inventory cards use this to apply the temple block state.
    /// </summary>
    public bool IsDepravityTempleInfo()
    {
        UIBattleTeamEdit2 uiBattleTeam = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
        if ((null != uiBattleTeam) && uiBattleTeam.gameObject.activeSelf &&
            (uiBattleTeam.BattleRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Item id per equipment slot, kept for the temple block check. Zero means the slot is empty or
    /// has no data.
    /// </summary>
    long[] m_EquipItemID = new System.Int64[9];
    /// <summary>
    /// Refills the nine slot cards from the given equipment. All slots are reset first, so a null
    /// hero leaves them empty. With data, set-item colors are computed once for all slots, and each
    /// slot gets its item, its color and a block state that is cleared and then set again only in
    /// the temple room. Without data, each slot gets a null item and color -1, which hides the set
    /// marker.
    /// </summary>
    private void _setHeroEquipInfo(clHeroInfo heroInfo, clCHAR_EQUIPITEM_DATA equipData)
    {
        _removeEquipItemSprite();

        clHeroInfo _HeroInfo = heroInfo;
        clCHAR_EQUIPITEM_DATA _CharEquipItemData = equipData;
        if (_HeroInfo == null)
        {
            return;
        }

        //    -- 장비 아이템을 셋팅한다.
        if (_CharEquipItemData != null)
        {
            User.Instance.CheckSetItemFontColor(_CharEquipItemData, m_eSetItemFontColor);
        }

        bool bIsEquipItem = false;
        for (int i = 0; i < 9; ++i)
        {
            bIsEquipItem = false;
            if (_CharEquipItemData != null)
            {
                m_EquipItemID[i] = _CharEquipItemData.EQUIPITEM[i].i64ItemID;
                // A slot with no item asks IsEquipItemByHeroInfo about the hero and this position,
                // and the answer goes to SetInfo as the equip flag. Occupied slots pass false.
                if (_CharEquipItemData.EQUIPITEM[i].i32ItemUnique <= 0)
                {
                    bIsEquipItem = User.Instance.ItemInventory.IsEquipItemByHeroInfo(_HeroInfo, (eEQUIPITEM_POSTYPE)i, null);
                }
                _invenEquipItemInfo[i].SetInfo(_CharEquipItemData.EQUIPITEM[i], bIsEquipItem);
                _invenEquipItemInfo[i].SetSetItemFontColor(m_eSetItemFontColor[i]);

                _invenEquipItemInfo[i].SetBlockStateDT(false);
                if (IsDepravityTempleInfo() && User.Instance.m_NewDepravityTempleManager.IsDisableItem(m_EquipItemID[i]))
                {
                    _invenEquipItemInfo[i].SetBlockStateDT(true);
                }
            }
            else
            {
                m_EquipItemID[i] = 0;

                bIsEquipItem = User.Instance.ItemInventory.IsEquipItemByHeroInfo(_HeroInfo, (eEQUIPITEM_POSTYPE)i, null);
                _invenEquipItemInfo[i].SetInfo(null, bIsEquipItem);
                _invenEquipItemInfo[i].SetSetItemFontColor((COMMON_Type.eFONT_COLOR)(-1));
            }
        }
    }

    /// <summary>
    /// Handles a click on an equipment slot. In the other-user view, the clicked hero's slot item
    /// is copied from _listEquipData, found by matching the hero id at the same index in
    /// _listHeroInfo. A reinforce stone opens the smithy detail and anything else opens the detail
    /// view in REWARD state. In the own-hero view, an occupied slot shows the hero's current item
    /// the same way in NORMAL state, and an empty slot opens the tab that lists items for it. The
    /// touch sound plays at the end.
    /// </summary>
    void _onClickEquipItem(UIInventory_Item item)
    {
        if (_trOhterUserInfo.gameObject.activeInHierarchy == true)
        {
            ITEM tempItem = Memory.ObjectPools.Acquire<ITEM>();

            eEQUIPITEM_POSTYPE equipItemPosType = item.EquipItemPosType;
            for(int i = 0; i < _listEquipData.Count; ++i)
            {
                if (_listHeroInfo[i].i64HeroID == _i64ClickedHeroID)
                {
                    tempItem.AddItem(_listEquipData[i].EQUIPITEM[(int)equipItemPosType]);
                    break;
                }
            }

            ITEM_INFO pSelected_Item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo( item.Item.i32ItemUnique );
            // With unknown item info the handler returns at once, so the detail view and the touch
            // sound are skipped.
            if ( pSelected_Item_Info == null ) return;

            if ( pSelected_Item_Info.eItemType == eItem_Type.REINFORCE_STONE )
            {
                UISmithyItemDetail uiSmithyItemDetail = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)" ) as UISmithyItemDetail;
                if (null != uiSmithyItemDetail)
                    uiSmithyItemDetail.SetData( tempItem, equipItemPosType, item.Item.i16ItemPos, _clHeroInfo.i64HeroID, UIItemDetailManager.eWindowState.eEquiped );
            }
            else
            {
                UIItemDetailViewManager uiItemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)") as UIItemDetailViewManager;
                if (uiItemDetailView != null)
                {
                    uiItemDetailView.SelectHeroSerial = _clHeroInfo.i64HeroID;
                    uiItemDetailView.SetInfo(tempItem, item.EquipItemPosType, default(eWEAPON_TYPE), UIItemDetailViewManager.eWINDOW_STATE.REWARD, UIItemDetailViewManager.eWindowPosition.eNormal, eUI_FORM.HERO_MANAGEMENT, uiItemDetailView.SelectHeroSerial);
                }
            }

            Memory.ObjectPools.Release(tempItem);
        }
        else
        { 
            if( item.ItemUnique != 0 )
            {
                ITEM currItem = Memory.ObjectPools.Acquire<ITEM>();

                eEQUIPITEM_POSTYPE equipItemPosType = item.EquipItemPosType;
                // The hero's current item for the slot is read from the inventory, so the view
                // shows live data and not the card's copy.
                if ( User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID( _clHeroInfo.i64HeroID, equipItemPosType, ref currItem ) )
                {
                    ITEM_INFO pSelected_Item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo( item.Item.i32ItemUnique );
                    if ( pSelected_Item_Info == null ) return;

                    if ( pSelected_Item_Info.eItemType == eItem_Type.REINFORCE_STONE )
                    {
                        UISmithyItemDetail uiSmithyItemDetail = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)") as UISmithyItemDetail;
                        if ( null != uiSmithyItemDetail )
                            uiSmithyItemDetail.SetData( currItem, equipItemPosType, item.Item.i16ItemPos, _clHeroInfo.i64HeroID, UIItemDetailManager.eWindowState.eEquiped );
                    }
                    else
                    {
                        UIItemDetailViewManager uiItemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)" ) as UIItemDetailViewManager;
                        if ( uiItemDetailView != null )
                        {
                            uiItemDetailView.SelectHeroSerial = _clHeroInfo.i64HeroID;
                            uiItemDetailView.SetInfo( currItem, item.EquipItemPosType, default(eWEAPON_TYPE), UIItemDetailViewManager.eWINDOW_STATE.NORMAL, UIItemDetailViewManager.eWindowPosition.eNormal, eUI_FORM.HERO_MANAGEMENT, 0 );
                        }
                    }   
                }
                Memory.ObjectPools.Release( currItem );
            }
            else
            {
                // An empty weapon slot opens the weapon tab, an armor, helmet or glove slot opens
                // the armor tab, and a bracelet or ring slot opens the accessory tab. Other slot
                // types open nothing.
                if( item.EquipItemPosType == eEQUIPITEM_POSTYPE.WEAPON )
                {
                    _onOpenWeapon();
                }
                else if( item.EquipItemPosType == eEQUIPITEM_POSTYPE.ARMOR || item.EquipItemPosType == eEQUIPITEM_POSTYPE.ARMOR ||
                    item.EquipItemPosType == eEQUIPITEM_POSTYPE.HELMET || item.EquipItemPosType == eEQUIPITEM_POSTYPE.GLOVE )
                {
                    _onOpenArmor();
                }
                else if( item.EquipItemPosType == eEQUIPITEM_POSTYPE.BRACELET || item.EquipItemPosType == eEQUIPITEM_POSTYPE.RING )
                {
                    _onOpenAccessory();
                }
                
            }
        }
        TsAudioManager.Container.RequestAudioClip( "UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
        return;
    }

    /// <summary>
    /// Set-item color per slot, filled by User.CheckSetItemFontColor. SetSetItemFontColor shows a
    /// marker only for values from 0 to 25.
    /// </summary>
    private Teldetec.COMMON.COMMON_Type.eFONT_COLOR[] m_eSetItemFontColor = new Teldetec.COMMON.COMMON_Type.eFONT_COLOR[9];
    /// <summary>
    /// Resets the base-info block to its down position with the up arrow, matching how
    /// _onClickBaseInfo reads the arrows. It then rebuilds the detail-stat grid with one entry per
    /// detail-stat table row, each holding the formatted value from GetStatValueString. Missing
    /// character or grade rows leave the grid empty.
    /// </summary>
    private void _setHeroDetailInfo(clCHAR_EQUIPITEM_DATA _CharEquipItemData = null, clHeroConstellation heroConstellation = null)
    {    
        _spArrow_Up.gameObject.SetActive(true);
        _spArrow_Down.gameObject.SetActive(false);
        _trBaseInfo.gameObject.transform.localPosition = m_vBaseInfoPos_Down;
        
        if ( m_cgDetailStat != null ) m_cgDetailStat.RemoveRange(0, m_ListDetailStat.Count );

        List<object> newfindStateInfo = new List<object>();
        
        m_ListDetailStat.Clear();

        NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(_clHeroInfo.Kind);
        if (charInfo == null)
            return;

        NrTableHero_Detail heroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, _clHeroInfo.iGrade);
        if (heroDetail == null)
            return;

        ITEM_ABILITY equipItemAbillity =  Memory.ObjectPools.Acquire<ITEM_ABILITY>();
        clCHAR_ABILITY charAbillity =  Memory.ObjectPools.Acquire<clCHAR_ABILITY>();

        BattleItemOption gradeOption =  Memory.ObjectPools.Acquire<BattleItemOption>();
        clHeroConstellation tempConstellation = Memory.ObjectPools.Acquire<clHeroConstellation>();
        BattleSkillTree skillTree = Memory.ObjectPools.Acquire<BattleSkillTree>();

        if (_CharEquipItemData == null)
        {
            User.Instance.ItemInventory.GetEquipItemAbility(_clHeroInfo.i64HeroID, equipItemAbillity);
            User.Instance.ItemInventory.GetEquipItemGradeOption(_clHeroInfo.i64HeroID, gradeOption);
        }
        else
        {
            User.Instance.ItemInventory.GetEquipItemAbility(_CharEquipItemData, equipItemAbillity);
            User.Instance.ItemInventory.GetEquipItemGradeOption(_CharEquipItemData, gradeOption);
        }

        if (heroConstellation == null)
        {
            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(_clHeroInfo.i64HeroID, ref tempConstellation);
        }
        else
        {
            tempConstellation.Add(heroConstellation);
        }

        User.Instance.HerosInvetory.GetHero_Ability(ref equipItemAbillity, ref charAbillity, _clHeroInfo.GetLevel(), _clHeroInfo.GetGrade(), _clHeroInfo.Kind, _clHeroInfo.byRarity);
        skillTree.SkillTreeSet(charInfo.szSkillTreeGroup, tempConstellation, _clHeroInfo.byRarity);

        List<NrTableDetatilStat_Info> listDetailStat = NrTSingleton<TableDetatilStat_Info>.Instance.GetListAlI();
        for (int siCount = 0; siCount < listDetailStat.Count; siCount++)
        {
            UIHeroManagement_HeroInfo_DetailStat.clUIHeroManagement_HeroInfo_DetailStat stat = new UIHeroManagement_HeroInfo_DetailStat.clUIHeroManagement_HeroInfo_DetailStat();
            stat._HeroInfo = _clHeroInfo;
            stat._DetatilStat_Info = listDetailStat[siCount];
            stat.strStatValue = CBattleManager.Instance.GetStatValueString(heroDetail, equipItemAbillity, charAbillity, gradeOption, skillTree, listDetailStat[siCount].eHeroDetailStat);

            newfindStateInfo.Add(stat);
        }

        if (m_cgDetailStat != null)
        {
            m_cgDetailStat.Init(m_ListDetailStat, m_goDetailStat);
            m_cgDetailStat.InsertRange(0, newfindStateInfo);
            m_cgDetailStat.CenterOnTarget(0);
        }
        m_svDetailStat.ResetPosition();

        Memory.ObjectPools.Release(equipItemAbillity);
        Memory.ObjectPools.Release(charAbillity);
        Memory.ObjectPools.Release(gradeOption);
        Memory.ObjectPools.Release(tempConstellation);
        Memory.ObjectPools.Release(skillTree);

        // Turning the scroll view off and on again makes Unity run its disable and enable handlers
        // after the refill.
        m_svDetailStat.gameObject.SetActive(false);
        m_svDetailStat.gameObject.SetActive(true);
    }

    private GameObject m_goDetailStat;
    private GameObject m_goInventoryItem;
    private ScrollGrid.CustomGrid m_cgDetailStat;
    /// <summary>
    /// Backing list for the detail-stat grid. Its Count tells RemoveRange how many entries to drop.
    /// </summary>
    private List<object> m_ListDetailStat = new List<object>();

    /// <summary>
    /// Both positions start at zero and are set by _bindUIControls.
    /// </summary>
    private Vector3 m_vBaseInfoPos_Up = Vector3.zero;
    private Vector3 m_vBaseInfoPos_Down = Vector3.zero;

    /// <summary>
    /// Refreshes after one slot of the local hero changed. It recomputes the stats and the detail
    /// grid, plays a scale effect on that slot's card, reloads that slot's item and id, and
    /// recolors all nine set markers, since one change can alter a whole set. itemPos indexes the
    /// nine-slot arrays, so it must be from 0 to 8.
    /// </summary>
    public void SetChangeEquipItemInfo(short itemPos)
    {
        _setHeroDetailStatInfo(null);
        _setHeroDetailInfo(null);

        CScaleObject scaleObject = _invenEquipItemInfo[itemPos]._item.gameObject.AddComponent<CScaleObject>();
        if (scaleObject != null)
        {
            // The scale effect is added as a new component on the slot card on each call, with the
            // arguments 1 and 0.7.
            scaleObject.SetScale(_invenEquipItemInfo[itemPos]._item.transform, 1, 0.7f);
        }

        bool bIsEquipItem = false;
        clCHAR_EQUIPITEM_DATA heroEquipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_clHeroInfo.i64HeroID);
        if (heroEquipData != null)
        {
            if (heroEquipData.EQUIPITEM[itemPos].i64ItemID > 0)
            {
                m_EquipItemID[itemPos] = heroEquipData.EQUIPITEM[itemPos].i64ItemID;
            }
            else
            {
                m_EquipItemID[itemPos] = 0;
            }

            if (heroEquipData.EQUIPITEM[itemPos].i32ItemUnique <= 0)
            {
                bIsEquipItem = User.Instance.ItemInventory.IsEquipItemByHeroInfo(_clHeroInfo, (eEQUIPITEM_POSTYPE)itemPos, null);
            }
            _invenEquipItemInfo[itemPos].SetInfo(heroEquipData.EQUIPITEM[itemPos], bIsEquipItem);

            User.Instance.CheckSetItemFontColor(heroEquipData, m_eSetItemFontColor);
            for (int i = 0; i < 9; ++i)
            {
                _invenEquipItemInfo[i].SetSetItemFontColor(m_eSetItemFontColor[i]); 
            }

            if (IsDepravityTempleInfo() && User.Instance.m_NewDepravityTempleManager.IsDisableItem(m_EquipItemID[itemPos]))
            {
                _invenEquipItemInfo[itemPos].SetBlockStateDT(true);
            }
        }
        else
        {
            m_EquipItemID[itemPos] = 0;

            bIsEquipItem = User.Instance.ItemInventory.IsEquipItemByHeroInfo(_clHeroInfo, (eEQUIPITEM_POSTYPE)itemPos, null);
            _invenEquipItemInfo[itemPos].SetInfo(null, bIsEquipItem);
            _invenEquipItemInfo[itemPos].SetSetItemFontColor((COMMON_Type.eFONT_COLOR)(-1));
        }
    }

    /// <summary>
    /// Rebuilds the bottom hero list from the local inventory. Inventory indices 0 to 99 are
    /// scanned, skipping null entries and entries with kind 0 or id 0. Each card shows whether the
    /// hero can evolve, and clicking it opens the management menu for that hero. At the end the
    /// current filter and direction are applied.
    /// </summary>
    private void SetHeroList()
    {
        // _listHeroInfo_bottom is the grid's backing object list, and its Count is the number of
        // old cards removed. _listHeroInfo_Bottom holds the clHeroInfo source entries.
        if (_grHeroList_Bottom != null) _grHeroList_Bottom.RemoveRange(0, _listHeroInfo_bottom.Count);

        List<object> insertHeroInfo = new List<object>();

        _listHeroInfo_Bottom.Clear();

        clHeroInfo DTHeroInfo = null;
        for (int i = 0; i < 100; ++i)
        {
            DTHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex((short)i);
            if (DTHeroInfo == null) continue;
            if (DTHeroInfo.Kind == 0 || DTHeroInfo.i64HeroID == 0) continue;

            _listHeroInfo_Bottom.Add(DTHeroInfo);
        }

        for (int i = 0; i < _listHeroInfo_Bottom.Count; ++i)
        {
            byte byBattleSlot = 0;
            byBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, _listHeroInfo_Bottom[i].i64HeroID);

            UISoldierCard.SoldierInfo soldierCardInfo = new UISoldierCard.SoldierInfo();
            soldierCardInfo.BattleSlot = byBattleSlot;
            soldierCardInfo.PanelType = eUIPanelType.eUIPanelType_None;

            soldierCardInfo._HeroSortData.Kind          = _listHeroInfo_Bottom[i].Kind;
            soldierCardInfo._HeroSortData.i64HeroID     = _listHeroInfo_Bottom[i].i64HeroID;
            soldierCardInfo._HeroSortData.Level         = _listHeroInfo_Bottom[i].GetLevel();
            soldierCardInfo._HeroSortData.FightPower    = _listHeroInfo_Bottom[i].i32FightPower;
            soldierCardInfo._HeroSortData.byGrade       = _listHeroInfo_Bottom[i].GetGrade();
            soldierCardInfo._HeroSortData.i32HeroRarity = _listHeroInfo_Bottom[i].byRarity;
            User.Instance.CalcHeroSortData(soldierCardInfo._HeroSortData);

            //최대 레벨 가져오기
            short maxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(_listHeroInfo_Bottom[i].GetGrade());
            bool bEvolve = false;

            // The leader can evolve when the table has a row for the next grade and the player
            // holds enough of that row's item. For example, grade 3 looks up row 4. Other heroes
            // go through SetEvolveConditionInfo.
            if (User.Instance.IsLeader(_listHeroInfo_Bottom[i].i64HeroID))
            {
                byte byCurrentGrade = _listHeroInfo_Bottom[i].GetGrade();
                byCurrentGrade++;
                NrTableLeader_GradeByLv nrTableLeader_GradeByLv = NrTSingleton<TableLeader_GradeByLv_Limit>.Instance.GetLeaderGradeByGrade(byCurrentGrade);
                if (nrTableLeader_GradeByLv == null)
                {
                    bEvolve = false;
                }
                else
                {
                    bEvolve = SetEvolveConditionInfo_Leader(_listHeroInfo_Bottom[i], nrTableLeader_GradeByLv);
                }
            }
            else
            {
                bEvolve = SetEvolveConditionInfo(_listHeroInfo_Bottom[i], maxLevel);
            }

            // Heroes at grade 6 or more never show the evolve mark.
            if (_listHeroInfo_Bottom[i].iGrade >= 6)
            {
                bEvolve = false;
            }
            soldierCardInfo.IsEvolution = bEvolve;
            soldierCardInfo.Click = foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_ThroughHeroList;
            insertHeroInfo.Add(soldierCardInfo);
        }


        _grHeroList_Bottom.Init(_listHeroInfo_bottom, _objHeroItem);
        _grHeroList_Bottom.InsertRange(0, insertHeroInfo);
        _grHeroList_Bottom.CenterOnTarget(0);

        _onSortStart();

        return;
    }

    /// <summary>
    /// Sorts the bottom grid's data by the current filter. The list is reversed afterwards when
    /// _bIsDownSort is true. RefreshData redraws the cards in the new order and the first card is
    /// centred.
    /// </summary>
    private void _onSortStart()
    {
        switch (_eFilterType)
        {
            case eFilter.FIGHTING_POWER:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoByFightPower);
                break;
            case eFilter.ATTACK:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
                break;
            case eFilter.DEFENCE:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
                break;
            case eFilter.LEVEL:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
                break;
            case eFilter.LIFE:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
                break;
            case eFilter.MAGIC_DEFENCE:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
                break;
            case eFilter.POTENTIAL:
                _grHeroList_Bottom._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoPotential);
                break;
            default:
                break;
        }

        if (_bIsDownSort == true)
        {
            _grHeroList_Bottom._dataManager._TotalDataList.Reverse();
        }

        _grHeroList_Bottom._initializer.RefreshData();
        _grHeroList_Bottom.CenterOnTarget(0);
    }

    ///Leader의 승급 조건 체크
    public bool SetEvolveConditionInfo_Leader(clHeroInfo _HeroInfo, NrTableLeader_GradeByLv _Leader_GradeByLv)
    {
        if (_HeroInfo == null || _Leader_GradeByLv == null)
        {
            UnityEngine.Debug.LogError("SetEvolveConditionInfo_Leader _HeroInfo == null || _Leader_GradeByLv == null ");
            return false;
        }

        return SetEvolveNeedItemInfo(_Leader_GradeByLv.i32ItemUnique, _Leader_GradeByLv.i64ItemNum, 0);
    }

    /// <summary>
    /// A condition count of 3 or more returns true without looking at items. Unknown item info also
    /// returns true. Otherwise the result is whether the inventory holds at least the needed count;
    /// for example, needing 5 with 5 held is true, and with 4 held is false.
    /// </summary>
    public bool SetEvolveNeedItemInfo(int i32NeedItemUnique, long i64NeedItemNum, int i32Count)
    {
        bool bEnough = true;

        if (i32Count >= 3)
        {
            return bEnough;
        }

        ITEM_INFO NeedItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32NeedItemUnique);
        if (NeedItemInfo == null)
        {
            return bEnough;
        }

        long lNeedItemNumbyInven = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(NeedItemInfo.eItemType, i32NeedItemUnique);

        if (lNeedItemNumbyInven >= i64NeedItemNum)
        {
            bEnough = true;
        }
        else
        {
            bEnough = false;
        }

        return bEnough;
    }


    /// <summary>
    /// Evolve check for ordinary heroes. A hero without unlock info returns false. Up to five
    /// unlock conditions are checked: unknown ones are skipped, a non-zero completion result makes
    /// the answer false, and each known one is counted. The count then goes to
    /// SetEvolveNeedItemInfo, so with three or more known conditions the item requirement is not
    /// checked.
    /// </summary>
    public bool SetEvolveConditionInfo(clHeroInfo _HeroInfo, short i16Level_Evolve)
    {
        int iConditionCount = 0;
        bool bEnough = true;

        short unlockconditionindex = 0;
        long unlockconditionvalue = 0;

        NrTableHero_Unlock_Info evloveinfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByEvolve(_HeroInfo.Kind);
        if (evloveinfo == null)
        {
            return false;
        }

        NrTableHero_Unlock_Condition unlockcondition = null;

        for (int i = 0; i < 5; i++)
        {
            unlockconditionindex = evloveinfo.i16ConditionUnique[i];
            unlockconditionvalue = evloveinfo.i64ConditionValue[i];

            unlockcondition = NrTSingleton<TableHero_Unlock_Condition>.Instance.GetHeroUnlockConditionInfo(unlockconditionindex);
            if (unlockcondition == null)
                continue;

            if (User.Instance.IsHeroUnlockConditionComplete(unlockconditionindex, unlockconditionvalue) != 0)
                bEnough = false;

            iConditionCount++;
        }

        bEnough = SetEvolveNeedItemInfo(evloveinfo.i32NeedItemUnique, evloveinfo.i64NeddItemNum, iConditionCount) && bEnough;

        return bEnough;
    }

    /// <summary>
    /// Switches to the base info block. The active tab label turns white and the other takes the
    /// dimmed colour (0.8235, 0.7254, 0.6471). The hero-list tab is shown again.
    /// </summary>
    public void _onClickDefaultInfo()
    {
        _lbHeroList.color = new Color(0.8235f, 0.7254f, 0.6471f);
        _lbDefaultInfo.color = new Color(1f, 1f, 1f);

        _togDefaultInfo.value = true;
        _togHeroList.value = false;

        _trBaseInfo.gameObject.SetActive(true);
        _trSolList.gameObject.SetActive(false);

        _btnHeroList.gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches to the bottom hero list and rebuilds it on every click. Sort state is reset only
    /// when the list was hidden: ascending order, the fighting power filter and a closed filter
    /// popup.
    /// </summary>
    private void _onClickHeroList()
    {
        _lbHeroList.color = new Color(1f, 1f, 1f);
        _lbDefaultInfo.color = new Color(0.8235f, 0.7254f, 0.6471f);

        if (_trSolList.gameObject.activeInHierarchy == false)
        {
            _lbDown.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1881");
            _bIsDownSort = false;
            _eFilterType = eFilter.FIGHTING_POWER;

            _trFilterOption.gameObject.SetActive(false);
            for (int i = 0; i < (int)eFilter.MAX; ++i)
            {

                _arrPressOff[i].gameObject.SetActive(true);
                _arrPressOn[i].gameObject.SetActive(false);
            }

            _arrPressOff[(int)eFilter.FIGHTING_POWER].gameObject.SetActive(true);
            _arrPressOn[(int)eFilter.FIGHTING_POWER].gameObject.SetActive(true);
            _lbFilter.text = _arrLabel[(int)eFilter.FIGHTING_POWER].text;
        }

        _togDefaultInfo.value = false;
        _togHeroList.value = true;

        _trBaseInfo.gameObject.SetActive(false);
        _trSolList.gameObject.SetActive(true);

        SetHeroList();
    }

    /// <summary>
    /// Opens or closes the filter popup.
    /// </summary>
    private void _onClickOrder()
    {
        if (_trFilterOption.gameObject.activeInHierarchy == true)
        {
            _trFilterOption.gameObject.SetActive(false);
        }
        else
        {
            _trFilterOption.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Applies a filter choice. It closes the popup, shows only the chosen button's pressed sprite,
    /// copies its caption into _lbFilter and re-sorts. The sort direction is kept.
    /// </summary>
    private void FilterSetting(eFilter eType)
    {
        _eFilterType = eType;

        _trFilterOption.gameObject.SetActive(false);
        for (int i = 0; i < (int)eFilter.MAX; ++i)
        {

            _arrPressOff[i].gameObject.SetActive(true);
            _arrPressOn[i].gameObject.SetActive(false);
        }

        _arrPressOff[(int)eType].gameObject.SetActive(false);
        _arrPressOn[(int)eType].gameObject.SetActive(true);
        _lbFilter.text = _arrLabel[(int)eType].text;

        _onSortStart();
    }

    private void _btnClickFilterAttack()
    {
        FilterSetting(eFilter.ATTACK);
    }

    private void _btnClickFilterDeffence()
    {
        FilterSetting(eFilter.DEFENCE);
    }

    private void _btnClickFilterFightingPower()
    {
        FilterSetting(eFilter.FIGHTING_POWER);
    }
    private void _btnClickFilterLevel()
    {
        FilterSetting(eFilter.LEVEL);
    }

    private void _btnClickFilterLife()
    {
        FilterSetting(eFilter.LIFE);
    }

    private void _btnClickFilterMagicDefence()
    {
        FilterSetting(eFilter.MAGIC_DEFENCE);
    }

    private void _btnClickFilterPotential()
    {
        FilterSetting(eFilter.POTENTIAL);
    }

    /// <summary>
    /// Flips the sort direction. The label shows interface text 1881 for normal order and 1880 for
    /// reversed order, and the list is re-sorted.
    /// </summary>
    private void _btnClickFilterUpDown()
    {
        _bIsDownSort = !_bIsDownSort;
        if (_bIsDownSort == false)
        {
            _lbDown.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1881");
        }
        else
        {
            _lbDown.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1880");
        }

        _onSortStart();
    }

    /// <summary>
    /// Called by the slot sprite inside the filter popup, so a click on the popup background closes
    /// it.
    /// </summary>
    private void _btnClickCloseFilter()
    {
        _trFilterOption.gameObject.SetActive(false);
    }

    /// <summary>
    /// Wraps one equipment slot: the instantiated item card, its set-item marker sprite and label,
    /// and the click callback that forwards the card to the panel.
    /// </summary>
    private class InvenEquipItemInfo
    {
        private UIButton _btn;
        public UIInventory_Item _item;
        private UISprite _spSetItem;
        private UILabel _lbSetItem;
        private DelegateClick _onClick;

        public delegate void DelegateClick(UIInventory_Item item);

        public InvenEquipItemInfo()
        {
        }

        /// <summary>
        /// Write-only. The panel assigns _onClickEquipItem once when the slots are bound.
        /// </summary>
        public DelegateClick Click
        {
            set { _onClick = value; }
        }

        /// <summary>
        /// Runs its body only while no card exists, so a second call does not add another prefab.
        /// It instantiates the card under the slot, centres it, moves it to the VIEW_UI layer and
        /// starts it empty with its slot position. The set marker is looked up by the 1-based name,
        /// so position 0 finds "Sprite_Set1", together with that marker's "Label" child. Missing
        /// objects leave those fields null.
        /// </summary>
        public void InitInventoryItem(Transform tf, eEQUIPITEM_POSTYPE pos)
        {
            if (_item == null && tf != null)
            {
                GameObject goItem = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", tf, false);
                goItem.transform.localPosition = Vector3.zero;
                ScreenUtility.ChangeLayerWithAllChildren(goItem.transform, (int)TsLayer.VIEW_UI);

                _item = goItem.GetComponent<UIInventory_Item>();
                _item.Initialize(eEQUIPITEM_POSTYPE.MAX);
                _item.EquipItemPosType = pos;

                Transform tfSetItem = tf.FindChild(StringBuilder.StringFormat("Sprite_Set{0}", (int)pos + 1));
                if (tfSetItem != null)
                {
                    _spSetItem = tfSetItem.GetComponent<UISprite>();

                    Transform tfLabel = tfSetItem.FindChild("Label");
                    if (tfLabel != null)
                    {
                        _lbSetItem = tfLabel.GetComponent<UILabel>();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the card to the empty state used before a refill.
        /// </summary>
        public void Init()
        {
            if (_item != null)
            {
                _item.Initialize(eEQUIPITEM_POSTYPE.MAX);
            }
        }

        /// <summary>
        /// Loads the item into the card. The card's button is fetched once and cached. Its onClick
        /// list is cleared before BtnClick is added, so repeated calls do not stack handlers.
        /// </summary>
        public void SetInfo(ITEM item, bool IsEquipItem)
        {
            _item.SetData(item, false, IsEquipItem, eEQUIPITEM_POSTYPE.MAX);

            if (_btn == null)
            {
                _btn = _item.gameObject.GetComponent<UIButton>();
            }

            _btn.onClick.Clear();
            _btn.onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick)));
        }

        /// <summary>
        /// Forwards the click with the card itself. Nothing happens before a callback is assigned.
        /// </summary>
        public void BtnClick()
        {
            if (_onClick != null)
            {
                _onClick(_item);
            }
        }

        /// <summary>
        /// Colors from 0 to 25 show the set marker; anything outside that range, such as -1, hides
        /// it. RED, GREEN and BLUE pick their sprite, and other valid colors keep whatever sprite
        /// the marker already had.
        /// </summary>
        public void SetSetItemFontColor(COMMON_Type.eFONT_COLOR eFontColor)
        {
            if ((int)eFontColor <= -1 || (int)eFontColor >= 26)
            {
                if (_spSetItem != null)
                {
                    _spSetItem.gameObject.SetActive(false);
                }
                if (_lbSetItem != null)
                {
                    _lbSetItem.gameObject.SetActive(false);
                }
                return;
            }

            if (_spSetItem != null)
            {
                _spSetItem.gameObject.SetActive(true);
                _lbSetItem.gameObject.SetActive(true);

                switch (eFontColor)
                {
                    case COMMON_Type.eFONT_COLOR.RED:
                        _spSetItem.spriteName = "Icon_SetItem_Red";
                        break;
                    case COMMON_Type.eFONT_COLOR.GREEN:
                        _spSetItem.spriteName = "Icon_SetItem_Green";
                        break;
                    case COMMON_Type.eFONT_COLOR.eFONT_COLOR_BLUE:
                        _spSetItem.spriteName = "Icon_SetItem_Blue";
                        break;
                }
            }
        }

        /// <summary>
        /// Shows or hides every part of the slot that exists, skipping null parts.
        /// </summary>
        public void SetActive(bool bActive)
        {
            if (_btn != null)
            {
                _btn.gameObject.SetActive(bActive);
            }
            if (_item != null)
            {
                _item.gameObject.SetActive(bActive);
            }
            if (_spSetItem != null)
            {
                _spSetItem.gameObject.SetActive(bActive);
            }
            if (_lbSetItem != null)
            {
                _lbSetItem.gameObject.SetActive(bActive);
            }
        }

        /// <summary>
        /// Passes the temple block state to the card.
        /// </summary>
        public void SetBlockStateDT(bool isBlock)
        {
            _item.SetBlockStateDT(isBlock);
        }
    }

    /// <summary>
    /// Values 0 to 3 index the tab arrays. eMax is their length and also the initial value meaning
    /// no tab was ever chosen. None (-1) forces _setTabMenu to rebuild the same tab.
    /// </summary>
    public enum eHERO_INFO_TAB
    {
        eWeapon = 0,
        eArmor,
        eAccessory,
        eCostume,
        
        eMax,
        None = -1,
    }

    /// <summary>
    /// When true, the bottom list is reversed after each sort.
    /// </summary>
    private bool _bIsDownSort = false;

    /// <summary>
    /// The order fixes the array slots of the filter buttons, sprites and labels, and MAX is their
    /// length.
    /// </summary>
    private enum eFilter
    {
        ATTACK,
        DEFENCE,
        FIGHTING_POWER,
        LEVEL,
        LIFE,
        MAGIC_DEFENCE,
        POTENTIAL,

        MAX,
    }

    private UIButton[] _arrFilterBtns = new UIButton[(int)eFilter.MAX];

    private UISprite[] _arrPressOn = new UISprite[(int)eFilter.MAX];
    private UISprite[] _arrPressOff = new UISprite[(int)eFilter.MAX];
    private UILabel[] _arrLabel = new UILabel[(int)eFilter.MAX];

    private UIButton _btnHeroList;
    private UIToggle _togHeroList;

    private Transform _trSolList;

    private UIButton _btnHeroListOrder;
    private UILabel _lbFilter;
    private Transform _trFilterOption;
    private UIScrollViewEx _svHeroList_Bottom;
    private ScrollGrid.CustomGrid _grHeroList_Bottom;

    /// <summary>
    /// Backing object list given to the bottom grid's Init; RemoveRange uses its Count.
    /// </summary>
    private List<object> _listHeroInfo_bottom = new List<object>();
    /// <summary>
    /// Local heroes gathered by SetHeroList, in inventory-index order, before they become cards.
    /// </summary>
    private List<clHeroInfo> _listHeroInfo_Bottom = new List<clHeroInfo>();
    private List<clHeroInfo> _listHeroInfo_Camp_Bottom = new List<clHeroInfo>();
    /// <summary>
    /// Starts as LEVEL, but the first opening of the hero list switches it to FIGHTING_POWER.
    /// </summary>
    private eFilter _eFilterType = eFilter.LEVEL;

    private UIButton _btnDefaultInfo;
    private UIToggle _togDefaultInfo;

    private UIButton _btnFilterToggle;
    private UILabel _lbDown;
    private UILabel _lbHeroList;
    private UILabel _lbDefaultInfo;
    private UIButton _btnColliderBox;

    /// <summary>
    /// Labels of the two other-user tabs, indexed by eOTHER_USER_INFO_TAP.
    /// </summary>
    UILabel[] _lbInfoTap = new UILabel[(int)eOTHER_USER_INFO_TAP.MAX];
    /// <summary>
    /// Filled through Set in SetOhterUserInfo. The friendly match reads the target user id from it.
    /// </summary>
    OTHER_USER_DETAIL_DATA m_OtherUserDetailData = new OTHER_USER_DETAIL_DATA();

    /// <summary>
    /// Delay timers started with 0.2 s by the costume toggles and polled by UpdateForm, which
    /// re-enables the matching button when one fires.
    /// </summary>
    private CDelayTime _showBtnCostumeCapTime = new CDelayTime();
    private CDelayTime _showBtnCostumeDressTime = new CDelayTime();

    const int MAX_EVOLVE_CONDITION = 3;
}
