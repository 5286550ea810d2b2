/*
 * Fills the summoner panel with the user's portrait icon and up to three use-item slots. Each slot
 * shows a normal-inventory item whose item info has a battle skill. Clicking a slot opens the list
 * of skill items to choose from, or shows a notice when the user has none with a battle skill.
 */
using UnityEngine;
using Teldetec.COMMON;
using Core.Memory;
public class UISummonerUseItem : MonoBehaviour
{
	#region value
	// Prefab
	[SerializeField] private UISprite _spUserIcon;
	/// <summary>
	/// Fixed at three slots; both _initialize and the fill loop assume three entries.
	/// </summary>
	[SerializeField] private UIEquipedUseItem[]	_tUseItem					= new UIEquipedUseItem[3];

	#endregion
	
	private void _initialize()
	{
		for(int i = 0; i<3; ++i)
		{
			_tUseItem[i].Initialize();
		}
	}

	public void SetSummonerUseItem(bool isBlink =  false)
	{
		_initialize();

		if( _spUserIcon != null ) 
		{		
			_spUserIcon.spriteName = COMMON_Type.GetSpriteNameByAttackStat((eAttack_Stat)User.Instance.byPortrait);
		}

		// One pooled ITEM is reused for every slot: each match is added into it and then passed to
		// the slot. It is released after the loop ends.
		ITEM info = Core.Memory.ObjectPools.Acquire<ITEM>();
		ITEM[] tUseItem = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_NORMAL);

        ITEM_INFO itemInfo = null;
        int i32UseItemIndex = 0;
        for (int i = 0; i < tUseItem.Length; ++i)
        {
            // After three matches the loop keeps running but skips the remaining items.
            if (i32UseItemIndex >= 3)
                continue;

            if (tUseItem[i].i32ItemUnique <= 0)
                continue;
                    
            itemInfo = ItemManager.Instance.GetItemInfo(tUseItem[i].i32ItemUnique);

            if (itemInfo == null)
                continue;
            if (itemInfo.i32BattleSkillUnique <= 0)
                continue;

            info.AddItem(tUseItem[i]);
            // With isBlink set, a slot whose shown item changes gets a CScaleObject set with 1 and
            // 0.7; slots that keep the same item do not.
            if(isBlink && _tUseItem[i32UseItemIndex].GetItemUnique() != info.i32ItemUnique )
			{
                CScaleObject scaleObject = _tUseItem[i32UseItemIndex].gameObject.AddComponent<CScaleObject>();
                if (scaleObject != null)
                    scaleObject.SetScale(_tUseItem[i32UseItemIndex].transform, 1, 0.7f);
			}

            _tUseItem[i32UseItemIndex].SetUseItem(info);
			_tUseItem[i32UseItemIndex].OnItemClick = new UIEquipedUseItem.DelegateClick( _onClickUseItem );		
			_tUseItem[i32UseItemIndex].HideNewImage();

            ++i32UseItemIndex;
        }

		Core.Memory.ObjectPools.Release(info);
	}

	public void SetEquipItemInfo( ITEM item, int itemInvenIndex )
	{

	}

	/// <summary>
		/// UiEquipedItem을 선택하고 유저 장착창으로 이동하는 함수
	/// </summary>
	public void _onClickUseItem(long ItemUnique, COMMON_Type.eUser_EquipItem_Pos eUserEquipItemPos)
	{
		if( TsPlatform.IsEditor ) 
			Debug.LogError("_onClickUseItem(" + ItemUnique + ", " + eUserEquipItemPos + ")");

		//아이템삭제버튼 , 용품칸
		ITEM[] itemHandler = User.Instance.ItemInventory.GetItemsByItemType(eItem_Type.SKILL);
		
		// With no skill items, nothing opens and no notice is shown.
		if (itemHandler == null || itemHandler.Length <= 0)
			return;

		//아이템 장판에 갯수 있는지 검색.
		bool bIsHaveItem = false;
		// Stops at the first skill item whose info has a battle skill. If none has one, the notice
		// opens instead of the list.
		for (int i=0; i<itemHandler.Length; ++i)
		{
			ITEM_INFO item = ItemManager.Instance.GetItemInfo(itemHandler[i].i32ItemUnique);

			if (item != null && item.i32BattleSkillUnique > 0)
			{
				bIsHaveItem = true;
				break;
			}
		}
		
		if (!bIsHaveItem)
		{
			UIFormManager.Instance.OpenNotify( TableText.Instance.GetText( "notify", "47" ), 2.5f, 0.0f );
		}
		else
		{
			UIWearableUseItemList _useitemList = UIFormManager.Instance.OpenUIForm<UIWearableUseItemList>(	"WearableUseItemList_dlg",
																											TsLoadRequest.LoadType.None,
																											"UI Root (2D)");
			if( _useitemList != null )
			{
				// The list receives all skill items, the clicked slot's position and the unique of
				// the item that slot held.
				_useitemList.SetItemList( itemHandler, eUserEquipItemPos, ItemUnique );
			}
		}
	}
}
