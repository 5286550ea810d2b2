/*
 * Keeps the item table in memory and uses it to build display strings, sort orders, stat values
 * and fight-power scores, then applies equipment options to actors during battle. Item rows come
 * in through AddItemInfo and are indexed by unique, and weapons are also indexed by weapon type
 * and grade. ItemMakeByItemData later rebuilds an owned ITEM from that table in a fixed order:
 * base stats, rank scaling, option values, awakening bonus, fight power. The constructor fills one
 * handler map per battle hook, keyed by option type byte, and each Actor...Apply method walks the
 * actor's 48 option slots and calls whatever handler its map holds for each slot's type.
 * GetConstantInfo must run before fight power is computed, because the battle-power rate fields
 * keep their default 0 until then.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Teldetec.COMMON;
using Core.Memory;

/// <summary>
/// Reached through NrTSingleton&lt;ItemManager&gt;.Instance, and several methods below call back
/// into the class that way instead of using this. The private constructor leaves creation to the
/// singleton base.
/// </summary>
public class ItemManager : foundation.NrTSingleton<ItemManager>
{
    /// <summary>
    /// Battle-power multipliers copied from the battle constant table by GetConstantInfo. They read
    /// 0 until that call. GetItemFightPower uses the attack and the two defense rates as weights
    /// for the item's raw attack and defense.
    /// </summary>
    public float fBATTLEPOWER_PATTACK_RATE;
    public float fBATTLEPOWER_ATTACK_RATE;
    public float fBATTLEPOWER_PDEFENSE_RATE;
    public float fBATTLEPOWER_MDEFENSE_RATE;
    public float fBATTLEPOWER_HP_RATE;

    /// <summary>
    /// One buffer shared by SetItemInfoValue and SetItemCompare. Each of them empties it before
    /// writing and reads it at the end, so the two must not run interleaved or their text would
    /// mix.
    /// </summary>
    private StringBuilder m_StringBuilder;

	/// <summary>
	/// The option handler maps are built here so every Actor...Apply method can look up handlers as
	/// soon as the singleton exists. The lookups would hit null maps if ItemOptionApllyFunsSET had
	/// not run first.
	/// </summary>
	private ItemManager()
	{
		m_StringBuilder = new StringBuilder();
		DyItemOptionStatusFuns = new Dictionary<eItemOption_Type, _ItemOptionStatusDelegate>();

		ItemOptionApllyFunsSET();
	}
	
	~ItemManager() { }

    /// <summary>
    /// Copies five battle constants into the rate fields, narrowing each table Value with a float
    /// cast. It has to run after the battle constant table is loaded, and before any item is
    /// rebuilt, for fight power to include the attack and defense terms.
    /// </summary>
    public void GetConstantInfo()
    {
        fBATTLEPOWER_PATTACK_RATE = (float)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLEPOWER_PATTACK_RATE).Value;
        fBATTLEPOWER_ATTACK_RATE = (float)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLEPOWER_ATTACK_RATE).Value;
        fBATTLEPOWER_PDEFENSE_RATE = (float)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLEPOWER_PDEFENSE_RATE).Value;
        fBATTLEPOWER_MDEFENSE_RATE = (float)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLEPOWER_MDEFENSE_RATE).Value;
        fBATTLEPOWER_HP_RATE = (float)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLEPOWER_HP_RATE).Value;
    }

    // 영웅 타입 정보
    public string Get_HeroCodeTypeByKind(int kind)
    {
        // Looks up the character row for the kind. The lower-cased charKey is the result, and a
        // kind with no row gives an empty string, so callers test for empty rather than null.
        NrTableCharInfo _CharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(kind);

        if (_CharInfo == null)
        {
            return string.Empty;
        }

        return _CharInfo.charKey.ToLower();
    }

    public void GetPlayMAXHPValue(NrTableCharInfo charInfo, ITEM_ABILITY _ItemAbility, byte Grade, byte rarity, int Level, ref double MaxHP)
    {
        // The output starts at 0, so a hero with no detail row for this unique and grade reports 0
        // HP, and the tower scaling below keeps it at 0.
        MaxHP = 0.0;

        NrTableHero_Detail _HeroDetailData = foundation.NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetailData != null)
        {
            // Base HP and per-level HP are each passed through the rarity correction table
            // separately. Then HP = base + perLevel × (Level − 1). For example, base 1000,
            // per-level 50 and Level 10 give 1000 + 450 = 1450. Level 1 gives base HP only.
            double baseHp 	= foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetHP(charInfo.siUnique, _HeroDetailData.HP, rarity);
            double incBaseHp = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetHP(charInfo.siUnique, _HeroDetailData.INC_HP, rarity);
            double incHp 	= incBaseHp * (Level-1);
            MaxHP = baseHp + incHp;
        }

		// In tower rooms the HP is multiplied by 1 plus a battle constant. With a constant of 0.2,
		// the 1450 above becomes 1740. Other room types keep the unscaled value.
		if(User.Instance.eRoomType == eBattleRoomType.TOWER)
		{
			MaxHP =  MaxHP * (1.0f + foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BCT_BOAT_TOWER_BATTLE_VALUE).Value);			
		}
	}

	/// <summary>
	/// Experience earned for dealing damage to a monster: the damage's share of the monster's HP,
	/// times its Take_Exp, times the HIT_EXP_RATE constant, truncated to long. For example, 200
	/// damage to a 1000 HP monster with Take_Exp 500 and rate 0.3 gives 0.2 × 500 × 0.3 = 30. A
	/// null character, or no monster detail row for its type id, grade and level, gives 0.
	/// </summary>
	public long GetAttackDamageExp(float attackDamage, NrTableCharInfo charinfo, Int16 level)
	{
		long takeExp = 0;

		if(charinfo == null)
		{
			return takeExp;
		}

        // The monster row is keyed by the character's monster type id, its grade narrowed to byte,
        // and the level passed in, not a level stored on the character.
        NrTableMonster_Detail monster_Detail = foundation.NrTSingleton<TableMonster_Detail>.Instance.Get(charinfo.mon_typeid, (byte)charinfo.iGrade, level);
       if (monster_Detail == null)
			return takeExp;

        takeExp = (long)(attackDamage/monster_Detail.hp* monster_Detail.Take_Exp* foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.HIT_EXP_RATE).Value);
												           
		return takeExp;
	}


	/// <summary>
	/// The part of a monster's experience that HIT_EXP_RATE holds back: Take_Exp × (1 − rate),
	/// truncated. With Take_Exp 500 and rate 0.3 this gives 350. That amount plus the 150 from
	/// hitting for the monster's full HP adds up to the whole 500. An unknown kind or a missing
	/// monster row gives 0.
	/// </summary>
	public long GetLastAttackExp(int Kind, Int16 Level)
	{
		long takeExp = 0;

		NrTableCharInfo charinfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(Kind);
		if(charinfo == null)
		{
			return takeExp;
		}

		NrTableMonster_Detail monster_Detail = foundation.NrTSingleton<TableMonster_Detail>.Instance.Get(charinfo.mon_typeid, (byte)charinfo.iGrade, Level);       
        if(monster_Detail == null)
		{
			return takeExp;
		}

        takeExp = (long)(monster_Detail.Take_Exp
                       * (1.0f - foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.HIT_EXP_RATE).Value));

		return takeExp;
	}
	////////////////////////////////////////////////////////////

    // 착용후 영웅의 공격력을 가져온다.
    public void GetPlayAttackValue(NrTableCharInfo charInfo, ITEM_ABILITY _ItemAbility, byte Grade, byte rarity, int Level, ref float MaxAttack, ref float MinAttack, byte BattleAbility)
    {
        // Attack after equipping. Each of max and min is the item's own value plus the
        // rarity-corrected base attack plus the rarity-corrected increment times (Level − 1). For
        // example, item max 120, base 300, increment 10 and Level 5 give 120 + 40 + 300 = 460.
        // Both ends share the same base and increment, so they differ only by the item's own
        // min/max spread. With no detail row, both outputs keep whatever the caller passed in.
        NrTableHero_Detail _HeroDetailData = foundation.NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetailData != null)
        {
			float tmpAttack = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetAttack(charInfo.siUnique, _HeroDetailData.ATTACK, rarity);
			float tmpIncAttack = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetAttack(charInfo.siUnique, _HeroDetailData.INC_ATTACK, rarity);

			MaxAttack 	= _ItemAbility.MAX_ATTACK + ((Level-1) * tmpIncAttack)+ tmpAttack;
			MinAttack 	= _ItemAbility.MIN_ATTACK + ((Level-1) * tmpIncAttack)+ tmpAttack;
        }
    }

    // 착용후 영웅의 방어력을 가져온다.
    public void GetPlayDefeseValue(NrTableCharInfo charInfo, ITEM_ABILITY _ItemAbility, byte Grade, byte rarity, int Level, ref float Defense, ref float MagDefense, byte BattleAbility)
    {
        // Same scheme as the attack version, applied to physical and magic defense. Each has its
        // own correction lookups for base and increment. Without a detail row the outputs are left
        // untouched.
        NrTableHero_Detail _HeroDetailData = foundation.NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetailData != null)
        {
            float tmpPhy    = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetPhyDef(charInfo.siUnique, _HeroDetailData.PHY_DEFENSE, rarity);
            float tmpMag    = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetMagDef(charInfo.siUnique, _HeroDetailData.MAG_DEFENSE, rarity);
            float tmpIncPhy = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetPhyDef(charInfo.siUnique, _HeroDetailData.INC_PHY_DEFENSE, rarity);
            float tmpIncMag = foundation.NrTSingleton<TableHero_Detail_Correction>.Instance.GetMagDef(charInfo.siUnique, _HeroDetailData.INC_MAG_DEFENSE, rarity);

			Defense 	= _ItemAbility.PHY_DEFENSE + ((Level-1) * tmpIncPhy)	+ tmpPhy;
			MagDefense 	= _ItemAbility.MAG_DEFENSE + ((Level-1) * tmpIncMag)	+ tmpMag;
        }
    }

    public string GetEquipItemGradeName(int itemGrade)
    {
        // Grades outside 1–9 return the empty-sprite name with no text lookup.
        if (0 >= itemGrade || itemGrade > 9)
        {
            return "Win_T_Empty";
        }

		// Grade 1 keeps this default interface text key, and grades 2–9 replace it below. The key
		// is resolved by TableText, so the returned display name depends on the loaded text table.
		string temp = "1889";
		switch(itemGrade)
		{
		case 2:
			temp = "1890";
			break;
		case 3:
			temp = "1891";
			break;
		case 4:
			temp = "1892";
			break;
		case 5:
			temp = "1893";
			break;
		case 6:
			temp = "1894";
			break;
		case 7:
			temp = "1992";
			break;
		case 8:
			temp = "2662";
			break;
		case 9:
			temp = "2663";
			break;
		}

		return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(temp);
    }

    /// <summary>
    /// Grades outside 1–9 return plain white straight away and skip the conversion at the end.
    /// </summary>
    public Color GetEquipItemGradeColor(int itemGrade)
    {
        if (0 >= itemGrade || itemGrade > 9)
        {
            return Color.white;
        }

        // The per-grade colors are written with 0–255 component values. Grade 1 uses this default,
        // and grades 8 and 9 share a value.
        Color rt = new Color(240, 230, 201);
        switch (itemGrade)
        {
            case 2:
                rt = new Color(105, 211, 63);
                break;
            case 3:
                rt = new Color(11, 228, 230);
                break;
            case 4:
                rt = new Color(0, 160, 255);
                break;
            case 5:
                rt = new Color(228, 55, 223);
                break;
            case 6:
                rt = new Color(249, 33, 33);
                break;
			case 7:
				rt = new Color(255, 121, 0);
				break;
			case 8:
				rt = new Color(255, 216, 0);
				break;
			case 9:
				rt = new Color(255, 216, 0);
				break;
        }

        // The chosen components are passed to ShaderUtility.NewHSV with 255 as the last argument,
        // and that call's result is what the method returns, not the raw color built above.
        rt = MelreLix.ShaderUtility.NewHSV(rt.r, rt.g, rt.b, 255);
        return rt;
    }

    /// <summary>
    /// Per-grade hex codes used inside label text. There is no range check here: any grade other
    /// than 2–9, including 0 or a negative value, gets the grade-1 code.
    /// </summary>
    public string GetEquipItemGradeColorCode(int itemGrade, bool addBracket = true)
    {
        string rt = "F0E6C9";
        switch (itemGrade)
        {
            case 2:
                rt = "69D33F";
                break;
            case 3:
                rt = "0BE4E6";
                break;
            case 4:
                rt = "0BA0FF";
                break;
            case 5:
                rt = "E437DF";
                break;
            case 6:
                rt = "F92121";
                break;
			case 7:
				rt = "FF7900";
				break;
			case 8:
				rt = "FFD800";
				break;
			case 9:
				rt = "FFD800";
				break;
        }
        // With addBracket the code is wrapped as "[RRGGBB]", the same inline color tag form that
        // SetItemInfoValue and GetCompareString write. Without it, the bare six hex digits are
        // returned.
        if (addBracket)
        {
            rt = MelreLix.StringBuilder.StringFormat("[{0}]", rt);
        }
        return rt;
    }

    public string GetGradeStarName(int grade)
    {
        // Outside 1–9 the empty sprite is used. Otherwise the grade is appended to the sprite
        // prefix, so grade 3 yields "Win_I_WorrGradeS3".
        if (0 >= grade || grade > 9)
        {
            return "Win_T_Empty";
        }
        return MelreLix.StringBuilder.StringFormat("Win_I_WorrGradeS{0}", grade);
    }

    public string GetAttributeSpriteName(eAttack_Stat eAttackStat)
    {
        // Only the four listed attack stats have sprites. Any other value returns an empty string.
        string rt = string.Empty;
        switch (eAttackStat)
        {
            case eAttack_Stat.STAT:
                rt = "Win_I_Power";
                break;
            case eAttack_Stat.DEX:
                rt = "Win_I_Agility";
                break;
            case eAttack_Stat.INT:
                rt = "Win_I_Intellect";
                break;
            case eAttack_Stat.STR:
                rt = "Win_I_Strengh";
                break;
        }
        return rt;
    }

    /// <summary>
    /// IGT-23-000078 영웅 무기타입에 따른 이미지를 가져오게 해줌
    /// </summary>
    /// <param name="eWeaponType"></param>
    /// <returns></returns>
    public string GetWeaponTypeByIconName(eWEAPON_TYPE eWeaponType)
    {
        // Five weapon types map to icon names. WEAPON_NONE, MAX_WEAPON_NUM and anything else
        // return an empty string.
        string rt = string.Empty;
        switch (eWeaponType)
        {
            case eWEAPON_TYPE.WEAPON_SWORD:
                rt = "icon_sword";
                break;
            case eWEAPON_TYPE.WEAPON_SPEAR:
                rt = "icon_spear";
                break;
            case eWEAPON_TYPE.WEAPON_AXE:
                rt = "icon_axe";
                break;
            case eWEAPON_TYPE.WEAPON_BOW:
                rt = "icon_bow";
                break;
            case eWEAPON_TYPE.WEAPON_STAFF:
                rt = "icon_staff";
                break;
        }
        return rt;
    }

    public string GetItemTypeName(eItem_Type itemType)
    {
        // All five weapon types share one text key, and ACC_Necklace and BRACELET share another,
        // so those items show identical type names. Unlisted types return an empty string.
        string rt = string.Empty;
        switch (itemType)
        {
            case eItem_Type.NORMAL:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1050");
                    break;
            case eItem_Type.SWORD:
            case eItem_Type.SPEAR:
            case eItem_Type.AXE:
            case eItem_Type.BOW:
            case eItem_Type.STAFF:
                    rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1051");
                break;
            case eItem_Type.HELMET:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1052");
                break;
            case eItem_Type.ARMOR:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1053");
                break;
            case eItem_Type.GLOVE:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1054");
                break;
            case eItem_Type.BOOTS:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1055");
                break;
            case eItem_Type.ACC_Necklace:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1056");
                break;
            case eItem_Type.BRACELET:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1056");
                break;
            case eItem_Type.RING:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1057");
                break;
            case eItem_Type.ACC_Shoes:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1058");
                break;
            case eItem_Type.Orb:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1059");
                break;
            case eItem_Type.ACC_Leg_Armor:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1305");
                break;
            case eItem_Type.ACC_Pendant:
                rt = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1306");
                break;
        }
        return rt;
    }

    /// <summary>
    /// Fills two parallel label columns: strInfo collects titles and m_StringBuilder the matching
    /// values, one line each. A title and its value must therefore be appended together, in the
    /// same order, or the rows drift apart. The two equip-state labels receive red warning text
    /// when the item's weapon type differs from the hero's, or when the hero's level is below the
    /// item's use level.
    /// </summary>
    public void SetItemInfoValue(ITEM item, long heroLevel, eWEAPON_TYPE eHeroWeaponType, UILabel uilabelTitle, UILabel uilabelValue, UILabel uilabelEquipState1, UILabel uilabelEquipState2)
    {
        m_StringBuilder.Remove(0, m_StringBuilder.Length);

        string strInfo = string.Empty;
        // An item whose unique is not in the table returns before any label is written, so all
        // four labels keep their previous text.
        ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
        if (itemInfo == null)
        {
            return;
        }

        // Attack appears only when MinAttack is non-zero. This branch assigns strInfo instead of
        // appending, which starts the title column. When attack is absent, the defense titles
        // append to the initial empty string.
        if (item.MinAttack != 0)
        {
            m_StringBuilder.AppendFormat("{0}\n", item.GetAttackValue());
				strInfo 		= MelreLix.StringBuilder.StringFormat("[ffe082]{0}\n", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1060"));
        }

        // Physical and magic defense each add a row only when non-zero, so an item with neither
        // shows no defense rows at all.
        if (item.PHY_Defense != 0)
        {
            m_StringBuilder.AppendFormat("{0}\n", item.PHY_Defense);
			strInfo 		+= MelreLix.StringBuilder.StringFormat("[ffe082]{0}\n", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1062"));
        }

        if (item.MAG_Defense != 0)
        {
            m_StringBuilder.AppendFormat("{0}\n", item.MAG_Defense);
			strInfo 		+= MelreLix.StringBuilder.StringFormat("[ffe082]{0}\n", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1063"));
        }

        // The position type derived from the item type decides whether a weapon-type row is shown.
        // Only INVEN_EQUIPMENT items get one.
        eITEM_POSTYPE eItemPosType = Define_Item.GetItemPosTypeByItemType(itemInfo.eItemType);

        // Passing MAX_WEAPON_NUM as the hero's weapon type turns off the match check, and control
        // goes to the else branch below.
        if (eItemPosType == eITEM_POSTYPE.INVEN_EQUIPMENT && eHeroWeaponType != eWEAPON_TYPE.MAX_WEAPON_NUM)
        {
            // On a match the weapon type is listed in the default color and the first warning
            // label is cleared.
            if (itemInfo.GetWeaponType() == eHeroWeaponType)
            {
				strInfo 		+=    MelreLix.StringBuilder.StringFormat("[ffe082]{0}\n", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1064"));
                string strWeaponType = Define_Item.GetWeaponTypeToString(itemInfo.GetWeaponType());
                m_StringBuilder.AppendFormat("{0}\n", strWeaponType);
                uilabelEquipState1.text = string.Empty;
            }
            else
            {
				// On a mismatch the value is forced to white, and the first warning label gets the
				// warning text with the "[F60403]" color tag.
				strInfo 		+= MelreLix.StringBuilder.StringFormat("[ffe082]{0}\n", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1064"));
                string strWeaponType = Define_Item.GetWeaponTypeToString(itemInfo.GetWeaponType());
                m_StringBuilder.AppendFormat("[ffffff]{0}\n", strWeaponType);

                uilabelEquipState1.text = MelreLix.StringBuilder.StringFormat("{0}{1}", "[F60403]", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1065"));
            }
        }
        else
        {
            // With the check turned off, equipment still lists its weapon type, but its title has
            // no color tag. Non-equipment adds no row. The first warning label is cleared in both
            // cases.
            if (eItemPosType == eITEM_POSTYPE.INVEN_EQUIPMENT)
            {
				strInfo 		+= MelreLix.StringBuilder.StringFormat("{0}\n", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1064"));
                m_StringBuilder.AppendFormat("{0}\n", Define_Item.GetWeaponTypeToString(itemInfo.GetWeaponType()));
            }
            uilabelEquipState1.text = string.Empty;
        }

		// A use level of 0 adds no row and leaves the second warning label as it was. Otherwise
		// heroLevel − i16UseLevel picks the case. For example, hero 18 against item 20 gives −2,
		// which takes the warning branch.
		if (itemInfo.i16UseLevel != 0)
        {
            long rt = heroLevel - itemInfo.i16UseLevel;
            if (rt >= 0)
            {
                m_StringBuilder.AppendFormat("[ffffff]{0}", itemInfo.i16UseLevel);
				strInfo 		+= MelreLix.StringBuilder.StringFormat("[ffe082]{0}", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1066"));
                uilabelEquipState2.text = string.Empty;
            }
            else
            {
				m_StringBuilder.AppendFormat("{0}{1}", "[ffffff]", itemInfo.i16UseLevel);
			strInfo 		+= MelreLix.StringBuilder.StringFormat("{0}{1}", "[ffe082]", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1066"));
				uilabelEquipState2.text	= MelreLix.StringBuilder.StringFormat("{0}{1}", "[F60403]", foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1065"));
				// The second warning label is repositioned vertically: y is set to −17.8 for
				// weapon-rank items and to 21.4 for everything else. x and z keep their current
				// values.
				Vector3 VT3Position = uilabelEquipState2.transform.localPosition;
				
				if(itemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
					VT3Position.y = -17.8f;
				else
					VT3Position.y = 21.4f;
				uilabelEquipState2.transform.localPosition = VT3Position;
            }
        }

				// Both columns are written only after every branch has appended its rows.
				uilabelTitle.text = strInfo;
        uilabelValue.text = m_StringBuilder.ToString();
    }

    /// <summary>
    /// Builds a column of signed stat differences, one row per changed stat, and returns the text
    /// instead of setting a label. For weapon-type items an unchanged attack still writes a blank
    /// row, so the defense rows that follow stay at the same height as in SetItemInfoValue. A final
    /// newline is appended after the rows.
    /// </summary>
    public string SetItemCompare(ITEM_ABILITY itemAbility, ITEM_ABILITY changeItemAbility, eItem_Type eItemType)
    {
        m_StringBuilder.Remove(0, m_StringBuilder.Length);

        // Candidate minus current, computed with ITEM_ABILITY's subtraction. A positive result
        // means the candidate item has more of that stat.
        ITEM_ABILITY _Compare = changeItemAbility - itemAbility;

        if (_Compare.MIN_ATTACK != 0 || _Compare.MAX_ATTACK != 0)
        {
            m_StringBuilder.AppendFormat("{0}\n", GetCompareString(_Compare.GetAttackValue()));
        }
        else if (eItemType.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
        {
            m_StringBuilder.Append("\n");
        }

        if (_Compare.PHY_DEFENSE != 0)
        {
            m_StringBuilder.AppendFormat("{0}\n", GetCompareString(_Compare.PHY_DEFENSE));
        }

        if (_Compare.MAG_DEFENSE != 0)
        {
            m_StringBuilder.AppendFormat("{0}\n", GetCompareString(_Compare.MAG_DEFENSE));
        }

        m_StringBuilder.Append("\n");

        return m_StringBuilder.ToString();
    }

    /// <summary>
    /// Formats the value with "N2", which uses the current culture's separators, and adds a color
    /// tag: green with an explicit plus for gains, red for losses, white for zero. For example,
    /// 12.5 becomes "[00fd00]+12.50", and −3 becomes "[ff381d]-3.00" because the minus sign comes
    /// from ToString.
    /// </summary>
    public string GetCompareString(float value)
    {
        string strCom = string.Empty;
        if (value > 0)
        {
            strCom = MelreLix.StringBuilder.StringFormat("[00fd00]+{0}", value.ToString("N2"));
        }
        else if (value < 0)
        {
            strCom = MelreLix.StringBuilder.StringFormat("[ff381d]{0}", value.ToString("N2"));			
        }
        else
        {
            strCom = MelreLix.StringBuilder.StringFormat("[FFFFFF]{0}", value.ToString("N2"));
        }
        return strCom;

    }

    /// <summary>
    /// Integer version with no decimal places and different tag colors. For example, 7 gives
    /// "[00FF00]+7" and 0 gives "[FFFFFF]0".
    /// </summary>
    public string GetCompareString(int value)
    {
		string strCom = string.Empty;
		if (value > 0)
        {
            strCom = MelreLix.StringBuilder.StringFormat("[00FF00]+{0}", value);	
        }
        else if (value < 0)
        {
            strCom = MelreLix.StringBuilder.StringFormat("[FF0000]{0}", value);	
        }
        else
        {
            strCom = MelreLix.StringBuilder.StringFormat("[FFFFFF]{0}", value);	
        }
        return strCom;
    }

    /// <summary>
    /// Static, so callers need no instance. Any element value outside the five listed falls through
    /// to the empty sprite name.
    /// </summary>
    public static string GetElementIconName(eElementType elementType)
    {
        switch (elementType)
        {
            case eElementType.NONE: 
                return "Icon_NoneElement";
            case eElementType.WATER:
                return "Icon_Water";
            case eElementType.FIRE:
                return "Icon_Fire";
            case eElementType.AIR:
                return "Icon_Wind";
            case eElementType.EARTH:
                return "Icon_Earth";
        }

        return "Win_T_Empty";
    }

    /// <summary>
    /// Static text lookup per element through interface text keys. An unlisted element returns the
    /// empty sprite name rather than text, so a label fed this result shows that literal.
    /// </summary>
    public static string GetElementText(eElementType elementType)
    {
        switch (elementType)
        {
            case eElementType.NONE:
                return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1273");
            case eElementType.WATER:
                return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1012");
            case eElementType.FIRE:
                return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1000");
            case eElementType.AIR:
                return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1013");
            case eElementType.EARTH:
                return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1014");
        }

        return "Win_T_Empty";
    }

    // 아이템 등급별 아이템 아이콘(테두리) 명
    public string GetItemGradeName(eItem_Rarity eRarity, int itemGrade)
    {
        // Border sprite by rarity and grade. Grades 1–9 give "ItemGrade_N" for NORMAL or
        // "ItemGradeSet_N" for SET, and grade 0 gives the empty sprite. A grade above 9 or below
        // 0, or any other rarity, gives an empty string.
        string rt = string.Empty;
        switch (eRarity)
        {
            case eItem_Rarity.NORMAL:
                if (itemGrade > 0 && itemGrade <= 9)
                {
                    rt = MelreLix.StringBuilder.StringFormat("ItemGrade_{0}", itemGrade);
                }
                else if (itemGrade == 0)
                {
                    rt = "Win_T_Empty";
                }
                break;
            case eItem_Rarity.SET:
                if (itemGrade > 0 && itemGrade <= 9)
                {
                    rt = MelreLix.StringBuilder.StringFormat("ItemGradeSet_{0}", itemGrade);
                }
                else if (itemGrade == 0)
                {
                    rt = "Win_T_Empty";
                }
                break;
        }
        return rt;
    }

    /// <summary>
    /// Works out whose character decides between the male and female icon. Items with ID 0, and
    /// items the user owns, use the user's leader kind. Any other item takes the leader hero kind
    /// from the other-user hero detail dialog, found by its form name. If that dialog, its user
    /// data or its hero is missing, the kind stays 0 and goes to the lookup as 0.
    /// </summary>
    public string GetItemIconName(ITEM _Item, ITEM_INFO itemInfo)
    {
        if (_Item == null || itemInfo == null)
        {
            return string.Empty;
        }
        if (itemInfo != null)
        {
            NrTableCharInfo _CharInfo = null;
            int iSelectCharUnique = 0;
            long i64CharID = 0;

            // Only items whose position type is 20 get the wearing hero's ID looked up. For all
            // others, IsUserItem receives a character ID of 0.
            if (_Item.i16PosType == 20)
            {
                i64CharID = User.Instance.ItemInventory.GetEquipHero(_Item);
            }

            if (_Item.i64ItemID == 0 || User.Instance.IsUserItem(_Item,i64CharID))
            {
                iSelectCharUnique = User.Instance.GetLeaderKind();
            }
            else
            {
                UIHeroManagement_HeroInfo ui = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                if (ui != null)
                {
                    OTHER_USER_DETAIL_DATA _OtherUserDetailData = ui.GetOtherUserInfo();
                    if (_OtherUserDetailData != null)
                    {
                        clHeroInfo _clHeroInfo = ui.GetOtherHeroInfo(_OtherUserDetailData.i64LeaderHeroID);
                        if (_clHeroInfo != null)
                        {
                            iSelectCharUnique = _clHeroInfo.Kind;
                        }


                    }
                }
            }


            // When no character row exists for the chosen kind, an error is logged with the kind
            // and an empty string is returned.
            _CharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(iSelectCharUnique);
            if (_CharInfo != null)
            {
                return GetItemIconName(_CharInfo, itemInfo);
            }
            else
            {
                Debug.LogError("GetItemIconName _CharInfo == null:" + iSelectCharUnique);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same icon choice but without the ownership logic: it always uses the user's leader kind. A
    /// null itemInfo returns an empty string without logging.
    /// </summary>
    public string GetItemIconName(ITEM_INFO itemInfo)
    {
        if (itemInfo != null)
        {
            int selectKind = User.Instance.GetLeaderKind();
            NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(selectKind);
            if (charInfo != null)
            {
                return GetItemIconName(charInfo, itemInfo);
            }
            else
            {
                Debug.LogError("GetItemIconName _CharInfo == null:" + selectKind);
            }
        }

        return string.Empty;

    }

    /// <summary>
    /// 영웅 성별에 따라 Asset이 다르게 나와서 처리해 주도록 함
    /// </summary>
    public string GetItemIconName(NrTableCharInfo _CharInfo, ITEM_INFO itemInfo)
    {
        string rt = string.Empty;
        if (_CharInfo != null)
        {
            // The result of this attribute test on the character picks the female icon file,
            // otherwise the default file. A null character yields an empty string.
            bool isFemale = _CharInfo.IsCharAtb(4398046511104);
            rt = isFemale ? itemInfo.strIconFile_F : itemInfo.strIconFile;
        }
        return rt;
    }

    /// <summary>
    /// Slot background sprite per weapon type, with WEAPON_NONE mapped to the empty slot.
    /// MAX_WEAPON_NUM and any other value give an empty string.
    /// </summary>
    public string GetWeaponBGName(eWEAPON_TYPE eWeaponType)
    {
        string rt = string.Empty;
        switch (eWeaponType)
        {
            case eWEAPON_TYPE.WEAPON_AXE:
                rt = "Win_I_InvenSlot_Axe";
                break;
            case eWEAPON_TYPE.WEAPON_BOW:
                rt = "Win_I_InvenSlot_Bow";
                break;
            case eWEAPON_TYPE.WEAPON_NONE:
                rt = "Win_I_InvenSlot_Empty";
                break;
            case eWEAPON_TYPE.WEAPON_SPEAR:
                rt = "Win_I_InvenSlot_Spear";
                break;
            case eWEAPON_TYPE.WEAPON_STAFF:
                rt = "Win_I_InvenSlot_Staff";
                break;
            case eWEAPON_TYPE.WEAPON_SWORD:
                rt = "Win_I_InvenSlot_Sword";
                break;
        }
        return rt;
    }

    /// <summary>
    /// Unlike the other name maps in this class, unknown rune types get a named fallback sprite
    /// here instead of an empty string.
    /// </summary>
    public string GetRuneIconNameByRuneType(COMMON_Type.eRUNETYPE eRuneType)
    {
        string rt = string.Empty;
        switch (eRuneType)
        {
            case COMMON_Type.eRUNETYPE.ATTACK:
                rt = "runetype_attack";
                break;
            case COMMON_Type.eRUNETYPE.DEFENSE:
                rt = "runetype_defense";
                break;
            case COMMON_Type.eRUNETYPE.UTILITY:
                rt = "runetype_utility";
                break;
            case COMMON_Type.eRUNETYPE.SPECIAL:
                rt = "runetype_special";
                break;
            default:
                rt = "Rune_Empty";
                break;
        }
        return rt;
    }

    /// <summary>
    /// IGT-23-000078 정렬: Integer 내림차순
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public int _CompareIntagerDESC(int a, int b)
    {
        // Orders larger values first: −1 when a > b, 1 when a < b. It uses comparisons only, with
        // no subtraction, so extreme values such as int.MinValue cannot overflow.
        if (a > b)
            return -1;
        else if (a < b)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// IGT-23-000078 정렬: Integer 오름차순(레벨용)
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public int _CompareIntagerASC(int a, int b)
    {
        // Ascending counterpart, also built on comparisons only.
        if (a > b)
            return 1;
        else if (a < b)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// IGT-23-000078 소팅을 처리하는 공용펑션 추가함
    /// </summary>
    /// <param name="item1"></param>
    /// <param name="item2"></param>
    /// <returns></returns>
    private int SortByItemKind(ITEM item1, ITEM item2)
    {
        ITEM_INFO cCompareItemInfo1 = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item1.i32ItemUnique);
        ITEM_INFO cCompareItemInfo2 = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item2.i32ItemUnique);

        // When both items are in the table, the keys go in this order: position type ascending,
        // then a rank-specific key, then use level descending, then grade descending. The
        // rank-specific key is weapon type ascending for weapons, item type descending for defense
        // gear, and item unique descending for accessories and every other rank.
        if (cCompareItemInfo1 != null && cCompareItemInfo2 != null)
        {
            int rt = 0;

            eItem_Type _eItemType1 = cCompareItemInfo1.eItemType;
            eItem_Type _eItemType2 = cCompareItemInfo2.eItemType;

            eITEM_POSTYPE _eItemPostype1 = Define_Item.GetItemPosTypeByItemType(_eItemType1);
            eITEM_POSTYPE _eItemPostype2 = Define_Item.GetItemPosTypeByItemType(_eItemType2);

            // The rank-specific branch is chosen from the first item's rank only.
            switch (cCompareItemInfo1.GetItemRankType())
            {
                case eITEM_RANK_TYPE.WEAPON:
                    rt = _CompareIntagerASC((int)_eItemPostype1, (int)_eItemPostype2);
                    if (rt != 0)
                        return rt;

                    eWEAPON_TYPE _eWeaponType1 = cCompareItemInfo1.GetWeaponType();
                    eWEAPON_TYPE _eWeaponType2 = cCompareItemInfo2.GetWeaponType();

                    rt = _CompareIntagerASC((int)_eWeaponType1, (int)_eWeaponType2);
                    if (rt != 0)
                        return rt;
                    break;
                case eITEM_RANK_TYPE.DEFENSE:
                    rt = _CompareIntagerASC((int)_eItemPostype1, (int)_eItemPostype2);
                    if (rt != 0)
                        return rt;
                    rt = _CompareIntagerDESC((int)_eItemType1, (int)_eItemType2);
                    if (rt != 0)
                        return rt;
                    break;
				case eITEM_RANK_TYPE.ACCESSORY:
                    rt = _CompareIntagerASC((int)_eItemPostype1, (int)_eItemPostype2);
                    if (rt != 0)
                        return rt;
                   	// Accessories and the default branch break ties by unique descending, so among
                   	// them a higher unique sorts earlier.
                   	rt = _CompareIntagerDESC(item1.i32ItemUnique, item2.i32ItemUnique);
                    if (rt != 0)
                        return rt;                    
                    break;
               	default:
                    rt = _CompareIntagerASC((int)_eItemPostype1, (int)_eItemPostype2);
                    if (rt != 0)
                        return rt;
                    rt = _CompareIntagerDESC(item1.i32ItemUnique, item2.i32ItemUnique);
                    if (rt != 0)
                        return rt;

                    break;
            }
            //레벨 있는 아이탬들이 장착단위로 묶여가지고 있으나 일단 장착 제한 레벨순으로 정렬
            rt = _CompareIntagerDESC(cCompareItemInfo1.i16UseLevel, cCompareItemInfo2.i16UseLevel);
            if (rt != 0)
                return rt;

			//등급순 (ex.사라진 성전)
			rt = _CompareIntagerDESC(item1.byItemGrade, item2.byItemGrade);
			if (rt != 0)
				return rt;
		

        }
        else
        {
            // If either item is missing from the table, only the uniques decide. A non-zero unique
            // paired with 0 returns 1, so the item with unique 0 sorts first. The reverse returns
            // −1, and any other pair counts as equal.
            if (item1.i32ItemUnique != 0 && item2.i32ItemUnique == 0)
            {
                // DB에서 가져온 Item1이 테이블에 없음(테이블 데이터가 바뀌면 발생)
                return 1;
            }
            else if (item1.i32ItemUnique == 0 && item2.i32ItemUnique != 0)
            {
                // DB에서 가져온 Item2이 테이블에 없음(테이블 데이터가 바뀌면 발생)
                return -1;
            }
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// IGT-23-000078 아이템을 소팅함
    /// </summary>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public ITEM[] SortByITEM(ITEM[] itemList)
    {
        // The array is copied into a list, sorted, and copied back, so the caller's array is
        // reordered in place and the same array is returned. List.Sort is not stable, so items
        // that compare equal can swap places.
        List<ITEM> itemList_Temp = new List<ITEM>();
        for (int i = 0; i < itemList.Length; ++i)
        {
            itemList_Temp.Add(itemList[i]);
        }
        itemList_Temp.Sort(SortByItemKind);

        for (int i = 0; i < itemList.Length; ++i)
        {
            itemList[i] = itemList_Temp[i];
        }

        return itemList;
    }

    //=====================================================================
    // 아이템 정보
    //=====================================================================
    Dictionary<int, ITEM_INFO> m_DicItemInfo = new Dictionary<int, ITEM_INFO>();

    /// <summary>
    /// Stores the row under its unique, replacing any earlier row with that unique; the ref
    /// parameter is only read. Weapons are also appended to the type/grade index on every call, so
    /// adding the same weapon unique twice keeps one row in the main map but two in that index.
    /// </summary>
    public void AddItemInfo(ref ITEM_INFO ItemInfo)
    {
        if (m_DicItemInfo.ContainsKey(ItemInfo.i32ItemUnique))
        {
            m_DicItemInfo[ItemInfo.i32ItemUnique] = ItemInfo;
        }
        else
        {
            m_DicItemInfo.Add(ItemInfo.i32ItemUnique, ItemInfo);
        }

        if (ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
        {
            _AddWeaponInfo(ItemInfo);
        }

    }

    /// <summary>
    /// Unknown uniques give null, and every caller in this class checks for null before use.
    /// </summary>
    public ITEM_INFO GetItemInfo(int i32ItemUnique)
    {
        if (m_DicItemInfo.ContainsKey(i32ItemUnique))
        {
            return m_DicItemInfo[i32ItemUnique];
        }

        return null;
    }

    //=====================================================================
    // 상점 정보
    //=====================================================================
    Dictionary<Int64, clSHOPDATA> m_DicShopInfo = new Dictionary<Int64, clSHOPDATA>();
    public void ClearShopInfo()
    {
        m_DicShopInfo.Clear();
    }

    /// <summary>
    /// The first record for a unique is kept; later records with the same unique are ignored until
    /// ClearShopInfo empties the map.
    /// </summary>
    public void AddShopInfo(clSHOPDATA _ShopData)
    {
        if (!m_DicShopInfo.ContainsKey(_ShopData.i64ItemUnique))
        {
            m_DicShopInfo.Add(_ShopData.i64ItemUnique, _ShopData);
        }
    }

    /// <summary>
    /// True exactly when no record is stored for the unique. After ClearShopInfo, every unique
    /// reads as true.
    /// </summary>
    public bool IsBuyShopItem(Int64 i64ItemUnique)
    {
        if (!m_DicShopInfo.ContainsKey(i64ItemUnique))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gold purchase records keyed by i32Unique, filled and queried in the same way as the shop
    /// map.
    /// </summary>
    Dictionary<int, clBUYGOLD_DATA> m_DicBuyGoldInfo = new Dictionary<int, clBUYGOLD_DATA>();
    public void ClearBuyGoldInfo()
    {
        m_DicBuyGoldInfo.Clear();
    }

    /// <summary>
    /// As with the shop map, the first record per unique wins until ClearBuyGoldInfo is called.
    /// </summary>
    public void AddBuyGoldInfo(clBUYGOLD_DATA _BuyGoldData)
    {
        if (!m_DicBuyGoldInfo.ContainsKey(_BuyGoldData.i32Unique))
        {
            m_DicBuyGoldInfo.Add(_BuyGoldData.i32Unique, _BuyGoldData);
        }
    }

    /// <summary>
    /// True exactly when no gold purchase record is stored for the unique.
    /// </summary>
    public bool IsBuyGold(int i32ItemUnique)
    {
        if (!m_DicBuyGoldInfo.ContainsKey(i32ItemUnique))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds an ITEM from a database record. The weapon, defense, accessory and OVER ranks copy
    /// the record and then run the stat pass. Every other rank only copies the record. If the
    /// record's unique is not in the table, nothing happens and the item is not even filled from
    /// the record.
    /// </summary>
    public void ItemMakeByItemData(clDB_ITEM_DATA DB_ITEM, ref ITEM item)
    {
        ITEM_INFO ItemInfo = GetItemInfo(DB_ITEM.i32ItemUnique);
        if (ItemInfo != null)
        {
            switch (ItemInfo.GetItemRankType())
            {
                case eITEM_RANK_TYPE.WEAPON:
                case eITEM_RANK_TYPE.DEFENSE:
                case eITEM_RANK_TYPE.ACCESSORY:
                case eITEM_RANK_TYPE.OVER:
                    EQUIPItemMakeByItemData(DB_ITEM, ref item);
                    break;
                default:
                    NOMALItemMakeByItemData(DB_ITEM, ref item);
                    break;
            }
        }
    }

    /// <summary>
    /// Same dispatch for an item that already holds its record data. Non-equipment items come back
    /// unchanged, because the matching overload below is empty.
    /// </summary>
    public void ItemMakeByItemData(ref ITEM _Item)
    {
        ITEM_INFO ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
        if (ItemInfo != null)
        {
            switch (ItemInfo.GetItemRankType())
            {
                case eITEM_RANK_TYPE.WEAPON:
                case eITEM_RANK_TYPE.DEFENSE:
                case eITEM_RANK_TYPE.ACCESSORY:
                case eITEM_RANK_TYPE.OVER:
                    EQUIPItemMakeByItemData(ref _Item);
                    break;
                default:
                    NOMALItemMakeByItemData(ref _Item);
                    break;
            }
        }
    }

    private void NOMALItemMakeByItemData(clDB_ITEM_DATA DB_ITEM, ref ITEM _Item)
    {
        _Item.AddItemData(DB_ITEM);
    }

    private void NOMALItemMakeByItemData(ref ITEM _Item)
    {

    }

    /// <summary>
    /// The record is copied first so that the item's unique, rank and options are in place before
    /// the stat pass reads them.
    /// </summary>
    private void EQUIPItemMakeByItemData(clDB_ITEM_DATA DB_ITEM, ref ITEM _Item)
    {
        _Item.AddItemData(DB_ITEM);
        EQUIPItemMakeByItemData(ref _Item);
    }

    /// <summary>
    /// Runs the stat pass in a fixed order. Base stats are reset from the table, rank scaling
    /// multiplies them, options are recomputed, awakening adds flat bonuses, and fight power is
    /// taken last from the finished numbers. Moving awakening before rank would scale the awakening
    /// bonus too, and moving fight power earlier would score stale stats.
    /// </summary>
    private void EQUIPItemMakeByItemData(ref ITEM _Item)
    {
        ITEM_INFO ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
        if (ItemInfo != null)
        {
            EQUIPItemMakeByItemData(_Item, ItemInfo);
            _ItemRankUpdate(ref _Item, ItemInfo);
            _ItemOptionStatus(_Item);
            _ItemAwake(_Item, ItemInfo);
            _ItemFightPower(_Item);
        }
    }

    /// <summary>
    /// Sets the base stats, then adds the table's three fixed option slots into the item's fixed
    /// option slots. Both arrays are indexed 0–2 here, so each must hold at least three entries.
    /// </summary>
    public void EQUIPItemMakeByItemData(ITEM _Item, ITEM_INFO ItemInfo)
    {
        if (_Item != null && ItemInfo != null)
        {
            SetBaseValue(_Item, ItemInfo);
            int i = 0;
            for (i = 0; i < 3; i++)
            {
                _Item._ItemFixedOption[i].Add(ItemInfo._ItemFixedOption[i]);
            }
        }
    }

    /// <summary>
    /// Overwrites all four stats with the table's unscaled values, dropping any rank or awakening
    /// changes made earlier.
    /// </summary>
    public void SetBaseValue(ITEM _Item, ITEM_INFO ItemInfo)
    {
        _Item.MaxAttack = ItemInfo.i32MaxAttack;
        _Item.MinAttack = ItemInfo.i32MinAttack;
        _Item.PHY_Defense = ItemInfo.i32PhyDefense;
        _Item.MAG_Defense = ItemInfo.i32MagDefense;
    }

    /// <summary>
    /// 아이템의 장착 타입에 등급에 의한 수치(공격, 체력)를 업데이트 합니다.
    /// </summary>
    /// <param name="_Item">유저가 가진 아이템(주로 썸네일에 대한 정보)</param>
    /// <param name="_ItemInfo">테이블에 대한 아이템 정보</param>
    private void _ItemRankUpdate(ref ITEM _Item, ITEM_INFO _ItemInfo)
    {
        // The rank row is keyed by the table's quality level and the item's current rank. Without
        // a row, the stats stay at their base values.
        NrTableItem_RankUp rankTable = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp((int)_ItemInfo.i32QualityLevel, _Item.byItemRank);

        if (rankTable == null || _ItemInfo == null)
        {
            return;
        }

        // Each positive stat is multiplied by the row's performance rate and rounded up by
        // _ItemStatus. For example, attack 101 at rate 1.1 becomes ceil(111.1) = 112. Attack is
        // scaled only when both ends are positive, and stats of 0 stay 0.
        if (_Item.MinAttack > 0 && _Item.MaxAttack > 0)
        {
            _Item.MinAttack = _ItemStatus((int)_Item.MinAttack, rankTable.fItemPerformanceRate);
            _Item.MaxAttack = _ItemStatus((int)_Item.MaxAttack, rankTable.fItemPerformanceRate);
        }

        if (_Item.PHY_Defense > 0)
        {
            _Item.PHY_Defense = _ItemStatus((int)_Item.PHY_Defense, rankTable.fItemPerformanceRate);
        }

        if (_Item.MAG_Defense > 0)
        {
            _Item.MAG_Defense = _ItemStatus((int)_Item.MAG_Defense, rankTable.fItemPerformanceRate);
        }
    }

    /// <summary>
    /// Raises an option value by 2% per item rank: value × (1 + rank × 0.02), truncated toward
    /// zero. For integer-type options that product is returned directly, e.g. 100 at rank 5 gives
    /// 110. For other types it is passed through GetFloatByItemOptionType first and that result is
    /// truncated.
    /// </summary>
    public int GetItemOptionValueByItemRank(byte byOptionType, float fOptionValue, byte byItemRank)
    {
        float ItemRankOptionEffect = 0f;

        if (foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)byOptionType))
        {
            ItemRankOptionEffect = (float)(byItemRank * 0.02f + 1);
            fOptionValue = fOptionValue * ItemRankOptionEffect;
            return (int)fOptionValue;
        }

        fOptionValue = fOptionValue * (1 + byItemRank * 0.02f);
        return (int)foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)byOptionType, fOptionValue);
    }

    /// <summary>
    /// Sets i32OptionValue for each of the three option slots whose type is 1–47, working from
    /// i32BaseOptionValue. Slots of type 0, or 48 and above, keep whatever value they had.
    /// </summary>
    public void _ItemOptionStatus(ITEM _Item)
    {
        if (_Item.byItemRank > 0)
        {
            float Value = 0f;
            int i;
            for (i = 0; i < 3; ++i)
            {
                if (_Item._ItemOption[i].byOptionType <= 0 || _Item._ItemOption[i].byOptionType >= 48)
                {
                    continue;
                }

                // Above rank 0, the base value is first converted by the option table for its
                // type, and then raised by the per-rank increase.
                Value = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)_Item._ItemOption[i].byOptionType, _Item._ItemOption[i].i32BaseOptionValue);
                _Item._ItemOption[i].i32OptionValue = GetItemOptionValueByItemRank(_Item._ItemOption[i].byOptionType, Value, _Item.byItemRank);
            }
        }
        else
        {
            int i;
            for (i = 0; i < 3; ++i)
            {
                if (_Item._ItemOption[i].byOptionType <= 0 || _Item._ItemOption[i].byOptionType >= 48)
                {
                    continue;
                }

                // At rank 0 the base value is copied unchanged, with no table conversion.
                _Item._ItemOption[i].i32OptionValue = _Item._ItemOption[i].i32BaseOptionValue;
            }
        }
    }

    /// <summary>
    /// Adds the awakening row's enchant value as a flat bonus: to both attack ends for weapons, to
    /// physical defense for defense gear, and to magic defense for accessories. Stats stay as they
    /// are for awake level 0, a null item or info, a missing row for the item type and level, or
    /// any other rank.
    /// </summary>
    public void _ItemAwake(ITEM _Item, ITEM_INFO _ItemInfo)
    {
        if (_Item == null || _Item.byAwakeLevel <= 0 || _ItemInfo == null)
        {
            return;
        }

        NrTableItem_Awake tableInfo = foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)_ItemInfo.eItemType, _Item.byAwakeLevel);
        if (tableInfo == null)
        {
            return;
        }
        switch (_ItemInfo.GetItemRankType())
        {
            case eITEM_RANK_TYPE.WEAPON:
                {
                    _Item.MinAttack = _Item.MinAttack + tableInfo.i32Enchant_Value;
                    _Item.MaxAttack = _Item.MaxAttack + tableInfo.i32Enchant_Value;
                }
                break;
            case eITEM_RANK_TYPE.DEFENSE:
                {
                    _Item.PHY_Defense = _Item.PHY_Defense + tableInfo.i32Enchant_Value;
                }
                break;
            case eITEM_RANK_TYPE.ACCESSORY:
                {
                    _Item.MAG_Defense = _Item.MAG_Defense + tableInfo.i32Enchant_Value;
                }
                break;
        }
    }

    /// <summary>
    /// Borrows an ability object and an option object from ObjectPools, fills both from the item,
    /// stores the computed fight power on the item, and releases both objects. Neither object is
    /// used after its Release.
    /// </summary>
    public void _ItemFightPower(ITEM _Item)
    {
        // 전투력 계산
        ITEM_ABILITY _ItemAbility = ObjectPools.Acquire<ITEM_ABILITY>();
        _ItemAbility.Add_ABILITY(_Item);

        BattleItemOption _BattleItemGradeOption = ObjectPools.Acquire<BattleItemOption>();
        _BattleItemGradeOption.ItemOptionSetByItem(_Item);

        _Item.i32FightPower = GetItemFightPower(_ItemAbility, _BattleItemGradeOption);

        ObjectPools.Release(_ItemAbility);
        ObjectPools.Release(_BattleItemGradeOption);
    }

    /// <summary>
    /// 아이템 Unique로 판매,분해 여부를 리턴
    /// </summary>
    /// <param name="iUnique"></param>
    /// <returns></returns>
    public eDropItemType GetItemDropType(int iUnique)
    {
        // Unique 999999 returns eMONEY before any table lookup; ItemOptionApplyRateAddGOLD tests
        // the same unique. An unknown unique gives eNONE, and any other item is classified by its
        // item type.
        eDropItemType eResultType = eDropItemType.eNONE;
        if (iUnique == 999999)
            return eDropItemType.eMONEY;

        ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(iUnique);

        if (_ItemInfo != null)
        {
            eResultType = GetItemDropType(_ItemInfo.eItemType);
        }

        return eResultType;
    }

    /// <summary>
    /// Weapon, defense and accessory items each get one interface text. Other ranks and unknown
    /// uniques give an empty string.
    /// </summary>
    public string GetItemAwakeState(int iUnique)
    {
        ITEM_INFO _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(iUnique);

        if (_ItemInfo != null)
        {
            switch (_ItemInfo.GetItemRankType())
            {
                case eITEM_RANK_TYPE.WEAPON:
                    return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2140");
                case eITEM_RANK_TYPE.DEFENSE:
                    return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2141");
                case eITEM_RANK_TYPE.ACCESSORY:
                    return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2142");
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// 아이템 타입으로 판매,분해 여부를 리턴
    /// </summary>
    /// <param name="eItemType"></param>
    /// <returns></returns>
    public eDropItemType GetItemDropType(eItem_Type eItemType)
    {
        // Weapon, defense and accessory ranks count as eEQUIP, and every other rank, OVER
        // included, counts as BUNDLE. This overload never returns eNONE, eMONEY or QUEST.
        eDropItemType eResultType = eDropItemType.eNONE;

        switch (eItemType.GetItemRankType())
        {
            case eITEM_RANK_TYPE.WEAPON:
            case eITEM_RANK_TYPE.DEFENSE:
            case eITEM_RANK_TYPE.ACCESSORY:
                eResultType = eDropItemType.eEQUIP;
                break;
            default:
                eResultType = eDropItemType.BUNDLE;
                break;
        }

        return eResultType;
    }

    /// <summary>
    /// 아이템 타입으로 장착 가능 장비 인지 아닌지 판단
    /// </summary>
    /// <param name="eItemType"></param>
    /// <returns></returns>
    public bool IsEquipItem(eItem_Type eItemType)
    {
        // An explicit list of wearable types. It includes RING, BRACELET, ACC_Leg_Armor and
        // ACC_Pendant, but not ACC_Necklace, ACC_Shoes, Orb or NORMAL, which return false.
        switch (eItemType)
        {
            case eItem_Type.SWORD:
            case eItem_Type.SPEAR:
            case eItem_Type.AXE:
            case eItem_Type.BOW:
            case eItem_Type.STAFF:
            case eItem_Type.HELMET:
            case eItem_Type.ARMOR:
            case eItem_Type.GLOVE:
            case eItem_Type.BOOTS:
            case eItem_Type.RING:
            case eItem_Type.BRACELET:
            case eItem_Type.ACC_Leg_Armor:
            case eItem_Type.ACC_Pendant:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 아이템 유니크로 장착 가능 장비 인지 아닌지 판단
    /// </summary>
    /// <param name="i32ItemUnique"></param>
    /// <returns></returns>
    public bool IsEquipItem(int i32ItemUnique)
    {
        // A unique that is not in the table counts as not wearable.
        ITEM_INFO itemInfo = GetItemInfo(i32ItemUnique);
        if (itemInfo == null)
        {
            return false;
        }
        return IsEquipItem(itemInfo.eItemType);
    }

    /// <summary>
    /// 아이템 포지션 타입으로 장착 가능 장비 인지 아닌지 판단
    /// </summary>
    /// <param name="eItemPosType"></param>
    /// <returns></returns>
    public bool IsEquipItem(eITEM_POSTYPE eItemPosType)
    {
        // Only the equipment and costume inventory positions count as wearable.
        switch (eItemPosType)
        {
            case eITEM_POSTYPE.INVEN_EQUIPMENT:
            case eITEM_POSTYPE.INVEN_COSTUME:
                return true;
        }
        return false;
    }

    /// <summary>
    /// 아이템 등급에 의한 수치(공격, 체력)를 업데이트 합니다.
    /// </summary>
    /// <param name="baseData">서버에서 전달된 아이템 정보(UINT32)</param>
    /// <param name="ItemPerformanceRate">오피스프레드 페이지에서 가져오는 값</param>
    /// <returns></returns>
    int _ItemStatus(int baseData, float ItemPerformanceRate)
    {
        // Rounds up with Math.Ceiling, so any fraction gains a point: 50 × 1.01 = 50.5 becomes 51,
        // while exact products such as 50 × 2 = 100 stay unchanged.
        int temp = baseData;
        temp = (int)Math.Ceiling(temp * ItemPerformanceRate);
        return temp;
    }

    /// <summary>
    /// The reverse of ItemMakeByItemData: the record is filled from the item through AddByITEM.
    /// </summary>
    public void GetDB_ITEM_DATA(ITEM _Item, ref clDB_ITEM_DATA DB_ITEM_DATA)
    {
        DB_ITEM_DATA.AddByITEM(_Item);
    }

    /// <summary>
    /// 번들 형태인지 확인...(Item_template.txt에서 합성 체크 되어있는지 확인)
    /// </summary>
    /// <param name="ItemUnique"></param>
    /// <returns></returns>
    public bool IsItemBundle(int ItemUnique)
    {
        // Counts as a bundle for the BUNDLE, QUEST or eMONEY drop types. Because the unique
        // overload maps 999999 to eMONEY and unknown uniques to eNONE, the first is a bundle and
        // the second is not.
        eDropItemType _DropItemType = foundation.NrTSingleton<ItemManager>.Instance.GetItemDropType(ItemUnique);
        return _DropItemType == eDropItemType.BUNDLE || _DropItemType == eDropItemType.QUEST || _DropItemType == eDropItemType.eMONEY ? true : false;
    }

    /// <summary>
    /// Sell price from the rank-up row for the quality level and rank. With no row, the price falls
    /// back to 100.
    /// </summary>
    public long GetItemSellPrice(int i32QualityLevel, byte byItemRank)
    {
        NrTableItem_RankUp _ItemSell = foundation.NrTSingleton<TableItem_RankUp>.Instance.GetItem_RankUp(i32QualityLevel, byItemRank);
        if (_ItemSell == null)
        {
            return 100;
        }
        return _ItemSell.i64ItemPrice;
    }

    //=====================================================================
    // 무기 정보
    //=====================================================================
    Dictionary<eWEAPON_TYPE, Dictionary<byte, List<ITEM_INFO>>> m_dicWeaponInfo_Type_Grade = new Dictionary<eWEAPON_TYPE, Dictionary<byte, List<ITEM_INFO>>>();

    /// <summary>
    /// Creates the weapon-type bucket and the grade bucket on first use, then appends the row.
    /// </summary>
    private void _AddWeaponInfo(ITEM_INFO iteminfo)
    {
        if (!m_dicWeaponInfo_Type_Grade.ContainsKey(iteminfo.GetWeaponType()))
        {
            m_dicWeaponInfo_Type_Grade.Add(iteminfo.GetWeaponType(), new Dictionary<byte, List<ITEM_INFO>>());
        }
        if (!m_dicWeaponInfo_Type_Grade[iteminfo.GetWeaponType()].ContainsKey(iteminfo.byItemGrade))
        {
            m_dicWeaponInfo_Type_Grade[iteminfo.GetWeaponType()].Add(iteminfo.byItemGrade, new List<ITEM_INFO>());
        }
        m_dicWeaponInfo_Type_Grade[iteminfo.GetWeaponType()][iteminfo.byItemGrade].Add(iteminfo);
    }

    /// <summary>
    /// Returns null, not an empty list, when the type or the grade was never added. A found list is
    /// the stored one itself, so changes made by a caller change this index.
    /// </summary>
    public List<ITEM_INFO> GetWeaponInfo(eWEAPON_TYPE type, byte grade)
    {
        if (!m_dicWeaponInfo_Type_Grade.ContainsKey(type))
        {
            return null;
        }
        if (!m_dicWeaponInfo_Type_Grade[type].ContainsKey(grade))
        {
            return null;
        }

        return m_dicWeaponInfo_Type_Grade[type][grade];
    }

    /// <summary>
    /// 강화 레벨에 의한 문자열 얻기
    /// </summary>
    /// <param name="byItemRank"></param>
    /// <returns></returns>
    public string GetStringByItemRank(byte byItemRank)
    {
		string temp = string.Empty;
		// Rank 15 or more gives "MAX", ranks 1–14 give "+ N" with a space (e.g. "+ 7"), and rank 0
		// gives an empty string. 15 equals the default cap that GetItemMaxRank returns.
		if (byItemRank >= 15)
		{
			temp = "MAX";
		}
		else if (byItemRank > 0)
		{
			temp = MelreLix.StringBuilder.StringFormat("+ {0}", byItemRank);
		}

		return temp;
    }

    /// <summary>
    /// 아이템 전투력 계산 (전투력 = 주능력치 * Functional + 최대 공격 * 배율상수 + 방어력 * 배율상수)
    /// </summary>
    public int GetItemFightPower(ITEM_ABILITY _ItemAbility, BattleItemOption _BattleItemGradeOption)
    {
        double rResult = 0;
        double rValue = 0;
        double FightPoint = 0;

        NrTableDetatilStat_Info _DetatilStatData = null;

        for (int i = 0; i < 53; ++i)
        {
            _DetatilStatData = foundation.NrTSingleton<TableDetatilStat_Info>.Instance.Get((eHERO_DETAIL_STAT)i);
            if (_DetatilStatData == null)
            {
                continue;
            }

            rResult = GetStatValue(_ItemAbility, _BattleItemGradeOption, (eHERO_DETAIL_STAT)i);
            // Zero and negative stat values are added without the weight, so a negative value
            // lowers the total by its raw amount.
            if (rResult > 0)
            {
                rResult *= _DetatilStatData.fFightPower;
            }

            FightPoint += rResult;
        }

        // These rates are the fields that GetConstantInfo sets. Before that call they are 0, and
        // only the stat part counts.
        rResult = fBATTLEPOWER_ATTACK_RATE;

        rValue = _ItemAbility.GetAttackValue();

        FightPoint += rValue * rResult;

        rResult = fBATTLEPOWER_PDEFENSE_RATE;
        rValue = _ItemAbility.PHY_DEFENSE;
        FightPoint += rValue * rResult;

        rResult = fBATTLEPOWER_MDEFENSE_RATE;
        rValue = _ItemAbility.MAG_DEFENSE;
        FightPoint += rValue * rResult;

        return (int)FightPoint;
    }

    /// <summary>
    /// Get Stat Point(깡능력치)
    /// </summary>
    public double GetStatValue(ITEM_ABILITY _ItemAbility, BattleItemOption _BattleItemGradeOption, eHERO_DETAIL_STAT eHeroDetailStat)
    {
        double rValue = 0.0;

        switch (eHeroDetailStat)
        {
            case eHERO_DETAIL_STAT.HP:
                rValue += foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_PHY_CRI_CHANCE);
                break;
            case eHERO_DETAIL_STAT.MP:
                rValue += foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_SKILL_CRI_CHANCE);
                break;
            case eHERO_DETAIL_STAT.MIN_ATTACK:
                // The 150 is added whether or not the item has the option, so with a positive
                // weight in the stat table every item gains this amount in fight power.
                rValue = 150; //레벨보다 높아지지 않도록 하잔다...
                rValue += foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_PHY_CRI_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.MAX_ATTACK:
                rValue = 150; //레벨보다 높아지지 않도록 하잔다...
                rValue += foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_SKILL_CRI_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.PHY_ATTACK:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.PHY_DEFENSE:
                rValue += foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_HIT);
                break;
            case eHERO_DETAIL_STAT.PHY_ATTACK_SPEED:
                break;
            case eHERO_DETAIL_STAT.PHY_CRIRATE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_ATTACK_SPEED);
                break;
            case eHERO_DETAIL_STAT.PHY_CRI_DMAGE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_PHY_HP_DRAIN);
                break;
            case eHERO_DETAIL_STAT.MOVESPEED:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_SKILL_HP_DRAIN);
                break;
            case eHERO_DETAIL_STAT.HITRATE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_IGNORE_PHY_DEFENSE_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.EVADERATE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_IGNORE_SKILL_DEFENSE_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.M_DEFENSE_IGNORE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_REFLECT_PHY_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.P_DEFENSE_IGNORE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_REFLECT_SKILL_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.MAG_CRIRATE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_REDUCE_HIT_DAMAGE);
                break;
            case eHERO_DETAIL_STAT.MAG_DEFENSE:
                rValue += foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_EVASION);
                break;
            case eHERO_DETAIL_STAT.MAG_CRI_DMAGE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_REDUCE_PHY_CRI_HIT_CHANCE);
                break;
            case eHERO_DETAIL_STAT.REGEN_HP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_REDUCE_SKILL_CRI_HIT_CHANCE);
                break;
            case eHERO_DETAIL_STAT.REGEN_MP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_HP_REGEN);
                break;
            case eHERO_DETAIL_STAT.MAG_ATTACK_SPEED:
                break;
            case eHERO_DETAIL_STAT.MOVE_DASH_SPEED:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_MOVE_SPEED);
                break;
            case eHERO_DETAIL_STAT.PHY_DMG_RDUCTION:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_EXP);
                break;
            case eHERO_DETAIL_STAT.PHY_CRIRATE_RDUCTION:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_GOLD);
                break;
            case eHERO_DETAIL_STAT.CRIT_RATE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_REDUCE_COOLTIME);
                break;
            case eHERO_DETAIL_STAT.P_CRI_R:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_ATTACK);
                break;
            case eHERO_DETAIL_STAT.HP_DRAIN_RATE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_PHY_DEFENSE);
                break;
            case eHERO_DETAIL_STAT.PHY_REFLECT_DAMAGE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_SKILL_DEFENSE);
                break;
            case eHERO_DETAIL_STAT.MAG_REFLECT_DAMAGE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_MAX_HP);
                break;
            case eHERO_DETAIL_STAT.TEAM_AP_UP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_PHY_DEFENSE);
                break;
            case eHERO_DETAIL_STAT.TEAM_DP_UP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_SKILL_DEFENSE);
                break;
            case eHERO_DETAIL_STAT.TEAM_MP_UP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_REDUCE_PROBLEM);
                break;
            case eHERO_DETAIL_STAT.TEAM_MR_UP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_REDUCE_PROBLEM_TIME);
                break;
            case eHERO_DETAIL_STAT.T_Rolling_Speed:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Rolling_Speed);
                break;
            case eHERO_DETAIL_STAT.T_Rolling_Rate:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Rolling_Rate);
                break;
            case eHERO_DETAIL_STAT.T_Dash_Jump:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Dash_Jump);
                break;
            case eHERO_DETAIL_STAT.T_Mr_Jump:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Skill_Jump);
                break;
            case eHERO_DETAIL_STAT.T_Stun_Ato:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.ADD_REDUCE_PROBLEM);
                break;
            case eHERO_DETAIL_STAT.T_Stun_Time:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_REDUCE_PROBLEM_TIME);
                break;
            case eHERO_DETAIL_STAT.INC_EXP:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_EXP);
                break;
            case eHERO_DETAIL_STAT.INC_GOLD:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.RATE_ADD_GOLD);
                break;
            case eHERO_DETAIL_STAT.M_CRIRATE_RDUCTION:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Boss_Damage);
                break;
            case eHERO_DETAIL_STAT.ELITE_DAMAGE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Elite_Damage);
                break;
            case eHERO_DETAIL_STAT.ELITE_DEFENSE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Elite_Reduce);
                break;
            case eHERO_DETAIL_STAT.BOSS_DAMAGE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Big_Boss_Damage);
                break;
            case eHERO_DETAIL_STAT.BOSS_DEFENSE:
                rValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, eItemOption_Type.Big_Boss_Reduce);
                break;
        }

        return rValue;
    }

    /// <summary>
    /// Rank cap for an item. It returns 0 for a null item or a non-positive unique. Items above
    /// grade 7 whose evolution group and transcendence step have a row use that row's rank.
    /// Everything else, unknown uniques included, gets 15.
    /// </summary>
    public byte GetItemMaxRank(ITEM clItem)
    {
        if(clItem == null)
            return 0;

        if(clItem.i32ItemUnique <= 0)
            return 0;

        ITEM_INFO itemInfo 	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);

		if(itemInfo != null)
		{
			if(clItem.byItemGrade > 7)
			{
				NrTableItem_Transcendence TableItem = foundation.NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(itemInfo.i16EvolutionGroup,(byte)clItem.byTranscendenceStep);
				if(TableItem!=null)
					return TableItem.byItemRank;
			}
		}
		return 15;
    }

    #region 아이템 옵션 Apply
    protected delegate void _ItemOptionStatusDelegate(ITEM _Item, cl_ITEM_OPTION _ItemOption);
    protected Dictionary<eItemOption_Type, _ItemOptionStatusDelegate> DyItemOptionStatusFuns;

    #region 옵션 확인 Apply Defines 
    /// <summary>
    /// Each hook below pairs a delegate signature with a map from option type byte to handler.
    /// ItemOptionApllyFunsSET fills the maps, and each Actor...Apply method reads only its own map,
    /// so an option type absent from a map is ignored by that hook.
    /// </summary>
    protected delegate void _ItemOptionApplyMakeActorDelegate(Actor _actor, int Value);
    protected Dictionary<byte, _ItemOptionApplyMakeActorDelegate> DyItemOptionMakeActorApplyFuns;

    protected delegate float _ItemOptionApplyAttackCriDelegate(Actor _actor, HitType eHitType, float Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplyAttackCriDelegate> DyItemOptionAttackCriActorApplyFuns;

    protected delegate float _ItemOptionApplyBattleDamageDelegate(Actor _actor, float Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplyBattleDamageDelegate> DyItemOptionBattleDamageActorApplyFuns;

    protected delegate double _ItemOptionApplyAttackDelegate(Actor _actor, HitType eHitType, double Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplyAttackDelegate> DyItemOptionAttackActorApplyFuns;

    protected delegate float _ItemOptionApplyAddAttackDelegate(int Value);
    protected Dictionary<byte, _ItemOptionApplyAddAttackDelegate> DyItemOptionAddAttackActorApplyFuns;

    protected delegate double _ItemOptionApplyDefenseDelegate(Actor _actor, double Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplyDefenseDelegate> DyItemOptionDefenseApplyFuns;

    protected delegate double _ItemOptionApplyDefenseETCDelegate(Actor _actor, Actor _Attackactor, double Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplyDefenseETCDelegate> DyItemOptionDefenseETCApplyFuns;

    protected delegate double _ItemOptionApplySkillDefenseETCDelegate(Actor _actor, Actor _Attackactor, double Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillDefenseETCDelegate> DyItemOptionSkillDefenseETCApplyFuns;

    protected delegate void _ItemOptionApplySkillMakeDelegate(Actor _actor, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillMakeDelegate> DyItemOptionSkillMakeApplyFuns;

    protected delegate void _ItemOptionApplySkillUseDelegate(Actor _actor, long Value);
    protected Dictionary<byte, _ItemOptionApplySkillUseDelegate> DyItemOptionSkillUseApplyFuns;

    protected delegate float _ItemOptionApplySkillAttackDelegate(Actor _actor, HitType eHitType, float Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillAttackDelegate> DyItemOptionSkillAttackActorApplyFuns;

    protected delegate float _ItemOptionApplySkillCriAttackDelegate(Actor _actor, HitType eHitType, float Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillCriAttackDelegate> DyItemOptionSkillCriAttackActorApplyFuns;

    protected delegate float _ItemOptionApplySkillAddAttackDelegate(int Value);
    protected Dictionary<byte, _ItemOptionApplySkillAddAttackDelegate> DyItemOptionSkillAddAttackActorApplyFuns;

    protected delegate float _ItemOptionApplyRateReduceCriDelegate(float fRate, int Value);
    protected Dictionary<byte, _ItemOptionApplyRateReduceCriDelegate> DyItemOptionRateReduceCriFuns;

    protected delegate float _ItemOptionApplySkillRateReduceCriDelegate(float fRate, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillRateReduceCriDelegate> DyItemOptionSkillRateReduceCriFuns;

    protected delegate int _ItemOptionApplyTimeDelegate(Actor _actor, int Value);
    protected Dictionary<byte, _ItemOptionApplyTimeDelegate> DyItemOptionTimeFuns;

    protected delegate long _ItemOptionApplyAddExpDelegate(long Exp, int Value);
    protected Dictionary<byte, _ItemOptionApplyAddExpDelegate> DyItemOptionAddExpFuns;

    protected delegate long _ItemOptionApplyAddItemDelegate(int ItemUnique, int ItemNum, int Value);
    protected Dictionary<byte, _ItemOptionApplyAddItemDelegate> DyItemOptionAddItemFuns;

    protected delegate double _ItemOptionApplyPhyHPDrainDelegate(Actor _actor, double Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplyPhyHPDrainDelegate> DyItemOptionPhyHPDrainActorApplyFuns;

    protected delegate double _ItemOptionApplySkillHPDrainDelegate(Actor _actor, double Damage, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillHPDrainDelegate> DyItemOptionSkillHPDrainActorApplyFuns;

    protected delegate float _ItemOptionApplySkillReduceProblemDelegate(Actor _actor, float Problem, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillReduceProblemDelegate> DyItemOptionApplySkillReduceProblemFuns;

    protected delegate float _ItemOptionApplySkillReduceProblemTimeDelegate(Actor _actor, float ProblemTime, int Value);
    protected Dictionary<byte, _ItemOptionApplySkillReduceProblemTimeDelegate> DyItemOptionApplySkillReduceProblemTimeFuns;

    #endregion

    /// <summary>
    /// Fills every hook map. Dictionary.Add throws on a repeated key, so an option type can be
    /// registered only once per map, while one handler can serve several keys.
    /// </summary>
    private void ItemOptionApllyFunsSET()
    {
        #region Make 옵션 적용 리스트

        DyItemOptionMakeActorApplyFuns = new Dictionary<byte, _ItemOptionApplyMakeActorDelegate>();
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.ADD_MAX_HP, ItemOptionApplyAddMaxHP);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.ADD_PHY_DEFENSE, ItemOptionApplyAddPhyDefense);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_ATTACK_SPEED, ItemOptionApplyReateAddAttackSpeed);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_PHY_CRI_CHANCE, ItemOptionApplyRateAddPhyCriChance);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_HIT, ItemOptionApplyRateAddHIT);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_EVASION, ItemOptionApplyRateAddEvasion);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.ADD_SKILL_DEFENSE, ItemOptionApplyAddSkillDefense);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_PHY_DEFENSE, ItemOptionApplyRateAddPhyDefense);
        DyItemOptionMakeActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_SKILL_DEFENSE, ItemOptionApplyRateAddSkillDefense);
        #endregion

        #region AtttackPower 옵션 적용 리스트
        DyItemOptionAttackCriActorApplyFuns = new Dictionary<byte, _ItemOptionApplyAttackCriDelegate>();
        DyItemOptionAttackCriActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_PHY_CRI_DAMAGE, ItemOptionApplyRateAddPhyCriDamage);
        #endregion

        #region BattleDamage옵션 적용 리스트
        DyItemOptionBattleDamageActorApplyFuns = new Dictionary<byte, _ItemOptionApplyBattleDamageDelegate>();
        DyItemOptionBattleDamageActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_ATTACK, ItemOptionApplyRateAddAttack);
        // These three option types reuse the same handler as RATE_ADD_ATTACK. Each adds Damage ×
        // value / 1000 through GetBattleDamageItemOptionApply.
        DyItemOptionBattleDamageActorApplyFuns.Add((byte)eItemOption_Type.AddRateTeam_PDamage, ItemOptionApplyRateAddAttack);
        DyItemOptionBattleDamageActorApplyFuns.Add((byte)eItemOption_Type.AddRateBoss_Damage, ItemOptionApplyRateAddAttack);
        DyItemOptionBattleDamageActorApplyFuns.Add((byte)eItemOption_Type.AddRateElite_Damage, ItemOptionApplyRateAddAttack);
        #endregion

        #region Attack 옵션 적용 리스트

        DyItemOptionAttackActorApplyFuns = new Dictionary<byte, _ItemOptionApplyAttackDelegate>();
        DyItemOptionAttackActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_DAMAGE, ItemOptionApplyRateAddDamage);

        #endregion

        #region AddAttack 옵션 적용 리스트

        DyItemOptionAddAttackActorApplyFuns = new Dictionary<byte, _ItemOptionApplyAddAttackDelegate>();
        DyItemOptionAddAttackActorApplyFuns.Add((byte)eItemOption_Type.ADD_IGNORE_PHY_DEFENSE_DAMAGE, ItemOptionApplyAddIgnorePhyDefenseDamage);
        #endregion

        #region Defense 옵션 적용 리스트
        DyItemOptionDefenseApplyFuns = new Dictionary<byte, _ItemOptionApplyDefenseDelegate>();
        DyItemOptionDefenseApplyFuns.Add((byte)eItemOption_Type.RATE_REDUCE_HIT_DAMAGE, ItemOptionApplyRateReduceHitDamage);
        #endregion

        #region DefenseEtc 옵션 적용 리스트
        DyItemOptionDefenseETCApplyFuns = new Dictionary<byte, _ItemOptionApplyDefenseETCDelegate>();
        DyItemOptionDefenseETCApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_REFLECT_PHY_DAMAGE, ItemOptionApplyRateAddReflectPhyDamage);

        #endregion

        #region SkillDefenseEtc 옵션 적용 리스트
        DyItemOptionSkillDefenseETCApplyFuns = new Dictionary<byte, _ItemOptionApplySkillDefenseETCDelegate>();
        DyItemOptionSkillDefenseETCApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_REFLECT_SKILL_DAMAGE, ItemOptionApplyRateAddReflectSkillDamage);
        #endregion

        #region SkillMake 옵션 적용 리스트
        DyItemOptionSkillMakeApplyFuns = new Dictionary<byte, _ItemOptionApplySkillMakeDelegate>();
        DyItemOptionSkillMakeApplyFuns.Add((byte)eItemOption_Type.RATE_REDUCE_COOLTIME, ItemOptionApplyRateReduceCoolTime);
        DyItemOptionSkillMakeApplyFuns.Add((byte)eItemOption_Type.ADD_SKILL_LEVEL, ItemOptionApplyAddSkillLevel);
        DyItemOptionSkillMakeApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_SKILL_CRI_CHANCE, ItemOptionApplyRateAddSkillCriChance);

        #endregion

        #region SkillUse 옵션 적용 리스트
        DyItemOptionSkillUseApplyFuns = new Dictionary<byte, _ItemOptionApplySkillUseDelegate>();
        #endregion

        #region SkillCriAttack 옵션 적용 리스트
        DyItemOptionSkillCriAttackActorApplyFuns = new Dictionary<byte, _ItemOptionApplySkillCriAttackDelegate>();
        DyItemOptionSkillCriAttackActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_SKILL_CRI_DAMAGE, ItemOptionApplyRateAddSkillCriDamage);
        #endregion

        #region SkillAttack 옵션 적용 리스트
        DyItemOptionSkillAttackActorApplyFuns = new Dictionary<byte, _ItemOptionApplySkillAttackDelegate>();
        #endregion

        #region SkillAddAttack 옵션 적용 리스트
        DyItemOptionSkillAddAttackActorApplyFuns = new Dictionary<byte, _ItemOptionApplySkillAddAttackDelegate>();
        DyItemOptionSkillAddAttackActorApplyFuns.Add((byte)eItemOption_Type.ADD_IGNORE_SKILL_DEFENSE_DAMAGE, ItemOptionApplyAddIgnreSkillDefenseDamage);
        #endregion

        #region RateReduceCri 옵션 적용 리스트
        DyItemOptionRateReduceCriFuns = new Dictionary<byte, _ItemOptionApplyRateReduceCriDelegate>();
        DyItemOptionRateReduceCriFuns.Add((byte)eItemOption_Type.RATE_REDUCE_PHY_CRI_HIT_CHANCE, ItemOptionApplyRateReducePhyCriHitChance);
        #endregion

        #region SkillRateReduceCri 옵션 적용 리스트
        DyItemOptionSkillRateReduceCriFuns = new Dictionary<byte, _ItemOptionApplySkillRateReduceCriDelegate>();
        DyItemOptionSkillRateReduceCriFuns.Add((byte)eItemOption_Type.RATE_REDUCE_SKILL_CRI_HIT_CHANCE, ItemOptionApplyRateReduceSkillCriHitChance);
        #endregion

        #region Time 옵션 적용 리스트
        DyItemOptionTimeFuns = new Dictionary<byte, _ItemOptionApplyTimeDelegate>();
        DyItemOptionTimeFuns.Add((byte)eItemOption_Type.ADD_HP_REGEN, ItemOptionApplyAddHP_Regen);
        #endregion

        #region AddExp 옵션 적용 리스트
        DyItemOptionAddExpFuns = new Dictionary<byte, _ItemOptionApplyAddExpDelegate>();
        DyItemOptionAddExpFuns.Add((byte)eItemOption_Type.RATE_ADD_EXP, ItemOptionApplyRateAddExp);
        #endregion

        #region AddItem 옵션 적용 리스트
        DyItemOptionAddItemFuns = new Dictionary<byte, _ItemOptionApplyAddItemDelegate>();
        DyItemOptionAddItemFuns.Add((byte)eItemOption_Type.RATE_ADD_GOLD, ItemOptionApplyRateAddGOLD);

        #endregion

        #region PhyHPDrain 옵션 적용 리스트
        DyItemOptionPhyHPDrainActorApplyFuns = new Dictionary<byte, _ItemOptionApplyPhyHPDrainDelegate>();
        DyItemOptionPhyHPDrainActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_PHY_HP_DRAIN, ItemOptionApplyRateAddPhyHPDrain);
        #endregion

        #region SkillHPDrain 옵션 적용 리스트
        DyItemOptionSkillHPDrainActorApplyFuns = new Dictionary<byte, _ItemOptionApplySkillHPDrainDelegate>();
        // Two handlers share this name. The delegate's (Actor, double, int) signature selects the
        // plain drain calculation, not the float overload that heals the actor.
        DyItemOptionSkillHPDrainActorApplyFuns.Add((byte)eItemOption_Type.RATE_ADD_SKILL_HP_DRAIN, ItemOptionApplyRateAddSkillHPDrain);
        #endregion

        #region SkillReduceProblem 옵션 적용 리스트
        DyItemOptionApplySkillReduceProblemFuns = new Dictionary<byte, _ItemOptionApplySkillReduceProblemDelegate>();
        DyItemOptionApplySkillReduceProblemFuns.Add((byte)eItemOption_Type.ADD_REDUCE_PROBLEM, ItemOptionApplyAddReduce_Problem);
        #endregion

        #region SkillReduceProblemTime 옵션 적용 리스트
        DyItemOptionApplySkillReduceProblemTimeFuns = new Dictionary<byte, _ItemOptionApplySkillReduceProblemTimeDelegate>();
        DyItemOptionApplySkillReduceProblemTimeFuns.Add((byte)eItemOption_Type.RATE_REDUCE_PROBLEM_TIME, ItemOptionApplyRateReduce_ProblemTime);
        #endregion
    }

    // 캐릭이 소환될 때, 장비에 의해서 증감되는 옵션을 캐릭터에 실제로 적용한다.
    #region 소환옵션 리스트
    public void MakeActorItemOptionApply(Actor _actor)
    {
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

			if(_ItemOptionType == null)
				continue;

			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{
				if (DyItemOptionMakeActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyMakeActorDelegate baseFun = (DyItemOptionMakeActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					baseFun(_actor, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
				// A limited option applies only when its ApplylimitCharUnique equals this actor's
				// own kind, and it then runs the handler of the limit's target option type instead
				// of its own. The attack hooks below compare against the target's kind instead.
				if (_ItemOptionType.ApplylimitCharUnique == _actor.PlayData.Kind)
				{
					if (DyItemOptionMakeActorApplyFuns.ContainsKey((byte)_ItemOptionType.eApplylimitOptionType))
					{
						_ItemOptionApplyMakeActorDelegate baseFun = (DyItemOptionMakeActorApplyFuns[(byte)_ItemOptionType.eApplylimitOptionType]);
						baseFun(_actor, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
					}
				}
			}
		}
    }

	/// <summary>
	/// Applies only the first slot whose type is RATE_ADD_MOVE_SPEED, with no option row or limit
	/// check. Each call adds again on top of the current move speed.
	/// </summary>
	public void ExitDashItemOptionApply(Actor _actor)
	{
		int i = 0;

		for (i = 0; i < 48; ++i)
		{
			if(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType == (byte)eItemOption_Type.RATE_ADD_MOVE_SPEED)
			{
				ItemOptionApplyRateMoveSpeed(_actor, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				break;
			}
		}
	}

    /// <summary>
    /// Current and maximum HP both rise by the same amount, so the missing HP stays the same.
    /// </summary>
    private void ItemOptionApplyAddMaxHP(Actor _actor, int AddMaxHP)
    {
        _actor.PlayData.HP += AddMaxHP;
        _actor.PlayData.MAX_HP += AddMaxHP;
    }

    private void ItemOptionApplyAddPhyDefense(Actor _actor, int AddPhyDefense)
    {
        _actor.PlayData.P_Defense += AddPhyDefense;
    }

    private void ItemOptionApplyReateAddAttackSpeed(Actor _actor, int AddAttackSpeed)
    {
		// The value is in tenths of a percent of the original attack speed: an original of 1.0
		// with value 150 adds 0.15. The sum is clamped to 0..MAX_ATTACK_SPEED, so a negative value
		// cannot drive the speed below 0.
		float Speed = (float)_actor.PlayData.AttackSpeed + (float)((_actor.PlayData._OriginalAbilities.AttackSpeed * 0.001) * AddAttackSpeed);
        
		_actor.PlayData.AttackSpeed = Math.Min((float)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.MAX_ATTACK_SPEED), Math.Max(0f, Speed));
    }

    private void ItemOptionApplyRateMoveSpeed(Actor _actor, int RateMoveSpeed)
    {
        // Same per-mille scheme for move speed: an original of 5 with value 100 adds 0.5. The
        // result is clamped to 0..MAX_MOVE_SPEED.
        float Speed = _actor.PlayData.MoveSpeed + (float)(_actor.PlayData._OriginalAbilities.MoveSpeed * 0.001) * RateMoveSpeed;

        _actor.PlayData.MoveSpeed = Math.Min(foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.MAX_MOVE_SPEED), Math.Max(0f, Speed));
    }

    private void ItemOptionApplyRateAddPhyCriChance(Actor _actor, int i32PhyCriChange)
    {
        // Value × 0.1 is added directly, so 25 adds 2.5. The hit and evasion handlers below use
        // the same scale.
        _actor.PlayData.P_Critical += (float)(i32PhyCriChange * 0.1);
    }

    private void ItemOptionApplyRateAddHIT(Actor _actor, int i32Value)
    {
        _actor.PlayData.P_HitRate += (float)(i32Value * 0.1);
    }

    private void ItemOptionApplyRateAddEvasion(Actor _actor, int i32Value)
    {
        _actor.PlayData.P_EvadeRate += (float)(i32Value * 0.1);
    }

    private void ItemOptionApplyAddSkillDefense(Actor _actor, int iValue)
    {
        _actor.PlayData.M_Defense += iValue;
    }

    private void ItemOptionApplyRateAddPhyDefense(Actor _actor, int iValue)
    {
        // Per mille of the original physical defense: an original of 200 with value 50 adds 10.
        // The skill-defense handler below works the same way on magic defense.
        _actor.PlayData.P_Defense += (float)(iValue * _actor.PlayData._OriginalAbilities.P_Defense * 0.001);
    }

    private void ItemOptionApplyRateAddSkillDefense(Actor _actor, int iValue)
    {
        _actor.PlayData.M_Defense += (float)(iValue * _actor.PlayData._OriginalAbilities.M_Defense * 0.001);
    }
    #endregion

    // 공격시 발생하는 추가 옵션
    #region AttackCriValue 옵션 체크 리스트
    public float ActorAttackCriItemOptionApply(Actor _actor, Actor targetActor, HitType eHitType, float fDamage)
    {
        float Damage = 0f;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }

			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{
				if (DyItemOptionAttackCriActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyAttackCriDelegate baseFun = (DyItemOptionAttackCriActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					Damage += baseFun(_actor, eHitType, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
				if (_ItemOptionType.ApplylimitCharUnique == targetActor.PlayData.Kind)
				{
					if (DyItemOptionAttackCriActorApplyFuns.ContainsKey((byte)_ItemOptionType.eApplylimitOptionType))
					{
						_ItemOptionApplyAttackCriDelegate baseFun = (DyItemOptionAttackCriActorApplyFuns[(byte)_ItemOptionType.eApplylimitOptionType]);
						Damage += baseFun(_actor, eHitType, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
					}
				}
			}
        }
        return Damage;
    }

    /// <summary>
    /// 물리 치명타 데미지
    /// </summary>
    /// <param name="eHitType"></param>
    /// <param name="Damage"></param>
    /// <param name="i32Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateAddPhyCriDamage(Actor _actor, HitType eHitType, float Damage, int i32Value)
    {
        // Extra damage only on CRITICAL hits: Damage × value / 1000. For example, 1000 damage with
        // value 300 adds 300. Other hit types add 0.
        if (eHitType == HitType.CRITICAL)
        { 
            return (float)(i32Value * 0.001) * Damage;
        }
        return 0f;
    }
    #endregion

    // 공격시 발생하는 추가 옵션
    #region BattleDamageValue 옵션 체크 리스트
    public float GetBattleDamageItemOptionApply(Actor _actor, Actor targetActor, float fDamage)
    {
        float Damage = 0f;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }

			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{
				if (DyItemOptionBattleDamageActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyBattleDamageDelegate baseFun = (DyItemOptionBattleDamageActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					Damage += baseFun(_actor, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
				if (_ItemOptionType.ApplylimitCharUnique == targetActor.PlayData.Kind)
				{
					if (DyItemOptionBattleDamageActorApplyFuns.ContainsKey((byte)_ItemOptionType.eApplylimitOptionType))
					{
						_ItemOptionApplyBattleDamageDelegate baseFun = (DyItemOptionBattleDamageActorApplyFuns[(byte)_ItemOptionType.eApplylimitOptionType]);
						Damage += baseFun(_actor, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
					}
				}
			}
        }
        
        return Damage;
    }

    /// <summary>
    /// 물리 공격 데미지(월드몬스터 배수 추가적용 전)
    /// </summary>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateAddAttack(Actor _actor, float Damage, int Value)
    {
        // Damage × 0.001 × value: 2000 damage with value 50 adds 100.
        return (float)(Damage * 0.001)* Value;
    }
    #endregion

    // 공격시 발생하는 추가 옵션
    #region Attack Value 옵션 체크 리스트
    public double ActorAttackItemOptionApply(Actor _actor, Actor targetActor, HitType eHitType, double fDamage)
    {
        double Damage = 0f;

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }

			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{
				if (DyItemOptionAttackActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyAttackDelegate baseFun = (DyItemOptionAttackActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					double BaseDamge = (double)(baseFun(_actor, eHitType, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue));
					Damage += BaseDamge;

				}
			}
			else
			{
				if (_ItemOptionType.ApplylimitCharUnique == targetActor.PlayData.Kind)
				{
					if (DyItemOptionAttackActorApplyFuns.ContainsKey((byte)_ItemOptionType.eApplylimitOptionType))
					{
						_ItemOptionApplyAttackDelegate baseFun = (DyItemOptionAttackActorApplyFuns[(byte)_ItemOptionType.eApplylimitOptionType]);
						double BaseDamge = (double)(baseFun(_actor, eHitType, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue));
						Damage += BaseDamge;

					}
				}
			}
        }

        return Damage;
    }

    /// <summary>
    /// 공격 데미지
    /// </summary>
    /// <param name="eHitType"></param>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private double ItemOptionApplyRateAddDamage(Actor _actor, HitType eHitType, double Damage, int Value)
    {
        // The same per-mille formula, in double: 1500 damage with value 20 gives 30.
        double rt = ((double)(Damage * 0.001) * (double)Value);

        return rt;
    }
    #endregion

    // 스킬공격시 발생하는 추가 옵션
    #region AttackAdd Value 옵션 체크 리스트
    public float ActorAddAttackItemOptionApply(Actor _actor,Actor targetActor)
    {
        float Value = 0;

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionAddAttackActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyAddAttackDelegate baseFun = (DyItemOptionAddAttackActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					Value += baseFun(_actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
				if (_ItemOptionType.ApplylimitCharUnique == targetActor.PlayData.Kind)
				{
					if (DyItemOptionAddAttackActorApplyFuns.ContainsKey((byte)_ItemOptionType.eApplylimitOptionType))
					{
						_ItemOptionApplyAddAttackDelegate baseFun = (DyItemOptionAddAttackActorApplyFuns[(byte)_ItemOptionType.eApplylimitOptionType]);
						Value += baseFun(_actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
					}
				}
			}
        }
        return Value;
    }

    /// <summary>
    /// 물리 적용되지 않는 데미지
    /// </summary>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyAddIgnorePhyDefenseDamage(int Value)
    {
        return Value;
    }
    #endregion

    // 피격당할때 발생하는 추가 옵션
    #region Defense 옵션 체크 리스트
    public double ActorDefenseItemOptionApply(Actor _actor, double fDamage)
    {
        double Value = 0;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionDefenseApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyDefenseDelegate baseFun = (DyItemOptionDefenseApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					Value += baseFun(_actor, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        Value = Math.Min(100, Math.Max(0, Value));
        return (-Value);
    }

    /// <summary>
    /// 물리 데미지 감소율
    /// </summary>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private double ItemOptionApplyRateReduceHitDamage(Actor _actor,double Damage, int Value)
    {
        return (double)(Damage * 0.001) * Value;
    }
    #endregion

    // 피격당할때 발생하는 추가 옵션
    #region DefenseEtc 옵션 체크 리스트
    public double ActorDefenseETCItemOptionApply(Actor _actor, Actor _AttackActor,double fDamage)
    {
        double Value = 0;

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionDefenseETCApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyDefenseETCDelegate baseFun = (DyItemOptionDefenseETCApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					Value += baseFun(_actor, _AttackActor, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return Value;
    }

    /// <summary>
    /// 물리 데미지 반사율
    /// </summary>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private double ItemOptionApplyRateAddReflectPhyDamage(Actor _actor, Actor _Attacktactor, double Damage, int Value)
    {
        double rt = (double)(Damage * 0.001) * Value;

        return rt;
    }
    #endregion

    // 스킬 피격당할때 발생하는 추가 옵션
    #region SkillDefenseEtc 옵션 체크 리스트
    public double ActorSkillDefenseETCItemOptionApply(Actor _actor,Actor _AttackActor,double fDamage)
    {
        double Value = 0;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillDefenseETCApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillDefenseETCDelegate baseFun = (DyItemOptionSkillDefenseETCApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					Value += baseFun(_actor, _AttackActor, fDamage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return Value;
    }

    /// <summary>
    /// 스킬공격 데미지 반사율
    /// </summary>
    /// <param name="_Attacktactor"></param>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private double ItemOptionApplyRateAddReflectSkillDamage(Actor _actor, Actor _Attacktactor , double Damage, int Value)
    {
        double rt = ((double)Damage / 1000) * Value;

        return rt;
    }
    #endregion

    #region SkillMake 옵션 체크 리스트
    /// <summary>
    /// Applies skill-related options to the actor's skills and stats. Only unlimited options are
    /// used, and like MakeActorItemOptionApply each call stacks again.
    /// </summary>
    public void ActorSkillMakeItemOptionApply(Actor _actor)
    {
        int i = 0;

        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillMakeApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillMakeDelegate baseFun = (DyItemOptionSkillMakeApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					baseFun(_actor, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
    }

    private void ItemOptionApplyRateReduceCoolTime(Actor _actor, int Value)
    {
        float MaxCoolTime = 0f;
        Skill _skill = null;
        
		// Walks skill indices 0–19 and skips empty indices and skills with no cooldown.
		for (Int16 skillIndex = 0; skillIndex < 20; ++skillIndex)
		{
			_skill = _actor.SkillMgr.GetSkillByIndex(skillIndex);
            if (_skill != null)
			{
				//쿨타임이 없는 스킬에는 적용하지 않는다.
                if (_skill.COOL_TIMEMAX <= 0)
                    continue;

                // Only hero active skills that are not the default attack are shortened.
                if (_skill.Skill_Info.eSkillUseType == SkillUseType.HERO_ACTIVE && _skill.Skill_Info.eSkillType != SkillType.DEFAULT_ATTACT)
				{
                    // The cut is value per mille of the original cooldown, taken from the current
                    // maximum, and the result is kept at least 1. An original of 10 with value 200
                    // gives 10 − 2 = 8. Because it subtracts from the current maximum, a second
                    // call would cut further.
                    MaxCoolTime = _skill.COOL_TIMEMAX - (float)((_skill.ORIGINAL_COOL_TIMEMAX * 0.001) * Value);
                    if (MaxCoolTime < 1)
                        MaxCoolTime = 1;
                    _skill.ITEM_COOL_TIMEMAX = MaxCoolTime;
                    _skill.COOL_TIMEMAX = MaxCoolTime;
				}
            }
        }
    }

    /// <summary>
    /// 스킬레벨을 올려서 파라미터의 영향을 받음... 이팩트 데미지 등등
    /// </summary>
    /// <param name="_actor"></param>
    /// <param name="Value"></param>
    private void ItemOptionApplyAddSkillLevel(Actor _actor, int Value)
    {
        // Adds the value to the level of every existing skill in indices 0–19, default attacks
        // included.
        Skill _skill = null;

		for (Int16 SkillType = 0; SkillType < 20; ++SkillType)
		{
			_skill = _actor.SkillMgr.GetSkillByIndex(SkillType);
            
            if (_skill != null)
            {
                _skill.Skill_LV = _skill.Skill_LV + Value;
            }
        }
    }

    private void ItemOptionApplyRateAddSkillCriChance(Actor _actor, int i32SkillCriChange)
    {
        // Skill crit chance uses the same value × 0.1 scale as the physical crit option.
        _actor.PlayData.M_Critical += (float)(i32SkillCriChange * 0.1);
    }
    #endregion

    #region SkillUse 옵션 체크 리스트
    /// <summary>
    /// Dispatches to the SkillUse map. The handler receives the skill unique where the other hooks
    /// pass the option value.
    /// </summary>
    public void ActorSkillUseOptionApply(Actor _actor, long SkillUnique)
    {
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillUseApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillUseDelegate baseFun = (DyItemOptionSkillUseApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					baseFun(_actor, SkillUnique);
				}
			}
			else
			{
			}
        }
    }
    #endregion

    // 스킬공격시 발생하는 추가 옵션
    #region SkillCriAttackValue 옵션 체크 리스트
    public float ActorSkillCriAttackApply(Actor _actor, HitType eHitType, float Damage)
    {
        float rt = 0f;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{
				if (DyItemOptionSkillCriAttackActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillCriAttackDelegate baseFun = (DyItemOptionSkillCriAttackActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor, eHitType, Damage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }

        return rt;
    }

    /// <summary>
    /// 스킬 치명타 데미지
    /// </summary>
    /// <param name="eHitType"></param>
    /// <param name="Damage"></param>
    /// <param name="i32Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateAddSkillCriDamage(Actor _actor, HitType eHitType, float Damage, int i32Value)
    {
        // Value / 1000 of the damage on critical hits only: 800 damage with value 250 adds 200.
        if (eHitType == HitType.CRITICAL)
        {
            return Damage * (i32Value/1000f);
        }
        return 0f;
    }
    #endregion

    // 스킬공격시 발생하는 추가 옵션
    #region SkillAttackValue 옵션 체크 리스트
    public float ActorSkillAttackApply(Actor _actor, HitType eHitType, float Damage)
    {
        float rt = 0f;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillAttackActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillAttackDelegate baseFun = (DyItemOptionSkillAttackActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor, eHitType, Damage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }

        return rt;
    }

    #region 스킬 헐 옵션
    /// <summary>
    /// 스킬 HP 드레인
    /// </summary>
    /// <param name="eHitType"></param>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateAddSkillHPDrain(Actor _actor, HitType eHitType, float Damage, int Value)
    {
        // Heals by value per mille of the damage, capped at the missing HP. For example, 1000
        // damage with value 50 and 30 HP missing gives 30. The amount goes to PlayData.SetDamage
        // as HEAL and its negation to SetHP, and the method returns 0, so nothing is added to the
        // damage.
        double drainValue = Math.Min((_actor.PlayData.MAX_HP - _actor.PlayData.HP), (double)((float)(Damage * 0.001) * Value));
        
        //MaxHP초과하지 않도록 함.
        _actor.PlayData.SetDamage(drainValue, HitType.HEAL, false);
        _actor.MonoSpuSingle.SetHP(-drainValue, HitType.HEAL, StateType.NONE);

        return 0f;
    }
    #endregion
    #endregion

    // 스킬공격시 발생하는 추가 옵션
    #region SkillAddAttackValue 옵션 체크 리스트
    public float ActorSkillAddAttackApply(Actor _actor)
    {
        float rt = 0f;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillAddAttackActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillAddAttackDelegate baseFun = (DyItemOptionSkillAddAttackActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return rt;
    }

    /// <summary>
    /// 스킬 적용되지 않는 데미지
    /// </summary>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyAddIgnreSkillDefenseDamage(int Value)
    {
        return Value;
    }
    #endregion

    // 치명타 감소
    #region RateReduceCri 옵션 체크 리스트
    public float ActorRateReduceCriApply(Actor _actor, float fAttackRate)
    {
        float rt = fAttackRate;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
			if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0 ||
				_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType >= 48)
            {
                continue;
            }

			NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);
            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionRateReduceCriFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyRateReduceCriDelegate baseFun = (DyItemOptionRateReduceCriFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt = baseFun(fAttackRate, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return rt;
    }

    /// <summary>
    /// 물리 치명타 공격확률
    /// </summary>
    /// <param name="fAttackRate"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateReducePhyCriHitChance(float fAttackRate, int Value)
    {
        // Subtracts value × 0.1: a rate of 20 with value 50 becomes 15.
        return fAttackRate - ((float)0.1 * Value);
    }
    #endregion

    // 스킬 치명타 감소
    #region SkillRateReduceCri 옵션 체크 리스트
    public float ActorRateReduceSkillCriHitChanceApply(Actor _actor, float fAttackRate)
    {
        float rt = fAttackRate;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0 ||
				_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType >= 48)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);
            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillRateReduceCriFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillRateReduceCriDelegate baseFun = (DyItemOptionSkillRateReduceCriFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt = baseFun(fAttackRate, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return rt;
    }

    /// <summary>
    /// 스킬 치명타 공격확률
    /// </summary>
    /// <param name="fAttackRate"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateReduceSkillCriHitChance(float fAttackRate, int Value)
    {
        return fAttackRate - ((float)0.1 * Value);
    }
    #endregion

    #region Time 옵션 체크 리스트
    /// <summary>
    /// Sums regen amounts from unlimited options with types 1–47. A dead actor gets 0 without
    /// checking slots.
    /// </summary>
    public int ActorItemOptionTimeApply(Actor _actor)
    {
        int rt = 0;

        if (_actor.PlayData.isDie())
        {
            return rt;
        }

        int i = 0;
        
        for (i = 0; i < 48; ++i)
        {
			if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0 ||
				_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType >= 48)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

			if(_ItemOptionType == null ||
				_ItemOptionType.eApplylimitOptionType != eItemOption_Type.NONE)
			{
				continue;
			}
			if (DyItemOptionTimeFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
			{
				_ItemOptionApplyTimeDelegate baseFun = (DyItemOptionTimeFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
				rt += baseFun(_actor, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
			}
        }
        return rt;
    }

    /// <summary>
    /// HP 회복
    /// </summary>
    /// <param name="_actor"></param>
    /// <param name="Value"></param>
    private int ItemOptionApplyAddHP_Regen(Actor _actor, int Value)
    {
        // Returns the slot value only while the actor is fighting, and 0 otherwise.
        if (!_actor.PlayData.IsFighting)
        {
            return 0;
        }
        return Value;
    }
    #endregion

    #region Exp 옵션 체크 리스트
    /// <summary>
    /// Takes a bare option array instead of an actor and indexes 48 entries, so the array needs at
    /// least that many. It starts from Exp and adds the RATE_ADD_EXP bonus per matching slot, with
    /// no option row or limit check. 1000 exp with value 100 gives 1100.
    /// </summary>
    public long ActoryRateAddExpApply(cl_ITEM_OPTION[] option,long Exp)
    {
        long rt = Exp;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (option[i].byOptionType <= 0 || option[i].byOptionType >= 48)
            {
                continue;
            }

            if (DyItemOptionAddExpFuns.ContainsKey(option[i].byOptionType))
            {
                _ItemOptionApplyAddExpDelegate baseFun = (DyItemOptionAddExpFuns[option[i].byOptionType]);
                rt += baseFun(Exp, option[i].i32OptionValue);
            }
        }
        return rt;
    }

    /// <summary>
    /// 경험치 획득량 증가
    /// </summary>
    /// <param name="Exp"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private long ItemOptionApplyRateAddExp(long Exp, int Value)
    {
        // The per-mille product is truncated: 999 exp with value 1 gives 0.999, which becomes 0.
        return (long)((float)(Exp * 0.001) * Value);
    }
    #endregion

    #region AddItem 옵션 체크 리스트
    /// <summary>
    /// Starts from ItemNum and adds ItemNum × value / 1000 for each RATE_ADD_GOLD slot. For
    /// example, 500 with value 200 gives 600.
    /// </summary>
    public long ActorItemOptionRateAddGOLDApply(cl_ITEM_OPTION[] option,int ItemUnique , int ItemNum)
    {
        long rt = ItemNum;
        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (option[i].byOptionType <= 0 || option[i].byOptionType >= 48)
            {
                continue;
            }

            if (DyItemOptionAddItemFuns.ContainsKey(option[i].byOptionType))
            {
                _ItemOptionApplyAddItemDelegate baseFun = (DyItemOptionAddItemFuns[option[i].byOptionType]);
                rt += baseFun(ItemUnique, ItemNum,option[i].i32OptionValue);
            }
        }
        return rt;
    }

    /// <summary>
    /// GOLD 획득량 증가
    /// </summary>
    /// <param name="ItemUnique"></param>
    /// <param name="ItemNum"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private long ItemOptionApplyRateAddGOLD(int ItemUnique, int ItemNum, int Value)
    {
        // Only unique 999999, the one GetItemDropType reports as eMONEY, gets the bonus. Every
        // other item keeps its count.
        if (ItemUnique == 999999)
        {
            return (long)(ItemNum * Value * 0.001);
        }
        else
        {
            return 0;
        }
    }
    #endregion

    #region PhyHPDrain 옵션 체크 리스트
    /// <summary>
    /// Returns the drain amount, Damage / 1000 × value summed over unlimited options. It does not
    /// heal the actor, and a dead actor gets 0.
    /// </summary>
    public double ActorItemOptionPhyHPDrainApply(Actor _actor, double Damage)
    {
        double rt = 0;

        if (_actor.PlayData.isDie())
        {
            return rt;
        }

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionPhyHPDrainActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplyPhyHPDrainDelegate baseFun = (DyItemOptionPhyHPDrainActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor, Damage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else 
			{
			}
        }
        return rt;
    }

    /// <summary>
    /// 물리 HP 흡혈
    /// </summary>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private double ItemOptionApplyRateAddPhyHPDrain(Actor _actor, double Damage, int Value)
    {
        double rt = (double)Damage / 1000 * Value;

        return rt;
    }
    #endregion

    #region SkillHPDrain 옵션 체크 리스트
    /// <summary>
    /// Skill drain works the same way, with its own map. 2000 damage with value 30 gives 60.
    /// </summary>
    public double ActorItemOptionSkillHPDrainApply(Actor _actor, double Damage)
    {
        double rt = 0;

        if (_actor.PlayData.isDie())
        {
            return rt;
        }

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionSkillHPDrainActorApplyFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillHPDrainDelegate baseFun = (DyItemOptionSkillHPDrainActorApplyFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor, Damage, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return rt;
    }

    /// <summary>
    /// 스킬 HP 흡혈
    /// </summary>
    /// <param name="Damage"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private double ItemOptionApplyRateAddSkillHPDrain(Actor _actor , double Damage, int Value)
    {
        double rt = (double)Damage / 1000 * Value;

        return rt;
    }
    #endregion

    #region SkillReduceProblem 옵션 체크 리스트
    /// <summary>
    /// Sums the flat values of the matching slots and clamps the total to 0..100. Problem is passed
    /// to the handler, but the handler returns only the slot value.
    /// </summary>
    public float ActorItemOptionSkillReduceProblemApply(Actor _actor, float Problem)
    {
        float rt = 0f;

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }

            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionApplySkillReduceProblemFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillReduceProblemDelegate baseFun = (DyItemOptionApplySkillReduceProblemFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor, Problem, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        rt = Math.Min(100, Math.Max(0, rt));
        return rt;
    }

    /// <summary>
    /// 스킬 기절 극복
    /// </summary>
    /// <param name="Problem"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyAddReduce_Problem(Actor _actor ,float Problem, int Value)
    {
        return (float)Value;
    }
    #endregion

    #region SkillReduceProblemTime 옵션 체크 리스트
    /// <summary>
    /// Sums ProblemTime × value / 1000 over the matching slots, with no clamp. ProblemTime 3 with
    /// value 200 gives 0.6, and two such slots give 1.2.
    /// </summary>
    public float ActorItemOptionSkillReduceProblemTimeApply(Actor _actor, float ProblemTime)
    {
        float rt = 0f;

        int i = 0;
        for (i = 0; i < 48; ++i)
        {
            if (_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType <= 0)
            {
                continue;
            }
            NrTableItem_Option_Type _ItemOptionType = foundation.NrTSingleton<TableItem_Option_Type>.Instance.Get_Item_option_typeInfo(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType);

            if(_ItemOptionType == null)
            {
                continue;
            }
			if(_ItemOptionType.eApplylimitOptionType == eItemOption_Type.NONE)
			{

				if (DyItemOptionApplySkillReduceProblemTimeFuns.ContainsKey(_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType))
				{
					_ItemOptionApplySkillReduceProblemTimeDelegate baseFun = (DyItemOptionApplySkillReduceProblemTimeFuns[_actor.m_BattleItemGradeOption.ItemGradeOption[i].byOptionType]);
					rt += baseFun(_actor, ProblemTime, _actor.m_BattleItemGradeOption.ItemGradeOption[i].i32OptionValue);
				}
			}
			else
			{
			}
        }
        return rt;
    }

    /// <summary>
    /// 스킬 기절 시간 감소율
    /// </summary>
    /// <param name="ProblemTime"></param>
    /// <param name="Value"></param>
    /// <returns></returns>
    private float ItemOptionApplyRateReduce_ProblemTime(Actor _actor, float ProblemTime, int Value)
    {
        return ProblemTime * (float)(Value * 0.001);
    }
    #endregion

    #endregion
}
