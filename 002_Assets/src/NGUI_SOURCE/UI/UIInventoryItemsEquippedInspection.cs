/*
 * Highlights equipment slot backgrounds while an inventory item's collider is inside this object's
 * trigger, and reports whether one is there. OnTriggerEnter looks up the entering item's rank type
 * and switches the matching background to the highlighted sprite. OnTriggerExit, or
 * SetActiveSelf(false), puts every background back to the empty sprite and clears the flag that
 * bTriggerState exposes.
 */
using foundation;
using Teldetec.Memory;
using UnityEngine;

public class UIInventoryItemsEquippedInspection : MonoBehaviour
{
	[SerializeField]
	private UISprite _uiSpriteWeaponBG;
	[SerializeField]
	private UISprite _uiSpriteArmorBG;
	[SerializeField]
	private UISprite _uiSpriteAcc1BG;
	[SerializeField]
	private UISprite _uiSpriteAcc2BG;

	//========================================================================================

	private bool _bTriggerState = false;
	public bool bTriggerState
	{
		get
		{
			return _bTriggerState;
		}
	}

	//========================================================================================

	private void OnTriggerEnter( Collider collider )
	{
		// Colliders without UIInventory_Item are ignored, so neither the sprites nor the flag
		// change for them.
		if( collider.gameObject.GetComponent<UIInventory_Item>() != null )
		{
			UIInventory_Item uiInventory_Item = collider.gameObject.GetComponent<UIInventory_Item>();

			if( uiInventory_Item != null )
			{
				SetSpriteColorByItemsType( uiInventory_Item.Item );
			}

			_bTriggerState = true;
		}
	}

	//========================================================================================

	private void SetSpriteColorByItemsType( Teldetec.COMMON.ITEM _Item )
	{
		// The rank type comes from the item table entry for the item's unique number, not from the
		// item instance. An unknown number leaves all sprites as they were.
		Teldetec.COMMON.ITEM_INFO iteminfo = NrTSingleton< ItemManager >.Instance.GetItemInfo( _Item.i32ItemUnique );
		if( iteminfo == null ) return;
		
		switch( iteminfo.GetItemRankType() )
		{
		case Teldetec.COMMON.eITEM_RANK_TYPE.WEAPON:
			_uiSpriteWeaponBG.spriteName = "Default_01";
			break;
		case Teldetec.COMMON.eITEM_RANK_TYPE.DEFENSE:
			_uiSpriteArmorBG.spriteName = "Default_01";
			break;
		// Accessories light only the first accessory background. Any other rank type matches no
		// case and changes nothing.
		case Teldetec.COMMON.eITEM_RANK_TYPE.ACCESSORY:
			_uiSpriteAcc1BG.spriteName = "Default_01";
			break;
		}
	}

	//========================================================================================

	private void OnTriggerExit( Collider collider )
	{
		// All four backgrounds are reset whichever collider left, with no component check.
		_uiSpriteWeaponBG.spriteName = "Win_T_Empty";
		_uiSpriteArmorBG.spriteName = "Win_T_Empty";
		_uiSpriteAcc1BG.spriteName = "Win_T_Empty";
		_uiSpriteAcc2BG.spriteName = "Win_T_Empty";
		_bTriggerState = false;
	}

	//========================================================================================

	public void SetActiveSelf( bool bValue )
	{
		// Passing true does nothing. Only false resets the sprites and flag and deactivates the
		// GameObject.
		if( false == bValue )
		{
			_bTriggerState = false;
			_uiSpriteWeaponBG.spriteName = "Win_T_Empty";
			_uiSpriteArmorBG.spriteName = "Win_T_Empty";
			_uiSpriteAcc1BG.spriteName = "Win_T_Empty";
			_uiSpriteAcc2BG.spriteName = "Win_T_Empty";

			this.gameObject.SetActive( false );
		}
	}

	//========================================================================================

	public void OnDrop( GameObject dropped )
	{
		UIInventory_Item item = dropped.GetComponent<UIInventory_Item>();
		if( item == null )
		{
			return;
		}
	}
}
