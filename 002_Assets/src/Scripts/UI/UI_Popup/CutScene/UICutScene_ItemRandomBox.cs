/*
 * Plays the reveal of random-box items as a card animation, for either one item or a bundle of up
 * to eleven. A caller opens the form and passes the items to StartDirectRandomBox or
 * StartDirectRandomBox_Bundle. These store the display data, set the grade thresholds and, when
 * asked, start an intro effect plus a 3.8 second timer. UpdateForm waits for that timer, then
 * spawns the single-card or bundle effect; that effect's load callback builds icons and labels on
 * each card and wires its click and animation events. Clicking a card, or pressing OK in bundle
 * mode, plays its "end" animation, and the card's animation event reveals the card contents. Once
 * everything is open, OK closes the form, which restores the chat window and fires the caller's
 * close callback.
 */
using System;
using UnityEngine;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using foundation;
using InHouse;
using MelreLix;

public class UICutScene_ItemRandomBox : UIForm
{
    /// <summary>
    /// Root of the spawned card effect (single or bundle). It is kept so Close can destroy it
    /// together with every icon and label built under its cards.
    /// </summary>
    private GameObject					_goTicketEffect;

    private Transform					_anchorCenter;
    private UIButton					_btnOkButton;
    private UIButton					_btnRepurchaseButton;
    private UILabel						_uiBtnLabel;

    private PACK_ITEM_SHOW_DATA_INFO	_itemShowData				= new PACK_ITEM_SHOW_DATA_INFO();
    /// <summary>
    /// Parts of the single card: hidden when built and shown by _AnimationEventFunc. In bundle mode
    /// they are overwritten on every loop pass and end up pointing at the last card.
    /// </summary>
    private Transform					_itemTrans;
    private Transform					_itemLabel;
    private Transform					_itemStar;

    /// <summary>
    /// The one card of the single-box effect. Its EffectWhite, EffectHeroWeapon and colored grade
    /// children are toggled directly instead of being spawned.
    /// </summary>
    private RandomItemBox				_randomItemBox;

    /// <summary>
    /// Cards found under the bundle effect, in child order. This is null until
    /// _BundleItemBoxCallback runs and again after Close, which keeps BtnClick_OK from walking
    /// cards that do not exist yet.
    /// </summary>
    private RandomItemBox[]				_bundleRandomItemBox;
    /// <summary>
    /// Fixed at eleven slots, filled in the constructor and reused by both start paths. Bundles
    /// beyond eleven items are cut off, and card i of the bundle effect is built from slot i.
    /// </summary>
    private PACK_ITEM_SHOW_DATA_INFO[]	_itemShowDataBundle			= new PACK_ITEM_SHOW_DATA_INFO[11];
    private bool						_isBundleBox				= false;
    /// <summary>
    /// Cards opened so far in bundle mode. Reaching 11 marks the reveal finished and turns OK into
    /// a close button.
    /// </summary>
    private int							_itemClickCount				= 0;

    /// <summary>
    /// Delay between the intro effect and the card effect; UpdateForm polls it.
    /// </summary>
    private TimesUtility.CDelayTime		_cItemBoxTime				= new TimesUtility.CDelayTime();
    private bool						m_bSendGiftMail				= false;

    private bool						_isOpenChattingWindow		= false;

    /// <summary>
    /// Set by the first bundle OK press, which starts the automatic open-all chain; it is reset
    /// only in Open.
    /// </summary>
    private bool						_isAllOpenCard				= false;

    /// <summary>
    /// Gates CallbackClose: close requests arriving through it are ignored until the last card has
    /// been opened.
    /// </summary>
    private bool						_isEffectFinish				= false;
    public bool IsEffectFinish{
        get { 
            return _isEffectFinish; 
        }
    }

    // Effect Grade
    private int                         ITEM_HIGH_GRADE             = 7;
    /// <summary>
    /// Grade at or above which the colored grade effect plays on opening. It is kept apart from
    /// ITEM_HIGH_GRADE, although _SetEffectGrade gives both the same value.
    /// </summary>
    private int                         ITEM_HIGH_GRADE_EFFECT      = 7;

    private COMMON_Type.OnCloseCallback _callbackClose;

    /// <summary>
    /// Preallocates the eleven bundle slots once, so later reveals only reset and refill them.
    /// </summary>
    public UICutScene_ItemRandomBox()
    {
        for(int i = 0; i < 11; i++)
        {
            _itemShowDataBundle[i] = new PACK_ITEM_SHOW_DATA_INFO();
        }
    }

    public override void BindUIControls()
    {
        BindControl(ref _anchorCenter,			"Anchor_Center");
        BindControl(ref _btnOkButton,			"Btn_Ok");
        BindControl(ref _uiBtnLabel,			"Label_Button");

        BindControl(ref _btnRepurchaseButton,	"Btn_Repurchase");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnOkButton, BtnClick_OK);
    }

    public override void Open()
    {
        base.Open();

        // 메신저 Chatting창 체크
        _isOpenChattingWindow				= false;
        // A visible chat window is closed here and remembered in _isOpenChattingWindow so Close
        // can reopen it.
        UIChattingWindow scChattingWindow	= UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
        if(scChattingWindow != null && scChattingWindow.gameObject.activeSelf == true)
        {
            _isOpenChattingWindow			= true;
            scChattingWindow.Close();
        }

        // The backdrop form opened here is closed again in Close.
        UIFormManager.Instance.OpenUIForm<UICutScene_BG>("Lobby_Direct_BG", TsLoadRequest.LoadType.None, "UI Root (2D)");

        // Flags are reset on every open so state from an earlier reveal does not carry into this
        // one.
        m_bSendGiftMail		= false;
        _isAllOpenCard		= false;
        _isEffectFinish		= false;

        if(_btnRepurchaseButton.gameObject.activeSelf == true)
            _btnRepurchaseButton.gameObject.SetActive(false);
        // OK stays hidden until the bundle effect has loaded, or until the single card is clicked.
        _btnOkButton.gameObject.SetActive(false);
    }

    public override void Close()
    {
        base.Close();

        _itemClickCount								= 0;
        _randomItemBox								= null;
        // With the card arrays cleared and the count at zero, a later BtnClick_OK call in bundle
        // mode does nothing.
        _bundleRandomItemBox						= null;

        // Destroying the effect root also removes every icon and label prefab attached under its
        // cards.
        GameObject.Destroy(_goTicketEffect);
        _goTicketEffect				                = null;

        if(_isOpenChattingWindow == true)
        {
            UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting", TsLoadRequest.LoadType.None, "UI Root (2D)");   
        }

        UIFormManager.Instance.CloseUIForm<UICutScene_BG>("Lobby_Direct_BG");

        int currStageId	= InHouse.Framework.StageSystem.GetCurrentStageID();
        // When the current stage ID is 8, the user's quest completion is also shown as the form
        // closes.
        if(currStageId == 8)
        {
            User.Instance.ShowQuestComplete();
        }

        // The caller's callback runs once and is then cleared, so a second Close does not fire it
        // again.
        if(_callbackClose != null)
        {
            _callbackClose();
            _callbackClose = null;
        }
    }

    // item random box 연출
    public void StartDirectRandomBox()
    {
        // Spawns the intro at the center anchor and starts the 3.8 second timer. When the timer
        // expires, UpdateForm picks the card effect from _isBundleBox, so both start overloads set
        // that flag right after calling this, well before the timer ends.
        SFXEffect.BaseData	baseData	= EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_UI_DIRECT_ITEMBOX" );
        SFXEffect	effect				= EffectManager.Instance.CreateEffect( baseData, _EffectCallback );
        effect.transform.localScale		= Vector3.one;
        effect.transform.parent			= _anchorCenter.transform;

        _cItemBoxTime.Set( 3.8f );
        _cItemBoxTime.Play();
    }

    public void StartDirectRandomBox(PACK_ITEM_SHOW_DATA_INFO item, bool bSendGiftMail, bool bShowDirect, COMMON_Type.OnCloseCallback callbackClose = null)
    {
        // single box
        if(bShowDirect == true)
        {
            // With bShowDirect false, this overload neither spawns the intro nor starts the timer
            // that UpdateForm waits on.
            StartDirectRandomBox();
        }

        // Only _itemShowData is filled for a single box; the bundle slots are reset below.
        _itemShowData.Add(item.i32ItemUnique, item.i64ItemNum, item.byItemRank, item.byItemGrade);

        for(int i = 0; i < 11; i++)
        {
            _itemShowDataBundle[i].OnAcquire();
        }

        _btnOkButton.gameObject.SetActive(false);
        // Text ID 59 is also what the bundle label switches to once all eleven cards are open.
        _uiBtnLabel.text			= NrTSingleton<TableText>.Instance.GetTextByInterface("59");

        _isBundleBox				= false;
        m_bSendGiftMail				= bSendGiftMail;

        _callbackClose = callbackClose;

        // Effect Grade
        _SetEffectGrade(item.i32ItemUnique);
    }

    public void StartDirectRandomBox_Bundle(PACK_ITEM_SHOW_DATA_INFO[] items, bool bSendGiftMail, bool bShowDirect, COMMON_Type.OnCloseCallback callbackClose = null)
    {
        // bundle box
        if(bShowDirect == true)
        {
            StartDirectRandomBox();
        }

        _btnOkButton.gameObject.SetActive(false);
        // Text ID 1758 labels OK while cards remain closed; pressing it starts the open-all chain
        // in BtnClick_OK.
        _uiBtnLabel.text						= NrTSingleton<TableText>.Instance.GetTextByInterface("1758");

        _isBundleBox							= true;
        // The click counter restarts here because reaching 11 is what ends a bundle reveal.
        _itemClickCount							= 0;
        _itemShowData.OnAcquire();

        for(int i = 0; i < 11; i++)
        {
            _itemShowDataBundle[i].OnAcquire();
        }

        // Items past the eleventh are dropped, and with fewer items the remaining slots stay as
        // reset. Example: 13 items fill slots 0 to 10, and the last two are never shown.
        for(int i = 0; i < items.Length; i++)
        {
            if(i >= 11) break;

            _itemShowDataBundle[i].Add(items[i].i32ItemUnique, items[i].i64ItemNum, items[i].byItemRank, items[i].byItemGrade);
        }
        // The thresholds set just below come from items[0] alone. So items must hold at least one
        // entry, and every card in a mixed bundle uses the first item's kind.
        m_bSendGiftMail							= bSendGiftMail;

        _callbackClose							= callbackClose;

        // Effect Grade
        _SetEffectGrade(items[0].i32ItemUnique);
    }

    private void _SetEffectGrade(int itemUnique)
    {
        // Defaults are restored on each call so an equipment reveal does not leave the lower
        // thresholds for the next one.
        ITEM_HIGH_GRADE				= 7;
        ITEM_HIGH_GRADE_EFFECT		= 7;

        ITEM_INFO	item			= NrTSingleton<ItemManager>.Instance.GetItemInfo(itemUnique);
        eITEM_POSTYPE eItemPosType	= Define_Item.GetItemPosTypeByItemType(item.eItemType);
        // Equipment lowers both thresholds to 5. A grade 5 equipment card gets the glow and the
        // colored effect, while any other item needs grade 7.
        if(eItemPosType == eITEM_POSTYPE.INVEN_EQUIPMENT)
        {
            ITEM_HIGH_GRADE				= 5;
            ITEM_HIGH_GRADE_EFFECT		= 5;
        }
    }

    private void _EffectCallback(SFXEffect sfxEffect)
    {
        // Runs once the intro effect has loaded and closes the store confirm form at that point.
        UIFormManager.Instance.CloseUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");

        // After reparenting, local position and then world position are both set to zero; the
        // world setting is the one that takes effect.
        sfxEffect.transform.parent			= sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale		= Vector3.one;
        sfxEffect.transform.localPosition	= Vector3.zero;
        sfxEffect.transform.position		= Vector3.zero;

        // Render queue 3017 draws the intro after the single card effect, which uses 3016.
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3017);

        TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-APPEAR", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
    }

    private void _BundleItemBoxCallback(SFXEffect sfxEffect)
    {
        UIFormManager.Instance.CloseUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");

        // The loaded bundle effect becomes the root that Close destroys.
        _goTicketEffect						= null;
        _goTicketEffect						= sfxEffect.gameObject;

        sfxEffect.transform.parent			= sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale		= Vector3.one;
        sfxEffect.transform.localPosition	= Vector3.zero;
        sfxEffect.transform.position		= Vector3.zero;

        // Card i in child order is built from slot i, while _EffectClick looks grades up by
        // CardIndex. Each card's CardIndex therefore has to equal its child position for the right
        // grade effect and sound to play.
        _bundleRandomItemBox	            = _goTicketEffect.GetComponentsInChildren<RandomItemBox>();

        int		cnt							= _bundleRandomItemBox.Length;
        // For each card: clicks go to _EffectClick, the animation event goes to
        // _AnimationEventFunc, and the item, label and star parts stay hidden until that event
        // reveals them.
        for(int i = 0; i < cnt; i++)
        {
            EffectClickEvent clkEvent		= _bundleRandomItemBox[i].gameObject.GetComponent<EffectClickEvent>();
            if(clkEvent != null)			clkEvent.Click					= _EffectClick;

            EffectDirectAnimationEventFunction animEvent	= _bundleRandomItemBox[i].gameObject.GetComponent<EffectDirectAnimationEventFunction>();
            if(animEvent != null)			animEvent.InitFunc(new EffectDirectAnimationEventFunc( _AnimationEventFunc ) );

            _itemTrans						= _bundleRandomItemBox[i].CardItem.transform;
            _itemTrans.gameObject			.SetActive(false);
            _itemLabel						= _bundleRandomItemBox[i].CardLabel.transform;
            _itemLabel.gameObject			.SetActive(false);
            _itemStar						= _bundleRandomItemBox[i].CardStar.transform;
            _itemStar.gameObject			.SetActive(false);

            _AddItemBox		(_bundleRandomItemBox[i].CardGrade, _itemTrans, _itemShowDataBundle[i]);
            _AddGradeStar	(_itemStar, _itemShowDataBundle[i]);
            _AddLabel		(_itemLabel, _itemShowDataBundle[i]);

            // Passes the card's item object so a hero-weapon effect is attached under the hidden
            // item image.
            _ItemHighGrade	(_itemShowDataBundle[i].byItemGrade, _itemShowDataBundle[i].i32ItemUnique
                                                                       , _bundleRandomItemBox[i], _itemTrans.gameObject);
        }

        TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-SCATTER", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );

        // In bundle mode OK appears as soon as the cards are laid out, so all of them can be
        // opened from it.
        _btnOkButton.gameObject.SetActive(true);
    }

    private void _ItemBoxCallback(SFXEffect sfxEffect)
    {
        UIFormManager.Instance.CloseUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");

        _goTicketEffect						= null;
        _goTicketEffect						= sfxEffect.gameObject;

        sfxEffect.transform.parent			= sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale		= Vector3.one;
        sfxEffect.transform.localPosition	= Vector3.zero;

        // Queue 3016 keeps this card below the intro effect (3017) and the grade mask (3050).
        ShaderUtility.SetRenderQueue<Renderer>(_goTicketEffect, 3016);
        
        // The clickable object is found among the effect's children. Its GameObject also carries
        // the animation-event hook, so the next lookup relies on clkEvent being found.
        EffectClickEvent clkEvent			= sfxEffect.gameObject.GetComponentInChildren<EffectClickEvent>();
        if(clkEvent != null)				clkEvent.Click						= _EffectClick;

        EffectDirectAnimationEventFunction animEvent						= clkEvent.gameObject.GetComponent<EffectDirectAnimationEventFunction>();
        if(animEvent != null)				animEvent.InitFunc(new EffectDirectAnimationEventFunc( _AnimationEventFunc ) );

       // _randomItemBox is the card that _ItemHighGrade, _AnimationEventFunc and _ItemGradeEffect
       // work on in single mode.
       _randomItemBox						= _goTicketEffect.GetComponentInChildren<RandomItemBox>();
        _itemTrans							= _randomItemBox.CardItem.transform;
        _itemTrans		.gameObject			.SetActive(false);
        _itemLabel							= _randomItemBox.CardLabel.transform;
        _itemLabel		.gameObject			.SetActive(false);
        _itemStar							= _randomItemBox.CardStar.transform;
        _itemStar		.gameObject			.SetActive(false);

        _AddItemBox		(_randomItemBox.CardGrade, _itemTrans, _itemShowData);
        _AddGradeStar	(_itemStar, _itemShowData);
        _AddLabel		(_itemLabel, _itemShowData);
 

        // Item Grade
        _ItemHighGrade(_itemShowData.byItemGrade, _itemShowData.i32ItemUnique, null, null);
    }

    // 아이템 고급 등급 연출
    private void _ItemHighGrade(byte byItemGrade, int itemUnique, RandomItemBox randomBox, GameObject parentHeroWeapon)
    {
        // 한줄짜리는 최고등급
        if(_isBundleBox == false)
        {
            // Single mode turns on the glow child already on the card; _AnimationEventFunc turns
            // it off again when the card reveals.
            if(byItemGrade >= this.ITEM_HIGH_GRADE)
            {
                _randomItemBox.EffectWhite.SetActive(true);
            }
        }
        // 열줄짜리는 상급등급
        else 
        {
            if(byItemGrade >= this.ITEM_HIGH_GRADE)
            {
                // In bundle mode the glow is spawned per card and stored in EffectWhite, where
                // _AnimationEventFunc destroys it on reveal.
                SFXEffect.BaseData	baseData			= EffectUtility.MakeEffectBaseData( randomBox.gameObject, "FX_UI_CARD_WHITE" );
                SFXEffect	effect						= EffectManager.Instance.CreateEffect( baseData, _ItemGradeCallback );
                randomBox.EffectWhite						= effect.gameObject;
            }

            // 영웅무기
            ITEM_INFO	item							= NrTSingleton<ItemManager>.Instance.GetItemInfo(itemUnique);
            // Attribute bit 2048 is the same test used in _AnimationEventFunc and _AddLabel. The
            // effect is parented under the hidden item object, so it only becomes visible when
            // that object is shown.
            if(item.IsItemAtb(2048L) == true)
            {
                SFXEffect.BaseData	baseData2			= EffectUtility.MakeEffectBaseData(parentHeroWeapon, "FX_UI_HEROWEAPON");
                EffectManager.Instance.CreateEffect(baseData2, _HeroWeaponCallback);
            }
        }
    }

    private void _AnimationEventFunc(GameObject go)
    {
        // 한줄짜리
        if(_isBundleBox == false)
        {
            // Invoked through the card's animation-event hook. In single mode it swaps the glow
            // for the hero-weapon child and shows the stored card parts.
            if(_randomItemBox.EffectWhite.activeSelf)
            {
                _randomItemBox.EffectWhite.SetActive(false);
            }

            // 영웅무기
            ITEM_INFO	item							= NrTSingleton<ItemManager>.Instance.GetItemInfo(_itemShowData.i32ItemUnique);
            if(item.IsItemAtb(2048L) == true)
            {
                _randomItemBox.EffectHeroWeapon.SetActive(true);
            }

            _itemTrans.gameObject		.SetActive(true);
            _itemLabel.gameObject		.SetActive(true);
            _itemStar.gameObject		.SetActive(true);
        }

        // 열줄짜리
        else
        {
            // In bundle mode, go identifies the card being revealed; an object without
            // RandomItemBox is ignored.
            RandomItemBox randomItemBox = go.GetComponent<RandomItemBox>();
            if(randomItemBox != null)
            {
                randomItemBox.CardItem		.SetActive(true);
                randomItemBox.CardLabel		.SetActive(true);
                randomItemBox.CardStar		.SetActive(true);

                // EffectWhite is only set for cards at or above ITEM_HIGH_GRADE, so other cards
                // skip the destroy.
                if(randomItemBox.EffectWhite != null)
                    GameObject.Destroy(randomItemBox.EffectWhite);
            }
        }
    }

    private void _AddItemBox(GameObject grade, Transform parent, PACK_ITEM_SHOW_DATA_INFO itemShowData)
    {
        bool			isEquipItem			= NrTSingleton<ItemManager>.Instance.IsEquipItem(itemShowData.i32ItemUnique);

        MeshRenderer	itemBg				= grade.GetComponent<MeshRenderer>();
        if(itemBg != null)
        {
            // Non-equipment always uses the first grade background. Equipment looks its background
            // up by grade, so a grade 5 item loads Mobile/UI/Image/Icon/ followed by the name
            // GetItemGradeName returns for grade 5.
            string		full_path			= "ItemGrade_1";
            if(isEquipItem == true)
                full_path					= NrTSingleton<ItemManager>.Instance.GetItemGradeName(eItem_Rarity.NORMAL, itemShowData.byItemGrade);

            string		icon_path			= StringBuilder.StringFormat(		"Mobile/UI/Image/Icon/{0}",			full_path);

            Texture	itemBg_tex				= ResourceCache.LoadFromResources(	icon_path) as Texture;
            if(itemBg_tex != null)
            {
                // Setting the texture through Renderer.material changes that renderer's own
                // material instance, so each card keeps its own background.
                itemBg.material.SetTexture("_MainTex", itemBg_tex);
            }
        }

        ITEM_INFO	itemInfo				= NrTSingleton<ItemManager>.Instance.GetItemInfo(itemShowData.i32ItemUnique);
        // Without item info no icon is added, though the background above is still set.
        if(itemInfo != null)
        {
            // UISprite_IconAtlas - Item Icon Top Frame
            UISprite uispriteTop			= null;
            // Equipment gets an extra symbol icon, 80 by 80 at 0.8 scale, offset to (87, -87) on
            // the card.
            if(isEquipItem == true)
            {
                string path					= "Mobile/UI/Controls/UISprite_IconAtlas";
                GameObject prefab			= ResourcesUtility.CreatePrefab(path, false);
                prefab.layer				= (int)TsLayer.EventUI;
                prefab.transform.parent		= parent;
                prefab.transform.localPosition	= new Vector3(87f, -87f, 0f);
                prefab.transform.localScale		= Vector3.one * 0.8f;
                // Like every prefab this class attaches, it is turned 180 degrees about Y.
                prefab.transform.localRotation	= Quaternion.AngleAxis(180f, Vector3.up);

                uispriteTop					= prefab.GetComponent<UISprite>();
                uispriteTop.spriteName		= itemInfo.Symbol_icon;
                uispriteTop.SetDimensions(80, 80);
            }

            // UISprite_Icon - Item Icon Image
            string path2					= "Mobile/UI/Controls/UISprite_Icon";
            // Every item gets its main icon, 140 by 140 at 1.54 scale, near the card center.
            GameObject prefab2				= ResourcesUtility.CreatePrefab(path2, false);
            prefab2.layer					= (int)TsLayer.EventUI;
            prefab2.transform.parent		= parent;
            prefab2.transform.localPosition	= new Vector3(-2f, 5f, 0f);
            prefab2.transform.localScale	= Vector3.one * 1.54f;
            prefab2.transform.localRotation	= Quaternion.AngleAxis(180f, Vector3.up);

            UISprite uispriteItem			= prefab2.GetComponent<UISprite>();
            uispriteItem.spriteName			= NrTSingleton<ItemManager>.Instance.GetItemIconName(itemInfo);
            uispriteItem.SetDimensions(140, 140);
        }
    }

    private void _AddLabel(Transform parent, PACK_ITEM_SHOW_DATA_INFO itemShowData)
    {
        string path							= "Mobile/UI/Controls/UILabel";
        GameObject prefab					= ResourcesUtility.CreatePrefab(path, false);
        prefab.layer						= (int)TsLayer.EventUI;
        prefab.transform.parent				= parent;
        prefab.transform.localPosition		= Vector3.zero;
        prefab.transform.localScale			= Vector3.one;
        prefab.transform.localRotation		= Quaternion.AngleAxis(180f, Vector3.up);

        ITEM_INFO	itemInfo				= NrTSingleton<ItemManager>.Instance.GetItemInfo(itemShowData.i32ItemUnique);

        // A zero item unique is only logged; building the labels continues.
        if(itemShowData.i32ItemUnique == 0)
        {
            Debug.LogError("UICutScene_ItemRandomBox - " + itemShowData.i32ItemUnique);
        }

        UILabel labelItemName				= prefab.GetComponent<UILabel>();
        if(labelItemName != null)
        {
            string itemName;
            // The leading [fff1da] is an NGUI color tag applied to the name text.
            itemName						= StringBuilder.StringFormat("[fff1da]{0}", itemInfo.strName);
            // Hero-weapon names pass through RemoveString before the split.
            if(itemInfo.IsItemAtb(2048L) == true)
                itemName					= NrTSingleton<TextParser>.Instance.RemoveString(itemName);

            // Splitting into at most two parts breaks only at the first space: "[fff1da]Old Iron
            // Sword" becomes "[fff1da]Old" and "Iron Sword" on two lines.
            string[] tokens					= itemName.Split(new string[1] { " " }, 2, StringSplitOptions.None);
            if(tokens.Length > 1)
                itemName					= StringBuilder.StringFormat("{0}\r\n{1}", tokens[0], tokens[1]);
            labelItemName.text				= itemName;
            labelItemName.fontSize			= 30;
            labelItemName.SetDimensions(189, 64);
        }

        bool	isEquipItem					= NrTSingleton<ItemManager>.Instance.IsEquipItem(itemShowData.i32ItemUnique);

        // Equipment with a rank shows the rank text in the corner label, and non-equipment shows
        // its count there instead; equipment of rank 0 gets no corner label.
        if(itemShowData.byItemRank > 0 && isEquipItem == true)
        {
            prefab							= ResourcesUtility.CreatePrefab(path, false);
            prefab.layer					= (int)TsLayer.EventUI;
            prefab.transform.parent			= parent;
            prefab.transform.localPosition	= new Vector3(-71f, 85.7f, 0f);
            prefab.transform.localScale		= Vector3.one;
            prefab.transform.localRotation	= Quaternion.AngleAxis(180f, Vector3.up);

            labelItemName					= prefab.GetComponent<UILabel>();
            if(labelItemName != null)
            {
                labelItemName.text			= NrTSingleton<ItemManager>.Instance.GetStringByItemRank(itemShowData.byItemRank);
                labelItemName.fontSize		= 35;
                labelItemName.color			= ShaderUtility.NewHSV(255f, 252f, 195f, 255f);
            }
        }

        if(isEquipItem == false)
        {
            prefab							= ResourcesUtility.CreatePrefab(path, false);
            prefab.layer					= (int)TsLayer.EventUI;
            prefab.transform.parent			= parent;
            prefab.transform.localPosition	= new Vector3(-71f, 85.7f, 0f);
            prefab.transform.localScale		= Vector3.one;
            prefab.transform.localRotation	= Quaternion.AngleAxis(180f, Vector3.up);

            labelItemName					= prefab.GetComponent<UILabel>();
            if(labelItemName != null)
            {
                labelItemName.text			= itemShowData.i64ItemNum.ToString();
                labelItemName.fontSize		= 35;
                labelItemName.color			= ShaderUtility.NewHSV(255f, 252f, 195f, 255f);
            }
        }
    }

    private void _AddGradeStar(Transform parent, PACK_ITEM_SHOW_DATA_INFO itemShowData)
    {
        // UILabel
        string path							= "Mobile/UI/Controls/UILabel";
        GameObject prefab					= ResourcesUtility.CreatePrefab(path, false);
        prefab.layer						= (int)TsLayer.EventUI;
        prefab.transform.parent				= parent;
        prefab.transform.localPosition		= Vector3.zero;
        prefab.transform.localScale			= Vector3.one;
        prefab.transform.localRotation		= Quaternion.AngleAxis(180f, Vector3.up);

        UILabel labelItemGrade				= prefab.GetComponent<UILabel>();
        if(labelItemGrade != null)
        {
            // Non-equipment always shows the grade 1 name, but the color below still uses the real
            // grade.
            byte	byItemGrade				= itemShowData.byItemGrade;
            bool	isEquipItem				= NrTSingleton<ItemManager>.Instance.IsEquipItem(itemShowData.i32ItemUnique);
            if(isEquipItem == false)
            {
                byItemGrade					= 1;
            }

            string	itemGradeText			= NrTSingleton<ItemManager>.Instance.GetEquipItemGradeName(byItemGrade);
            labelItemGrade.text				= itemGradeText;
            labelItemGrade.fontSize			= 30;
            
            // Bundle cards use a 26 pixel label height, single cards 30.
            int  nFontHeight				= (_isBundleBox == true) ? 26 : 30;
            labelItemGrade.SetDimensions(104, nFontHeight);
            labelItemGrade.gradientTop		= Color.white;
            labelItemGrade.gradientBottom	= ShaderUtility.NewHSV(178f, 178f, 178f, 255f);

            labelItemGrade.color			= NrTSingleton<ItemManager>.Instance.GetEquipItemGradeColor(itemShowData.byItemGrade);
        }
    }

    private void _EffectClick(GameObject go)
    {
        Animator anim = go.GetComponent<Animator>();

        // Only a card still in its start state reacts, so each card is counted and opened once;
        // further clicks while it plays end do nothing.
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("start") == true)
        {
            anim.Play("end");

            // 한줄짜리
            if(_isBundleBox == false)
            {
                // The single card shows OK as soon as it is clicked and marks the reveal finished,
                // which lets CallbackClose close the form.
                _btnOkButton.gameObject.SetActive(true);
                if(_itemShowData.byItemGrade >= ITEM_HIGH_GRADE_EFFECT)
                {
                    _ItemGradeEffect(_itemShowData.byItemGrade);
                }

                _isEffectFinish							= true;
                TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
            }

            // 열줄짜리
            else
            {
                // Example: with 10 cards already opened, this click makes the count 11, relabels
                // OK with text 59 and re-enables it, undoing the disable from BtnClick_OK.
                _itemClickCount++;
                if(_itemClickCount >= 11)
                {
                    _uiBtnLabel.text				= NrTSingleton<TableText>.Instance.GetTextByInterface("59");
                    _btnOkButton.isEnabled			= true;

                    _isEffectFinish					= true;
                }

                // The grade effect and sound are chosen from the slot named by this card's
                // CardIndex.
                RandomItemBox randomItemBox			= go.GetComponent<RandomItemBox>();
                if(randomItemBox != null)
                {
                    // 상급 등급이하는 연출 필요없음
                    if(_itemShowDataBundle[randomItemBox.CardIndex].byItemGrade >= ITEM_HIGH_GRADE_EFFECT)
                    {
                        string sfxCode					= _GetItemGradeCode(_itemShowDataBundle[randomItemBox.CardIndex].byItemGrade);

                        SFXEffect.BaseData baseData2	= EffectUtility.MakeEffectBaseData(go, sfxCode);
                        EffectManager.Instance.CreateEffect(baseData2, _ItemGradeCallback);
                    }

                    // Cards at ITEM_HIGH_GRADE or above play the main sound; others play the
                    // per-card sound.
                    if(_itemShowDataBundle[randomItemBox.CardIndex].byItemGrade >= ITEM_HIGH_GRADE)
                    {
                        TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-MAIN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
                    }
                    else
                    {
                        TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-EACH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
                    }
                }
            }
        }
    }

    private void _HeroWeaponCallback(SFXEffect sfxEffect)
    {
        // Both effect callbacks parent the loaded effect to its base object and apply the scale
        // configured for that effect.
        sfxEffect.transform.parent			= sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale		= Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.localPosition	= Vector3.zero;

        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3017);
    }

    private void _ItemGradeCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent			= sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale		= Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
        sfxEffect.transform.localPosition	= Vector3.zero;

        // Only the front mask gets queue 3050, which draws it after the cards at 3016 and 3017.
        Transform trans						= ScreenUtility.GetChild(sfxEffect.transform, "fx_card_front_mask");
        if(trans != null)
        {
            ShaderUtility.SetRenderQueue<Renderer>(trans.gameObject, 3050);
        }
    }

    private string _GetItemGradeCode(byte byItemGrade)
    {
        // Grades without a listed case fall back to the purple code, so an unlisted grade at or
        // above the threshold still gets an effect in bundle mode.
        switch((eItemGrade)byItemGrade)
        {
            case eItemGrade.MASTER:
            return "FX_UI_CARD_PURPLE";
            case eItemGrade.ELITE:
            return "FX_UI_CARD_RED";
            case eItemGrade.UNIQUE:
            case eItemGrade.LEGENDARY:
            return "FX_UI_CARD_YELLOW";

            default:
            return "FX_UI_CARD_PURPLE";
        }
    }
    private void _ItemGradeEffect(byte byItemGrade)
    {
        // Unlike _GetItemGradeCode there is no default, so unlisted grades show no colored effect
        // on the single card.
        switch((eItemGrade)byItemGrade)
        {
            case eItemGrade.MASTER:
            _randomItemBox.EffectPurple							.SetActive(true);
            break;
            case eItemGrade.ELITE:
            _randomItemBox.EffectRed							.SetActive(true);
            break;
            case eItemGrade.UNIQUE:
            case eItemGrade.LEGENDARY:
            _randomItemBox.EffectYellow							.SetActive(true);
            break;
        }
    }

    public override void UpdateForm()
    {
        // Polled every update. Stopping right after the check makes the card effect spawn once per
        // started timer.
        if(_cItemBoxTime.CheckTime() == true)
        {
            _cItemBoxTime.Stop();

            // The effect's position is set by its load callback; only scale is set here.
            if(_isBundleBox == true)
            {
                SFXEffect.BaseData	baseData				= EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_UI_DIRECT_ITEMBOX_10" );
                SFXEffect			effect					= EffectManager.Instance.CreateEffect( baseData, _BundleItemBoxCallback );
                effect.transform.localScale					= Vector3.one;
            }
            else
            {
                SFXEffect.BaseData	baseData				= EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_UI_NORMALCARD" );
                SFXEffect			effect					= EffectManager.Instance.CreateEffect( baseData, _ItemBoxCallback );
                effect.transform.localScale					= Vector3.one;
            }
        }
    }

    public void BtnClick_OK()
    {
        if(_isBundleBox == false)    // single box
        {
            CloseForm();
        }
        else                                                // bundle box
        {
            // Once all eleven cards are open, OK just closes.
            if(_itemClickCount >= 11)
            {
                CloseForm();
            }
            else if(_bundleRandomItemBox != null)
            {
                // 전체오픈
                if(_isAllOpenCard == false)
                {
                    // The first press disables OK so it cannot start a second chain; _EffectClick
                    // re-enables it at the eleventh card.
                    _isAllOpenCard				        = true;

                    _btnOkButton.isEnabled		        = false;
                }

                int		cnt							= _bundleRandomItemBox.Length;
                // Opens the first card still in its start state, then re-calls itself by name
                // after 0.3 seconds until the count reaches 11. Example: with 4 cards opened by
                // hand, the press opens card 5 at once and the other six follow at 0.3 second
                // steps, the last after 1.8 seconds. If no card is in its start state, nothing
                // further is scheduled.
                for(int i = 0; i < cnt; i++)
                {
                    RandomItemBox				        randomItemBox			= _bundleRandomItemBox[i];
                    Animator					        anim					= randomItemBox.GetComponent<Animator>();

                    if(anim.GetCurrentAnimatorStateInfo(0).IsName("start") == true)
                    {
                        _EffectClick					(randomItemBox.gameObject);

                        // 재귀호출방식으로 터치 이벤트 발행
                        if(_itemClickCount < 11)
                        {
                            Invoke("BtnClick_OK"					, 0.3f);
                        }
                        break;
                    }
                }
            }
        }
    }

    public void CloseForm()
    {
        // Gift-mail reveals show notify text 205 for 2.5 seconds before closing.
        if(m_bSendGiftMail == true)
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("205"), 2.5f, 0);

        Close();
    }

    public override void CallbackClose()
    {
        // Requests that arrive before the reveal has finished are dropped, so the form cannot be
        // closed this way mid-animation.
        if(_isEffectFinish == false)
            return;

        CloseForm();
    }

}
