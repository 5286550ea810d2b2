/*
 * Drives the smithy evolution screen as a two-step flow: first pick an item, then pick materials.
 * It uses four sub-panels that Init creates once and _moveUI toggles. Open hides every panel and
 * resets the item list, and Show registers a title bar with _onClose as its back action before
 * entering item selection. Choosing an item (from the inventory, by drag, by a hero click or
 * through the delayed shortcut coroutine) fills the result panel and moves to material selection,
 * which pushes a second title whose back action is _onBackMaterialSelect. The _isShortCutStrength
 * flag, set by ShortCutEvolution or the setter, makes the material step use the Direct show and
 * hide calls and makes both back actions close the whole form.
 */
using System.Collections;
using UnityEngine;
using Teldetec.COMMON;

public class UISmithy_Evolution : UIForm
{
    private UISmithy_Evolution_EquipItemList _uiEvolutionItemList = null;           // 진화리스트
    private UISmithy_Evolution_MaterialSelect _uiEvolutionMaterialSelect = null;    // 진화재료
    private UISmithy_Evolution_EvolutionList _uiEvolutionList = null;               // 진화결과
    private UISmithy_Evolution_EvolutionList_Before _uiEvolutionListBefore = null;  // 진화 전 리스트(대산진화만 사용함)

    /// <summary>
    /// The two steps _moveUI switches between: choosing the item to evolve, then choosing its
    /// materials.
    /// </summary>
    enum eEvolutionState
    {
        eSelectItem,
        eSelectMaterial
    }

    private bool _isShortCutStrength = false;   // 바로가기로 왔는가?. 강화창으로 직접 오는 판정용

    #region override function

    public override void BindUIControls()
    {
        base.BindUIControls();
    }

    public override void BindUIEvents()
    {
        base.BindUIEvents();
    }

    public override void Init()
    {
        base.Init();

        // Each panel is created only while its field is still null, so a repeated Init keeps the
        // existing panels and their Init(this) binding.
        if (_uiEvolutionItemList == null)
        {
            _uiEvolutionItemList = new UISmithy_Evolution_EquipItemList();
            _uiEvolutionItemList.Init(this);
        }

        if (_uiEvolutionMaterialSelect == null)
        {
            _uiEvolutionMaterialSelect = new UISmithy_Evolution_MaterialSelect();
            _uiEvolutionMaterialSelect.Init(this);
        }

        if (_uiEvolutionList == null)
        {
            _uiEvolutionList = new UISmithy_Evolution_EvolutionList();
            _uiEvolutionList.Init(this);
        }

        if (_uiEvolutionListBefore == null)
        {
            _uiEvolutionListBefore = new UISmithy_Evolution_EvolutionList_Before();
            _uiEvolutionListBefore.Init(this);
        }
    }

    #endregion

    #region func
    public override void Open()
    {
        base.Open();

        _initialize();
    }

    public void Initialize()
    {
        _initialize();
    }

    private void _initialize()
    {
        // All four panels are hidden with the Direct calls before the item list is reset, so Open
        // starts from an empty layout whichever step was last shown.
        _uiEvolutionListBefore.HideDirect();
        _uiEvolutionItemList.HideDirect();
        _uiEvolutionList.HideDirect();
        _uiEvolutionMaterialSelect.HideDirect();

        _uiEvolutionItemList.Initialize();
    }

    public override void Show()
    {
        base.Show();

        // The title is opened and the form added to the popup list only when no title is yet
        // recorded for this object name, so a repeated Show does not stack a second title.
        if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
        {
            UIFormManager.Instance.OpenNewTitle
            (
                TableText.Instance.GetTextByInterface("1759"),
                _onClose,
                gameObject.name
            );

            UIFormManager.Instance.AddUIPopupList(this, true);
        }                
        
        _moveUI(eEvolutionState.eSelectItem);
    }

    /// <summary>
    /// Back action of the first title. In shortcut mode it closes this form and the indoor smithy
    /// and runs CloseCallBackAll. Otherwise it hides the open panels, returns the smithy view to
    /// its main position and closes only this form.
    /// </summary>
    private void _onClose()
    {
        ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, true);

        UIFormManager.Instance.MoveBackTitle();

        if (_isShortCutStrength)
        {
            Close();

            var uiIndoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
            if (uiIndoorSmithy != null)
            {
                uiIndoorSmithy.BtnClick_Close();
            }

            UIFormManager.Instance.CloseCallBackAll();
        }
        else
        {
            if (_uiEvolutionItemList.IsShow)
                _uiEvolutionItemList.Hide();

            if (_uiEvolutionList.IsShow)
                _uiEvolutionList.Hide();

            if (_uiEvolutionMaterialSelect.IsShow)
                _uiEvolutionMaterialSelect.Hide();

            UIIndoorSmithy uiSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
            // Close is reached only when the smithy form is found; without it the panels are
            // hidden but this form stays open.
            if (uiSmithy == null)
                return;

            uiSmithy.SetBackgroundPosition(UIIndoorSmithy.eSmithyPosition.eMain, true);
            uiSmithy.SetBlackSmithContents(UIIndoorSmithy.eSmithyPosition.eMain);
            uiSmithy.SetBottomMenuOnOff(true, false);

            Close();

            // When the pending shortcut targeted strengthen, enchant or evolution, the remaining
            // forms are also closed through CloseCallBackAll.
            if (User.Instance.ShortCutInfo.eUIForm == eUI_FORM.eUI_FORM_STRENGTHEN
                || User.Instance.ShortCutInfo.eUIForm == eUI_FORM.eUI_FORM_ENCHANT
                || User.Instance.ShortCutInfo.eUIForm == eUI_FORM.eUI_FORM_EVOLUTION)
            {
                UIFormManager.Instance.CloseCallBackAll();
            }
        }
    }

    /// <summary>
    /// Back action of the material-step title. Outside shortcut mode it returns to item selection,
    /// pops the material title with MoveBackTitle and re-adds this form to the popup list. In
    /// shortcut mode there is no item step to return to, so the whole form closes.
    /// </summary>
    private void _onBackMaterialSelect()
    {
        if (_isShortCutStrength)
        {
            _onClose();
            return;
        }
        _moveUI(eEvolutionState.eSelectItem);
        UIFormManager.Instance.MoveBackTitle();
        UIFormManager.Instance.AddUIPopupList(this, true);
    }

    // Ui, 카메라 이동
    private void _moveUI(eEvolutionState evolutionState)
    {
        // eSelectItem does nothing in shortcut mode and leaves the panels as they are. Otherwise
        // it shows the item list, hides the result and material panels and resets the material
        // panel. eSelectMaterial shows the result and material panels and hides the item list,
        // using the Direct calls in shortcut mode.
        switch (evolutionState)
        {
            case eEvolutionState.eSelectItem:
                if (!_isShortCutStrength)
                {
                    if (!_uiEvolutionItemList.IsShow)
                        _uiEvolutionItemList.Show();

                    if (_uiEvolutionList.IsShow)
                        _uiEvolutionList.Hide();

                    if (_uiEvolutionMaterialSelect.IsShow)
                        _uiEvolutionMaterialSelect.Hide();

                    _uiEvolutionMaterialSelect.Initialize();
                }
                break;

            case eEvolutionState.eSelectMaterial:
                if (_isShortCutStrength)
                {
                    if (!_uiEvolutionList.IsShow)
                        _uiEvolutionList.ShowDirect();
                    if (!_uiEvolutionMaterialSelect.IsShow)
                        _uiEvolutionMaterialSelect.ShowDirect();
                    if (_uiEvolutionItemList.IsShow)
                        _uiEvolutionItemList.HideDirect();
                }
                else
                {
                    if (!_uiEvolutionList.IsShow)
                        _uiEvolutionList.Show();
                    if (!_uiEvolutionMaterialSelect.IsShow)
                        _uiEvolutionMaterialSelect.Show();
                    if (_uiEvolutionItemList.IsShow)
                        _uiEvolutionItemList.Hide();
                }

                // Every entry to the material step pushes a new title whose back action,
                // _onBackMaterialSelect, later pops it with MoveBackTitle.
                UIFormManager.Instance.OpenNewTitle
                (
                    TableText.Instance.GetTextByInterface("991"),
                    _onBackMaterialSelect,
                    gameObject.name
                );
                break;
        }
    }

    // 진화할 아이템을 선택한다.
    // 1. 인벤토리창의 아이템이 클릭되는 경우 (자동으로 아이템 선택시켜주는 이벤트가 있으므로 다른 무기를 선택 가능함)
    public void SetSelectItem(UIInventory_Item uiInventoryItem)
    {
        if (uiInventoryItem == null)
            return;

        // An item whose unique or ID is zero or less is ignored, so an empty slot selects nothing.
        if (uiInventoryItem.ItemUnique <= 0 || uiInventoryItem.ItemID <= 0)
            return;

        SetSelectItem_byITEM(uiInventoryItem.Item);
    }

    // Item_Select2 씬에서 드래그해서 진화를 건 경우
    public void SetSelectItem_byITEM(ITEM clItem)
    {
        _uiEvolutionList.ShowDirect();
        // Hero serial 0 is passed here because the item arrives without a hero, whereas
        // OnClick_Hero passes the hero's serial.
        _uiEvolutionList.SetItemInfo(0, clItem);

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        _moveUI(eEvolutionState.eSelectMaterial);
    }

    // 영웅 클릭으로 진화창을 띄운 경우
    public void OnClick_Hero(UISoldierCard hero, UIInventory_Item uiInventoryItem)
    {
        if (hero == null || uiInventoryItem == null)
            return;

        if (uiInventoryItem.ItemUnique == 0 || uiInventoryItem.ItemID == 0)
            return;

        if (hero.HeroSerialNumber == 0)
            return;

        // Only items of rank 15 or more go on; a rank 14 item, for example, returns with no sound
        // and no panel change.
        if (uiInventoryItem.Item.byItemRank < 15)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        _uiEvolutionList.SetItemInfo(hero.HeroSerialNumber, uiInventoryItem.Item);
        _moveUI(eEvolutionState.eSelectMaterial);
    }

    // 각각 eSelectMaterial 상태에서 선택한 무기 진화를 하기 위한 재료 아이템 목록을 세팅함
    public void SetEvolveMaterial(long i64HeroID, ITEM clItem, byte byItemGrade, bool isEvolvable, short i16ClickEvolveGroup = 0)
    {
        // The material panel is shown with the same variant that _moveUI uses for the current
        // mode, and only then are its contents set.
        if (_isShortCutStrength)
            _uiEvolutionMaterialSelect.ShowDirect();
        else
            _uiEvolutionMaterialSelect.Show();

        _uiEvolutionMaterialSelect.SetMaterialInfo(i64HeroID, clItem, byItemGrade, isEvolvable, i16ClickEvolveGroup);
    }

    public void TurnOffMaterialUI()
    {
        _uiEvolutionMaterialSelect.HideDirect();
        _uiEvolutionList.HideDirect();
        _uiEvolutionItemList.HideDirect();
    }

    public override void CallbackClose()
    {
        // Triggers the title's back button, so a close request runs whatever back action the title
        // currently holds.
        UIPanelTitle uiTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
        if (uiTitle != null)
            uiTitle.BtnClick_Back();
    }

    public bool IsShortCutStrength { set { _isShortCutStrength = value; } }
    public void ShortCutEvolution()
    {
        // The coroutine waits before doing anything, so the flag set on the next line is already
        // true when the delayed selection runs 0.5 seconds later.
        StartCoroutine("ShortCutEvolutionDelayTime");
        _isShortCutStrength = true;
    }

    IEnumerator ShortCutEvolutionDelayTime()
    {
        yield return new WaitForSeconds(0.5f);

        // Hands the hero and item stored in the user's shortcut info to the item list for
        // selection.
        _uiEvolutionItemList.ShortCutEvolution(User.Instance.ShortCutInfo.i64HeroID, User.Instance.ShortCutInfo._Item);
    }

    public void StartButtonEnable()
    {
        // Runs ButtonEnable with a one-second delay before the material panel's button is enabled
        // again.
        StartCoroutine("ButtonEnable", 1.0f);
    }

    IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        // 진화 버튼이 계속 눌리기 때문에 중첩현상 발생
        if( _uiEvolutionMaterialSelect != null )
            _uiEvolutionMaterialSelect.SetButtonEnable(true);
    }

    // 기존 강화 재료에 있던 건지 판별
    public bool IsMaterial(long i64ItemID)
    {
        // Delegates the check to the material panel.
        return _uiEvolutionMaterialSelect.IsMaterial(i64ItemID);
    }

        #endregion
}
