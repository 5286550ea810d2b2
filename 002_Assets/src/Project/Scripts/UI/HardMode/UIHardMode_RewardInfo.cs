/*
 * Shows one reward marker on a challenge progress bar for one reward index. Init has to run first:
 * it binds widgets inside the child named "{index}_Inning", adds a reward item prefab there and
 * wires the click. InitRewardInfo then fills the phase and count labels and the icon from the
 * reward table. It places the marker along the bar in proportion to its phase and calls
 * CheckGetReward. CheckGetReward greys the icon and shows a stamp when the user's one-day raid
 * reward for this index is already marked. Clicking the marker opens an item detail view for the
 * reward item.
 */
using UnityEngine;
using foundation;
using MelreLix;

public class UIHardMode_RewardInfo
{
    byte m_byteRewardIndex;

    Transform m_trRewardItemParent;

    UILabel m_lbRewardCount = null;									//획득갯수
    UILabel m_lbPhaseCount = null;									//스테이지 개수

	UISprite m_spRewardIcon = null;
	UISprite m_spRewardComplete = null;

	UIButton m_btnShowItemExplain = null;

    public UIHardMode_RewardInfo() { }

    public byte RewardIndex { get { return m_byteRewardIndex; } }

    public void Init(UIForm form, byte index)
    {
        m_byteRewardIndex = index;

        _bindUIControls(form);
        _bindUIEvents(form);
    }

    void _bindUIControls(UIForm form)
    {
        // The widgets below are bound only when this child exists. They are looked up under the
        // same parent, after the prefab has been added to it.
        form.BindControl<Transform>(ref m_trRewardItemParent, string.Format("{0}_Inning", m_byteRewardIndex));
        if (m_trRewardItemParent != null)
        {
            GameObject item = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/RewardItem_Inning", m_trRewardItemParent, false);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            form.BindControl<UILabel>(m_trRewardItemParent, ref m_lbRewardCount, "Label_Num");
            form.BindControl<UILabel>(m_trRewardItemParent, ref m_lbPhaseCount, "Label_Win");

			form.BindControl<UISprite>(m_trRewardItemParent, ref m_spRewardIcon, "Sprite_Reward");
            form.BindControl<UISprite>(m_trRewardItemParent, ref m_spRewardComplete, "Sprite_Checkstemp");

            form.BindControl<UIButton>(m_trRewardItemParent, ref m_btnShowItemExplain, "Sprite_Glow");
        }
    }

    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(m_btnShowItemExplain, _ShowItemInfoDetail);
    }

    public void InitRewardInfo()
    {
        NrTableChallenge_Reward rwdInfo = NrTSingleton<TableChallenge_Reward>.Instance.Get(m_byteRewardIndex);
        if (rwdInfo != null)
        {
            //스테이지 개수
            string strRewardStage = string.Empty;
            // ReplaceParam writes interface text "2560" into strRewardStage through the ref, with
            // its "stage" parameter set to the phase count.
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref strRewardStage, NrTSingleton<TableText>.Instance.GetTextByInterface("2560")
                , "stage", rwdInfo.i32ChallengePhase);

            m_lbPhaseCount.text = strRewardStage;
            m_lbRewardCount.text = StringBuilder.StringFormat("{0}", rwdInfo.i16ItemNum);

            //스프라이트.
            Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(rwdInfo.i32ItemUnique);
			if (itemInfo != null)
			{
				m_spRewardIcon.spriteName = NrTSingleton<ItemManager>.Instance.GetItemIconName(itemInfo);
			}

            //위치.
            float pos1 = -305.0f;
            float pos2 = 186.0f;
            // The float casts avoid integer division, which would give 0 for every phase below the
            // maximum. The bar spans 491 units, from -305 to 186. For example, phase 5 of 10 gives
            // addPos 245.5 and x = -59.5, and phase 10 of 10 puts the marker at 186.
            float addPos = ((pos2 - pos1) * ((float)rwdInfo.i32ChallengePhase / (float)NrTSingleton<TableChallenge_Reward>.Instance.GetMaxPhaseCount()));

            Vector3 pos = m_trRewardItemParent.localPosition;
            pos.x = pos1 + addPos;
            m_trRewardItemParent.localPosition = pos;
		}

		// These defaults apply even when the reward row is missing. CheckGetReward then sets both
		// values again.
		m_spRewardIcon.color = Color.white;
		m_spRewardComplete.gameObject.SetActive(false);

		CheckGetReward();
    }

	public void CheckGetReward()
	{
		// The reward index is mapped to a value that is checked against the user's raid one-day
		// reward attributes.
		long days = (long)Teldetec.COMMON.COMMON_Type.GetOneDayRewardByIndex(m_byteRewardIndex);
        if (User.Instance.IsOnedayRewardCheckATB(days, Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID))
        {
			// 118/255 ≈ 0.46 per channel dims the icon to grey at full opacity.
			m_spRewardIcon.color = new Color(118.0f / 255.0f, 118.0f / 255.0f, 118.0f / 255.0f, 1f);
			m_spRewardComplete.gameObject.SetActive(true);
		}
		else
		{
			m_spRewardIcon.color = Color.white;
			m_spRewardComplete.gameObject.SetActive(false);
		}
	}

    #region Control Events
    void _ShowItemInfoDetail()
    {
        NrTableChallenge_Reward rwdInfo = NrTSingleton<TableChallenge_Reward>.Instance.Get(m_byteRewardIndex);
        if (rwdInfo != null)
        {
            // The pooled ITEM carries the reward's item ID and count, with the 16-bit count
            // widened to 64 bits. It goes back to the pool right after ShowItemInfoDetail returns.
            Teldetec.COMMON.ITEM item = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();
            item.i32ItemUnique = rwdInfo.i32ItemUnique;
            item.i64ItemNum = rwdInfo.i16ItemNum;

            UIFormManager.Instance.ShowItemInfoDetail(item);

            Core.Memory.ObjectPools.Release(item);
        }
    }
    #endregion
}
