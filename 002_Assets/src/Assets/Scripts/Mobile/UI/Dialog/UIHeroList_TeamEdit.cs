/*
 * Shows a scrolling list of the player's heroes for team editing, with sort controls, a pop-up
 * menu per hero card and six drop surfaces for dragged cards. OpenHeroList is the main entry: it
 * stores the battle room type, can rebuild and re-sort the list, then marks which cards sit in the
 * team. The nested list panel fills the grid from the inventory and changes the grid's data list
 * in place when sorting. Each time they need the team lineup, the list panel, the pop-up menu and
 * RemoveTeamMember map the room type to a battle state type in the same way. Team changes are sent
 * as requests through User.Instance; none of this code edits the lineup locally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using MelreLix;
using Core;
using Teldetec.Memory;

/// <summary>
/// The form owns the filter pop-up, the drop surfaces and one list panel, which it builds once in
/// Init and passes itself to.
/// </summary>
public class UIHeroList_TeamEdit : UIForm 
{
    /// <summary>
    /// Holds the hero grid and its scroll view, and owns the per-card pop-up menu that card clicks
    /// open.
    /// </summary>
    public class UIHeroList_TeamEdit_CMovePanel : CMovePanel
    {
        private UIHeroList_TeamEdit _uiHeroList_TeamEdit;
        //--panel controls
        private UIButton            _btnClose;
        private UIScrollViewEx      _svHeroList;
        private ScrollGrid.CustomGrid          _grHeroList;
        //--복사에 사용되는 prev object
        private GameObject                 _objHeroItem;
        private UISoldierContextMenu _uiSoldierContextMenu;

        //ScrollGrid에 들어가는 Index DataList

        private List<object> _listHeroInfo = new List<object>();

        /// <summary>
        /// Set only by SetHeroList, so RefreshHeroList and the pop-up menu use the room type of the
        /// last rebuild.
        /// </summary>
        private Teldetec.COMMON.eBattleRoomType _eBattleRoomType;

        /// <summary>
        /// Order matters: _init reads _trMovePanel, which _bindUIControls fills, and the close
        /// event needs _btnClose bound first.
        /// </summary>
        public void Init(UIForm form)
        {
            _bindUIControls(form);
            
            _bindUIEvents(form);

            _init(form);
        }

        private void _init(UIForm form)
        {
            // The base position is the panel's current local position moved 425 units left on x.
            // The target position is the unmoved current position.
            _vBasePos = _trMovePanel.localPosition;
            _vBasePos.x -= 425;
            _vTargerPos = _trMovePanel.localPosition;

            // The card prefab that the grid copies for each hero entry.
            _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/SolCard") as GameObject;

            _uiHeroList_TeamEdit = form as UIHeroList_TeamEdit;

            // The menu object is created only once. Its own Init returns early after the first
            // call, so calling this again does not bind its controls twice.
            if (_uiSoldierContextMenu == null)
                _uiSoldierContextMenu = new UIHeroList_TeamEdit.UISoldierContextMenu();
            _uiSoldierContextMenu.Init(form);
        }

        private void _bindUIControls(UIForm form)
        {
            // The child controls are looked up only under this transform. If "DLG_SolList" is not
            // found, they stay unbound.
            form.BindControl<Transform>(ref _trMovePanel,        "DLG_SolList");

            if (_trMovePanel != null)
            {
                form.BindControl<UIButton>(_trMovePanel, ref _btnClose,        "Button_Close", 0);
                form.BindControl<UIScrollViewEx>(_trMovePanel, ref _svHeroList,       "Scroll View_SolList", 0);
                form.BindControl<ScrollGrid.CustomGrid>( _trMovePanel, ref _grHeroList,       "Grid_Sol", 0);
            }
        }

        private void _bindUIEvents(UIForm form)
        {
            form.BindEvent(_btnClose, _onClose);
        }

        /// <summary>
        /// Closing goes through the owning form, which closes this panel.
        /// </summary>
        private void _onClose()
        {
            _uiHeroList_TeamEdit.Initialize();
        }

        public void Initialize()
        {
            _uiSoldierContextMenu.Close();
        }

        /// <summary>
        /// Updates only the card objects the grid has created, not every data entry. It checks
        /// grade and team membership against the lineup stored for the current battle state type.
        /// </summary>
        public void RefreshHeroList()
        {
            // Maps room type to battle state type. PvP and guild PvP are checked by predicate
            // first, then raid, defense and event dungeon. Any other room type gets state value 0.
            Teldetec.COMMON.eBattleStateType eBattleStateType = (Teldetec.COMMON.eBattleStateType)0;
            if (Teldetec.COMMON.COMMON_Type.IsBattlePVP(_eBattleRoomType))
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_PvPBattle;
            }
            else if (Teldetec.COMMON.COMMON_Type.IsBattleGuildPVP(_eBattleRoomType))
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
            }
            else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle;
            }
            else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_DefenseBattle;
            }
            else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.e12_EventDungeon)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.e6_PVE_NEBULA;
            }
            else
            {
                eBattleStateType = (Teldetec.COMMON.eBattleStateType)0;
            }
            // If no lineup is stored for this state, the cards are left as they are.
            cl_BATTLESTATE_HERO Hero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType);
            if (Hero == null) 
            {
                                
                return;
            }            

            // One pooled info object is reused for every card and cleared with Init before each
            // lookup. It goes back to the pool only at the end, so the early return above never
            // acquires it.
            clHeroInfo clHero = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
            
            // Rolling objects are the grid's reused card objects, and DataIndex links each one to
            // its entry in _TotalDataList.
            for (int i = 0, iCount = _grHeroList._rollingObjManager._rollingObjList.Count; i < iCount; i++)
            {
                UISoldierCard uiSoldierCard = _grHeroList._rollingObjManager._rollingObjList[i]._obj.GetComponent<UISoldierCard>();
                if( uiSoldierCard == null )
                    continue;
                    
                clHero.Init();
                User.Instance.HerosInvetory.GetHeroInfoByID(uiSoldierCard.HeroSerialNumber, ref clHero);


                short grade = clHero.GetGrade();
                // A card is rebuilt only when the inventory grade differs from the grade it shows.
                // Its battle slot and the team-edit panel type are kept.
                if (grade != uiSoldierCard.HeroGrade)
                {
                    uiSoldierCard.SetCharacter(clHero.Kind, clHero.i64HeroID, uiSoldierCard.BattleSlot, clHero.GetLevel(), eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                }

                bool bIsTeamMember = false;
                // The lineup has seven entries. Zero IDs are empty and are skipped, and the first
                // match wins.
                for (byte curSlot = 0; curSlot < 7; ++curSlot)
                {
                    if (Hero.i64HeroID[curSlot] == 0) continue;
                    if (uiSoldierCard.HeroSerialNumber == Hero.i64HeroID[curSlot])
                    {
                        bIsTeamMember = true;
                        uiSoldierCard.SetMember(true);
                        // Turns the 0-based lineup index into the 1-based BattleSlot used by the
                        // cards. For example, a hero found at index 2 is stored as slot 3. The
                        // data entry is written, not just the card, so the slot is still there
                        // when the grid reuses the object for that entry.
                        curSlot++;
                        if (uiSoldierCard.BattleSlot != curSlot && (int)uiSoldierCard.DataIndex < _grHeroList._dataManager._TotalDataList.Count)
                        {
                            UISoldierCard.SoldierInfo soldierInfo = _grHeroList._dataManager._TotalDataList[(int)uiSoldierCard.DataIndex] as UISoldierCard.SoldierInfo;
                            if (soldierInfo != null)
                                soldierInfo.BattleSlot = curSlot;
                        }
                        break;
                    }
                }
                
                // A non-member's data entry is set back to slot 0, which the cards use to mean no
                // slot.
                if (!bIsTeamMember)
                {
                    uiSoldierCard.SetMember(false);
                    if (uiSoldierCard.BattleSlot != 0 && (int)uiSoldierCard.DataIndex < _grHeroList._dataManager._TotalDataList.Count)
                    {
                        UISoldierCard.SoldierInfo soldierInfo = _grHeroList._dataManager._TotalDataList[(int)uiSoldierCard.DataIndex] as UISoldierCard.SoldierInfo;
                        if (soldierInfo != null)
                            soldierInfo.BattleSlot = 0;
                    }
                }
            }

            // Sends the shared info object back to the pool once all cards are checked.
            clHero.OnRelease();
        }
        
        /// <summary>
        /// Saves both the sort direction and the sort key under "HeroSortTeamEdit" before sorting,
        /// so the next _onOpenHeroList reads them back.
        /// </summary>
        public void SortHeroCard(eFILTER_SORT_OPTION sortFilter, eSORT_WAY sortType)
        {
            User.Instance.SetHeroSortValue("HeroSortTeamEdit", sortType);
            User.Instance.SetHeroSortValue("HeroSortTeamEdit", sortFilter);
            
            // The whole data list is sorted in place, not just the visible cards. An option that
            // matches none of these six branches leaves the current order unchanged.
            if (sortFilter == eFILTER_SORT_OPTION.HEALTH_POINT)
            {
                _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoLife);
            }
            else if (sortFilter == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
            {
                _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoMagicDef);
            }
            else if (sortFilter == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
            {
                _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoDefence);
            }
            else if (sortFilter == eFILTER_SORT_OPTION.ATTACK_POINT)
            {
                _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoAttack);
            }
            else if (sortFilter == eFILTER_SORT_OPTION.FIGHT_POWER)
            {
                _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoFightPower);
            }
            else if (sortFilter == eFILTER_SORT_OPTION.LEVEL)
            {
                _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoLevel);
            }
            // Ascending is produced by reversing whatever order the comparer gave. Reversing
            // happens even when no comparer ran.
            if (sortType == eSORT_WAY.ASCENDING)
            {
                _grHeroList._dataManager._TotalDataList.Reverse();
            }
            // Redraws the grid from the reordered data list.
            _grHeroList._initializer.RefreshData();
        }

        /// <summary>
        /// Rebuilds the grid from the inventory. It closes any open pop-up menu, clears the old
        /// entries and sorts the heroes for the given room type. Its pooled sort records are
        /// released at the end.
        /// </summary>
        public void SetHeroList(Teldetec.COMMON.eBattleRoomType battleRoomType) 
        {
            Initialize();

            _eBattleRoomType = battleRoomType;

            if (_grHeroList != null)
            {                
                // Removes the number of entries counted in _listHeroInfo, starting from the front,
                // before new entries are added.
                _grHeroList.RemoveRange(0, _listHeroInfo.Count);
            }
            
            List<object> _listHeroInfoTemp = new List<object>();
            
            List<HERO_SORT_DATA> sortDatas = new List<HERO_SORT_DATA>();
            // Inventory slots 0 to 99 are checked. Every acquired info object is released whether
            // it is used or skipped.
            for (short slot = 0; slot < 100; slot++)
            {
                clHeroInfo clHero = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

                User.Instance.HerosInvetory.GetHerobyIdx(slot, ref clHero);

                // A slot with kind 0 or hero ID 0 counts as empty and adds no entry.
                if (clHero.Kind == 0)
                {
                    Core.Memory.ObjectPools.Release(clHero);
                    continue;
                }
                
                if (clHero.i64HeroID == 0)
                {
                    Core.Memory.ObjectPools.Release(clHero);
                    continue;
                }

                HERO_SORT_DATA heroSortData = Core.Memory.ObjectPools.Acquire<HERO_SORT_DATA>();
                heroSortData.i64HeroID      = clHero.i64HeroID;
                heroSortData.Kind           = clHero.Kind;
                heroSortData.FightPower     = clHero.i32FightPower;
                heroSortData.Level          = clHero.i16Level;
                heroSortData.byGrade        = clHero.GetGrade();
                heroSortData.i32HeroRarity  = clHero.byRarity;
                User.Instance.CalcHeroSortData(heroSortData);
                
                // The info object can go back to the pool here because the sort record already
                // holds the values read from it.
                Core.Memory.ObjectPools.Release(clHero);
                
                sortDatas.Add(heroSortData);
            }
            
            Teldetec.COMMON.eBattleStateType eBattleStateType = (Teldetec.COMMON.eBattleStateType)0;
            
            if (Teldetec.COMMON.COMMON_Type.IsBattlePVP(_eBattleRoomType))
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_PvPBattle;
            }
            else if (Teldetec.COMMON.COMMON_Type.IsBattleGuildPVP(_eBattleRoomType))
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
            }
            else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle;
            }
            else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_DefenseBattle;
            }
            else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.e12_EventDungeon)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.e6_PVE_NEBULA;
            }
            else
            {
                eBattleStateType = (Teldetec.COMMON.eBattleStateType)0;
            }
            // The battle state type is set before the sort so it is in place when
            // SortByHeroInfoLevel_HeroInfo runs.
            SortUtility.SetBattleStateType(eBattleStateType);
            sortDatas.Sort(SortUtility.SortByHeroInfoLevel_HeroInfo);

            for (int i = 0; i < sortDatas.Count; i++)
            {
                // The user's leader hero gets no card in this list.
                if (sortDatas[i].i64HeroID == User.Instance.GetLeaderHeroID()) continue;

                UISoldierCard.SoldierInfo classSoldierInfo = new UISoldierCard.SoldierInfo();

                // Each entry's starting slot comes from the inventory for this battle state type.
                // RefreshHeroList later keeps it in step with the lineup.
                classSoldierInfo.BattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType, sortDatas[i].i64HeroID);
                classSoldierInfo.PanelType = eUIPanelType.eUIPanelType_None;
                classSoldierInfo._HeroSortData.Set(sortDatas[i]);
                classSoldierInfo.Click = _openContextMenu;
				
                _listHeroInfoTemp.Add(classSoldierInfo);
            }

            if (_grHeroList != null)
            {
                // Grid Init is given the backing list and the card prefab before the new entries
                // are inserted at index 0. The view is then centered on the first entry.
                _grHeroList.Init(_listHeroInfo, _objHeroItem);
                _grHeroList.InsertRange(0, _listHeroInfoTemp);

                _grHeroList.CenterOnTarget(0, true);
            }
			
            _svHeroList.ResetPosition();

            // The pooled sort records are released last, after InsertRange and the scroll reset,
            // and null entries are skipped.
            for (int i = 0, iCount = sortDatas.Count; i < iCount; ++i)
            {
                if (null == sortDatas[i])
                    continue;
                
                Core.Memory.ObjectPools.Release(sortDatas[i]);
            }
        }

        /// <summary>
        /// Counts the grid transform's child objects, not the data entries. Returns 0 when the grid
        /// was not bound.
        /// </summary>
        public Int32 GetHeroCount()
        {
            if (_grHeroList != null)
            {
                return _grHeroList.transform.childCount;
            }
            return 0;
        }

        /// <summary>
        /// Click handler given to every SoldierInfo. A null card or a serial number of 0 or below
        /// opens nothing and plays no sound.
        /// </summary>
        private void _openContextMenu(UISoldierCard uiSoldierCard)
        {
            if (uiSoldierCard == null)
                return;

            if (uiSoldierCard.HeroSerialNumber <= 0)
                return;

            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

            _uiSoldierContextMenu.SetContextMenu(uiSoldierCard, _eBattleRoomType);
        }

        /// <summary>
        /// Offers the evolved hero info to each entry's card in _listHeroInfo. It stops at the
        /// first card whose SetHeroEvolution returns true, so at most one card takes it.
        /// </summary>
        public void SetHeroEvolution(clHeroInfo _HeroInfo)
        {
            UISoldierCard.SoldierInfo soldierInfo = null;

            for (int i = 0; i < _listHeroInfo.Count; i++)
            {
                if (_listHeroInfo[i] == null)
                {
                    continue;
                }

                soldierInfo = _listHeroInfo[i] as UISoldierCard.SoldierInfo;
                if (soldierInfo == null)
                {
                    continue;
                }

                if (soldierInfo._UISoldierCard == null)
                {
                    continue;
                }

                if (soldierInfo._UISoldierCard.SetHeroEvolution(_HeroInfo) == true)
                {
                    return;
                }

            }
        }
    }

    /// <summary>
    /// Pop-up for one hero card. It offers details, placing and removing, and the buttons shown
    /// depend on the hero's battle slot.
    /// </summary>
    public class UISoldierContextMenu : CMovePanel
    {
        /// <summary>
        /// Besides naming buttons, the order works as a threshold: _setContextMenu shows every
        /// button whose index is at or below the chosen value.
        /// </summary>
        public enum eContextMenu
        {
            eDetailInfo,
            eSetTeamMember,
            eRemoveTeamMember, //--팀멤버에서 삭제한다
            eMax
        }

        private UIButton _btnClose;

        private UIButton[]  _btnContextMenu = new UIButton[(int)eContextMenu.eMax];
        private UISprite   _spContextMenuBG;

        /// <summary>
        /// Background heights for one, two and three visible buttons, indexed the same way as
        /// eContextMenu.
        /// </summary>
        private Vector2[] _vecBGSize = new Vector2[3]{new Vector2(208, 100), new Vector2(208, 144), new Vector2(208, 200)};

        private bool _isInit = false;
        private Int64 _i64HeroID;
        private UIHeroList_TeamEdit  _uiHeroListTeamEdit;
        /// <summary>
        /// Does its work only on the first call. Later calls do nothing, even with a different
        /// form.
        /// </summary>
        public  void Init(UIForm form)
        {
            if (_isInit == true)
                return;
            
            _init(form);
            _bindUIControls(form);
            _bindUIEvents(form);

            _isInit = true;
        }

        private void _init(UIForm form)
        {
            _uiHeroListTeamEdit = form as UIHeroList_TeamEdit;
        }

        private void _bindUIControls(UIForm form)
        {
            form.BindControl<Transform>(ref _trMovePanel,        "SolContextMenu");

            form.BindControl<UIButton>(_trMovePanel, ref  _btnClose,          "SolContext_Collider", 0);

            form.BindControl<UIButton>(_trMovePanel, ref  _btnContextMenu[(int)eContextMenu.eDetailInfo],       "Button_Details", 0);
            form.BindControl<UIButton>(_trMovePanel, ref  _btnContextMenu[(int)eContextMenu.eSetTeamMember],       "Button_Place", 0);
            form.BindControl<UIButton>(_trMovePanel, ref  _btnContextMenu[(int)eContextMenu.eRemoveTeamMember],       "Button_Remove", 0);
            form.BindControl<UISprite>(_trMovePanel, ref _spContextMenuBG,       "Sprite_SolContextrBg", 0);
        }

        private void _bindUIEvents(UIForm form)
        {
            form.BindEvent(_btnClose,                                    _onClose);
            form.BindEvent(_btnContextMenu[(int)eContextMenu.eDetailInfo],     _onDetailInfo);
            form.BindEvent(_btnContextMenu[(int)eContextMenu.eSetTeamMember],  _onSetTeamMember);
            form.BindEvent(_btnContextMenu[(int)eContextMenu.eRemoveTeamMember],  _onRemoveTeamMember);
        }

        private void _onClose()
        {
            Close();
        }

        /// <summary>
        /// The team-edit form is flagged while the management menu opens and unflagged right after.
        /// The pop-up then closes whether or not that form was found.
        /// </summary>
        private void _onDetailInfo()
        {
            UIBattleTeamEdit uiBattleTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            if (uiBattleTeamEdit != null)
            {
                uiBattleTeamEdit.SetOpenManagement(true);
            }
			
			foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_ForTeamEdit(_i64HeroID);
			

            if (uiBattleTeamEdit != null)
            {
                uiBattleTeamEdit.SetOpenManagement(false);
            }

            Close();
        }

        /// <summary>
        /// Asks the team-edit form to place the hero only if that form exists and is visible. The
        /// pop-up closes either way.
        /// </summary>
        private void _onSetTeamMember()
        {            
            UIBattleTeamEdit uiBattleTeamEdit= UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (uiBattleTeamEdit != null && uiBattleTeamEdit.Visible == true)
            {
                uiBattleTeamEdit.SetChangePosition(_i64HeroID);
            }
                      
            Close();
        }

        /// <summary>
        /// The owning form builds and sends the removal request. The pop-up closes without waiting
        /// for a reply.
        /// </summary>
        private void _onRemoveTeamMember()
        {             
            _uiHeroListTeamEdit.RemoveTeamMember(_i64HeroID);

            Close();
        }

        /// <summary>
        /// Remembers the hero, shows the pop-up at the card's world position and picks which
        /// buttons to show from the hero's battle slot.
        /// </summary>
        public void SetContextMenu(UISoldierCard uiSoldierCard, Teldetec.COMMON.eBattleRoomType battleRoomType)
        {
            if (uiSoldierCard == null) return;
            if (uiSoldierCard.HeroSerialNumber <= 0) return;

            _i64HeroID = uiSoldierCard.HeroSerialNumber;
            ShowDirect();
            _trMovePanel.position = uiSoldierCard.transform.position;

            eBattleStateType eBattleStateType = (Teldetec.COMMON.eBattleStateType)0;
            if (COMMON_Type.IsBattlePVP(battleRoomType))
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_PvPBattle;
            }
            else if (COMMON_Type.IsBattleGuildPVP(battleRoomType))
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
            }
            else if (battleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle;
            }
            else if (battleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.eBattleStateType_DefenseBattle;
            }
            else if (battleRoomType == Teldetec.COMMON.eBattleRoomType.e12_EventDungeon)
            {
                eBattleStateType = Teldetec.COMMON.eBattleStateType.e6_PVE_NEBULA;
            }
            else
            {
                eBattleStateType = (Teldetec.COMMON.eBattleStateType)0;
            }

            byte battleSlot = 0;
            // A result of 0 means the hero has no slot for this battle state type.
            battleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType, _i64HeroID);

            eContextMenu eContextMenu = eContextMenu.eDetailInfo;

            // The 1-based slot is shifted down by one before it is matched against eEditSlot. Any
            // value that matches no listed case falls to default.
            switch ((Teldetec.COMMON.COMMON_Type.eEditSlot)(battleSlot - 1))
            {
                // The leader slot shows only the details button for the user's leader hero. Any
                // other hero there gets all three buttons.
                case COMMON_Type.eEditSlot.LEADER:
                    if (User.Instance.GetLeaderHeroID() == _i64HeroID)
                    {
                        eContextMenu = eContextMenu.eDetailInfo;
                    }
                    else
                    {
                        eContextMenu = eContextMenu.eRemoveTeamMember;
                    }
                    break;

                case Teldetec.COMMON.COMMON_Type.eEditSlot.SLOT0:
                case Teldetec.COMMON.COMMON_Type.eEditSlot.SLOT1:
                case Teldetec.COMMON.COMMON_Type.eEditSlot.SLOT2:
                case Teldetec.COMMON.COMMON_Type.eEditSlot.SLOT3:
                case Teldetec.COMMON.COMMON_Type.eEditSlot.SLOT4:
                case Teldetec.COMMON.COMMON_Type.eEditSlot.SLOT5:
                    eContextMenu = eContextMenu.eRemoveTeamMember;
                    break;

                // Heroes outside the listed slots get details and place, two buttons with the 144
                // height.
                default:
                    eContextMenu = eContextMenu.eSetTeamMember;
                    break;
            }

            _setContextMenu(eContextMenu);
            _setContextMenuBGSize(eContextMenu);
        }

        /// <summary>
        /// For example, eSetTeamMember (1) turns on buttons 0 and 1 and turns off button 2.
        /// </summary>
        private void _setContextMenu(eContextMenu maxContextMenu)
        {
            for (int i = 0; i < (int)eContextMenu.eMax; i++)
            {
                if (i <= (int)maxContextMenu)
                {
                    _btnContextMenu[i].gameObject.SetActive(true);
                }
                else
                {
                    _btnContextMenu[i].gameObject.SetActive(false);
                }
            }
        }

        private void _setContextMenuBGSize(eContextMenu maxContextMenu)
        {
            _spContextMenuBG.height = (int)_vecBGSize[(int)maxContextMenu].y;
        }
    }




    #region TEAM MEMBER SLOT
    
    /// <summary>
    /// The number of drop surfaces, bound by the names heroTeamEditSurface_0 to
    /// heroTeamEditSurface_5.
    /// </summary>
    private const int MaxSoldier = 6;

    #endregion
    private UIHeroList_TeamEdit_CMovePanel _uiHeroList;

    private Teldetec.COMMON.eBattleRoomType _eBattleRoomType;

    private UIHeroDragDropSurface[] _uiDragDropSurface = new UIHeroDragDropSurface[MaxSoldier];

    /// <summary>
    /// Starts as LEVEL. _onOpenHeroList replaces it with the saved option.
    /// </summary>
    private Teldetec.COMMON.eFILTER_SORT_OPTION _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.LEVEL;
	
    private UIButton _btnFilterOrder;

    private Transform _filterOption;
    private UIButton _btnFilterAttack;
    private UIButton _btnFilterLife;
    private UIButton _btnFilterMagicDefence;
    private UIButton _btnFilterDefence;
    private UIButton _btnFilterFightingPower;

    private UIButton _btnFilterLevel;


    private UILabel _uiLabelFilterOrder;

    private UIButton _btnSortUpOrDown;

    private UIButton _btnClose;
    private Transform _filterOptionCollider;
    private Transform _tfDragObjectParent;

    private Teldetec.COMMON.eSORT_WAY _eSortWay;
    private UIToggle _toggleSortType;

    private bool _showFilterOption;

    /// <summary>
    /// Indexed by casting eFILTER_SORT_OPTION to int. Only six of the eight entries are bound, and
    /// the loop in _onOpenHeroList skips the null ones.
    /// </summary>
    private UIToggle[] _toggleFilterOption = new UIToggle[8];

    private string _lebelText = string.Empty;

    public Transform DragObjectParent
    {
        get
        {
            return _tfDragObjectParent;
        }
    }

    /// <summary>
    /// Some controls bind the same object twice, once as a button for clicks and once as a toggle
    /// for its checked state.
    /// </summary>
    public override void BindUIControls()
    {
        for (int i = 0; i < MaxSoldier; i++)
        {
            BindControl<UIHeroDragDropSurface>(ref _uiDragDropSurface[i], $"heroTeamEditSurface_{i}");
        }

        BindControl<UIButton>(ref _btnFilterOrder, "Btn_Order");
        BindControl<Transform>(ref _filterOption, "Filter_Option");

        BindControl<UIButton>(ref _btnFilterLife, "Btn_Life");
        BindControl<UIButton>(ref _btnFilterMagicDefence, "Btn_MagicDefence");
        BindControl<UIButton>(ref _btnFilterDefence, "Btn_Defence");
        BindControl<UIButton>(ref _btnFilterAttack, "Btn_Attack");
        BindControl<UIButton>(ref _btnFilterFightingPower, "Btn_FightingPower");
		
        BindControl<UIButton>(ref _btnFilterLevel, "Btn_Level");

        BindControl<UILabel>(ref _uiLabelFilterOrder, "Label_Order");

        BindControl<UIButton>(ref _btnSortUpOrDown, "Btn_UpOrDown");

        // The object named "Filter_Option_Collider" works as a close button for the filter pop-up.
        BindControl<UIButton>(ref _btnClose, "Filter_Option_Collider");

        BindControl<Transform>(ref _filterOptionCollider, "Filter_Collider");

        BindControl<UIToggle>(ref _toggleSortType, "Btn_UpOrDown");
        BindControl<Transform>(ref _tfDragObjectParent, "Panel_DragObject");

        BindControl<UIToggle>(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.LEVEL], "Btn_Level");
        BindControl<UIToggle>(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.HEALTH_POINT], "Btn_Life");
        BindControl<UIToggle>(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.ATTACK_POINT], "Btn_Attack");
        BindControl<UIToggle>(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], "Btn_Defence");
        BindControl<UIToggle>(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], "Btn_MagicDefence");
        BindControl<UIToggle>(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.FIGHT_POWER], "Btn_FightingPower");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnFilterOrder, BtnClick_FilterOrder);

        BindEvent(_btnFilterLife, BtnClick_FilterLife);
        BindEvent(_btnFilterMagicDefence, BtnClick_FilterMagicDef);
        BindEvent(_btnFilterDefence, BtnClick_FilterDefence);
        BindEvent(_btnFilterAttack, BtnClick_FilterAttack);
        BindEvent(_btnFilterFightingPower, BtnClick_FilterFightingPower);
        BindEvent(_btnFilterLevel, BtnClick_FilterLevel);

        BindEvent(_btnSortUpOrDown, BtnClick_UpOrDown);
        BindEvent(_btnClose, BtnClick_Close);
    }

    /// <summary>
    /// The list panel is created once and set up again on each Init, and each of its setups calls
    /// its own bind methods again.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (null == _uiHeroList)
            _uiHeroList = new UIHeroList_TeamEdit_CMovePanel();
        _uiHeroList.Init(this);
    }

    public void Initialize()
    {
        _uiHeroList.Close();
    }

    /// <summary>
    /// Tells the hero detail dialog the room type stored by the last OpenHeroList, or the default
    /// before any call.
    /// </summary>
    public override void Open()
    {
        base.Open();

        UIHeroManagement_HeroInfo uiHeroManagement_HeroInfo =
            UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if (uiHeroManagement_HeroInfo != null)
        {
            uiHeroManagement_HeroInfo.TeamOutButtonShow(_eBattleRoomType);
        }
    }

    /// <summary>
    /// Stores the room type, updates the hero detail dialog and rebuilds and sorts the list only
    /// when isSoldierCardSort is true. It then always redoes the membership marks and links up the
    /// drop surfaces.
    /// </summary>
    public void OpenHeroList(Teldetec.COMMON.eBattleRoomType battleRoomType, UIDragDropSoldierCardSurface_TeamEdit[] surface, bool isSoldierCardSort)
    {
        _eBattleRoomType = battleRoomType;

        UIHeroManagement_HeroInfo uiHeroManagement_HeroInfo =
            UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if (uiHeroManagement_HeroInfo != null)
        {
            uiHeroManagement_HeroInfo.TeamOutButtonShow(_eBattleRoomType);
        }

        if (isSoldierCardSort == true)
        {
            _onOpenHeroList();
        }

        // Runs on both paths, so the membership marks follow the current lineup even when the list
        // was not rebuilt.
        _uiHeroList.RefreshHeroList();
        SetHeroDragDropSurfaceInfo(surface);
    }

    /// <summary>
    /// Restores the saved sort direction and key, sets the toggles to match and rebuilds the list.
    /// Then _SelectFilter applies the sort.
    /// </summary>
    private void _onOpenHeroList()
    {
        _eSortWay = User.Instance.GetHeroSortWayOption("HeroSortTeamEdit");
        _eFilterOption = User.Instance.GetHeroFilterSortOption("HeroSortTeamEdit");
        _filterOptionCollider.gameObject.SetActive(false);

        if (_eSortWay == Teldetec.COMMON.eSORT_WAY.ASCENDING)
        {
            _toggleSortType.value = true;
        }
        else
        {
            _toggleSortType.value = false;
        }

        // Exactly one bound toggle ends up checked, the one whose index equals the restored
        // option.
        for (int i = 0; i < 8; i++)
        {
            if (_toggleFilterOption[i] == null)
                continue;
            if (i == ((int) _eFilterOption))
            {
                _toggleFilterOption[i].value = true;
            }
            else
            {
                _toggleFilterOption[i].value = false;
            }
        }

        _showFilterOption = false;
        if (_filterOption.gameObject.activeSelf == false)
            _filterOption.gameObject.SetActive(true);
        // The filter pop-up is hidden by moving it to z -10000 instead of deactivating it.
        // BtnClick_FilterOrder uses z 0 to show it again.
        _filterOption.localPosition = new Vector3(_filterOption.localPosition.x, _filterOption.localPosition.y, -10000);

        SetHeroList();
        _SelectFilter();
    }


    /// <summary>
    /// Flips the pop-up state. It is only reachable while the pop-up shows, so the flip closes it.
    /// </summary>
    private void BtnClick_Close()
    {
        BtnClick_FilterOrder();
    }

    /// <summary>
    /// Sets the label to the chosen option and sorts the list with the current direction.
    /// </summary>
    private void _SelectFilter()
    {
        _filterOptionCollider.gameObject.SetActive(false);
        _uiLabelFilterOrder.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);
        // Flips the pop-up's shown state rather than forcing it closed. When picked from the open
        // pop-up (shown true), it closes. When called from _onOpenHeroList, where shown was just
        // set to false, it ends shown.
        BtnClick_FilterOrder();
        _uiHeroList.SortHeroCard(_eFilterOption, _eSortWay);
    }

    /// <summary>
    /// The collider's active state always matches the shown flag after this runs.
    /// </summary>
    private void BtnClick_FilterOrder()
    {
        _showFilterOption = !_showFilterOption;
		if (_showFilterOption == false)
        {
            _filterOption.localPosition = new Vector3(_filterOption.localPosition.x, _filterOption.localPosition.y, -10000);
        }
        else
        {
            _filterOption.localPosition = new Vector3(_filterOption.localPosition.x, _filterOption.localPosition.y, 0);
        }
        _filterOptionCollider.gameObject.SetActive(_showFilterOption);
    }

    private void BtnClick_FilterLife()
    {
        _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.HEALTH_POINT;
        _SelectFilter();
    }

    private void BtnClick_FilterMagicDef()
    {
        _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.DIFFENSE_MAGIC;
        _SelectFilter();
    }

    private void BtnClick_FilterDefence()
    {
        _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL;
        _SelectFilter();
    }

    private void BtnClick_FilterAttack()
    {
        _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.ATTACK_POINT;
        _SelectFilter();
    }

    private void BtnClick_FilterFightingPower()
    {
        _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.FIGHT_POWER;
        _SelectFilter();
    }

    private void BtnClick_FilterLevel()
    {
        _eFilterOption = Teldetec.COMMON.eFILTER_SORT_OPTION.LEVEL;
        _SelectFilter();
    }

    /// <summary>
    /// Only ASCENDING and DESCENDING swap; any other value is kept. SortHeroCard then also saves
    /// the new direction.
    /// </summary>
    private void BtnClick_UpOrDown()
    {
        if (_eSortWay == Teldetec.COMMON.eSORT_WAY.ASCENDING)
        {
            _eSortWay = Teldetec.COMMON.eSORT_WAY.DESCENDING;
        }
        else if (_eSortWay == Teldetec.COMMON.eSORT_WAY.DESCENDING)
        {
            _eSortWay = Teldetec.COMMON.eSORT_WAY.ASCENDING;
        }
        _uiHeroList.SortHeroCard(_eFilterOption, _eSortWay);
    }

    public void RefreshHeroList()
    {
        _uiHeroList.RefreshHeroList();
    }
    #region TEAM SETTING

    /// <summary>
    /// Shows the list panel right away and rebuilds it. It then resets the team-edit form, but only
    /// if that form is found and visible.
    /// </summary>
    public void SetHeroList() 
    {        
        _uiHeroList.ShowDirect();

        _uiHeroList.SetHeroList(_eBattleRoomType);

        UIBattleTeamEdit uiBattleTeamEdit = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uiBattleTeamEdit != null && uiBattleTeamEdit.Visible == true)
        {
            uiBattleTeamEdit.InitTeamEditInfo();
        }
    }
    #endregion

    /// <summary>
    /// Plays the open sound on every call.
    /// </summary>
    public void ShowHeroList()
    {
        _uiHeroList.Show();
        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "LEFT-WINDOW", "OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    /// <summary>
    /// Builds a full seven-entry lineup copy for the current battle state and sends it as a
    /// request. Every entry equal to the removed ID becomes 0 and the rest are kept. If no lineup
    /// is stored, nothing is sent.
    /// </summary>
    public void RemoveTeamMember(Int64 i64RemoveHeroID)
    {
        Teldetec.COMMON.eBattleStateType eBattleType = (Teldetec.COMMON.eBattleStateType)(0);
        if (Teldetec.COMMON.COMMON_Type.IsBattlePVP(_eBattleRoomType))
        {
            eBattleType = Teldetec.COMMON.eBattleStateType.eBattleStateType_PvPBattle;
        }
        else if (Teldetec.COMMON.COMMON_Type.IsBattleGuildPVP(_eBattleRoomType))
        {
            eBattleType = Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
        }
        else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
        {
            eBattleType = Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle;
        }
        else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
        {
            eBattleType = Teldetec.COMMON.eBattleStateType.eBattleStateType_DefenseBattle;
        }
        else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.e12_EventDungeon)
        {
            eBattleType = Teldetec.COMMON.eBattleStateType.e6_PVE_NEBULA;
        }
        else
        {
            eBattleType = (Teldetec.COMMON.eBattleStateType)(0);
        }


        cl_BATTLESTATE_HERO Hero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleType);

        if (Hero != null)
        {
            User.clBattleState_Info clBattleTeamHeroInfo = new User.clBattleState_Info();
            clBattleTeamHeroInfo.i32BattleStateType = (int)eBattleType;

            for (int i = 0; i < 7; i++)
            {
                if (i64RemoveHeroID == Hero.i64HeroID[i])
                {
                    clBattleTeamHeroInfo.arrI64HeroID[i] = 0;
                }
                else
                {
                    clBattleTeamHeroInfo.arrI64HeroID[i] = Hero.i64HeroID[i];
                }
            }

            // Only the request is sent here. Local cards update later when RefreshHeroList runs.
            User.Instance.Send_GS_BATTLESTATE_HERO_REQ(clBattleTeamHeroInfo);
        }
    }

    public void SetHeroEvolution(clHeroInfo _HeroInfo)
    {
        _uiHeroList.SetHeroEvolution(_HeroInfo);
    }

    public bool IsVisivleDragDropSurface
    {
        get
        {
            return _IsVisivleDragDropSurface;
        }
    }

    /// <summary>
    /// Local surface i links to surface[i + 1], so the caller's surface[0] is never used. With
    /// seven entries, locals 0 to 5 get entries 1 to 6; with four, locals 0 to 2 get entries 1 to 3
    /// and the rest are left alone. All surfaces end up hidden.
    /// </summary>
    public void SetHeroDragDropSurfaceInfo(UIDragDropSoldierCardSurface_TeamEdit[] surface)
    {
        for (int i = 0; i < _uiDragDropSurface.Length; ++i)
        {
			const int offset = 1;
			if (i >= surface.Length)
				break;
            if (i + offset >= surface.Length)
                continue;
            _uiDragDropSurface[i].SetDragDropSurface(surface[i + offset]);
        }
        SetActiveDragDropSurface(false);
    }

    /// <summary>
    /// Finds the drop surface by GameObject and gives the hero to the first match. An unknown
    /// object changes nothing.
    /// </summary>
    public void DropSoldierCard_Surface(GameObject surface, Int64 heroID)
    {
        for (int i = 0; i < _uiDragDropSurface.Length; ++i)
        {
            if (_uiDragDropSurface[i].gameObject == surface)
            {
                _uiDragDropSurface[i].ChangeHero(heroID);
                break;
            }
        }
    }

    private bool _IsVisivleDragDropSurface = false;
    /// <summary>
    /// Every surface is repositioned. When active is true, only surfaces in use are shown and
    /// unused ones are always hidden. Hiding also clears leftover drag objects.
    /// </summary>
    public void SetActiveDragDropSurface(bool active)
    {
        _IsVisivleDragDropSurface = active;
        for (int i = 0; i < _uiDragDropSurface.Length; ++i)
        {
            _uiDragDropSurface[i].SetReposition();
            if (_uiDragDropSurface[i].GetUseSurface() == true)
            {
                _uiDragDropSurface[i].gameObject.SetActive(active);
            }
            else
            {
                _uiDragDropSurface[i].gameObject.SetActive(false);
            }
        }
        if (active == false)
        {
            _ReleaseDragObject();
        }
    }

    /// <summary>
    /// Checks by object name, so any child with the same name as a surface counts as one.
    /// </summary>
    private bool IsSurfaceObject(string strName)
    {
        for (int i = 0; i < _uiDragDropSurface.Length; ++i)
        {
            if (_uiDragDropSurface[i] == null) continue;
            if (string.Equals(_uiDragDropSurface[i].name, strName))
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Removes every child of the drag layer except the drop surfaces, which are recognised by
    /// name.
    /// </summary>
    private void _ReleaseDragObject()
    {        
        // Here i holds the child count and iCount is the index. Unity's Destroy takes effect only
        // at the end of the frame, so the count and indices stay valid during the loop.
        for( int i = DragObjectParent.childCount, iCount = 0 ; iCount < i ; ++iCount)
        {
            Transform tr = DragObjectParent.GetChild(iCount);

            if( tr == null )
                continue;

            if (true == IsSurfaceObject(tr.name))
                continue;

            Destroy( tr.gameObject );

        }    
    }
}
