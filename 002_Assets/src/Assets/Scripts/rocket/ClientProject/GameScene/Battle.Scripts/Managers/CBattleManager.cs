/*
 * A single shared object holds the battle formulas used by combat code and by fight power
 * previews. During a battle it forwards skill bullet and field skill work to two managers it owns.
 * It also turns attack against defense into damage, rolls hit and critical checks, applies element
 * multipliers, and computes a hero's fight power along with display strings for each detail stat.
 * Every fight power entry point that takes a hero ID acquires scratch objects from the pool, fills
 * them from the user's inventories, builds a skill tree when the hero kind is positive, delegates
 * to the hero-info overload and then returns the objects to the pool. That overload adds weighted
 * skill levels on top of the stat overload, which sums GetStatValue over the detail stats plus
 * weighted attack, defense, magic defense and HP. The constructor reads the battle constant table,
 * so that table has to be usable before Instance is first touched.
 */
using UnityEngine;
using foundation;

/// <summary>
/// Only one instance is expected, reached through Instance, but the constructor is public. Each
/// extra copy gets its own bullet and field managers, so skills created through one copy are only
/// advanced by that copy's SkillUpdate.
/// </summary>
public class CBattleManager
{
    /// <summary>
    /// These three weights are copied from the battle constant table once, in the constructor, and
    /// keep those values for the life of the instance.
    /// </summary>
    public float fBATTLEPOWER_PATTACK_RATE;                         //물리 공격력 가중치
    public float fBATTLEPOWER_PDEFENSE_RATE;                        //물리 방어력 가중치
    public float fBATTLEPOWER_HP_RATE;                              //체력 가중치

    /// <summary>
    /// Backing field for Instance; it stays null until the first read of Instance creates the
    /// object.
    /// </summary>
    private static CBattleManager      _instance  = null;
    /// <summary>
    /// Holds the bullets created through SkillBulletCreate and moved by SkillUpdate.
    /// </summary>
    private SkillBulletManager         _skillBulletMgr;
    /// <summary>
    /// Holds the field skills created, finished and updated through the methods of this class.
    /// </summary>
    private FieldSkillManager          _skillFieldMgr;
    public CBattleManager()
    {
        fBATTLEPOWER_PATTACK_RATE       = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_PATTACK_RATE).Value;
        fBATTLEPOWER_PDEFENSE_RATE      = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_PDEFENSE_RATE).Value;
        fBATTLEPOWER_HP_RATE            = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_HP_RATE).Value;
        // The managers are created here and no method replaces them, which is why the forwarding
        // methods call them without null checks.
        _skillBulletMgr                 = new SkillBulletManager();
        _skillFieldMgr                  = new FieldSkillManager();
    }

    /// <summary>
    /// Lazy accessor: the first read builds the instance, and every later read returns that same
    /// object.
    /// </summary>
    public static CBattleManager Instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            // Construction reads constants from the table, so this line must not run before the
            // constant table is loaded.
            _instance = new CBattleManager();
            return _instance;
        }
    }

    /// <summary>
    /// The finalizer only drops the manager references. It runs when the garbage collector reclaims
    /// an instance, which cannot happen to the cached one while _instance still points at it.
    /// </summary>
    ~CBattleManager()
    {
        _skillBulletMgr = null;
        _skillFieldMgr  = null;
    }

    /// <summary>
    /// Advances the active skill bullets and field skills once per call; the caller decides how
    /// often this runs.
    /// </summary>
    public void SkillUpdate()
    {
        // Nothing is advanced while no Battle exists or after IsFinishBattle becomes true, so
        // bullets and fields are left as they are once a battle ends.
        if ( ( Battle.Instance != null) && ( Battle.Instance.IsFinishBattle == false ) )
        {
            // Within one call, bullets move before the field skills update.
            this._skillBulletMgr.MoveUpdate();
            this._skillFieldMgr.Update();
        }
    }

    /// <summary>
    /// Forwards unchanged to the bullet manager. Note that DesPostoin comes before StartPostoin in
    /// the parameter list, and skill_level comes before skill_gride.
    /// </summary>
    public void SkillBulletCreate(Actor actor, Actor targetActor, long skillunique, UnityEngine.Vector3 DesPostoin, UnityEngine.Vector3 StartPostoin, int skill_level, int skill_gride, bool bCreateEffect)
    {
        this._skillBulletMgr.SkillBulletCreate(actor, targetActor, skillunique, DesPostoin, StartPostoin, skill_level, skill_gride, bCreateEffect);
    }

    /// <summary>
    /// Forwards to the field manager. Unlike SkillBulletCreate, grade comes before level here, and
    /// evZoneIndex is 0 when callers omit it.
    /// </summary>
    public void FieldSkillCreate(Actor _actor, long skillunique, UnityEngine.Vector3 pos, int grade, int level, bool isEnvironment, short evZoneIndex = (short)0)
    {
        this._skillFieldMgr.FieldSkillCreate(_actor, skillunique, pos, grade, level, isEnvironment, evZoneIndex);
    }

    /// <summary>
    /// Ends a field skill through the field manager, looked up by its skill unique id.
    /// </summary>
    public void FieldSkillFinsh(long skillunique)
    {
        this._skillFieldMgr.FieldSkillFinsh(skillunique);
    }

    /// <summary>
    /// Physical damage after defense. Defense shrinks damage through a ratio, and then a multiplied
    /// copy is compared against the reduced value.
    /// </summary>
    public float GetBattleDamage(float baseAttack, float Defense)
    {
        // Both constants are read from the table on every call, so table changes apply
        // immediately.
        float MinCorrection = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.DAMAGE_BY_DEFENSE).Value;
        float MaxCorrection = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.BATTLE_MAX_DAMAGE_CORRECTION).Value;

        // Reduced damage equals attack squared divided by attack plus weighted defense. For
        // example, attack 100, defense 50 and weight 1 give 100 * 100 / 150 = 66.7; with defense 0
        // the attack comes back unchanged. The operands are floats, so this is computed in float
        // and then widened to double.
        double decDamage = baseAttack * (baseAttack / (baseAttack + (Defense * MinCorrection)));
        double IncDamage = decDamage * MaxCorrection;

        // Math.Max keeps the larger value. For positive reduced damage, a MaxCorrection above 1
        // always raises the result (1.2 turns 66.7 into 80), while a MaxCorrection of 1 or less
        // leaves the reduced damage as the answer.
        return (float)System.Math.Max(decDamage, IncDamage);
    }

    /// <summary>
    /// Same shape as GetBattleDamage, but it uses the magic constants: MDAMAGE_BY_MDEFENSE weights
    /// defense and BATTLE_MAX_MAG_CORRECTION is the multiplier.
    /// </summary>
    public float GetMagBattleDamage(float baseDamage, float Defense)
    {
        //스킬데미지
        float MinCorrection = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.MDAMAGE_BY_MDEFENSE).Value;
        float MaxCorrection = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.BATTLE_MAX_MAG_CORRECTION).Value;

        // Example: base 200, defense 100 and weight 0.5 give 200 * 200 / (200 + 50) = 160.
        double decDamage = baseDamage * (baseDamage / (baseDamage + (Defense * MinCorrection)));
        double IncDamage = decDamage * MaxCorrection;

        // As in the physical version, whichever is larger of the reduced and the multiplied damage
        // is returned.
        return (float)System.Math.Max(decDamage, IncDamage);
    }

    /// <summary>
    /// Magic critical roll. The hero's chance is capped and then handed to the shared random
    /// helper.
    /// </summary>
    public bool IsMagCritiCal(float HeroCritiCal)
    {

        // The cap is read from the table on every call.
        float MaxCirtical = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.MCRITICAL_MAX_VALUE).Value;
        // Only an upper cap is applied, and a negative chance passes through unchanged. For
        // example, a chance of 85 with a cap of 60 is rolled as 60.
        HeroCritiCal = System.Math.Min(HeroCritiCal, MaxCirtical);

        // The chance is passed with 100 as the second argument, so chances and caps are expected
        // on that same scale.
        return NrTSingleton<Teldetec.COMMON.clRandom>.Instance.IsRandomPassCheck(HeroCritiCal, 100);
    }


    /// <summary>
    /// Hit roll based on the attacker's hit rate minus the target's rate.
    /// </summary>
    public bool IsHit(float AttackHeroPhitrate, float targetHeroPhitrate)
    {
        //맞출확률 보정치
        float MinHitRate = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.MIN_PHITRATE).Value;
        float Hit = AttackHeroPhitrate;
        // The difference is capped at 100 first and then raised to MinHitRate, so the floor wins
        // if MinHitRate is ever above 100. With MinHitRate 10: 90 - 30 gives 60, 20 - 50 gives -30
        // and becomes 10, and 150 - 20 gives 130 and becomes 100.
        float hitrate = (float)System.Math.Max(System.Math.Min(100f, Hit - targetHeroPhitrate), MinHitRate);

        // The clamped rate is rolled on the same 100 scale as the critical checks.
        return NrTSingleton<Teldetec.COMMON.clRandom>.Instance.IsRandomPassCheck(hitrate, 100);
    }

    /// <summary>
    /// Physical critical roll that also counts a combo bonus.
    /// </summary>
    public bool IsCritiCal(float HeroCritiCal, float comboBuff)
    {
        float MaxCirtical = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.PCRITICAL_MAX_VALUE).Value;

        //크리셀치기 보정치
        float Cirtical = HeroCritiCal + comboBuff;
        // The combo bonus is added before the cap, so it cannot push the total past
        // PCRITICAL_MAX_VALUE. For example, 30 + 15 with a cap of 40 rolls at 40. There is no
        // lower bound.
        Cirtical = System.Math.Min(Cirtical, MaxCirtical);

        return NrTSingleton<Teldetec.COMMON.clRandom>.Instance.IsRandomPassCheck(Cirtical, 100);
    }

    /// <summary>
    /// Scales damage by an element multiplier. When either actor is null the multiplier stays at
    /// 1.0 and the damage comes back unchanged.
    /// </summary>
    public double GetElementDamage(double damage, Actor atkActor, Actor defActor)
    {
        float fElementApplyValue = 1.0f;

        //속성이 허용되는 캐릭터들에 대해서 속성상성적용
        if ( (atkActor != null) && (defActor != null) )
        {
            // Only the actors themselves are null-checked, so both must carry PlayData when they
            // are non-null.
            Teldetec.COMMON.eElementType aElementType = atkActor.PlayData.ElementType;
            Teldetec.COMMON.eElementType dElementType = defActor.PlayData.ElementType;
            // Table multiplier for the attacker's element against the defender's element.
            fElementApplyValue = NrTSingleton<TableElementInfo>.Instance.GetElementDamage(aElementType, dElementType);

            // 스킬 트리로 인한 추가 속성 상성.
            float fAddElementDamage = NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreeElementalDamageApply( atkActor );

            // The attacker's skill tree bonus is added to the multiplier, not multiplied into it.
            // For example, table 1.5 plus bonus 0.1 gives 1.6, so 100 damage becomes 160.
            fElementApplyValue += fAddElementDamage;
        }

        // The defender's skill tree is not consulted in this step; only the attacker's bonus is
        // added above.
        double ElementDamage = damage * fElementApplyValue;

        return ElementDamage;
    }

    /// <summary>
    /// Current fight power of an owned hero, built from its equipped items, hero abilities, item
    /// grade options, constellation and skill tree.
    /// </summary>
    public int GetFightPower(long i64HeroID)
    {
        // Stays 0 unless the hero kind check below passes.
        int iTotalFightPower = 0;
        // These scratch objects come from the shared pool and are filled by the inventory calls
        // below. Each one is handed back before the method returns.
        Teldetec.COMMON.clCHAR_ABILITY sCharacterAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clCHAR_ABILITY>();
        Teldetec.COMMON.clHeroInfo sHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        Teldetec.COMMON.ITEM_ABILITY sItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
        Teldetec.COMMON.clHeroConstellation sHeroConstellation = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroConstellation>();
        BattleSkillTree sBattleSkillTree = Core.Memory.ObjectPools.Acquire<BattleSkillTree>();

        //아이템
        User.Instance.ItemInventory.GetEquipItemAbility(i64HeroID, sItemAbility);

        //영웅
        User.Instance.HerosInvetory.GetHero_Ability(i64HeroID, ref sItemAbility, ref sCharacterAbility);

        //영웅정보
        User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID, ref sHeroInfo);

        // 영웅 아이템 
        BattleItemOption sBattleItemGradeOption = Core.Memory.ObjectPools.Acquire<BattleItemOption>();
        // GetHero_Ability above receives sItemAbility, so equipped item abilities must be filled
        // before it runs. Grade options are gathered separately because GetStatValue reads them
        // per stat.
        User.Instance.ItemInventory.GetEquipItemGradeOption(i64HeroID, sBattleItemGradeOption);

        // A hero info whose Kind is 0 or below skips the calculation and returns 0, but the pooled
        // objects are still released.
        if (sHeroInfo.Kind > 0)
        {
            // The character table row supplies the skill tree group that the skill tree is built
            // from.
            NrTableCharInfo sTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(sHeroInfo.Kind);

            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(i64HeroID, ref sHeroConstellation);
            // The skill tree is built from the table group, the hero's constellation and its
            // rarity, and must be set before GetStatValue reads it.
            sBattleSkillTree.SkillTreeSet( sTableCharInfo.szSkillTreeGroup, sHeroConstellation, sHeroInfo.byRarity);

            //영웅 전투력
            iTotalFightPower = GetFightPower(sHeroInfo, sItemAbility, sCharacterAbility, sBattleItemGradeOption, sBattleSkillTree);
        }

        // All six pooled objects go back after the result is computed, whichever branch was taken.
        Core.Memory.ObjectPools.Release(sCharacterAbility);
        Core.Memory.ObjectPools.Release(sItemAbility);
        Core.Memory.ObjectPools.Release(sHeroInfo);
        Core.Memory.ObjectPools.Release(sBattleItemGradeOption);
        Core.Memory.ObjectPools.Release(sBattleSkillTree);
        Core.Memory.ObjectPools.Release(sHeroConstellation);

        // The result is a plain int, so nothing pooled escapes the method.
        return iTotalFightPower;
    }

    /// <summary>
    /// Same pipeline as GetFightPower(long), except that i16Level is passed to GetHero_Ability.
    /// GetFightPowerByAddExp passes it the level reached after gaining experience.
    /// </summary>
    public int GetFightPowerByAddLevel(long i64HeroID, short i16Level)
    {
        // Stays 0 when the Kind check below fails.
        int iTotalFightPower = 0;
        Teldetec.COMMON.clCHAR_ABILITY sCharacterAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clCHAR_ABILITY>();
        Teldetec.COMMON.ITEM_ABILITY sItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
        Teldetec.COMMON.clHeroInfo sHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        Teldetec.COMMON.clHeroConstellation sHeroConstellation = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroConstellation>();
        BattleSkillTree sBattleSkillTree = Core.Memory.ObjectPools.Acquire<BattleSkillTree>();

        //영웅정보
        User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID, ref sHeroInfo);

        //아이템
        User.Instance.ItemInventory.GetEquipItemAbility(i64HeroID, sItemAbility);

        //영웅
        User.Instance.HerosInvetory.GetHero_Ability(i64HeroID, ref sItemAbility, ref sCharacterAbility, i16Level);

        // 영웅 아이템 
        BattleItemOption sBattleItemGradeOption = Core.Memory.ObjectPools.Acquire<BattleItemOption>();
        User.Instance.ItemInventory.GetEquipItemGradeOption(i64HeroID, sBattleItemGradeOption);

        // Here the hero info is fetched before the item abilities, but the Kind check and skill
        // tree steps match the other entry points.
        if (sHeroInfo.Kind > 0)
        {
            NrTableCharInfo sTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(sHeroInfo.Kind);

            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(i64HeroID, ref sHeroConstellation);
            sBattleSkillTree.SkillTreeSet( sTableCharInfo.szSkillTreeGroup, sHeroConstellation, sHeroInfo.byRarity);

            //영웅 전투력
            iTotalFightPower = GetFightPower( sHeroInfo, sItemAbility, sCharacterAbility, sBattleItemGradeOption, sBattleSkillTree );
        }

        // Every pooled object acquired above is released, including sHeroConstellation even when
        // it was never filled.
        Core.Memory.ObjectPools.Release(sCharacterAbility);
        Core.Memory.ObjectPools.Release(sItemAbility);
        Core.Memory.ObjectPools.Release(sHeroInfo);
        Core.Memory.ObjectPools.Release(sBattleItemGradeOption);
        Core.Memory.ObjectPools.Release(sBattleSkillTree);
        Core.Memory.ObjectPools.Release(sHeroConstellation);

        return iTotalFightPower;
    }

    /// <summary>
    /// Fight power with one equipped item, identified by i64ExceptItemUnique, left out of the item
    /// totals.
    /// </summary>
    public int GetFightPowerByExceptItemUnique(long i64HeroID, long i64ExceptItemUnique)
    {
        int iTotalFightPower = 0;
        Teldetec.COMMON.clCHAR_ABILITY sCharacterAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clCHAR_ABILITY>();
        Teldetec.COMMON.clHeroConstellation sHeroConstellation = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroConstellation>();
        BattleSkillTree sBattleSkillTree = Core.Memory.ObjectPools.Acquire<BattleSkillTree>();

        //아이템
        Teldetec.COMMON.ITEM_ABILITY sItemAbility = User.Instance.ItemInventory.GetEquipItemAbilityByExceptItemUnique(i64HeroID, i64ExceptItemUnique);

        //영웅
        User.Instance.HerosInvetory.GetHero_Ability(i64HeroID, ref sItemAbility, ref sCharacterAbility);

        //영웅정보
        Teldetec.COMMON.clHeroInfo sHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        // The hero info is acquired only after the item and hero ability calls; it is still
        // released with the rest.
        User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID, ref sHeroInfo);


        // 영웅 아이템 
        BattleItemOption sBattleItemGradeOption = Core.Memory.ObjectPools.Acquire<BattleItemOption>();
        // Grade options use the normal equipped variant here, not one that excludes the item.
        User.Instance.ItemInventory.GetEquipItemGradeOption(i64HeroID, sBattleItemGradeOption);

        if (sHeroInfo.Kind > 0)
        {
            NrTableCharInfo sTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(sHeroInfo.Kind);

            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(i64HeroID, ref sHeroConstellation);
            sBattleSkillTree.SkillTreeSet( sTableCharInfo.szSkillTreeGroup, sHeroConstellation, sHeroInfo.byRarity);

            //영웅 전투력
            iTotalFightPower = GetFightPower( sHeroInfo, sItemAbility, sCharacterAbility, sBattleItemGradeOption, sBattleSkillTree );
        }

        // sItemAbility in this method comes from the inventory instead of the pool, so it is not
        // among the released objects; the other five are.
        Core.Memory.ObjectPools.Release(sCharacterAbility);
        Core.Memory.ObjectPools.Release(sHeroInfo);
        Core.Memory.ObjectPools.Release(sBattleItemGradeOption);
        Core.Memory.ObjectPools.Release(sHeroConstellation);
        Core.Memory.ObjectPools.Release(sBattleSkillTree);

        return iTotalFightPower;
    }

    /// <summary>
    /// Fight power preview with _AddItem's ability stacked on top of everything currently equipped.
    /// </summary>
    public int GetFightPowerByAddItem(long i64HeroID, Teldetec.COMMON.ITEM _AddItem)
    {
        int iTotalFightPower = 0;
        Teldetec.COMMON.clCHAR_ABILITY sCharacterAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clCHAR_ABILITY>();
        Teldetec.COMMON.ITEM_ABILITY sItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
        Teldetec.COMMON.clHeroConstellation sHeroConstellation = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroConstellation>();
        BattleSkillTree sBattleSkillTree = Core.Memory.ObjectPools.Acquire<BattleSkillTree>();

        //아이템
        User.Instance.ItemInventory.GetEquipItemAbility(i64HeroID, sItemAbility);

        // Add_ABILITY adds the new item into the equipped totals before the hero ability call
        // reads them.
        sItemAbility.Add_ABILITY(_AddItem);

        //영웅
        User.Instance.HerosInvetory.GetHero_Ability(i64HeroID, ref sItemAbility, ref sCharacterAbility);

        //영웅정보
        Teldetec.COMMON.clHeroInfo sHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID, ref sHeroInfo);


        // 영웅 아이템 
        BattleItemOption sBattleItemGradeOption = Core.Memory.ObjectPools.Acquire<BattleItemOption>();
        // Grade options also go through the AddItem variant, so the previewed item counts there as
        // well.
        User.Instance.ItemInventory.GetEquipItemGradeOptionByAddItem(i64HeroID, _AddItem, sBattleItemGradeOption);

        if (sHeroInfo.Kind > 0)
        {
            NrTableCharInfo sTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(sHeroInfo.Kind);

            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(i64HeroID, ref sHeroConstellation);
            // The skill tree is built from the hero's real constellation and does not depend on
            // the previewed item.
            sBattleSkillTree.SkillTreeSet( sTableCharInfo.szSkillTreeGroup, sHeroConstellation, sHeroInfo.byRarity);

            //영웅 전투력
            iTotalFightPower = GetFightPower( sHeroInfo, sItemAbility, sCharacterAbility, sBattleItemGradeOption, sBattleSkillTree );
        }

        Core.Memory.ObjectPools.Release(sCharacterAbility);
        Core.Memory.ObjectPools.Release(sItemAbility);
        Core.Memory.ObjectPools.Release(sHeroInfo);
        Core.Memory.ObjectPools.Release(sBattleItemGradeOption);
        Core.Memory.ObjectPools.Release(sBattleSkillTree);
        Core.Memory.ObjectPools.Release(sHeroConstellation);

        return iTotalFightPower;
    }

    /// <summary>
    /// Converts gained experience into a level and then reuses GetFightPowerByAddLevel.
    /// </summary>
    public int GetFightPowerByAddExp( ref Teldetec.COMMON.clHeroInfo _HeroInfo, long i64AddExp )
    {
        // The level is looked up from current Exp plus i64AddExp at the hero's grade. _HeroInfo is
        // passed by ref but never assigned here.
        short lv = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(_HeroInfo.Exp + i64AddExp, _HeroInfo.GetGrade());

        // Only the hero ID is carried forward; the rest of the hero data is re-read from the
        // inventory inside GetFightPowerByAddLevel.
        return GetFightPowerByAddLevel(_HeroInfo.i64HeroID, lv);
    }

    /// <summary>
    /// Returns a fight power, not an ability object: the total after the inventory's change methods
    /// apply _ChangeItem in relation to i64ItemID.
    /// </summary>
    public int GetChangeEquipItemAbility(long i64HeroID, long i64ItemID, Teldetec.COMMON.ITEM _ChangeItem)
    {
        int iTotalFightPower = 0;
        Teldetec.COMMON.clCHAR_ABILITY sCharacterAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clCHAR_ABILITY>();
        Teldetec.COMMON.ITEM_ABILITY sItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
        Teldetec.COMMON.clHeroConstellation sHeroConstellation = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroConstellation>();
        BattleSkillTree sBattleSkillTree = Core.Memory.ObjectPools.Acquire<BattleSkillTree>();

        //아이템
        User.Instance.ItemInventory.GetChangeEquipItemAbility(i64HeroID, i64ItemID, _ChangeItem, sItemAbility);

        //영웅
        User.Instance.HerosInvetory.GetHero_Ability(i64HeroID, ref sItemAbility, ref sCharacterAbility);

        //영웅정보
        Teldetec.COMMON.clHeroInfo sHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID, ref sHeroInfo);


        // 영웅 아이템 
        BattleItemOption sBattleItemGradeOption = Core.Memory.ObjectPools.Acquire<BattleItemOption>();
        // Item abilities and grade options both use the change variants, so the two sources
        // describe the same equipment set.
        User.Instance.ItemInventory.GetEquipItemGradeOptionChangeEquipItemAbility(i64HeroID, i64ItemID, _ChangeItem, sBattleItemGradeOption);

        if (sHeroInfo.Kind > 0)
        {
            NrTableCharInfo sTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(sHeroInfo.Kind);

            User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(i64HeroID, ref sHeroConstellation);
            sBattleSkillTree.SkillTreeSet( sTableCharInfo.szSkillTreeGroup, sHeroConstellation, sHeroInfo.byRarity);

            //영웅 전투력
            iTotalFightPower = GetFightPower( sHeroInfo, sItemAbility, sCharacterAbility, sBattleItemGradeOption, sBattleSkillTree );
        }

        Core.Memory.ObjectPools.Release(sCharacterAbility);
        Core.Memory.ObjectPools.Release(sItemAbility);
        Core.Memory.ObjectPools.Release(sHeroInfo);
        Core.Memory.ObjectPools.Release(sBattleItemGradeOption);
        Core.Memory.ObjectPools.Release(sHeroConstellation);
        Core.Memory.ObjectPools.Release(sBattleSkillTree);

        return iTotalFightPower;
    }

	/// <summary>
	/// Adds skill-level power to the stat-based total from the kind-and-grade overload.
	/// </summary>
	public int GetFightPower(Teldetec.COMMON.clHeroInfo _HeroInfo, Teldetec.COMMON.ITEM_ABILITY _ItemAbility, Teldetec.COMMON.clCHAR_ABILITY _CharAbility, BattleItemOption _BattleItemGradeOption, BattleSkillTree _BattleSkillTree)
	{
		// A missing table row makes this base 0, but the skill levels below are still added to it.
		int iTotalPowerValue = GetFightPower(_HeroInfo.Kind, _HeroInfo.GetGrade(), _ItemAbility, _CharAbility, _BattleItemGradeOption, _BattleSkillTree);

        // The per-level weight is truncated to int by the cast, so 2.9 becomes 2.
        int i32BattlePowerValueAbilitySkill = (int)NrTSingleton<TableBattle_ConstantInfo>.Instance.GetValue( Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_SKILL_RATE );
        // The unlock row may be null, in which case no slot is skipped.
        NrTableBattle_Skill_Unlock sTableBattle_Skill_Unlock = NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock(_HeroInfo.Kind);

		// Five skill slots, indices 0 to 4.
		for( short i32DataIndex = 0; i32DataIndex < 5; i32DataIndex++ )
		{			
            // 스킬 개방 텡그
            if(sTableBattle_Skill_Unlock != null && !sTableBattle_Skill_Unlock.IsUseSkillIndexByGrade((sbyte)_HeroInfo.GetGrade(), (sbyte)i32DataIndex))
            {
                // Slots that the unlock table marks as unusable at the hero's grade add nothing.
                continue;
            }            

			// Each slot's level is unpacked from the combined i64SkillLevel and narrowed to a
			// byte.
			byte byAbilitySkillLevel = (byte)Teldetec.COMMON.COMMON_Type.GetSkillLevelByUnion( _HeroInfo.i64SkillLevel, i32DataIndex );
			// Example: slot levels 3, 2, 0, 1 and 1 with a weight of 10 add 70.
			iTotalPowerValue += ( byAbilitySkillLevel * i32BattlePowerValueAbilitySkill );
		}		

		return iTotalPowerValue;
	}

	/// <summary>
	/// Stat-based power from character kind and grade. It returns 0 when either the character row
	/// or the hero detail row is missing.
	/// </summary>
	public int GetFightPower(int i32CharKind, byte byGrade, Teldetec.COMMON.ITEM_ABILITY _ItemAbility, Teldetec.COMMON.clCHAR_ABILITY _CharAbility, BattleItemOption _BattleItemGradeOption, BattleSkillTree _BattleSkillTree)
	{
		NrTableCharInfo sTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get( i32CharKind );
		if( sTableCharInfo == null )		return 0;

		// The detail row is keyed by the character's siUnique and the grade, not by the kind
		// directly.
		NrTableHero_Detail sCharDetail = NrTSingleton<TableHero_Detail>.Instance.Get( sTableCharInfo.siUnique, byGrade );
		if( sCharDetail == null )			return 0;

		double dbMulValue = 0.0;
		double dbStatValue = 0.0;
		double dbTotalPowerValue = 0.0;

		NrTableDetatilStat_Info sDetatilStatInfo = null;
		// Walks detail stat indices 0 to 52 cast to eHERO_DETAIL_STAT; indices without a detail
		// stat table row are skipped.
		for( int i32Count=0; i32Count<53; ++i32Count )
		{
			sDetatilStatInfo = NrTSingleton<TableDetatilStat_Info>.Instance.Get( (Teldetec.COMMON.eHERO_DETAIL_STAT)i32Count );
			if( sDetatilStatInfo == null ) continue;

			dbStatValue = GetStatValue( sCharDetail, _ItemAbility, _CharAbility, _BattleItemGradeOption, _BattleSkillTree, (Teldetec.COMMON.eHERO_DETAIL_STAT)i32Count );
			// Only positive values are weighted by fFightPower. Zero adds nothing, and a negative
			// value is added unweighted and lowers the total. For example, 10 with weight 2 adds
			// 20, while -5 adds -5.
			if( dbStatValue > 0 )	dbStatValue *= sDetatilStatInfo.fFightPower;
			dbTotalPowerValue += dbStatValue;
		}

        // Attack, physical defense, magic defense and max HP from _CharAbility are then added,
        // each multiplied by its constant. The constants are read from the table here on each
        // call, not taken from the cached fields.
        dbMulValue					= NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_ATTACK_RATE       ).Value;
        // Attack comes from GetAttackValue rather than a stored field.
        dbStatValue           = _CharAbility.GetAttackValue()   ;
		dbTotalPowerValue		+= dbStatValue * dbMulValue;

        dbMulValue			    = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_PDEFENSE_RATE             ).Value;
        dbStatValue            = _CharAbility.DEFENSE		;
		dbTotalPowerValue		+= dbStatValue * dbMulValue;

        dbMulValue					= NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_MDEFENSE_RATE               ).Value ;
        dbStatValue             = _CharAbility.MAG_DEFENSE   ;
		dbTotalPowerValue		+= dbStatValue * dbMulValue;

        dbMulValue					= NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( Teldetec.COMMON.eBattleConstantType.BATTLEPOWER_HP_RATE				 ).Value ;
        dbStatValue             = _CharAbility.MaxHP		;
		dbTotalPowerValue		+= dbStatValue * dbMulValue;

		// The cast truncates toward zero, so 1234.9 becomes 1234.
		return (int)dbTotalPowerValue;
	}
		
    /// <summary>
    /// 전투력을 위한 스텟 변환
    /// </summary>
    public float GetBuffValue_A(float actorValue, float Value, float Inc, int level)
    {
        // The rate grows by Inc for each level above 1 and is read as a percentage; the result is
        // the amount added to actorValue. For example, actorValue 1000, Value 10, Inc 2 and level
        // 3 give 14 percent, so 1140 - 1000 = 140. At level 1 only Value counts, and level 0
        // subtracts one Inc.
        float fStat = (actorValue * (1f + (Value + (level - 1) * Inc) * 0.01f)) - actorValue;
        return fStat;
    }

    public float GetBuffValue_A( float Value, float Inc, int level )
    {
        // Same rate expressed as a fraction: Value 10, Inc 2 and level 3 give 0.14.
        float fStat = (Value + (level - 1) * Inc) * 0.01f;
        return fStat;
    }

    public float GetBuffValue_B(float Value, float Inc, int level)
    {
        // Same rate without the percent scaling: those inputs give 14.
        float fStat = (Value + (level - 1) * Inc);
        return fStat;
    }

	/// <summary>
	/// Builds one stat by adding the hero detail base, the equipped grade option value from
	/// TableItem_Option_Type and the skill tree value; which sources count differs from case to
	/// case. It returns 0 for a null detail and for any stat that has no case.
	/// </summary>
	public double GetStatValue( NrTableHero_Detail _HeroDetail, Teldetec.COMMON.ITEM_ABILITY _ItemAbility, Teldetec.COMMON.clCHAR_ABILITY _CharAbility, BattleItemOption _BattleItemGradeOption, BattleSkillTree _BattleSkillTree , Teldetec.COMMON.eHERO_DETAIL_STAT eHeroDetailStat)
	{
		double dbStatValue = 0.0;
		if( _HeroDetail == null )
			return dbStatValue;

        switch( eHeroDetailStat )
        {
            case Teldetec.COMMON.eHERO_DETAIL_STAT.PCRITICAL:
                {
                    dbStatValue = _HeroDetail.P_Critical;
					dbStatValue += NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_PHY_CRI_CHANCE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.PHYSICS_CRITICAL_DAMAGE_UP);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.MCRITICAL:
                {
                    dbStatValue = _HeroDetail.M_Critical;
					dbStatValue += NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_SKILL_CRI_CHANCE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.MAGIC_CRITICAL_DAMAGE_UP);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_PCRITICAL_DAMAGE:
                {
                    // Critical damage starts from a fixed 150 before bonuses, so a hero with no
                    // bonuses shows 150.
                    dbStatValue = 150;
					dbStatValue += NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_PHY_CRI_DAMAGE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.PHYSICAL_CRITICAL);
                    dbStatValue += _HeroDetail.AddPhyCriDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_MCRITICAL_DAMAGE:
                {
                    // Same fixed starting point of 150 as the physical case.
                    dbStatValue = 150;
					dbStatValue += NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_SKILL_CRI_DAMAGE);
                    dbStatValue += _HeroDetail.AddSkillCriDamage;
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.SKILL_CRITICAL);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_DAMAGE:
                {
                    dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_DAMAGE);
                    dbStatValue += _HeroDetail.AddDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.HITRATE:
                {
                    dbStatValue = _HeroDetail.P_HitRate;
					dbStatValue += NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_HIT);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.HIT_RATE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ATTACKSPEED:
                {
                    // Attack speed is derived from animation clip lengths. A missing character row
                    // or animation row leaves the value at 0.
                    NrTableCharInfo sCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_HeroDetail.i32CharKind);
                    if (sCharInfo == null)
                        break;

                    NrTableCharAniInfo sCharAni = NrTSingleton<TableCharAniInfo>.Instance.Get(sCharInfo.charKey);
                    if (sCharAni == null)
                        break;

                    float fAniTime = 0.0f;
                    int i32Count = 0;
                    string szAniPath = string.Empty;
                    float clipLength = 0.0f;
                    // Looks up clips named Attack1 to Attack5 and averages only those with a
                    // positive length.
                    for (int i32SkillSlot = 0; i32SkillSlot < 5; ++i32SkillSlot)
                    {
                        szAniPath = MelreLix.StringBuilder.StringFormat( "Attack{0}", i32SkillSlot+1 );
                        clipLength = (float)sCharAni.AniTime( szAniPath );
                        if (clipLength > 0)
                        {
                            fAniTime += clipLength;
                            i32Count += 1;
                        }                    
                    }                   
                    // Example: clips of 1.0 and 0.8 seconds with three missing give an average of
                    // 0.9; with fattack_speed 1.5 the stat is 0.6. If no clip is found, this is 0
                    // divided by 0, which is NaN in float arithmetic.
                    float fAniTimeRate = fAniTime / i32Count;
                    dbStatValue = fAniTimeRate / _HeroDetail.fattack_speed;                  
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.CRITICAL_RESIST:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_PhyCriticalResist);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.RESIST_CRITICAL_DAMAGE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.M_CRITICAL_RESIST:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_M_CriticalResist);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.MAGIC_CRITICAL_RESIST);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.PDRAIN:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_PHY_HP_DRAIN);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.PHY_HP_DRAIN);
                    dbStatValue += _HeroDetail.AddPhyHPDrain;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.MDRAIN:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_SKILL_HP_DRAIN);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.SKILL_HP_DRAIN);
					dbStatValue += _HeroDetail.AddSkillHPDrain;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.IGNORE_PDEFENSE_DAMAGE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_IGNORE_PHY_DEFENSE_DAMAGE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.IGNORE_PHY_DEFENSE_DAMAGE);
                    dbStatValue += _HeroDetail.IgnorePhyDefDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.IGNORE_MDEFENSE_DAMAGE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_IGNORE_SKILL_DEFENSE_DAMAGE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.IGNORE_SKILL_DEFENSE_DAMAGE);
                    dbStatValue += _HeroDetail.IgnoreSkillDefDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.PREFLECT_DAMAGE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_REFLECT_PHY_DAMAGE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.REFLECT_PHY_DAMAGE);
                    dbStatValue += _HeroDetail.ReflectPhyDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.MREFLECT_DAMAGE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_REFLECT_SKILL_DAMAGE);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.REFLECT_SKILL_DAMAGE);
                    dbStatValue += _HeroDetail.ReflectSkillDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_HIT_DAMAGE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_REDUCE_HIT_DAMAGE);
                    dbStatValue += _HeroDetail.ReduceHitDamage;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.EVADERATE:
                {
                    dbStatValue = _HeroDetail.P_EvadeRate;
					dbStatValue += NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_ADD_EVASION);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.EVASION);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_HIT_PCRITICAL:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_REDUCE_PHY_CRI_HIT_CHANCE);
                    dbStatValue += _HeroDetail.ReducePhyCriHitChance;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_HIT_MCRITICAL:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_REDUCE_SKILL_CRI_HIT_CHANCE);
                    dbStatValue += _HeroDetail.ReduceSkillCriHitChance;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.HP_REGEN:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_HP_REGEN);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.HP_REGEN);
                    dbStatValue += _HeroDetail.HPRegen;
                }
                break;
			case Teldetec.COMMON.eHERO_DETAIL_STAT.MOVESPEED:
				{
					// Move speed comes from the detail row alone, with no item or skill tree part.
					dbStatValue = _HeroDetail.fmove_speed;
				}
				break;
			case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENTRESIST:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_ElementResist);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENTAL_RESIST);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_HP:
                {
					// Max HP here counts only the grade option; the base HP is weighted separately
					// in the stat overload.
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_MAX_HP);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.MAT_FLAT:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_MAT_Flat);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_COOLTIME:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_REDUCE_COOLTIME);
                    dbStatValue += _HeroDetail.ReduceCoolTime;
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.REDUCE_COOLTIME);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ADDCOMBOATK:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_AdditionalComboDamage);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.COMBO_SKILL_BONUS_DAMAGE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.COMBOATKPROB:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_ComboAttackChance);
                }
                break; 
            case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_MDEFENSE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_SKILL_DEFENSE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_PDEFENSE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_PHY_DEFENSE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENTAL_DAMAGE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ItemOption_ElementalDamage);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENTAL_DAMAGE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_PROBLEM:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_REDUCE_PROBLEM);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.REDUCE_PROBLEM);
                    dbStatValue += _HeroDetail.ReduceProblem;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_PROBLEM_TIME:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.RATE_REDUCE_PROBLEM_TIME);
                    dbStatValue += _HeroDetail.ReduceProblemTime;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_SILENCE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_SILENCE);
                    dbStatValue += _HeroDetail.Resist_Silence;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_OPPRESSION:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_OPPRESSION);
                    dbStatValue += _HeroDetail.Resist_Oppression;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_KNOCKBACK:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_KNOCKBACK);
                    dbStatValue += _HeroDetail.Resist_Knockback;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_PULL:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_PULL);
                    dbStatValue += _HeroDetail.Resist_Pull;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_STUN:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_STUN);
                    dbStatValue += _HeroDetail.Resist_Stun;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_BIND:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_BIND);
                    dbStatValue += _HeroDetail.Resist_Bind;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_AIRBORNE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_AIRBORNE);
                    dbStatValue += _HeroDetail.Resist_Airborne;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_TERROR:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_TERROR);
                    dbStatValue += _HeroDetail.Resist_Terror;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_SLEEP:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_SLEEP);
                    dbStatValue += _HeroDetail.Resist_Sleep;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_SHOCK:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_SHOCK);
                    dbStatValue += _HeroDetail.Resist_Shock;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_NORECOVER:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_NORECOVER);
                    dbStatValue += _HeroDetail.Resist_Norecover;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_PROVOKE:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_PROVOKE);
                    dbStatValue += _HeroDetail.Resist_Provoke;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_DEBUFF:
                {
					dbStatValue = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType(_BattleItemGradeOption, Teldetec.COMMON.eItemOption_Type.ADD_RESIST_DEBUFF);
                    dbStatValue += _HeroDetail.Resist_Debuff;
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_FIRE:
                {
                    // The element stats come from the skill tree only.
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENT_FIRE);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_WATER:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENT_WATER);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_EARTH:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENT_EARTH);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_LIGHT:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENT_LIGHT);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_DARK:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType( Teldetec.COMMON.eSkillTreeTierType.ELEMENT_DARK);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.HIT_RECOVER_MAX_HP:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType(Teldetec.COMMON.eSkillTreeTierType.HIT_RECOVER_OF_MAX_HP);
                    // ABSORPTION_UP is added here and again under HIT_RECOVER_ABSORPTION, so that
                    // tier counts toward both stats.
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType(Teldetec.COMMON.eSkillTreeTierType.ABSORPTION_UP);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.HIT_RECOVER_MAT:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType(Teldetec.COMMON.eSkillTreeTierType.HIT_RECOVER_OF_MAT);
                }
                break;
            case Teldetec.COMMON.eHERO_DETAIL_STAT.HIT_RECOVER_ABSORPTION:
                {
                    dbStatValue = _BattleSkillTree.GetFloatBySkillTreeType(Teldetec.COMMON.eSkillTreeTierType.HIT_RECOVER_OF_ABSORPTION);
                    dbStatValue += _BattleSkillTree.GetFloatBySkillTreeType(Teldetec.COMMON.eSkillTreeTierType.ABSORPTION_UP);
                }
                break;
		}

        return dbStatValue;
	}

    /// <summary>
    /// Formats GetStatValue for display. A null detail, or a stat without a case, returns an empty
    /// string.
    /// </summary>
    public string GetStatValueString(NrTableHero_Detail _HeroDetail, Teldetec.COMMON.ITEM_ABILITY _ItemAbility, Teldetec.COMMON.clCHAR_ABILITY _CharAbility, BattleItemOption _BattleItemGradeOption, BattleSkillTree _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT eHeroDetailStat)
    {
        double dbStatValue = 0.0f;

        if (_HeroDetail != null)
        {
            dbStatValue = GetStatValue(_HeroDetail, _ItemAbility, _CharAbility, _BattleItemGradeOption, _BattleSkillTree, eHeroDetailStat);

            switch (eHeroDetailStat)
            {
                // These stats are shown with one decimal and a percent sign; for example, 12.345
                // becomes 12.3%.
                case Teldetec.COMMON.eHERO_DETAIL_STAT.PCRITICAL:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.MCRITICAL:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_PCRITICAL_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_MCRITICAL_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.HITRATE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.CRITICAL_RESIST:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.PDRAIN:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.MDRAIN:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.PREFLECT_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.MREFLECT_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_HIT_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.EVADERATE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_HIT_PCRITICAL:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_HIT_MCRITICAL:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENTRESIST:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_HP:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.MAT_FLAT:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_COOLTIME:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ADDCOMBOATK:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.M_CRITICAL_RESIST:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENTAL_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_PROBLEM_TIME:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_FIRE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_WATER:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_EARTH:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_LIGHT:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ELEMENT_DARK:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.HIT_RECOVER_MAX_HP:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.HIT_RECOVER_MAT:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.HIT_RECOVER_ABSORPTION:
                    {
                        return SetStatValueTextPercent(dbStatValue);
                    }
                // These are cast to int first, which drops the fraction (7.9 becomes 7) and
                // selects the int overload of SetStatValueText.
                case Teldetec.COMMON.eHERO_DETAIL_STAT.IGNORE_PDEFENSE_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.IGNORE_MDEFENSE_DAMAGE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.HP_REGEN:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.COMBOATKPROB:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_MDEFENSE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.INC_PDEFENSE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_SILENCE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_OPPRESSION:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_KNOCKBACK:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_PULL:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_STUN:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_BIND:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_AIRBORNE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_TERROR:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_SLEEP:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_SHOCK:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_NORECOVER:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_PROVOKE:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.RESIST_DEBUFF:
                    {
                        return SetStatValueText((int)dbStatValue);
                    }
                // These keep the fraction and use the double overload with one decimal.
                case Teldetec.COMMON.eHERO_DETAIL_STAT.MOVESPEED:
                case Teldetec.COMMON.eHERO_DETAIL_STAT.REDUCE_PROBLEM:
                    {
                        return SetStatValueText(dbStatValue);
                    }
                // Attack speed gets two decimals, so 0.6 shows as 0.60.
                case Teldetec.COMMON.eHERO_DETAIL_STAT.ATTACKSPEED:
                    {
                        return SetStatValueText_N2(dbStatValue);
                    }
            }
        }
        return string.Empty;
	}

    private string SetStatValueTextPercent(double fStatValue)
    {
		// Every formatter puts the same bracketed tag in front of the number. N1 follows the
		// current culture, so 1234.56 can appear as 1,234.6.
		return MelreLix.StringBuilder.StringFormat( "[e9dfbf]{0}%", fStatValue.ToString("N1"));
    }

    private string SetStatValueText(double fStatValue)
    {
		return MelreLix.StringBuilder.StringFormat( "[e9dfbf]{0}", fStatValue.ToString("N1"));
    }

    private string SetStatValueText_N2(double fStatValue)
    {
		// Same tag as the other formatters, with two decimals instead of one.
		return MelreLix.StringBuilder.StringFormat( "[e9dfbf]{0}", fStatValue.ToString("N2"));
    }

    private string SetStatValueText(int iStatValue)
    {
        // Integer values go through ConvertStringToMoney instead of a numeric format string.
        return MelreLix.StringBuilder.StringFormat( "[e9dfbf]{0}", MelreLix.StringUtility.ConvertStringToMoney(iStatValue));
    }
}
