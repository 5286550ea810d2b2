/*
 * Drives one PvP reward marker on a progress bar. Init binds a child prefab under the form's
 * "{index}_Inning" transform and hooks its button. InitRewardInfo reads the reward table row for
 * the index to fill the text, count and icon, and slides the marker along the bar. CheckGetReward
 * greys the marker when the user's one-day PvP reward flag for that index is set. The item button
 * opens the shared item detail view for the reward. Init must run before the other methods,
 * because they use the controls it binds.
 */
using System;
using System.Text;
using UnityEngine;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using Teldetec;
using MelreLix;
using Teldetec.COMMON;
using foundation;

public class UIPVP_RewardInfo
{
    byte				m_byteRewardIndex;

	Transform			m_trRewardItemParent;
	UILabel				m_lbRewardCount;
	UILabel				m_lbMatchCount;
	UISprite			m_spRewardIcon;
	UISprite			m_spRewardComplete;
	UIButton			m_btnShowItemExplain;
	#region Properties
	public byte RewardIndex {
		get { return m_byteRewardIndex; }
	}
	#endregion

	public void Init(UIForm form, byte index) {
		m_byteRewardIndex = index;
		_bindUIControls(form);
		_bindUIEvents(form);
	}

	void _bindUIControls(UIForm form)
	{
		// For example, index 3 binds the transform named 3_Inning; if that transform is missing,
		// no prefab is added and the child controls stay unbound.
		form.BindControl(ref m_trRewardItemParent, MelreLix.StringBuilder.StringFormat("{0}_Inning",m_byteRewardIndex));
		if (m_trRewardItemParent != null) {
			GameObject goItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/RewardItem_Inning",m_trRewardItemParent,false);
			goItem.transform.localPosition	= Vector3.zero;
			goItem.transform.localScale		= Vector3.one;
			
			form.BindControl(m_trRewardItemParent, ref m_lbRewardCount, "Label_Num");
			form.BindControl(m_trRewardItemParent, ref m_lbMatchCount, "Label_Win");
			form.BindControl(m_trRewardItemParent, ref m_spRewardIcon, "Sprite_Reward");
			form.BindControl(m_trRewardItemParent, ref m_spRewardComplete, "Sprite_Checkstemp");
			form.BindControl(m_trRewardItemParent, ref m_btnShowItemExplain, "Sprite_Glow");
		}
	}
	void _bindUIEvents(UIForm form)
    {
		form.BindEvent(m_btnShowItemExplain, _ShowItemInfoDetail);
    }

	//!< 리워드 보상 정보 셋팅
	public void InitRewardInfo()
	{
		NrTablePvPRewardInfo pvpRewardInfo = NrTSingleton<TablePvPRewardInfo>.Instance.Get(m_byteRewardIndex);
		if(pvpRewardInfo != null)
		{
            string temp = string.Empty;
            // Interface text 1993 has its number parameter replaced by the battle count this
            // reward needs.
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("1993"), "number", pvpRewardInfo.i32BattleCount);

			m_lbMatchCount.text 		= temp;
			m_lbRewardCount.text		= MelreLix.StringBuilder.StringFormat("{0}",pvpRewardInfo.i16ItemCount);
			ITEM_INFO itemInfo			= NrTSingleton<ItemManager>.Instance.GetItemInfo(pvpRewardInfo.i32ItemUnique);
			if(itemInfo != null)
			{
				m_spRewardIcon.spriteName = NrTSingleton<ItemManager>.Instance.GetItemIconName(itemInfo);
			}

			// The marker's x is placed in proportion between these bar ends. A battle count of 5
			// with a table maximum of 10 gives 490 * 0.5 = 245, so x = -228.7 + 245 = 16.3; y and
			// z are kept.
			float fMinX					= -228.7f;
			float fMaxX					= 261.3f;
			float slidePosX				= (fMaxX - fMinX) * ((float)pvpRewardInfo.i32BattleCount / (float)NrTSingleton<TablePvPRewardInfo>.Instance.GetMaxBattleCount());
			Vector3 vtPos				= m_trRewardItemParent.localPosition;
			vtPos.x						= fMinX + slidePosX;
			m_trRewardItemParent.localPosition = vtPos;
		}

		// Reset to the unclaimed look before CheckGetReward decides the final state.
		m_spRewardIcon.color			= Color.white;
		m_spRewardComplete.gameObject.SetActive(false);

		CheckGetReward();
	}

	public void CheckGetReward()
	{
		// The reward index is mapped to a flag, which is tested against the user's PvP one-day
		// reward flags.
		long checkAtb				= (long)COMMON_Type.GetOneDayRewardByIndex(m_byteRewardIndex);
		if(User.Instance.IsOnedayRewardCheckATB(checkAtb,eONEDAY_BATTLE_TYPE.ePVP))
		{
			// 0x76/255 is about 0.46 on each colour channel, a grey tint over the icon, and the
			// claimed stamp is shown.
			m_spRewardIcon.color					= new Color(0x76/255.0f, 0x76/255.0f, 0x76/255.0f, 1.0f);
			m_spRewardComplete.gameObject.SetActive(true);
		}else{
			m_spRewardIcon.color			= Color.white;
			m_spRewardComplete.gameObject.SetActive(false);
		}
	}
	void _ShowItemInfoDetail()
	{
		NrTablePvPRewardInfo pvpRewardInfo = NrTSingleton<TablePvPRewardInfo>.Instance.Get(m_byteRewardIndex);
		if(pvpRewardInfo != null)
		{
			// A pooled ITEM carries the unique and count to the detail view and is released right
			// after the call.
			ITEM kItem 						= Core.Memory.ObjectPools.Acquire<ITEM>();
			kItem.i32ItemUnique				= pvpRewardInfo.i32ItemUnique;
			kItem.i64ItemNum				= pvpRewardInfo.i16ItemCount;
			UIFormManager.Instance.ShowItemInfoDetail(kItem);
			Core.Memory.ObjectPools.Release(kItem);
		}
	}
}
