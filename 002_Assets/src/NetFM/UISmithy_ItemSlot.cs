/*
 * Represents one draggable slot in the item strengthening UI and records the item type and serial
 * number it stands for. InitControl must run first. It finds the three child sprites, adds a
 * UIDragObjectClone targeting this transform, and adds a trigger BoxCollider that drop zones
 * detect. Emptiness is tracked only by sprite name: RemoveSprite sets both sprites to
 * "Win_T_Empty", and IsItemEmpty checks the item sprite for that name.
 */
using UnityEngine;
using Teldetec;
using Teldetec.COMMON;


// 아이템 강화 합성 슬롯
public class UISmithy_ItemSlot : MonoBehaviour {
    public UISprite _spriteItem;
    public UISprite _spriteItemRank;
    public UISprite _spriteSlotBG;

    eItem_Type _eItemType;
    long _itemSerialNum;

    public eItem_Type EItemType
    {
        set { _eItemType = value; }
        get { return _eItemType; }
    }
    public long ItemSerialNum
    {
        set { _itemSerialNum = value; }
        get { return _itemSerialNum; }
    }

    private BoxCollider _boxCollider;

    public void InitControl()
    {
        _spriteItem = transform.FindChild("Sprite_Item").GetComponent<UISprite>();
        _spriteItemRank = transform.FindChild("Sprite_Rank").GetComponent<UISprite>();
        _spriteSlotBG = transform.FindChild("Sprite_Slot").GetComponent<UISprite>();

        gameObject.AddComponent<UIDragObjectClone>().target =  this.transform;
        _boxCollider = gameObject.AddComponent<BoxCollider>();
        // The collider matches the item icon's size. Being a trigger lets
        // UISmithy_ItemDropZoneForStrength react in OnTriggerEnter.
        _boxCollider.size = _spriteItem.localSize;
        _boxCollider.isTrigger = true;
    }


    /// <summary>
    /// Calling this with no arguments clears the slot data to the enum's default value and serial
    /// 0.
    /// </summary>
    public void SetItemInfo(eItem_Type eItemType = default(eItem_Type), long itemSerialNum = 0)
    {
        _eItemType = eItemType;
        _itemSerialNum = itemSerialNum;
    }

    public void SetItemSlot(string spriteItem, int itemGrade)
    {
        _spriteItem.spriteName = spriteItem;
        // The grade number is turned into a rank sprite name by ItemManager.
        _spriteItemRank.spriteName = foundation.NrTSingleton<ItemManager>.Instance.GetEquipItemGradeName(itemGrade);
    }

    public void RemoveSprite()
    {
        _spriteItem.spriteName = "Win_T_Empty";
        _spriteItemRank.spriteName = "Win_T_Empty";
    }

    public void SetBoxCollider( bool bValue )
    {
        if( bValue )
        {
            _boxCollider.enabled = true;
        }
        else
        {
            _boxCollider.enabled = false;
        }
    }

    public bool IsItemEmpty()
    {
        // Only the item sprite is checked; the rank sprite does not matter.
        if (_spriteItem.spriteName == "Win_T_Empty")
        {
            return true;
        }

        return false;
    }

    void OnClick()
    {
    }
}
