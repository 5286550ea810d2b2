/*
 * Static comparison helpers that order hero cards, achievements, friends and store items for list
 * display. Most comparators take two objects, find the concrete card type from the first argument
 * only, cast both arguments to that type and compare one stat in descending order, with a rarity
 * or level tie-break. The hero-info comparators first look up slot numbers, either from the user's
 * hero inventory or from the guild war manager, so that heroes placed in a slot come before
 * unplaced ones. One static field holds a battle state type: SetBattleStateType writes it and the
 * private slot helper reads it, so the setter has to run before SortByHeroInfoLevel_HeroInfo is
 * used for any mode other than single battle. SortByHeroInfo_Leader is the exception, moving the
 * leader hero to the front of a list in place rather than comparing two items.
 */
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using foundation;

namespace MelreLix
{
    /// <summary>
    /// Holds no instance state; every member is static, and all but one return an int in the usual
    /// comparer convention: negative puts the first argument earlier, positive puts it later, zero
    /// means tie.
    /// </summary>
    public class SortUtility
    {
        /// <summary>
        /// Battle mode used by _SortBattleSlot when it asks the hero inventory for slot numbers. It
        /// starts as single battle and keeps whatever SetBattleStateType last stored for the life
        /// of the program, shared by all callers. SortByHeroInfo and SortByHeroInfoGuildWar do not
        /// read it.
        /// </summary>
        private static eBattleStateType _eBattleStateType = eBattleStateType.eBattleStateType_SingleBattle;

        /// <summary>
        /// Orders clHeroInfo values for a list: heroes with a single-battle slot come first,
        /// ordered by slot number ascending, then the rest by grade, level and Kind, each
        /// descending. This method always asks for the single-battle slot, regardless of the stored
        /// battle state type.
        /// </summary>
        public static int SortByHeroInfo(clHeroInfo _A, clHeroInfo _B)
        {
            // Zero is the value that counts as "not in a slot" in the checks below, so the
            // starting value matches the unslotted case.
            int iSlotNumA = 0;
            int iSlotNumB = 0;

            // Slot numbers come from the user's hero inventory, keyed by the hero's 64-bit ID, so
            // two entries for the same hero ID always get equal slots.
            iSlotNumA = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, _A.i64HeroID);
            iSlotNumB = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, _B.i64HeroID);

            // Slot order only matters when at least one hero has a positive slot and the two slots
            // differ; equal slots, or both zero or below, fall through to the stat comparison.
            if (iSlotNumA > 0 || iSlotNumB > 0)
                if (iSlotNumA != iSlotNumB)
                {
                    // Both heroes are slotted, so the lower slot number goes first. Negating both
                    // sides and swapping them equals comparing A to B: with A in slot 2 and B in
                    // slot 5, (-5).CompareTo(-2) is negative, so A sorts before B. Negation cannot
                    // overflow here because both values are above zero.
                    if (0 < iSlotNumA && 0 < iSlotNumB)
                        return (-iSlotNumB).CompareTo(-iSlotNumA);
                    // Only one hero has a positive slot, so comparing B to A puts the slotted one
                    // first: with A in slot 3 and B at 0, 0.CompareTo(3) is negative, so A comes
                    // first; swap them and the result is positive.
                    return iSlotNumB.CompareTo(iSlotNumA);
                }

            // Grade decides next, descending: calling CompareTo on B with A as the argument puts
            // the higher grade first. The same B-to-A pattern makes every stat comparison in this
            // class descending unless noted.
            if (_B.GetGrade() != _A.GetGrade())
                return _B.GetGrade().CompareTo(_A.GetGrade());
            // Level is only reached when grades tie, again higher level first.
            if (_B.GetLevel() != _A.GetLevel())
                return _B.GetLevel().CompareTo(_A.GetLevel());

            // Kind is the final tie-break, compared descending, so two heroes with the same grade,
            // level and Kind compare as equal.
            return _B.Kind.CompareTo(_A.Kind);
        }
        /// <summary>
        /// Orders by fight power for either UISoldierCard.SoldierInfo cards or clHeroInfo values.
        /// The type is taken from obj_a alone and obj_b is cast to the same type, so a list mixing
        /// the two types, or holding any other type, makes the cast throw InvalidCastException.
        /// </summary>
        public static int SortByHeroInfoByFightPower(object obj_a, object obj_b)
        {
            // bIsHero is computed but no branch reads it; any obj_a that is not a SoldierInfo is
            // handled by the clHeroInfo cast after the if block.
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsHero = obj_a is clHeroInfo;

            // Soldier cards compare the precomputed values in _HeroSortData rather than calling
            // methods on a hero object.
            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                // Reached only when fight powers are equal; the higher i32HeroRarity goes first,
                // and equal rarity returns zero.
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Every obj_a that is not a SoldierInfo lands here, so the explicit cast throws
            // InvalidCastException for any type other than clHeroInfo.
            clHeroInfo _cA = (clHeroInfo)obj_a;
            clHeroInfo _cB = (clHeroInfo)obj_b;

            // For clHeroInfo rarity is compared first, descending, using the byRarity field.
            if (_cB.byRarity != _cA.byRarity)
                return _cB.byRarity.CompareTo(_cA.byRarity);
            // Fight power comes second, higher first, computed by calling GetFightPower on each
            // hero.
            if (_cB.GetFightPower() != _cA.GetFightPower())
                return _cB.GetFightPower().CompareTo(_cA.GetFightPower());

            // Level is the last tie-break, descending; equal level returns zero.
            return _cB.GetLevel().CompareTo(_cA.GetLevel());
        }


        /// <summary>
        /// Typed comparer for clHeroInfo used in team editing: fight power descending, then level
        /// descending, with no slot or rarity step.
        /// </summary>
        public static int SortByHeroInfoByFightPower_TeamEdit(clHeroInfo _A, clHeroInfo _B)
        {
            // The stronger hero comes first: with B at 1200 and A at 900, 1200.CompareTo(900) is
            // positive, so A is placed after B.
            if (_B.GetFightPower() != _A.GetFightPower())
                return _B.GetFightPower().CompareTo(_A.GetFightPower());

            // Ties on fight power fall back to higher level first; heroes equal on both compare as
            // zero.
            return _B.GetLevel().CompareTo(_A.GetLevel());
        }

        /// <summary>
        /// Produces exactly the same ordering as SortByHeroInfoByFightPower_TeamEdit, fight power
        /// descending then level descending; the two are separate members so each screen can be
        /// changed on its own.
        /// </summary>
        public static int SortByHeroInfoByFightPower_DepravityTemple(clHeroInfo _A, clHeroInfo _B)
        {
            if (_B.GetFightPower() != _A.GetFightPower())
                return _B.GetFightPower().CompareTo(_A.GetFightPower());

            return _B.GetLevel().CompareTo(_A.GetLevel());
        }

        /// <summary>
        /// Like SortByHeroInfo, but slot numbers come from the guild war manager for the current
        /// user, and the tie-breaks are level then fight power rather than grade, level and Kind.
        /// </summary>
        public static int SortByHeroInfoGuildWar(clHeroInfo _A, clHeroInfo _B)
        {
            int iSlotNumA = 0;
            int iSlotNumB = 0;

            // The slot is looked up per user ID and hero ID through the guild war manager
            // singleton, so the result reflects the current user's guild war placement at the
            // moment of the comparison.
            iSlotNumA = NrTSingleton<GuildWarManager>.Instance.GetHeroSlotNumByUserID(User.Instance.UserID, _A.i64HeroID);
            iSlotNumB = NrTSingleton<GuildWarManager>.Instance.GetHeroSlotNumByUserID(User.Instance.UserID, _B.i64HeroID);

            // Same slot rule as in SortByHeroInfo: lower positive slot first, any positive slot
            // before one that is zero or less, and equal slots fall through.
            if (iSlotNumA > 0 || iSlotNumB > 0)
                if (iSlotNumA != iSlotNumB)
                {
                    if (0 < iSlotNumA && 0 < iSlotNumB)
                        return (-iSlotNumB).CompareTo(-iSlotNumA);
                    return iSlotNumB.CompareTo(iSlotNumA);
                }

            // Level decides before fight power here, the reverse of the team edit comparers: a
            // level 40 hero sorts ahead of a level 35 hero even if the level 35 hero is stronger.
            if (_B.GetLevel() != _A.GetLevel())
                return _B.GetLevel().CompareTo(_A.GetLevel());
            // Fight power descending is the final key; equal fight power returns zero.
            return _B.GetFightPower().CompareTo(_A.GetFightPower());
        }

        /// <summary>
        /// Stores the mode that _SortBattleSlot uses for every later comparison until it is called
        /// again. Because the field is static, one screen's setting stays in effect for any other
        /// caller.
        /// </summary>
        public static void SetBattleStateType(eBattleStateType battleStateType)
        {
            _eBattleStateType = battleStateType;
        }

        /// <summary>
        /// Shared slot step for comparers that take bare hero IDs. It returns true with the
        /// ordering in compare when slot numbers settle the pair, and false with compare set to
        /// zero when the caller must go on to its own keys.
        /// </summary>
        private static bool _SortBattleSlot(long heroID_A, long heroID_B, out int compare)
        {
            // Both lookups use the stored _eBattleStateType, so the same pair of heroes can order
            // differently after SetBattleStateType changes the mode.
            var slotA = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(_eBattleStateType, heroID_A);
            var slotB = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(_eBattleStateType, heroID_B);

            // Slots matter only when at least one is positive and the two differ; otherwise the
            // method reports no decision.
            if (slotA > 0 || slotB > 0)
                if (slotA != slotB)
                {
                    // Both heroes are slotted: the lower slot number comes first, as in
                    // SortByHeroInfo.
                    if (0 < slotA && 0 < slotB)
                    {
                        // Same negate-and-swap comparison: slot 1 against slot 4 gives
                        // (-4).CompareTo(-1), which is negative, so hero A with slot 1 sorts
                        // first.
                        compare = (-slotB).CompareTo(-slotA);
                        return true;
                    }
                    // Exactly one side has a positive slot; comparing B's slot to A's puts the
                    // slotted hero ahead of the unslotted one.
                    compare = slotB.CompareTo(slotA);
                    return true;
                }

            // The out parameter must be assigned on every path; zero here means the slots gave no
            // order and the caller's own keys decide.
            compare = 0;
            return false;
        }

        /// <summary>
        /// Orders hero cards by MaxHP descending, with the higher rarity first on ties. Seven card
        /// types are handled, all read through their _HeroSortData member; the type is chosen by
        /// testing obj_a only.
        /// </summary>
        public static int SortByHeroInfoLife(object obj_a, object obj_b)
        {
            // Each flag tests only obj_a. obj_b is assumed to be of the same type and is cast
            // without a check, so a pair of different card types throws InvalidCastException on
            // the second cast.
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            // Every branch below repeats the same two steps on a different card type. A change to
            // the ordering has to be made in each branch, and in the fallback after them, to keep
            // all card types consistent.
            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                // Higher MaxHP first: 5400 against 4800 puts the 5400 card earlier.
                if (_B._HeroSortData.MaxHP != _A._HeroSortData.MaxHP)
                    return _B._HeroSortData.MaxHP.CompareTo(_A._HeroSortData.MaxHP);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.MaxHP != _A._HeroSortData.MaxHP)
                    return _B._HeroSortData.MaxHP.CompareTo(_A._HeroSortData.MaxHP);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.MaxHP != _A._HeroSortData.MaxHP)
                    return _B._HeroSortData.MaxHP.CompareTo(_A._HeroSortData.MaxHP);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.MaxHP != _A._HeroSortData.MaxHP)
                    return _B._HeroSortData.MaxHP.CompareTo(_A._HeroSortData.MaxHP);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.MaxHP != _A._HeroSortData.MaxHP)
                    return _B._HeroSortData.MaxHP.CompareTo(_A._HeroSortData.MaxHP);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.MaxHP != _A._HeroSortData.MaxHP)
                    return _B._HeroSortData.MaxHP.CompareTo(_A._HeroSortData.MaxHP);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Every obj_a that matched none of the six types is treated as a HeroSkillCardInfo;
            // any other type makes this cast throw InvalidCastException.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.MaxHP != _skillA._HeroSortData.MaxHP)
                return _skillB._HeroSortData.MaxHP.CompareTo(_skillA._HeroSortData.MaxHP);
            // Rarity descending breaks the MaxHP tie here too; equal rarity returns zero, leaving
            // those cards in whatever order the sort algorithm leaves them.
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }
        /// <summary>
        /// Same type dispatch and tie-break as SortByHeroInfoLife, with MagicDef as the main key,
        /// compared descending.
        /// </summary>
        public static int SortByHeroInfoMagicDef(object obj_a, object obj_b)
        {
            // As in the other comparers, only obj_a is type-tested, so both arguments must be of
            // the same card type.
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.MagicDef != _A._HeroSortData.MagicDef)
                    return _B._HeroSortData.MagicDef.CompareTo(_A._HeroSortData.MagicDef);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.MagicDef != _A._HeroSortData.MagicDef)
                    return _B._HeroSortData.MagicDef.CompareTo(_A._HeroSortData.MagicDef);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.MagicDef != _A._HeroSortData.MagicDef)
                    return _B._HeroSortData.MagicDef.CompareTo(_A._HeroSortData.MagicDef);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.MagicDef != _A._HeroSortData.MagicDef)
                    return _B._HeroSortData.MagicDef.CompareTo(_A._HeroSortData.MagicDef);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.MagicDef != _A._HeroSortData.MagicDef)
                    return _B._HeroSortData.MagicDef.CompareTo(_A._HeroSortData.MagicDef);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.MagicDef != _A._HeroSortData.MagicDef)
                    return _B._HeroSortData.MagicDef.CompareTo(_A._HeroSortData.MagicDef);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Fallback for every other type: the argument is cast to HeroSkillCardInfo, which
            // throws if it is some other type.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.MagicDef != _skillA._HeroSortData.MagicDef)
                return _skillB._HeroSortData.MagicDef.CompareTo(_skillA._HeroSortData.MagicDef);
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }
        /// <summary>
        /// Same type dispatch as the other stat comparers, ordering by Defence descending and then
        /// rarity descending.
        /// </summary>
        public static int SortByHeroInfoDefence(object obj_a, object obj_b)
        {
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.Defence != _A._HeroSortData.Defence)
                    return _B._HeroSortData.Defence.CompareTo(_A._HeroSortData.Defence);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.Defence != _A._HeroSortData.Defence)
                    return _B._HeroSortData.Defence.CompareTo(_A._HeroSortData.Defence);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.Defence != _A._HeroSortData.Defence)
                    return _B._HeroSortData.Defence.CompareTo(_A._HeroSortData.Defence);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.Defence != _A._HeroSortData.Defence)
                    return _B._HeroSortData.Defence.CompareTo(_A._HeroSortData.Defence);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.Defence != _A._HeroSortData.Defence)
                    return _B._HeroSortData.Defence.CompareTo(_A._HeroSortData.Defence);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.Defence != _A._HeroSortData.Defence)
                    return _B._HeroSortData.Defence.CompareTo(_A._HeroSortData.Defence);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Fallback cast to the skill card type, reached for every obj_a that is none of the
            // six types checked above.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.Defence != _skillA._HeroSortData.Defence)
                return _skillB._HeroSortData.Defence.CompareTo(_skillA._HeroSortData.Defence);
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }
        /// <summary>
        /// Moves each card whose hero ID equals the user's leader hero ID to index 0 of the list,
        /// in place; the other items keep their relative order and nothing is returned. Call it
        /// after sorting, since a later sort would move the leader card again.
        /// </summary>
        public static void SortByHeroInfo_Leader(List<Object> listObject)
        {
            // The flags are declared outside the loop but reassigned for every element, so each
            // item is classified on its own; this method, unlike the comparers, tolerates a list
            // mixing the handled card types.
            bool bIsSoldierInfo = false;
            bool bIsConst = false;
            bool bIsCamp = false;
            bool bIsSmithy = false;
            bool bIsGuildPeopleList = false;
            bool bIsFriend = false;

            // Count is read on every pass. RemoveAt followed by Insert leaves it unchanged, so the
            // loop still visits every element exactly once.
            for (int i = 0; i < listObject.Count; i++)
            {
                // Moving the item at i to index 0 shifts items 0 to i-1 up by one, so the slot at
                // i then holds an item already visited and the next index, i+1, still holds the
                // next unvisited item. With [x, y, L, z], L moves to give [L, x, y, z] and the
                // loop goes on to z.
                bIsSoldierInfo = listObject[i] is UISoldierCard.SoldierInfo;
                bIsConst = listObject[i] is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
                bIsCamp = listObject[i] is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
                bIsSmithy = listObject[i] is UISmithy_HeroEquipInfo.clEquipItemInfo;
                bIsGuildPeopleList = listObject[i] is UIGuildPeoples_List.clGuildPeople;
                bIsFriend = listObject[i] is UIBattleTeam_FriendsList.clFriendInfo;

                // Each branch casts to one card type and compares its hero ID with the leader's;
                // only the type of the cast differs between branches.
                if (bIsSoldierInfo == true)
                {
                    UISoldierCard.SoldierInfo _sortHeroInfo = (UISoldierCard.SoldierInfo)listObject[i];
                    // The leader ID is fetched from User.Instance for every element. If several
                    // cards carry the leader ID, each is moved in turn, and the last one found
                    // ends up at index 0.
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        // The item is saved before RemoveAt so it can be reinserted; removing it
                        // first and then inserting it at 0 keeps the list length unchanged.
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
                else if (bIsConst == true)
                {
                    UIHeroManagement_ConstellationCard.ConstellationCardInfo _sortHeroInfo = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)listObject[i];
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
                else if (bIsCamp == true)
                {
                    UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _sortHeroInfo = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)listObject[i];
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
                else if (bIsSmithy == true)
                {
                    UISmithy_HeroEquipInfo.clEquipItemInfo _sortHeroInfo = (UISmithy_HeroEquipInfo.clEquipItemInfo)listObject[i];
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
                else if (bIsGuildPeopleList == true)
                {
                    UIGuildPeoples_List.clGuildPeople _sortHeroInfo = (UIGuildPeoples_List.clGuildPeople)listObject[i];
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
                else if (bIsFriend == true)
                {
                    UIBattleTeam_FriendsList.clFriendInfo _sortHeroInfo = (UIBattleTeam_FriendsList.clFriendInfo)listObject[i];
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
                else
                {
                    // Any element that is none of the six checked types is cast to
                    // HeroSkillCardInfo; an element of some other type makes this cast throw
                    // InvalidCastException.
                    UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _sortHeroInfo = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)listObject[i];
                    if (_sortHeroInfo._HeroSortData.i64HeroID == User.Instance.GetLeaderHeroID())
                    {
                        Object _obj = listObject[i];
                        listObject.RemoveAt(i);
                        listObject.Insert(0, _obj);
                    }
                }
            }
        }

        /// <summary>
        /// Comparison form of the leader rule: a card whose hero is the user's leader sorts before
        /// every other card, and any pair in which neither card is the leader compares as equal.
        /// </summary>
        public static int SortByHeroInfoLeader(object obj_a, object obj_b)
        {
            // Five types are tested here. Any obj_a that is none of them goes to the skill card
            // cast at the end of the method.
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                // The IDs must differ so that a card compared with itself, or two cards for the
                // same hero, give zero and the comparison stays consistent. If A is the leader and
                // B is not, A goes first with -1.
                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _A._HeroSortData.i64HeroID)
                    return -1;
                // Mirror case: B is the leader, so A goes after it with 1.
                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _B._HeroSortData.i64HeroID)
                    return 1;
                // Neither card is the leader, so this comparer gives no order between them; their
                // final order depends on the sort algorithm or on a comparer applied earlier.
                return 0;
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _A._HeroSortData.i64HeroID)
                    return -1;
                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _B._HeroSortData.i64HeroID)
                    return 1;
                return 0;
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _A._HeroSortData.i64HeroID)
                    return -1;
                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _B._HeroSortData.i64HeroID)
                    return 1;
                return 0;
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _A._HeroSortData.i64HeroID)
                    return -1;
                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _B._HeroSortData.i64HeroID)
                    return 1;
                return 0;
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _A._HeroSortData.i64HeroID)
                    return -1;
                if (_A._HeroSortData.i64HeroID != _B._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _B._HeroSortData.i64HeroID)
                    return 1;
                return 0;
            }

            // Fallback cast for any other obj_a type, followed by the same leader checks as the
            // branches above.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillA._HeroSortData.i64HeroID != _skillB._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _skillA._HeroSortData.i64HeroID)
                return -1;
            if (_skillA._HeroSortData.i64HeroID != _skillB._HeroSortData.i64HeroID && User.Instance.GetLeaderHeroID() == _skillB._HeroSortData.i64HeroID)
                return 1;
            return 0;
        }
        /// <summary>
        /// Same type dispatch as the other stat comparers, ordering by Attack descending with
        /// rarity descending as the tie-break.
        /// </summary>
        public static int SortByHeroInfoAttack(object obj_a, object obj_b)
        {
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.Attack != _A._HeroSortData.Attack)
                    return _B._HeroSortData.Attack.CompareTo(_A._HeroSortData.Attack);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.Attack != _A._HeroSortData.Attack)
                    return _B._HeroSortData.Attack.CompareTo(_A._HeroSortData.Attack);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.Attack != _A._HeroSortData.Attack)
                    return _B._HeroSortData.Attack.CompareTo(_A._HeroSortData.Attack);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.Attack != _A._HeroSortData.Attack)
                    return _B._HeroSortData.Attack.CompareTo(_A._HeroSortData.Attack);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.Attack != _A._HeroSortData.Attack)
                    return _B._HeroSortData.Attack.CompareTo(_A._HeroSortData.Attack);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.Attack != _A._HeroSortData.Attack)
                    return _B._HeroSortData.Attack.CompareTo(_A._HeroSortData.Attack);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Every obj_a not matched above is cast to the skill card type; this cast throws for
            // any other type.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.Attack != _skillA._HeroSortData.Attack)
                return _skillB._HeroSortData.Attack.CompareTo(_skillA._HeroSortData.Attack);
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }

        /// <summary>
        /// Orders cards by Level descending and then by rarity descending, using the same seven-way
        /// type dispatch. This differs from SortByHeroInfoLevel_HeroInfo, which sorts ascending and
        /// takes bare sort data.
        /// </summary>
        public static int SortByHeroInfoLevel(object obj_a, object obj_b)
        {
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.Level != _A._HeroSortData.Level)
                    return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.Level != _A._HeroSortData.Level)
                    return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.Level != _A._HeroSortData.Level)
                    return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.Level != _A._HeroSortData.Level)
                    return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.Level != _A._HeroSortData.Level)
                    return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.Level != _A._HeroSortData.Level)
                    return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Fallback for any obj_a that matched none of the six types: both values are cast to
            // the skill card type.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.Level != _skillA._HeroSortData.Level)
                return _skillB._HeroSortData.Level.CompareTo(_skillA._HeroSortData.Level);
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }

        /// <summary>
        /// Orders cards by the byGrade field descending, then rarity descending, with the same type
        /// dispatch as the other stat comparers.
        /// </summary>
        public static int SortByHeroInfoGrade(object obj_a, object obj_b)
        {
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.byGrade != _A._HeroSortData.byGrade)
                    return _B._HeroSortData.byGrade.CompareTo(_A._HeroSortData.byGrade);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.byGrade != _A._HeroSortData.byGrade)
                    return _B._HeroSortData.byGrade.CompareTo(_A._HeroSortData.byGrade);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.byGrade != _A._HeroSortData.byGrade)
                    return _B._HeroSortData.byGrade.CompareTo(_A._HeroSortData.byGrade);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.byGrade != _A._HeroSortData.byGrade)
                    return _B._HeroSortData.byGrade.CompareTo(_A._HeroSortData.byGrade);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.byGrade != _A._HeroSortData.byGrade)
                    return _B._HeroSortData.byGrade.CompareTo(_A._HeroSortData.byGrade);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.byGrade != _A._HeroSortData.byGrade)
                    return _B._HeroSortData.byGrade.CompareTo(_A._HeroSortData.byGrade);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            // Remaining case: both arguments are cast to the skill card type, which throws if
            // obj_a is of some other type.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.byGrade != _skillA._HeroSortData.byGrade)
                return _skillB._HeroSortData.byGrade.CompareTo(_skillA._HeroSortData.byGrade);
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }

        /// <summary>
        /// Reverses the usual keys: rarity is the main key, descending, and fight power descending
        /// breaks ties, so a higher-rarity card stays ahead even when it is weaker.
        /// </summary>
        public static int SortByHeroInfoRarity(object obj_a, object obj_b)
        {
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                // Higher i32HeroRarity first; for example rarity 5 sorts before rarity 4 whatever
                // their fight power.
                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
                // Only cards of equal rarity reach this line; the stronger card goes first, and
                // equal fight power returns zero.
                return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
                return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
                return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
                return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
                return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.i32HeroRarity != _A._HeroSortData.i32HeroRarity)
                    return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
                return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
            }

            // Fallback cast for every unmatched obj_a, applying the same rarity-then-fight-power
            // order.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.i32HeroRarity != _skillA._HeroSortData.i32HeroRarity)
                return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
            return _skillB._HeroSortData.FightPower.CompareTo(_skillA._HeroSortData.FightPower);
        }

        /// <summary>
        /// Takes HERO_SORT_DATA values directly rather than UI cards. It orders heroes by battle
        /// slot through _SortBattleSlot, then by level and rarity, both ascending, so lower levels
        /// come first, unlike the descending card comparers.
        /// </summary>
        public static int SortByHeroInfoLevel_HeroInfo(object obj_a, object obj_b)
        {
            // Both arguments are cast straight to HERO_SORT_DATA, so any other type throws
            // InvalidCastException.
            Teldetec.COMMON.HERO_SORT_DATA _A = (Teldetec.COMMON.HERO_SORT_DATA)obj_a;
            Teldetec.COMMON.HERO_SORT_DATA _B = (Teldetec.COMMON.HERO_SORT_DATA)obj_b;

            // The value is a placeholder; _SortBattleSlot always assigns compare through its out
            // parameter.
            int compare = 0;
            // When slots decide the pair, heroes in a slot for the current battle state type come
            // first, lowest slot number first. The result therefore depends on the last
            // SetBattleStateType call.
            if (_SortBattleSlot(_A.i64HeroID, _B.i64HeroID, out compare))
            {
                return compare;
            }

            // Ascending: a level 10 hero sorts before a level 25 hero, because 10.CompareTo(25) is
            // negative.
            if (_A.Level != _B.Level)
                return _A.Level.CompareTo(_B.Level);

            // Equal levels fall back to rarity ascending, and equal rarity returns zero.
            return _A.i32HeroRarity.CompareTo(_B.i32HeroRarity);
        }

        /// <summary>
        /// Orders cards by fight power descending with rarity descending as the tie-break, using
        /// the same seven-way type dispatch. The SoldierInfo branch gives the same order as the
        /// soldier branch of SortByHeroInfoByFightPower.
        /// </summary>
        public static int SortByHeroInfoFightPower(object obj_a, object obj_b)
        {
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;
            bool bIsCamp = obj_a is UILobby_Camp_AddHero_Info.clCamp_AddHero_Info;
            bool bIsSmithy = obj_a is UISmithy_HeroEquipInfo.clEquipItemInfo;
            bool bIsGuildPeopleList = obj_a is UIGuildPeoples_List.clGuildPeople;
            bool bIsFriend = obj_a is UIBattleTeam_FriendsList.clFriendInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsCamp == true)
            {
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _A = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_a;
                UILobby_Camp_AddHero_Info.clCamp_AddHero_Info _B = (UILobby_Camp_AddHero_Info.clCamp_AddHero_Info)obj_b;

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsSmithy == true)
            {
                UISmithy_HeroEquipInfo.clEquipItemInfo _A = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_a;
                UISmithy_HeroEquipInfo.clEquipItemInfo _B = (UISmithy_HeroEquipInfo.clEquipItemInfo)obj_b;

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsGuildPeopleList == true)
            {
                UIGuildPeoples_List.clGuildPeople _A = (UIGuildPeoples_List.clGuildPeople)obj_a;
                UIGuildPeoples_List.clGuildPeople _B = (UIGuildPeoples_List.clGuildPeople)obj_b;

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }
            else if (bIsFriend == true)
            {
                UIBattleTeam_FriendsList.clFriendInfo _A = (UIBattleTeam_FriendsList.clFriendInfo)obj_a;
                UIBattleTeam_FriendsList.clFriendInfo _B = (UIBattleTeam_FriendsList.clFriendInfo)obj_b;

                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.i32HeroRarity.CompareTo(_A._HeroSortData.i32HeroRarity);
            }

            // Every other obj_a is handled as a skill card; for types outside the seven this cast
            // throws.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.FightPower != _skillA._HeroSortData.FightPower)
                return _skillB._HeroSortData.FightPower.CompareTo(_skillA._HeroSortData.FightPower);
            return _skillB._HeroSortData.i32HeroRarity.CompareTo(_skillA._HeroSortData.i32HeroRarity);
        }

        /// <summary>
        /// Orders by fight power for soldier and skill cards, but by ConstellationLv for
        /// constellation cards; all three use level descending as the tie-break. Only these three
        /// types are supported; anything else goes to the skill card cast.
        /// </summary>
        public static int SortByHeroInfoPotential(object obj_a, object obj_b)
        {
            // Two types are tested; every other obj_a, including card types that other comparers
            // handle, is cast to HeroSkillCardInfo.
            bool bIsSoldierInfo = obj_a is UISoldierCard.SoldierInfo;
            bool bIsConst = obj_a is UIHeroManagement_ConstellationCard.ConstellationCardInfo;

            if (bIsSoldierInfo == true)
            {
                UISoldierCard.SoldierInfo _A = (UISoldierCard.SoldierInfo)obj_a;
                UISoldierCard.SoldierInfo _B = (UISoldierCard.SoldierInfo)obj_b;

                // Soldier cards: stronger first, and on equal fight power the higher level goes
                // first.
                if (_B._HeroSortData.FightPower != _A._HeroSortData.FightPower)
                    return _B._HeroSortData.FightPower.CompareTo(_A._HeroSortData.FightPower);
                return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
            }
            else if (bIsConst == true)
            {
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _A = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_a;
                UIHeroManagement_ConstellationCard.ConstellationCardInfo _B = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)obj_b;

                // Constellation cards compare ConstellationLv instead of fight power, higher
                // first, then level descending on the next line.
                if (_B._HeroSortData.ConstellationLv != _A._HeroSortData.ConstellationLv)
                    return _B._HeroSortData.ConstellationLv.CompareTo(_A._HeroSortData.ConstellationLv);
                return _B._HeroSortData.Level.CompareTo(_A._HeroSortData.Level);
            }

            // The fallback uses the same keys as the soldier branch: fight power descending, then
            // level descending.
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillA = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_a;
            UIHeroManagement_HeroSkillCard.HeroSkillCardInfo _skillB = (UIHeroManagement_HeroSkillCard.HeroSkillCardInfo)obj_b;
            if (_skillB._HeroSortData.FightPower != _skillA._HeroSortData.FightPower)
                return _skillB._HeroSortData.FightPower.CompareTo(_skillA._HeroSortData.FightPower);
            return _skillB._HeroSortData.Level.CompareTo(_skillA._HeroSortData.Level);
        }

        /// <summary>
        /// Orders achievements by state and then by ascending ACHIEVEMENT_Index. States are placed
        /// NOT_COMPLETE first, any other state value in the middle, and COMPLETE last.
        /// </summary>
        public static int SortByAchievementInfo(AchievementInfo a, AchievementInfo b)
        {
            // The state checks run only when the states differ; achievements in the same state go
            // straight to the index comparison.
            if (a.info.ACHIEVEMENT_State != b.info.ACHIEVEMENT_State)
            {
                // A completed achievement goes after any achievement in a different state: with A
                // COMPLETE and B NOT_COMPLETE this returns 1, so B is listed first.
                if (a.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE) return 1;
                // Mirror case: when B is the completed one, A goes first. The COMPLETE checks run
                // before the NOT_COMPLETE checks, so COMPLETE always settles the pair first.
                if (b.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE) return -1;
                // Neither is COMPLETE at this point, so an A that is NOT_COMPLETE goes before a B
                // in any other state.
                if (a.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.NOT_COMPLETE) return -1;
                // B is NOT_COMPLETE and A holds some other state, so A goes after B. If neither
                // state is COMPLETE or NOT_COMPLETE, no check matches and the index comparison
                // below decides.
                if (b.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.NOT_COMPLETE) return 1;
            }

            // Within the same state, or between two states matched by none of the checks, the
            // lower ACHIEVEMENT_Index comes first.
            return a.info.ACHIEVEMENT_Index.CompareTo(b.info.ACHIEVEMENT_Index);
        }

        // 접속상태 -> 레벨순
        public static int SortByFriendInfoOnlineAndLevel(object obj_a, object obj_b)
        {
            // 온라인 상태에 따른 순서
            UIFriendListItem.FriendItemInfo _A = (UIFriendListItem.FriendItemInfo)obj_a;
            // Both arguments are cast to UIFriendListItem.FriendItemInfo, so any other type throws
            // InvalidCastException.
            UIFriendListItem.FriendItemInfo _B = (UIFriendListItem.FriendItemInfo)obj_b;
            // The larger CurrentLocation value goes first, followed by LeaderLevel descending and
            // then FriendID descending. Two entries with the same FriendID and the same other
            // values compare as equal.
            if (_B.FriendInfo.CurrentLocation != _A.FriendInfo.CurrentLocation)
                return _B.FriendInfo.CurrentLocation.CompareTo(_A.FriendInfo.CurrentLocation);

            // 그 다음 레벨 순서
            if (_B.FriendInfo.LeaderLevel != _A.FriendInfo.LeaderLevel)
                return _B.FriendInfo.LeaderLevel.CompareTo(_A.FriendInfo.LeaderLevel);

            // 최종 인덱스
            return _B.FriendInfo.FriendID.CompareTo(_A.FriendInfo.FriendID);
        }

        // 실버 상점 구매 제한 아이템은 맨 뒤로 보낸다.
        public static int SortByStoreItemByPurchaseLImit(object obj_a, object obj_b)
        {
            // Both store items are cast to UIIndoorStoreItem.clStoreItemInfo; any other type
            // throws InvalidCastException.
            UIIndoorStoreItem.clStoreItemInfo _A = (UIIndoorStoreItem.clStoreItemInfo)obj_a;
            UIIndoorStoreItem.clStoreItemInfo _B = (UIIndoorStoreItem.clStoreItemInfo)obj_b;
            // When both items are purchasable, or both are not, i32ShowOrder decides in ascending
            // order: show order 3 comes before show order 7. Each group therefore keeps its
            // configured display order.
            if (_A.IsEnableProduct == _B.IsEnableProduct)
                return _A._Item_Store.i32ShowOrder.CompareTo(_B._Item_Store.i32ShowOrder);
            // Here the flags differ, so exactly one item is not purchasable; if it is A, returning
            // 1 moves A after B.
            if (false == _A.IsEnableProduct)
                return 1;
            // Mirror case: B is the item that cannot be bought, so A goes first with -1.
            if (false == _B.IsEnableProduct)
                return -1;
            return 0;
        }
    }
}
