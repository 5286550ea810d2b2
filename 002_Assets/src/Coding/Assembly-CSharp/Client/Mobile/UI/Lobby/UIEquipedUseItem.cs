/*
 * Shows one equipped use-item slot. Start adds an InventoryItem prefab child when none is assigned
 * and shows any item stored before that child existed. SetUseItem passes an item into the held
 * ITEM and shows it on the child, and Initialize clears both and shows the not-equipped sprite
 * again.
 */
using UnityEngine;
using MelreLix;
using Teldetec.COMMON;

public class UIEquipedUseItem : MonoBehaviour {
    public delegate void DelegateClick(long ItemUnique, Teldetec.COMMON.COMMON_Type.eUser_EquipItem_Pos eUserEquipitemPos);
    DelegateClick _onItemClick;
    public DelegateClick OnItemClick { set { _onItemClick = value; } }


	UIInventory_Item _tInventoryItem;								//UIInventory_Item는 장착된 아이템을 보여주기 위해 사용.

    [SerializeField] UISprite 		_spNotEquip;					//장착된 아이템이 없을 때 보여줄 스프라이트.

    [SerializeField] UILabel		_labelUseLevel;						//장착된 아이템 레벨 표시.


	/// <summary>
	/// Items come in through AddItem on this one instance rather than by replacing the reference.
	/// </summary>
	ITEM	_tItem		= new ITEM();									//현재 장착된 아이템의 정보.
	

	public void	Initialize()
	{
		if(_tInventoryItem) _tInventoryItem.Initialize(eEQUIPITEM_POSTYPE.INVALID);

        _labelUseLevel.text = string.Empty;

        if (!_spNotEquip.gameObject.activeSelf)
            NGUITools.SetActive(_spNotEquip.gameObject, true);

        if (_tItem != null)
        {
            _tItem.Init();
        }
	}

	public void	SetUseItem(ITEM Item)
	{
        // If this runs before Start has made the child, the item is only stored here; Start calls
        // SetUseItem again when its unique is positive.
        _tItem.AddItem(Item);

		if(_tInventoryItem)
		{
            // A non-positive unique shows the child as empty. The not-equipped sprite is still
            // hidden below in both cases.
            if (_tItem.i32ItemUnique <= 0)
            {
    			_tInventoryItem.Initialize(eEQUIPITEM_POSTYPE.INVALID);
            }
            else
            {
                _tInventoryItem.SetData(_tItem, false, false);
            }

            _tInventoryItem.Click = _onSelectUseItem;
		}

        _labelUseLevel.text = string.Empty;

        NGUITools.SetActive(_spNotEquip.gameObject, false);

        HideNewImage();
	}
    
    void _onSelectUseItem(UIInventory_Item inventoryItem)
    {

    }

    /// <summary>
    /// 현재 장착된 아이템의 유니크 번호 반환. 없다면 0
    /// </summary>
    /// <returns></returns>
    public long GetItemUnique()
    {
        // Returns 0 only before the child exists; after that it reads the child's item unique.
        if (_tInventoryItem == null)
        {
            return 0;
        }

        return _tInventoryItem.Item.i32ItemUnique;
    }

	public void	HideNewImage()
	{
		if(_tInventoryItem)
		{
			_tInventoryItem.HideNewImage();
		}
	}

    /// <summary>
    /// 초기 생성시 Initialize
    /// </summary>
	void Start()
	{
		if( _tInventoryItem == null)
		{
            GameObject goInventoryItem = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", transform, false);
            goInventoryItem.transform.localPosition = Vector3.zero;
            _tInventoryItem = goInventoryItem.GetComponent<UIInventory_Item>();

            _tInventoryItem.Initialize(eEQUIPITEM_POSTYPE.INVALID);

            // Shows an item that SetUseItem stored before the child was made.
            if (_tItem.i32ItemUnique > 0)
            {
                SetUseItem(_tItem);
            }
        }
	}
}
