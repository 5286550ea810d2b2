/*
 * A lucky-roulette slot that shows one reward item's icon through a pooled ITEM and shows the
 * item's name. On trigger contact it requests a roulette sound when the roulette form allows it.
 * The roulette form is looked up lazily in SetItemInfo, so no sound plays until a SetItemInfo call
 * has passed both early returns.
 */
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class UIRoulette_Slot : MonoBehaviour
{
	[SerializeField]
	private UIInventory_Item _uiInventoryItem;

	[SerializeField]
	private UILabel _lbRewardItemCount;

	private UILuckyRoulette _uiLuckyRoulette;

	public void SetItemInfo(long i64ItemUnique, int i32ItemCount)
	{
		// Zero or negative uniques log an error and leave the slot unchanged.
		if (i64ItemUnique <= 0)
		{
			Debug.LogError("i64ItemUnique <= 0 :: " + i64ItemUnique);
			return;
		}
		// The long unique is cast to int for both the lookup and the ITEM.
		ITEM_INFO iTEM_INFO = NrTSingleton<ItemManager>.Instance.GetItemInfo((int)i64ItemUnique);
		if (iTEM_INFO == null)
		{
			Debug.LogError("clItemInfo == null :: return");
			return;
		}
		if (_uiInventoryItem != null)
		{
			ITEM iTEM = ObjectPools.Acquire<ITEM>();
			iTEM.i32ItemUnique = (int)i64ItemUnique;
			iTEM.i64ItemNum = i32ItemCount;
			_uiInventoryItem.SetData(iTEM);
			// The pooled ITEM is released as soon as SetData returns.
			ObjectPools.Release(iTEM);
		}
		// Despite its name, this label receives the item name, not the count.
		_lbRewardItemCount.text = iTEM_INFO.strName;
		if (_uiLuckyRoulette == null)
		{
			_uiLuckyRoulette = UIFormManager.Instance.GetUIForm<UILuckyRoulette>("Inn_LuckyRoulette");
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		// The form reference stays null until SetItemInfo succeeds, so earlier triggers are
		// silent.
		if (_uiLuckyRoulette != null && _uiLuckyRoulette.IsRouletteSound())
		{
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "BAR", "ROULETTE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
	}
}
