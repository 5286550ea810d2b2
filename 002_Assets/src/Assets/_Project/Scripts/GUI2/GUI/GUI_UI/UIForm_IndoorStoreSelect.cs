/*
 * Lets the player choose one weapon type from a row of buttons and passes that choice on to a
 * confirmation form. SetStoreItemInfo fills each button's label and icon for a store entry and
 * keeps the entry's index. Open clears any choice and disables Buy. SelectWeapon records the
 * choice, shows only its marker and enables Buy. BtnClick_Buy hands the index and choice to
 * UIIndoorStoreConfirm with a quantity of 1.
 */
using UnityEngine;
using foundation;
using Teldetec.COMMON;

public class UIIndoorStoreSelect : UIForm
{
	private Transform		m_tfWindow;
	private Transform		m_tfSelectWeapon;

	/// <summary>
	/// All four arrays are indexed by the numeric value of eSTORE_SELECT_WEAPON, so slot i of each
	/// array belongs to the same button.
	/// </summary>
	private UIButton[]		m_btSelectWeapon		= new UIButton[(byte)eSTORE_SELECT_WEAPON.MAX];
	private UILabel[]		m_lbSelectWeapon		= new UILabel[(byte)eSTORE_SELECT_WEAPON.MAX];
	private UITexture[]		m_txSelectWeapon		= new UITexture[(byte)eSTORE_SELECT_WEAPON.MAX];
	private UISprite[]		m_spSelectWeapon		= new UISprite[(byte)eSTORE_SELECT_WEAPON.MAX];

	private UIButton		m_btBuy;
	private UIButton		m_btCancel;

	/// <summary>
	/// Open resets this to 0, so SetStoreItemInfo has to run after Open for Buy to carry the right
	/// store entry.
	/// </summary>
	private short			m_i16Index;
	/// <summary>
	/// MAX marks "nothing selected", and BtnClick_Buy refuses to continue while it holds.
	/// </summary>
	private eSTORE_SELECT_WEAPON	m_eStoreSelectWeapon		= eSTORE_SELECT_WEAPON.MAX;
	private string			m_strText							= string.Empty;

	#region UIForm virtual methodsV
	public override void BindUIControls()
	{
		BindControl(ref m_tfWindow,				"Select_Window");

		BindControl(m_tfWindow,			ref m_tfSelectWeapon,	"ItemSelect");
		BindControl(m_tfSelectWeapon,	ref m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.SWORD],	"Shop_BuyItem2_Sword");
		BindControl(m_tfSelectWeapon,	ref m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.SPEAR],	"Shop_BuyItem2_Spear");
		BindControl(m_tfSelectWeapon,	ref m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.AXE],		"Shop_BuyItem2_Axe");
		BindControl(m_tfSelectWeapon,	ref m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.BOW],		"Shop_BuyItem2_Bow");
		BindControl(m_tfSelectWeapon,	ref m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.STAFF],	"Shop_BuyItem2_Staff");
		BindControl(m_tfSelectWeapon,	ref m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.RANDOM],	"Shop_BuyItem2_AllRandom");
		// Child controls are searched under each button's transform, so every slot below MAX needs
		// its button bound above before this loop runs.
		for(int ii = 0; ii < (byte)eSTORE_SELECT_WEAPON.MAX; ++ii)
		{
			BindControl(m_btSelectWeapon[ii].transform,	ref m_lbSelectWeapon[ii],	"Label_ProductName");
			BindControl(m_btSelectWeapon[ii].transform,	ref m_txSelectWeapon[ii],	"ItemIcon");
			BindControl(m_btSelectWeapon[ii].transform,	ref m_spSelectWeapon[ii],	"Sprite_Select");
		}
		BindControl(m_tfWindow,			ref m_btBuy,			"Btn_OK");
		BindControl(m_tfWindow,			ref m_btCancel,			"Btn_Close");
	}

	public override void BindUIEvents()
	{
		BindEvent(m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.SWORD],	BtnClick_Sword);
		BindEvent(m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.SPEAR],	BtnClick_Spear);
		BindEvent(m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.AXE],	BtnClick_Axe);
		BindEvent(m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.BOW],	BtnClick_Bow);
		BindEvent(m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.STAFF],	BtnClick_Staff);
		BindEvent(m_btSelectWeapon[(byte)eSTORE_SELECT_WEAPON.RANDOM],	BtnClick_Random);
		BindEvent(m_btBuy,			BtnClick_Buy);
		BindEvent(m_btCancel,		BtnClick_Cancel);
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Open ()
	{
		base.Open();

		// Every opening starts with no weapon chosen, all markers hidden and Buy disabled until
		// SelectWeapon runs.
		m_i16Index				= 0;
		m_eStoreSelectWeapon	= eSTORE_SELECT_WEAPON.MAX;

		for(int ii = 0 ; ii < (byte)eSTORE_SELECT_WEAPON.MAX; ++ii)
		{
			m_spSelectWeapon[ii].gameObject.SetActive(false);
		}

		m_btBuy.isEnabled		= false;
	}
	#endregion UIForm virtual methodsV

	public void BtnClick_Sword()
	{
		SelectWeapon(eSTORE_SELECT_WEAPON.SWORD);
	}

	public void BtnClick_Spear()
	{
		SelectWeapon(eSTORE_SELECT_WEAPON.SPEAR);
	}

	public void BtnClick_Axe()
	{
		SelectWeapon(eSTORE_SELECT_WEAPON.AXE);
	}

	public void BtnClick_Bow()
	{
		SelectWeapon(eSTORE_SELECT_WEAPON.BOW);
	}

	public void BtnClick_Staff()
	{
		SelectWeapon(eSTORE_SELECT_WEAPON.STAFF);
	}

	public void BtnClick_Random()
	{
		SelectWeapon(eSTORE_SELECT_WEAPON.RANDOM);
	}

	public void BtnClick_Buy()
	{
		if(eSTORE_SELECT_WEAPON.MAX <= m_eStoreSelectWeapon)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("268"), 2.5f, 0);
			return;
		}

		var questionPopup = UIFormManager.Instance.OpenUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// The chosen index and weapon are passed on only if the confirmation form actually opened.
		if( null != questionPopup) questionPopup.SetStoreItemInfo(m_i16Index, m_eStoreSelectWeapon, 1);
	}

	public void BtnClick_Cancel()
	{
		Close();
	}

	public void SelectWeapon(eSTORE_SELECT_WEAPON eStoreSelectWeapon)
	{
		// Values outside SWORD up to MAX-1 are ignored, which leaves the previous selection and
		// Buy state unchanged.
		if(eStoreSelectWeapon < eSTORE_SELECT_WEAPON.SWORD ||
		   eStoreSelectWeapon >= eSTORE_SELECT_WEAPON.MAX)
		{
			return;
		}

		m_eStoreSelectWeapon		= eStoreSelectWeapon;

		for(int ii = 0 ; ii < (byte)eSTORE_SELECT_WEAPON.MAX; ++ii)
		{
			if(m_eStoreSelectWeapon == (eSTORE_SELECT_WEAPON)ii)
			{
				m_spSelectWeapon[ii].gameObject.SetActive(true);
			}
			else
			{
				m_spSelectWeapon[ii].gameObject.SetActive(false);
			}
		}

		if(false == m_btBuy.isEnabled)
		{
			m_btBuy.isEnabled		= true;
		}
	}

	public void SetStoreItemInfo(NrTableItem_Store _Item_Store, ITEM_INFO _ItemInfo)
	{
		m_i16Index					= _Item_Store.i16Index;

		// Label texts use consecutive interface text ids from a base that depends on an item
		// attribute flag. With base 2014, slot 2 reads id "2016". With the flag set, the same slot
		// reads "2032".
		int i32BaseTextInterface	= 2014;
		if(_ItemInfo.IsItemAtb(67108864L))
		{
			i32BaseTextInterface	= 2030;
		}
		Texture2D texture			= null;

		for(int ii = 0 ; ii < (byte)eSTORE_SELECT_WEAPON.MAX; ++ii)
		{
			m_lbSelectWeapon[ii].text	= NrTSingleton<TableText>.Instance.GetTextByInterface((i32BaseTextInterface + ii).ToString());

			// A second attribute flag picks which of the user's two weapon bundle sets supplies
			// each icon. The count form tests the same flag for the same choice.
			if(_ItemInfo.IsItemAtb(33554432L))
			{
				m_strText				= User.Instance.GetSelectWeapon1Bundle((eSTORE_SELECT_WEAPON)ii);
			}
			else
			{
				m_strText				= User.Instance.GetSelectWeapon2Bundle((eSTORE_SELECT_WEAPON)ii);
			}

			texture						= MelreLix.ScreenUtility.GetTextureAtFile(m_strText, m_txSelectWeapon[ii], null);
			// When no texture comes back, the slot keeps the texture it already showed.
			if(null != texture)
			{
				m_txSelectWeapon[ii].mainTexture	= texture;
			}
		}
	}

	#region Callback Functions
	public override void CallbackClose()
	{
		// Closing from outside takes the same path as the Cancel button.
		BtnClick_Cancel();
	}
	#endregion Callback Functions
}
