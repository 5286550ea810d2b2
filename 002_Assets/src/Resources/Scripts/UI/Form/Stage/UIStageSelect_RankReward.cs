/*
 * Controls the stage-select rank reward panel, whose controls Init binds from a host UIForm.
 * SetEpisodeRankRewardInfo combines the user's rank reward record for a group with the reward
 * table to show progress, the reward icon and the amount, and switches between a claim button with
 * a glow effect and a reward-list button. A claim sends a request and disables the claim button.
 * Update re-enables it after the one-second deadline; because this class is not a MonoBehaviour,
 * Update runs only when its owner calls it. Close removes both glow effects.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIStageSelect_RankReward
{
	private Transform _trObject;
	private UISprite _spRewardItem;
	private UISprite _spRewardPercent;
	private UILabel _lbRewardPercent;
	private UILabel _lbRewardMoney;
	private UIButton _btnGetReward;
	private UIButton _btnRewardList;
	private UIButton _btnAllGetBattleRepeatReward;

	/// <summary>
	/// Set by SetEpisodeRankRewardInfo when the current points reach the needed points and the
	/// next-reward lookup finds a row.
	/// </summary>
	private bool m_isGetReward = false;
	/// <summary>
	/// Group whose reward is shown; the claim and list buttons act on this group.
	/// </summary>
	private short m_i16GroupIndex = 0;

	private SFXEffect m_EffectReciveButton = null;
	/// <summary>
	/// Time after which Update re-enables the buttons; zero or less means no wait is pending.
	/// </summary>
	private float		m_fCheckTime				= 0;

	private SFXEffect m_EffectAllGetBattleRepeatReward = null;

	//----------------------------------------------------------------------------------------------------
	public void Init(UIForm form)
	{
		// Controls must be bound before events, because the event binding uses the button fields.
		_bindUIControls(form);
		_bindUIEvents(form);		
	}

	//----------------------------------------------------------------------------------------------------
	public void Close()
	{
		// Each Remove method does nothing when its effect is not present.
		RemoveEffectReciveButton();
		if (m_EffectReciveButton != null)
			m_EffectReciveButton.gameObject.SetActive(true);

		RemoveEffectAllGetBattleRepeatReward();
		if (m_EffectAllGetBattleRepeatReward != null)
			m_EffectAllGetBattleRepeatReward.gameObject.SetActive(true);
	}

	//----------------------------------------------------------------------------------------------------
	private void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trObject, "DLG_Rank_Reward");
		form.BindControl(_trObject, ref _spRewardItem, "Sprite_RewardItem");
		form.BindControl(_trObject, ref _spRewardPercent,"Foreground");
		form.BindControl(_trObject, ref _lbRewardPercent,"Label_Progress_Info");
		form.BindControl(_trObject, ref _lbRewardMoney, "Label_Num");
		form.BindControl(_trObject, ref _btnGetReward, "Btn_Get");
		form.BindControl(_trObject, ref _btnRewardList, "Btn_RewardList");
		form.BindControl(_trObject, ref _btnAllGetBattleRepeatReward, "Btn_AllGet");
	}

	//----------------------------------------------------------------------------------------------------
	private void _bindUIEvents(UIForm form)
	{
		form.BindEvent(_btnGetReward,new EventDelegate.Callback(_onClickGetReward));
		form.BindEvent(_btnRewardList,new EventDelegate.Callback(_onClickRewardList));
		form.BindEvent(_btnAllGetBattleRepeatReward,new EventDelegate.Callback(_onClickAllGetBattleRepeatReward));
	}

	//----------------------------------------------------------------------------------------------------
	private void _onClickGetReward()
	{
		// Each failed lookup logs and returns without sending, so the button stays enabled.
		Teldetec.COMMON.SCENARIO_RANK_REWARD_INFO Scenario_Reward = User.Instance.GetScenarioRankReward(m_i16GroupIndex);
		if( Scenario_Reward == null )
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("_onClickGetReward() _SCENARIO_RANK_REWARD_INFO == null {0}", m_i16GroupIndex));
			return;
		}
		NrTableScenario_Rank_Reward_Info _Scenario_Reward_Info = NrTSingleton<TableScenario_Rank_Reward_Info>.Instance.Get_Next_Scenario_Rank_Reward_Info(m_i16GroupIndex, Scenario_Reward.i32RankPoint);
		if(  _Scenario_Reward_Info == null)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("_onClickGetReward() _Scenario_Rank_Reward_Info == null {0} : {1}", m_i16GroupIndex, Scenario_Reward.i32RankPoint));
			return;
		}

		ITEM_INFO _ItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Scenario_Reward_Info.i32Reward_Item_Unique);
		if( _ItemInfo == null)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("_onClickGetReward() _ItemInfo == null {0} : {1} : {2}", m_i16GroupIndex, Scenario_Reward.i32RankPoint,_Scenario_Reward_Info.i32Reward_Item_Unique));
			return;
		}

		// Except for two specific item uniques, the claim is refused with a notice when the normal
		// inventory cannot take one more item.
		if( _ItemInfo.i32ItemUnique != 999999 && _ItemInfo.i32ItemUnique != 988888 && User.Instance.ItemInventory.IsItenvetoryFullByItemPosType(eITEM_POSTYPE.INVEN_NORMAL, 1) == true )
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("256"), 2.5f);
			return;
		}

		// A click at Time.time 10.0 sets 11.0, and the first Update after 11.0 turns the button
		// back on; until then, repeated clicks cannot send more requests.
		m_fCheckTime = Time.time + 1f;
		_btnGetReward.isEnabled = false;
		User.Instance.Send_GS_SCENARIO_RANK_REWARD_REQ(m_i16GroupIndex);
	}

	//----------------------------------------------------------------------------------------------------
	public void CheckAllGetBattleRepeatReward()
	{
		if (User.Instance.IsAllGetBattleRepeatReward())
		{
			// The glow is created once while the user flag stays true, and it is removed when the
			// flag turns false.
			if (m_EffectAllGetBattleRepeatReward == null)
			{
				m_EffectAllGetBattleRepeatReward = EffectManager.Instance.CreateEffect(_btnAllGetBattleRepeatReward.gameObject,"FX_UI_RECIVEBUTTON_WIDE",_callbackEffectCreateAllGetBattleRepeatReward);
			}
		}
		else
		{
			RemoveEffectAllGetBattleRepeatReward();
		}
	}

	//----------------------------------------------------------------------------------------------------
	private void _onClickAllGetBattleRepeatReward()
	{
		UIFormManager.Instance.OpenUIForm<UILobbyStageSelectReward>("Lobby_StageSelect_Reward");
	}

	//----------------------------------------------------------------------------------------------------
	private void _onClickRewardList()
	{
		// The list form is told which group to show; if the form fails to open, nothing is set.
		UIScenarioRankReward _Form = UIFormManager.Instance.OpenUIForm<UIScenarioRankReward>("Rank_RewardList");
		if( _Form != null)
		{
			_Form.SetRewardInfo(m_i16GroupIndex);
		}
	}

	//----------------------------------------------------------------------------------------------------
	public void SetEpisodeRankRewardInfo(short i16GroupIndex)
	{
		// The claim flag is recomputed from scratch on each call.
		m_isGetReward = false;
		m_i16GroupIndex = i16GroupIndex;

		bool _isOpenReward = false;
		Teldetec.COMMON.SCENARIO_RANK_REWARD_INFO Scenario_Reward = User.Instance.GetScenarioRankReward(i16GroupIndex);
		if( Scenario_Reward != null)
		{
			// When there is no next reward, falls back to GetScenario_Rank_Reward_Info so the
			// panel still shows progress against a table row.
			NrTableScenario_Rank_Reward_Info _Scenario_Reward_Info = NrTSingleton<TableScenario_Rank_Reward_Info>.Instance.Get_Next_Scenario_Rank_Reward_Info(i16GroupIndex, Scenario_Reward.i32RankPoint);
			if(  _Scenario_Reward_Info == null)
			{
				_Scenario_Reward_Info = NrTSingleton<TableScenario_Rank_Reward_Info>.Instance.GetScenario_Rank_Reward_Info(i16GroupIndex, Scenario_Reward.i32RankPoint);
			}

			if(  _Scenario_Reward_Info != null)
			{
				string _strProgress = string.Empty;
				_strProgress = MelreLix.StringBuilder.StringFormat("{0}/{1}",Scenario_Reward.i32CurRankPoint, _Scenario_Reward_Info.i32Need_Rank_Point);
				
				_lbRewardPercent.text = _strProgress;
				// The fill is the point ratio capped at 1; 30 of 120 points shows "30/120" and
				// fills a quarter.
				if( _Scenario_Reward_Info.i32Need_Rank_Point > Scenario_Reward.i32CurRankPoint)
				{
					_spRewardPercent.fillAmount = (float)Scenario_Reward.i32CurRankPoint / (float)_Scenario_Reward_Info.i32Need_Rank_Point;
				}
				else
				{
					_spRewardPercent.fillAmount = 1;
				}

				_isOpenReward = true;
				ITEM_INFO iItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Scenario_Reward_Info.i32Reward_Item_Unique);
				
				if( iItemInfo != null)
				{
					_spRewardItem.spriteName= iItemInfo.strIconFile;					
				}

				// Reaching the needed points makes the reward claimable, but the lookup below
				// clears that again when the next-reward lookup returns null.
				if( _Scenario_Reward_Info.i32Need_Rank_Point <= Scenario_Reward.i32CurRankPoint)
				{
					m_isGetReward = true;
				}

				_lbRewardMoney.text  =  MelreLix.StringUtility.ConvertStringToMoney(_Scenario_Reward_Info.i64Reward_Item_Value);
			}

			_Scenario_Reward_Info = NrTSingleton<TableScenario_Rank_Reward_Info>.Instance.Get_Next_Scenario_Rank_Reward_Info(i16GroupIndex, Scenario_Reward.i32RankPoint);
			if(  _Scenario_Reward_Info == null)
			{
				m_isGetReward = false;	
			}
		}

		// With no record or no table row, the bar is emptied and the amount cleared.
		if( _isOpenReward == false)
		{
			_spRewardPercent.fillAmount = 0;
			_lbRewardMoney.text = string.Empty;			
		}
		
		if( m_isGetReward == true)
		{
			_btnGetReward.gameObject.SetActive(true);
			_btnRewardList.gameObject.SetActive(false);

			// The glow is created once and reused while the claim button stays shown.
			if (m_EffectReciveButton == null)
			{
				m_EffectReciveButton = EffectManager.Instance.CreateEffect(_btnGetReward.gameObject,"FX_UI_RECIVEBUTTON_WIDE",_callbackEffectCreate);
			}
		}
		else
		{		
			_btnGetReward.gameObject.SetActive(false);
			_btnRewardList.gameObject.SetActive(true);

			RemoveEffectReciveButton();
		}
		
		// The panel is shown in every case, whether the reward is claimable or not.
		_trObject.gameObject.SetActive(true);
	}

	//----------------------------------------------------------------------------------------------------
	void _callbackEffectCreate(SFXEffect sfxEffect)
	{
		// If the parent object is gone when the callback arrives, the effect is removed instead of
		// attached.
		if (sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null)
		{
			RemoveEffectReciveButton();
			return;
		}

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = new Vector3(1.4f, 1.5f, 1.0f);
		sfxEffect.transform.localPosition = Vector3.zero;
		
		MelreLix.ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, TsLayer.UI);
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3020);

		if (m_EffectReciveButton != null)
			m_EffectReciveButton.gameObject.SetActive(true);
	}

	//----------------------------------------------------------------------------------------------------
	void _callbackEffectCreateAllGetBattleRepeatReward(SFXEffect sfxEffect)
	{
		// Same parent check as the claim glow: a missing parent removes the effect.
		if (sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null)
		{
			RemoveEffectAllGetBattleRepeatReward();
			return;
		}

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = new Vector3(0.89f, 1.22f, 1.0f);
		sfxEffect.transform.localPosition = new Vector3(-1.5f, 1.22f);

		MelreLix.ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, TsLayer.UI);
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3020);

		if (m_EffectAllGetBattleRepeatReward != null)
			m_EffectAllGetBattleRepeatReward.gameObject.SetActive(true);
	}

	//----------------------------------------------------------------------------------------------------
	public void RemoveEffectReciveButton()
	{
		if (m_EffectReciveButton != null)
		{
			// The field takes whatever RemoveEffect returns; the null check in
			// SetEpisodeRankRewardInfo then decides whether a new glow is created.
			m_EffectReciveButton = EffectManager.Instance.RemoveEffect(m_EffectReciveButton.ID);
		}
	}

	//----------------------------------------------------------------------------------------------------
	public void RemoveEffectAllGetBattleRepeatReward()
	{
		if (m_EffectAllGetBattleRepeatReward != null)
		{
			// The field takes whatever RemoveEffect returns; the null check in
			// CheckAllGetBattleRepeatReward then decides whether a new glow is created.
			m_EffectAllGetBattleRepeatReward = EffectManager.Instance.RemoveEffect(m_EffectAllGetBattleRepeatReward.ID);
		}
	}

	//----------------------------------------------------------------------------------------------------
	public void Update()
	{		
		// Nothing to do unless a claim click has set a deadline.
		if( m_fCheckTime <= 0)
		return;

		// Once the deadline has passed, both buttons are re-enabled if needed and the timer
		// returns to idle.
		if(m_fCheckTime < Time.time)
		{
			m_fCheckTime = 0;

			if( _btnGetReward.isEnabled == false)
				_btnGetReward.isEnabled = true;

			if( _btnAllGetBattleRepeatReward.isEnabled == false)
				_btnAllGetBattleRepeatReward.isEnabled = true;
		}

	}
}
