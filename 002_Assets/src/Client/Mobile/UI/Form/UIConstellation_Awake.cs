/*
 * Shows a preview of raising a hero's rarity by one step. SetInfo looks the hero up by ID and
 * fills a before card and labels with the current rarity. It fills an after card and labels with
 * rarity + 1, and also shows the potential cost and the potential the hero holds. Init must run
 * before SetInfo because it creates the two soldier cards that SetInfo fills. The Awake button
 * re-reads the hero and checks, in order, that rarity is below 2, that potential covers the cost,
 * and that the constellation level has reached the maximum for the current rarity. It then asks
 * for confirmation before _SendPacket sends the request.
 */
using foundation;
using Teldetec.COMMON;
using Core.Memory;
using PROTOCOL.GAME;
using System;
using MelreLix;

using PROTOCOL;
using UnityEngine;
public class UIConstellation_Awake : UIForm
{
	private Transform _tfSolCard_Before_Slot;
	private Transform _tfSolCard_After_Slot;
	private UILabel _labelHeroName;
	private UILabel _label_Before_Rarity;
	private UILabel _label_After_Rarity;
	private UILabel _label_Before_Level;
	private UILabel _label_After_Level;
	private UILabel _label_Need_Potential_Num;
	private UILabel _label_Cur_Potential_Num;
	private UIButton _btnClose;
	private UIButton _btnAwake;
	private UISoldierCard _uiSolCard_Before;
	private UISoldierCard _uiSolCard_After;
	/// <summary>
	/// Hero being previewed, set by SetInfo and read again by the Awake button and by the packet
	/// sender.
	/// </summary>
	private long _i64HeroID;
	/// <summary>
	/// Table row for the hero's kind, cached by SetInfo. BtnClick_Awake reads its skill tree group,
	/// so the row is unset until SetInfo has found the hero.
	/// </summary>
	private NrTableCharInfo _charInfo;
	
	public override void BindUIControls()
	{
		this.BindControl<Transform>(ref this._tfSolCard_Before_Slot, "SolCard_Before_Slot");
		this.BindControl<Transform>(ref this._tfSolCard_After_Slot, "SolCard_After_Slot");
		this.BindControl<UILabel>(ref this._labelHeroName, "Label_Name");
		this.BindControl<UILabel>(ref this._label_Before_Rarity, "Label_Before_rarity");
		this.BindControl<UILabel>(ref this._label_After_Rarity, "Label_After_rarity");
		this.BindControl<UILabel>(ref this._label_Before_Level, "Label_Before_Level");
		this.BindControl<UILabel>(ref this._label_After_Level, "Label_After_Level");
		this.BindControl<UILabel>(ref this._label_Need_Potential_Num, "Label_Potential_Num");
		this.BindControl<UILabel>(ref this._label_Cur_Potential_Num, "Label_MyPotential_Num");
		this.BindControl<UIButton>(ref this._btnClose, "Btn_Close");
		this.BindControl<UIButton>(ref this._btnAwake, "Btn_Awake");
	}
	
	public override void BindUIEvents()
	{
				base.BindEvent(this._btnClose, new EventDelegate.Callback(this.BtnClick_Close), false);
				base.BindEvent(this._btnAwake, new EventDelegate.Callback(this.BtnClick_Awake), false);
	}
	
	public override void CallbackClose()
	{
		// A back or close request goes through the same handler as the Close button.
		this.BtnClick_Close();
	}
	
	public override void Init()
	{
				base.Init();
				// Each slot gets its own SolCard prefab instance, reset to the slot's origin and
				// unit scale, and initialized before use.
				GameObject go = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", this._tfSolCard_Before_Slot, false);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				this._uiSolCard_Before = go.GetComponent<UISoldierCard>();
				this._uiSolCard_Before.Initialize();
				
				go = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", this._tfSolCard_After_Slot, false);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				this._uiSolCard_After = go.GetComponent<UISoldierCard>();
				this._uiSolCard_After.Initialize();
	}
	
	public void SetInfo(long i64HeroID)
	{
		this._i64HeroID = i64HeroID;
		clHeroInfo HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(this._i64HeroID);
		// An unknown ID leaves every card and label as it was.
		if (HeroInfo != null)
		{
			this._uiSolCard_Before.Setcharacter_Other((int)HeroInfo.Kind, HeroInfo.GetLevel(), HeroInfo.GetGrade(), HeroInfo.byRarity);
			// The after card keeps the same kind, level and grade but raises rarity by one, so
			// rarity 1 previews as 2.
			this._uiSolCard_After.Setcharacter_Other((int)HeroInfo.Kind, HeroInfo.GetLevel(), HeroInfo.GetGrade(), (byte)(HeroInfo.byRarity + 1));
			this._charInfo = TableCharInfo.Instance.Get((int)HeroInfo.Kind);
			// Leader characters show the player's name instead of the table name.
			this._labelHeroName.text = ((!this._charInfo.IsLeader()) ? this._charInfo.strName : User.Instance.Name);
			this._label_Before_Rarity.text = this._GetHeroRarity((int)HeroInfo.byRarity);
			this._label_After_Rarity.text = this._GetHeroRarity((int)(HeroInfo.byRarity + 1));
			this._label_Before_Level.text = this._GetConstellationMaxLv(this._charInfo.szSkillTreeGroup, (int)HeroInfo.byRarity);
			this._label_After_Level.text = this._GetConstellationMaxLv(this._charInfo.szSkillTreeGroup, (int)(HeroInfo.byRarity + 1));
			// The cost shown is the cost to leave the current rarity, formatted as money.
			this._label_Need_Potential_Num.text = StringUtility.ConvertStringToMoney((long)this._GetNeedPotential((int)HeroInfo.byRarity));
			this._label_Cur_Potential_Num.text = StringUtility.ConvertStringToMoney((long)HeroInfo.i32Potential);
		}
	}
	
	/// <summary>
	/// Potential cost to raise a hero from the given rarity. Rarities 0 and 1 read their cost from
	/// the common constant table, and any other rarity, including 2, returns 0.
	/// </summary>
	private int _GetNeedPotential(int heroRarity)
	{
		switch (heroRarity)
		{
		case 0:
			return (int)TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.REQUIRE_POTENTIAL_RARITY_UPGRADE_RARE);
		case 1:
			return (int)TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.REQUIRE_POTENTIAL_RARITY_UPGRADE_LEGEND);
		}
		return 0;
	}
	
	private string _GetConstellationMaxLv(string skillTreeGroup, int heroRarity)
	{
		// The maximum skill tree count for this group at the given rarity is passed to
		// ReplaceParam with a localized template and the ConstelLevel key, and the result is
		// written into text.
		int skillTreeCount = TableSkillTree_Info.Instance.GetMaxCount(skillTreeGroup, heroRarity);
		string text = string.Empty;
		TextParser.Instance.ReplaceParam(ref text, 
		                                 new object[]
		                                 {
			TableText.Instance.GetTextByInterface("2709"),
			"ConstelLevel",
			skillTreeCount
		});
		return text;
	}
	
	private string _GetHeroRarity(int heroRarity)
	{
		string rarityString = string.Empty;
		// Rarities 0, 1 and 2 map to interface texts. Any other value leaves an empty rarity name
		// in the template.
		switch (heroRarity)
		{
		case 0:
			rarityString = TableText.Instance.GetTextByInterface("2620");
			break;
		case 1:
			rarityString = TableText.Instance.GetTextByInterface("2621");
			break;
		case 2:
			rarityString = TableText.Instance.GetTextByInterface("2622");
			break;
		}
		string text = string.Empty;
		TextParser.Instance.ReplaceParam(ref text, 
		                                 new object[]
		                                 {
			TableText.Instance.GetTextByInterface("2708"),
			"herorarity",
			rarityString
		});
		return text;
	}
	
	private void BtnClick_Close()
	{
		this.Close();
	}
	
	private void BtnClick_Awake()
	{
		clHeroInfo HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(this._i64HeroID);
		if (HeroInfo != null)
		{
			// Rarity 2 gets a message box and nothing is sent.
			if (HeroInfo.byRarity == 2)
			{
				UIFormManager.Instance.OpenSystemMsgBox(TableText.Instance.GetTextByInterface("2707"), TableText.Instance.GetTextByInterface("2717"), null, false);
			}
			else if (HeroInfo.i32Potential < this._GetNeedPotential((int)HeroInfo.byRarity))
			{
				// Reached when rarity is below 2 but current potential is under the cost. For
				// example, holding 50 against a cost of 100 shows this notify.
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("402"), 2.5f, 0f);
			}
			else
			{
				// Rarity and potential checks have passed, so the constellation level must also be
				// at the maximum for the current rarity.
				short heroMaxCount = TableSkillTree_Info.Instance.GetMaxCount(this._charInfo.szSkillTreeGroup, (int)HeroInfo.byRarity);
				short heroCurCount = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(this._i64HeroID);
				if (heroCurCount < heroMaxCount)
				{
					// A level below the maximum, such as 3 of 5, blocks the request with a notify.
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("401"), 2.5f, 0f);
				}
				else
				{
					// Only the confirm callback sends the request. This method itself changes no
					// hero data and does not close the form.
					UIFormManager.Instance.OpenSystemMsgBox(TableText.Instance.GetTextByInterface("2707"), TableText.Instance.GetTextByInterface("2720"), new Action<GameObject>(this._SendPacket), null, false);
				}
			}
		}
	}
	
	private void _SendPacket(GameObject go)
	{
		// The request object is borrowed from the pool, filled with the hero ID, sent under code
		// 189 and then returned to the pool.
		GS_HERO_RARITY_UP_REQ sendPacket = ObjectPools.Acquire<GS_HERO_RARITY_UP_REQ>();
		sendPacket.HeroID = this._i64HeroID;
		SendPacket.GetInstance().SendObject(189, sendPacket);
		ObjectPools.Release(sendPacket);
	}
}
