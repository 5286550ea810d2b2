/*
 * Shows the result after a hero's rarity has been raised. SetInfo fills the card, name, rarity and
 * constellation maximum from the hero's current data, then _UserStatusSetting computes HP, attack,
 * physical defense and magic defense twice. The first pass builds ability and skill tree at the
 * current rarity and fills the new labels. The second pass rebuilds them at rarity minus one and
 * fills the old labels, using the same formulas and the same pooled objects. Init must have
 * created the soldier card before SetInfo runs, and tapping the background closes the form.
 */
using PROTOCOL;
using System;
using foundation;
using Teldetec.COMMON;
using MelreLix;
using Core.Memory;

using UnityEngine;

public class UIConstellation_Awake_Success : UIForm
{
	
	private Transform _tfSolCard_Slot;
	private UILabel _label_HeroName;
	private UILabel _label_HeroRarity;
	private UILabel _label_HeroConstellationLv;
	private UILabel _label_OldAttack;
	private UILabel _label_NewAttack;
	private UILabel _label_OldPhyDef;
	private UILabel _label_NewPhyDef;
	private UILabel _label_OldMagDef;
	private UILabel _label_NewMagDef;
	private UILabel _label_OldHP;
	private UILabel _label_NewHP;
	private UIButton _btnClose;
	private UISoldierCard _uiSolierCard;
	/// <summary>
	/// Set by SetInfo and read again by _UserStatusSetting to fetch the hero a second time.
	/// </summary>
	private long _i64HeroID;
	
	public override void BindUIControls()
	{
		this.BindControl<Transform>(ref this._tfSolCard_Slot, "SolCard_Slot");
		this.BindControl<UILabel>(ref this._label_HeroName, "Label_Name");
		this.BindControl<UILabel>(ref this._label_HeroRarity, "Label_After_rarity");
		this.BindControl<UILabel>(ref this._label_HeroConstellationLv, "Label_After_Level");
		this.BindControl<UILabel>(ref this._label_OldAttack, "Label_old_attack");
		this.BindControl<UILabel>(ref this._label_NewAttack, "Label_new_attack");
		this.BindControl<UILabel>(ref this._label_OldPhyDef, "Label_old_magic_def");
		this.BindControl<UILabel>(ref this._label_NewPhyDef, "Label_new_magic_def");
		this.BindControl<UILabel>(ref this._label_OldMagDef, "Label_old_magic_attack");
		this.BindControl<UILabel>(ref this._label_NewMagDef, "Label_new_magic_attack");
		this.BindControl<UILabel>(ref this._label_OldHP, "Label_old_life");
		this.BindControl<UILabel>(ref this._label_NewHP, "Label_new_life");
		// The background sprite is bound as the close button, so a tap on it closes the form.
		this.BindControl<UIButton>(ref this._btnClose, "Sprite_Bg"); 
	}
	
	public override void BindUIEvents()
	{
		base.BindEvent(this._btnClose, new EventDelegate.Callback(this.BtnClick_Close), false);
	}
	
	public override void Init()
	{
		base.Init();
		GameObject go = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", this._tfSolCard_Slot, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		this._uiSolierCard = go.GetComponent<UISoldierCard>();
		this._uiSolierCard.Initialize();
	}
	
	public void SetInfo(long heroID)
	{
		_i64HeroID = heroID;
		clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(_i64HeroID);
		// An unknown ID leaves the labels unchanged and skips the stat computation.
		if (heroInfo != null)
		{
			NrTableCharInfo charInfo = TableCharInfo.Instance.Get((int)heroInfo.Kind);
			_label_HeroName.text = (charInfo.IsLeader()) ? User.Instance.Name : charInfo.strName;
			_label_HeroRarity.text = _GetHeroRarity((int)heroInfo.byRarity);
			_label_HeroConstellationLv.text = _GetConstellationMaxLv(charInfo.szSkillTreeGroup, (int)heroInfo.byRarity);
			// The card shows the hero at its current rarity, which is the rarity after the
			// upgrade.
			_uiSolierCard.Setcharacter_Other((int)heroInfo.Kind, heroInfo.GetLevel(), heroInfo.GetGrade(), heroInfo.byRarity);
			
			// Must follow the successful lookup, because _UserStatusSetting fetches the hero by
			// the stored ID and does not check for null.
			_UserStatusSetting();
		}
	}
	
	// 성흔 최대 개수
	private string _GetConstellationMaxLv(string skillTreeGroup, int heroRarity)
	{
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
	
	// 영웅의 등급
	private string _GetHeroRarity(int heroRarity)
	{
		string rarityString = string.Empty;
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
	
	// 능력치 세팅
	private void _UserStatusSetting()
	{
		clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(this._i64HeroID);
		// Five pooled work objects are acquired here. All five are returned at the end of the
		// method, after both passes.
		clCHAR_ABILITY charAbility = ObjectPools.Acquire<clCHAR_ABILITY>();
		ITEM_ABILITY itemAbility = ObjectPools.Acquire<ITEM_ABILITY>();
		BattleSkillTree skillTree = ObjectPools.Acquire<BattleSkillTree>();
		BattleItemOption item_option = ObjectPools.Acquire<BattleItemOption>();
		clHeroConstellation heroConstellation = ObjectPools.Acquire<clHeroConstellation>();
		
		// Equipment ability and grade options are gathered once, before both passes, and passed to
		// every stat query.
		User.Instance.ItemInventory.GetEquipItemAbility(heroInfo.i64HeroID, itemAbility);
		User.Instance.ItemInventory.GetEquipItemGradeOption(heroInfo.i64HeroID, item_option);
		
		// The character ability is filled for the current rarity, with itemAbility and charAbility
		// passed by ref.
		User.Instance.HerosInvetory.GetHero_Ability(heroInfo.i64HeroID, ref itemAbility, ref charAbility, heroInfo.byRarity);
		NrTableCharInfo CharInfo = TableCharInfo.Instance.Get((int)heroInfo.Kind);
		User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(heroInfo.i64HeroID, ref heroConstellation);
		// The skill tree is built from the hero's constellation at the current rarity, so the
		// bonuses queried below reflect that rarity.
		skillTree.SkillTreeSet(CharInfo.szSkillTreeGroup, heroConstellation, heroInfo.byRarity);
		
		NrTableHero_Detail Hero_DetailInfo = TableHero_Detail.Instance.Get(CharInfo.siUnique, CharInfo.iGrade);
		// HP is the base MaxHP plus a flat bonus, rounded. For example, MaxHP 1000 with a bonus of
		// 250.4 shows 1250.
		double addHp = CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_HP);
		_label_NewHP.text = StringBuilder.StringFormat("{0}", new object[] { (int)Math.Round((double)charAbility.MaxHP + addHp) });
		
		
		int attackAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_ATTACK);
		int attackValue = charAbility.GetAttackValue();
		// The attack bonus is a percentage truncated to int first. For example, attack 200 with a
		// bonus of 15 gives 200 + 200 * 15 * 0.01 = 230.
		var attack = (int)Math.Round((attackValue + attackValue * attackAdd * 0.01f));
		_label_NewAttack.text = attack.ToString();
		
		int peDefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_PDEFENSE_RATE);
		int pdefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_PDEFENSE);
		int peDef = charAbility.DEFENSE;
		// Physical defense adds both a percentage rate and a flat bonus. For example, DEFENSE 100
		// with rate 10 and flat 5 gives 100 + 10 + 5 = 115.
		int pdef = (int)Math.Round((peDef + (peDef * peDefAdd * 0.01f) + pdefAdd));
		_label_NewPhyDef.text = pdef.ToString();
		
		int maDefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_MDEFENSE_RATE);
		int mdefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_MDEFENSE);
		int maDef = charAbility.MAG_DEFENSE;
		// Magic defense uses the same rate-plus-flat formula with MAG_DEFENSE and the magic
		// bonuses.
		int mdef = (int)Math.Round(maDef + (maDef * maDefAdd * 0.01f) + mdefAdd);
		_label_NewMagDef.text = mdef.ToString();
		
		
		
		// The previous rarity is one below the current one, so current rarity 2 gives 1.
		byte rarityByte = (byte)(heroInfo.byRarity - 1);
		// The skill tree and ability are rebuilt at the previous rarity with the same
		// constellation and the same Hero_DetailInfo. The old labels therefore use the same
		// formulas as the new ones, with a different rarity.
		skillTree.SkillTreeSet(CharInfo.szSkillTreeGroup, heroConstellation, rarityByte);
		User.Instance.HerosInvetory.GetHero_Ability(heroInfo.i64HeroID, ref itemAbility, ref charAbility, rarityByte);
		
		addHp = CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_HP);
		_label_OldHP.text = StringBuilder.StringFormat("{0}", new object[] { (int)Math.Round((double)charAbility.MaxHP + addHp) });
		
		attackAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_ATTACK);
		attackValue = charAbility.GetAttackValue();
		attack = (int)Math.Round((attackValue + attackValue * attackAdd * 0.01f));
		_label_OldAttack.text = attack.ToString();
		
		peDefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_PDEFENSE_RATE);
		pdefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_PDEFENSE);
		peDef = charAbility.DEFENSE;
		pdef = (int)Math.Round((peDef + (peDef * peDefAdd * 0.01f) + pdefAdd));
		_label_OldPhyDef.text = pdef.ToString();
		
		maDefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_MDEFENSE_RATE);
		mdefAdd = (int)CBattleManager.Instance.GetStatValue(Hero_DetailInfo, itemAbility, charAbility, item_option, skillTree, eHERO_DETAIL_STAT.INC_MDEFENSE);
		maDef = charAbility.MAG_DEFENSE;
		mdef = (int)Math.Round(maDef + (maDef * maDefAdd * 0.01f) + mdefAdd);
		_label_OldMagDef.text = mdef.ToString();
		
		// Objects go back to the pool only after both passes have read them.
		ObjectPools.Release(charAbility);
		ObjectPools.Release(itemAbility);
		ObjectPools.Release(skillTree);
		ObjectPools.Release(heroConstellation);
		ObjectPools.Release(item_option);
	}
	
	public override void CallbackClose()
	{
		this.BtnClick_Close();
	}
	
	private void BtnClick_Close()
	{
		this.Close();
	}
}
