/*
 * Defines the pooled request, reply and notice message classes for the game protocol. They cover
 * guild war defense and battle, rune equipping, composing, evolving and selling, hero level,
 * unlock and sub-data changes, shop and schedule info, and a few server and GM commands. Each
 * class implements IPoolable and keeps its data in public fields. Arrays and nested objects are
 * allocated once, by field initializers or constructors. OnAcquire writes the fields back to their
 * starting values and resets nested objects in place rather than replacing them, while OnRelease
 * is empty in every class.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    /// <summary>
    /// Guild war state reply with five state entries and a fixed 20-character enemy guild name
    /// buffer. The constructor must fill _GuildWar_State before OnAcquire runs, because OnAcquire
    /// calls Init on each element and an unfilled slot would throw a NullReferenceException.
    /// </summary>
    public class GS_GUILDWAR_STATE_INFO_ACK : IPoolable
    {
        public short i16WarRatingPoint_Enemy;
        public int i32SubResult;
        /// <summary>
        /// The literal 5 here also bounds the loops in the constructor and in OnAcquire, so
        /// changing this length means changing both loops too.
        /// </summary>
        public cl_GuildWar_State[] _GuildWar_State = new cl_GuildWar_State[5];
        /// <summary>
        /// Fixed buffer of 20 chars that OnAcquire zero-fills in full, so text written during an
        /// earlier use does not survive into the next one.
        /// </summary>
        public char[] strGuildName_Enemy = new char[20];
        public int i32Result = -1;

        public GS_GUILDWAR_STATE_INFO_ACK()
        {
            for (int i = 0; i < 5; i++) _GuildWar_State[i] = new cl_GuildWar_State();
        }

        /// <summary>
        /// Resets the nested state entries in place through Init instead of allocating new ones, so
        /// the five objects created by the constructor are reused for the whole life of the
        /// instance.
        /// </summary>
        public void OnAcquire()
        {
            for (int i = 0; i < 5; i++) _GuildWar_State[i].Init();
            for (int i = 0; i < 20; i++) strGuildName_Enemy[i] = (char)0;
            i16WarRatingPoint_Enemy = 0;
            // Result starts at -1 both in the field initializer and here, so a new instance and a
            // reused one begin with the same value.
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Defense placement request holding a war id, a position index and three 7-element arrays.
    /// </summary>
    public class GS_GUILDWAR_DEFENSE_SET_REQ : IPoolable
    {
        /// <summary>
        /// 길드전 ID
        /// </summary>
        public short i16WarID;
        /// <summary>
        /// 대표 char의 위치 index
        /// </summary>
        public byte byPosIndex;

        /// <summary>
        /// 7개의 영웅 UID
        /// </summary>
        public long[] i64HeroID = new long[7];
        /// <summary>
        /// i64HeroID, i32CharKind and i32FightPower all have length 7, and OnAcquire clears all
        /// three in one loop bounded by 7. Resizing one of them means resizing all three and that
        /// loop bound.
        /// </summary>
        public int[] i32CharKind = new int[7];
        public int[] i32FightPower = new int[7];

        public void OnAcquire()
        {
            i16WarID = 0;
            byPosIndex = 0;

            // A single pass over indexes 0 to 6 zeroes the same index of each of the three arrays.
            for( int i =0; i < 7; ++i )
            {
                i64HeroID[i] = 0;
                i32CharKind[i] = 0;
                i32FightPower[i] = 0;
            }
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Reply to a defense placement, carrying one defense entry. _GuildWar_Defense is created once
    /// by its initializer and reset with Init, so any code still holding that object sees it
    /// cleared when the reply is reacquired.
    /// </summary>
    public class GS_GUILDWAR_DEFENSE_SET_ACK : IPoolable
    {
        public short i16WarID;
        public int i32SubResult;
        public cl_GuildWar_Defense _GuildWar_Defense = new cl_GuildWar_Defense();
        public int i32Result = -1;

        public void OnAcquire()
        {
            i16WarID = 0;
            _GuildWar_Defense.Init();
            i32Result = -1;
            // i32SubResult resets to 0 while i32Result resets to -1, matching their initializers
            // (0 is the default for the unset int).
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// 일단은 길드전 세트 번호 필요없이 현재 진행중인 길드전의 정보를 가져옴
    /// </summary>
    public class GS_GUILDWAR_DEFENSE_GET_REQ : IPoolable
    {
        /// <summary>
        /// Only the war id is carried, and OnAcquire sets it back to 0.
        /// </summary>
        public short i16WarID;

        public void OnAcquire()
        {
            i16WarID = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// 길드전 ID, cl_GuildWar_Defense Info 구조체 40개
    /// </summary>
    public class GS_GUILDWAR_DEFENSE_GET_ACK : IPoolable
    {
        public short i16WarID;
        public int i32SubResult;
        public cl_GuildWar_Defense[] _GuildWar_Defense = new cl_GuildWar_Defense[40];
        public int i32Result = -1;

        /// <summary>
        /// The constructor takes its loop bound from _GuildWar_Defense.Length, while OnAcquire uses
        /// the literal 40. The two agree only while the array above is created with 40 elements.
        /// </summary>
        public GS_GUILDWAR_DEFENSE_GET_ACK()
        {
            for (int i = 0; i < _GuildWar_Defense.Length; i++)
            {
                _GuildWar_Defense[i] = new cl_GuildWar_Defense();
            }
        }

        public void OnAcquire()
        {
            i16WarID = 0;
            // Each of the 40 entries is reset in place through Init, so the objects created in the
            // constructor are reused rather than reallocated.
            for(int i =0; i < 40; ++i )
                _GuildWar_Defense[i].Init();
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Request to move a defense position, naming the position being moved and the user id at the
    /// target position.
    /// </summary>
    public class GS_GUILDWAR_DEFENSE_EDIT_REQ : IPoolable
    {
        /// <summary>
        /// 길드전 ID
        /// </summary>
        public short i16WarID;
        /// <summary>
        /// 위치 변경하려는 캐릭터의 위치 index
        /// </summary>
        public byte byPosIndex_Move;
        /// <summary>
        /// 교체하려는 위치에 있는 캐릭터의 UID
        /// </summary>
        public long i64UserID_Target;

        /// <summary>
        /// Clears the war id, the move position and the target user id back to 0.
        /// </summary>
        public void OnAcquire()
        {
            i16WarID = 0;

            byPosIndex_Move = 0;
            i64UserID_Target = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Reply to the defense edit request, echoing its war id, move position and target user id and
    /// adding the two result codes.
    /// </summary>
    public class GS_GUILDWAR_DEFENSE_EDIT_ACK : IPoolable
    {
        public short i16WarID;
        public byte byPosIndex_Move;
        public long i64UserID_Target;
        public int i32SubResult;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i16WarID = 0;
            byPosIndex_Move = 0;
            i64UserID_Target = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// 길드전 ID
    /// </summary>
    public class GS_GUILDWAR_ENEMY_DEFENSE_GET_REQ : IPoolable
    {
        /// <summary>
        /// Only the war id is carried, and OnAcquire sets it back to 0.
        /// </summary>
        public short i16WarID;

        public void OnAcquire()
        {
            i16WarID = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// 상대 길드 Id, cl_GuildWar_Defense Info 구조체 40개
    /// </summary>
    public class GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK : IPoolable
    {
        /// <summary>
        /// Identifies the opposing guild by a 64-bit id, where the own-defense reply
        /// GS_GUILDWAR_DEFENSE_GET_ACK carries a 16-bit war id instead.
        /// </summary>
        public long i64EnemyGuildID;
        public int i32SubResult;
        public int i32Result = -1;

        public cl_GuildWar_Defense[] _GuildWar_Defense = new cl_GuildWar_Defense[40];

        /// <summary>
        /// Same construction as GS_GUILDWAR_DEFENSE_GET_ACK: the loop sized by Length creates all
        /// 40 entries, so the Init calls in OnAcquire never meet a null slot.
        /// </summary>
        public GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK()
        {
            for (int i = 0; i < _GuildWar_Defense.Length; i++)
            {
                _GuildWar_Defense[i] = new cl_GuildWar_Defense();
            }
        }

        /// <summary>
        /// Resets the scalar fields before the entries. The order has no effect, since none of
        /// these steps reads another field.
        /// </summary>
        public void OnAcquire()
        {
            i64EnemyGuildID = 0;
            i32Result = -1;
            i32SubResult = 0;
            for (int i = 0; i < 40; ++i)
                _GuildWar_Defense[i].Init();
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Battle start request naming the war and the position index of the battle character.
    /// </summary>
    public class GS_GUILDWAR_START_BATTLE_REQ : IPoolable
    {
        /// <summary>
        /// 길드전 ID
        /// </summary>
        public short i16WarID;
        /// <summary>
        /// 배틀 캐릭터의 위치 index
        /// </summary>
        public byte byPosIndex;

        public void OnAcquire()
        {
            i16WarID = 0;
            byPosIndex = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Battle start reply carrying only the two result codes, reset to -1 and 0.
    /// </summary>
    public class GS_GUILDWAR_START_BATTLE_ACK : IPoolable
    {
        public int i32SubResult;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }

    // reload nd table sheet
    // ID Req 없음
    /// <summary>
    /// code를 참조하여 reload 하십시요.
    /// </summary>
    public class GS_RELOAD_NDT_ACK : IPoolable
    {
        /// <summary>
        /// bReload goes back to false in OnAcquire, alongside clearing the command buffer.
        /// </summary>
        public bool bReload;
        public char[] strReloadCommand = new char[40];    // Table Sheet 명, 기본적으로 '<reload>'가 이 변수에 들어가 있다.

        public GS_RELOAD_NDT_ACK() { }

        /// <summary>
        /// Writes '\0' into all 40 chars. Other classes in this file write (char)0, which is the
        /// same character.
        /// </summary>
        public void OnAcquire()
        {
            for (int i = 0; i < 40; ++i)
                strReloadCommand[i] = '\0';

            bReload = false;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Also derives from SUB_PACKET. OnAcquire here resets only iReload and makes no call into
    /// SUB_PACKET.
    /// </summary>
    public class GS_CONTENTLIMIT_INFO_ACK : SUB_PACKET, IPoolable
    {
        public byte iReload;

        public GS_CONTENTLIMIT_INFO_ACK() { }

        public void OnAcquire()
        {
            iReload = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Same shape as GS_CONTENTLIMIT_INFO_ACK: derives from SUB_PACKET, and OnAcquire clears only
    /// its own iReload byte.
    /// </summary>
    public class GS_HERO_CONTENTLIMIT_INFO_ACK : SUB_PACKET, IPoolable
    {
        public byte iReload;

        public GS_HERO_CONTENTLIMIT_INFO_ACK() { }

        public void OnAcquire()
        {
            iReload = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Character creation request with a race byte and an attack stat byte, both cleared to 0 by
    /// OnAcquire.
    /// </summary>
    public class GS_CHARCREATE_INFO_REQ : IPoolable
    {
        public byte iHeroRace;
        public byte iAttackStat;

        public GS_CHARCREATE_INFO_REQ() { }

        public void OnAcquire()
        {
            iHeroRace = 0;
            iAttackStat = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Character creation reply. The constructor creates the eight Agit_Building entries, and
    /// OnAcquire resets them through their own OnAcquire rather than through Init as most nested
    /// types in this file are reset.
    /// </summary>
    public class GS_CHARCREATE_INFO_ACK : IPoolable
    {
        public int i32Result = -1;

        public int i32CharKind;
        public byte byPortrait;
        /// <summary>
        /// i16UserSubDataType and i64UserSubDataValue share length 10 and are cleared by one loop
        /// bounded by 10, so both arrays and the loop must change together.
        /// </summary>
        public short[] i16UserSubDataType = new short[10];
        public long[] i64UserSubDataValue = new long[10];
        public Agit_Building[] _Agit_Building = new Agit_Building[8];
        public long i64Iron;
        public long i64Wood;

        public GS_CHARCREATE_INFO_ACK()
        {
            // Fills all eight building slots up front. Without this, the OnAcquire loop would
            // dereference null entries.
            for (int i = 0; i < 8; i++) _Agit_Building[i] = new Agit_Building();
        }

        public void OnAcquire()
        {
            i32Result = -1;

            i32CharKind = 0;
            byPortrait = 0;
            for (int i = 0; i < 10; i++)
            {
                i16UserSubDataType[i] = 0;
                i64UserSubDataValue[i] = 0;
            }
            for (int i = 0; i < 8; i++) _Agit_Building[i].OnAcquire();
            i64Iron = 0;
            i64Wood = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Item use reply carrying a nested action power object, item identifiers, an inventory slot,
    /// and the item count before use, the amount used and the current count.
    /// </summary>
    public class GS_ITEM_USE_WILL_ACK : IPoolable
    {
        /// <summary>
        /// Created once by its initializer and reset through its own OnAcquire in this class's
        /// OnAcquire, not replaced.
        /// </summary>
        public Teldetec.COMMON.ACTIONPOWER _ActionPower = new Teldetec.COMMON.ACTIONPOWER();      // 행동력
        public byte byActionPowType;
        public long ItemSerialNumber;
        public long i64BeforeItemNum;
        public long i64UseItemNum;
        public long i64CurrentItemNum;
        public long ItemUnique;
        public short ItemInvSlot;
        public int i32Result = -1;

        public GS_ITEM_USE_WILL_ACK() { }

        public void OnAcquire()
        {
            byActionPowType = 0;
            ItemSerialNumber = 0;
            i64BeforeItemNum = 0;
            i64UseItemNum = 0;
            i64CurrentItemNum = 0;
            ItemUnique = 0;
            ItemInvSlot = 0;
            _ActionPower.OnAcquire();
            // i32Result is reset last, after the nested object. No step depends on another, so the
            // order does not matter.
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero level request carrying a hero id plus current and added values for two separate tracks,
    /// level experience and rank experience. OnAcquire zeroes all five fields.
    /// </summary>
    public class GS_HERO_LEVEL_SET_REQ : IPoolable
    {
        /// <summary>
        /// 캐릭터 UID
        /// </summary>
        public long i64HeroID;
        /// <summary>
        /// 캐릭터 경험치
        /// </summary>
        public long i64CurExp;
        /// <summary>
        /// 현재 획득 경험치
        /// </summary>
        public long i64AddExp;
        //----------------------------------------------------------
        /// <summary>
        /// 캐릭터 승급 경험치
        /// </summary>
        public long i64CurRankExp;
        /// <summary>
        /// 현재 획득 경험치
        /// </summary>
        public long i64AddRankExp;

        public void OnAcquire()
        {
            // All five 64-bit fields return to 0, so an unset track sends zeros.
            i64HeroID = 0;
            i64CurExp = 0;
            i64AddExp = 0;
            i64CurRankExp = 0;
            i64AddRankExp = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero level reply echoing the hero id and experience values and returning the remaining
    /// experience, level and grade.
    /// </summary>
    public class GS_HERO_LEVEL_SET_ACK : IPoolable
    {
        /// <summary>
        /// 캐릭터 UID
        /// </summary>
        public long i64HeroID;

        /// <summary>
        /// Carries no summary of its own and is cleared to 0 with the others in OnAcquire.
        /// </summary>
        public long i64CurExp;
        /// <summary>
        /// 캐릭터 경험치
        /// </summary>
        public long i64AddExp;

        /// <summary>
        /// 더해진 경험치후 잔여 경험치
        /// </summary>
        public long i64AfterExp;
        /// <summary>
        /// 변경된 캐릭터 레벨값
        /// </summary>
        public short i16Level;

        /// <summary>
        /// 변경된 캐릭터 승급값
        /// </summary>
        public byte byGrade;
        public int i32Result = -1;

        public void OnAcquire()
        {
            // Resets every field, including the 16-bit level and the byte grade, with i32Result
            // set back to -1.
            i64HeroID = 0;
            i64CurExp = 0;
            i64AddExp = 0;
            i32Result = -1;
            i64AfterExp = 0;
            i16Level = 0;
            byGrade = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// User level notice with experience, a level-up flag and one paired sub-data type and value.
    /// </summary>
    public class GS_USER_LEVEL_INFO_ACK : IPoolable
    {
        /// <summary>
        /// 캐릭터 경험치
        /// </summary>
        public long i64UserExp;
        public bool bIsUserLevelUp;
        public short i16UserSubDataType;
        public long i64UserSubDataValue;

        public void OnAcquire()
        {
            i64UserExp = 0;
            bIsUserLevelUp = false;     // false : 유저 경험치획득에 의한 레벨업(가챠에 의한 레벨업의 경우 true)
            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
        }

        public void OnRelease()
        {
        }
    }

    // 서버 오픈
    public class GS_GM_SERVER_OPEN_ACK : IPoolable
    {
        /// <summary>
        /// This class names its result field result rather than i32Result, but it also starts at -1
        /// and is reset to -1.
        /// </summary>
        public int result = -1;
        public short i16ServerOpen;

        public GS_GM_SERVER_OPEN_ACK() { }

        public void OnAcquire()
        {
            result = -1;
            // i16ServerOpen returns to 0 on acquire.
            i16ServerOpen = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Derives from SUB_PACKET and carries only a result code here, reset to -1 without touching
    /// SUB_PACKET.
    /// </summary>
    public class GS_RUNE_EQUIP_INFO_ACK : SUB_PACKET, IPoolable
    {
        public int i32Result = -1;

        public GS_RUNE_EQUIP_INFO_ACK() { }

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    // 룬 인벤리스트
    public class GS_RUNE_INVLIST_ACK : SUB_PACKET, IPoolable
    {
        /// <summary>
        /// As in GS_RUNE_EQUIP_INFO_ACK, only this result code is reset. Nothing inherited from
        /// SUB_PACKET is cleared here.
        /// </summary>
        public int i32Result = -1;

        public GS_RUNE_INVLIST_ACK() { }

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune slot equip request for one inventory page with four rune entries, created in the
    /// constructor and reset with Init.
    /// </summary>
    public class GS_RUNE_SLOT_EQUIP_REQ : IPoolable
    {
        public short i16InvPage;
        public Teldetec.COMMON.CRUNE_PACKET_INFO[] RuneSlotEquipInfo = new Teldetec.COMMON.CRUNE_PACKET_INFO[4];

        public GS_RUNE_SLOT_EQUIP_REQ()
        {
            // Allocating all four entries here keeps the Init loop in OnAcquire free of null
            // slots.
            for (int i = 0; i < 4; i++) RuneSlotEquipInfo[i] = new Teldetec.COMMON.CRUNE_PACKET_INFO();
        }

        public void OnAcquire()
        {
            i16InvPage = 0;
            for (int i = 0; i < 4; i++) RuneSlotEquipInfo[i].Init();
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune slot equip reply with four change entries plus the price subtracted and the money left
    /// afterwards.
    /// </summary>
    public class GS_RUNE_SLOT_EQUIP_ACK : IPoolable
    {
        public short i16InvPage;
        public int i32Result = -1;
        public Teldetec.COMMON.CRUNE_CHANGE_EQUIP_PACKET_INFO[] ChangeSlotEquipInfo = new Teldetec.COMMON.CRUNE_CHANGE_EQUIP_PACKET_INFO[4];
        public long i64SubtractPrice;
        public long i64AfterMoney;

        public GS_RUNE_SLOT_EQUIP_ACK()
        {
            // The literal 4 sizes the array and bounds both this loop and the one in OnAcquire, so
            // all three must change together.
            for (int i = 0; i < 4; i++) ChangeSlotEquipInfo[i] = new Teldetec.COMMON.CRUNE_CHANGE_EQUIP_PACKET_INFO();
        }

        public void OnAcquire()
        {
            i16InvPage = 0;
            i32Result = -1;
            for (int i = 0; i < 4; i++) ChangeSlotEquipInfo[i].Init();
            i64SubtractPrice = 0;
            i64AfterMoney = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune compose request listing up to ten rune ids, all cleared to 0 by OnAcquire.
    /// </summary>
    public class GS_RUNE_COMPOSE_REQ : IPoolable
    {
        public int[] i32RuneUnique = new int[10];

        public void OnAcquire()
        {
            for (int i = 0; i < 10; i++) i32RuneUnique[i] = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune compose reply. Three 10-element arrays describe the input runes, and scalar fields
    /// describe the new rune and the money afterwards.
    /// </summary>
    public class GS_RUNE_COMPOSE_ACK : IPoolable
    {
        public int[] i32RuneUnique = new int[10];
        public long[] i64StateAtb = new long[10];
        public int[] i32AfterRuneNum = new int[10];
        public long i64NewStateAtb;
        public int i32NewRuneUnique;
        public Teldetec.COMMON.COMMON_Type.eRUNETYPE eNewRuneType;
        public int i32AfterNewRuneNum;
        public int i32Result = -1;
        public long i64AfterMoney;

        public void OnAcquire()
        {
            // One loop bounded by 10 clears i32RuneUnique, i64StateAtb and i32AfterRuneNum
            // together, so their lengths must stay equal to that bound.
            for (int i = 0; i < 10; i++)
            {
                i32RuneUnique[i] = 0;
                i64StateAtb[i] = 0;
                i32AfterRuneNum[i] = 0;
            }

            i32NewRuneUnique = 0;
            // The enum is reset to its named eRUNETYPE_NONE member rather than to a numeric cast.
            eNewRuneType = Teldetec.COMMON.COMMON_Type.eRUNETYPE.eRUNETYPE_NONE;
            i64NewStateAtb = 0;
            i32Result = -1;
            i64AfterMoney = 0;
            i32AfterNewRuneNum = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune evolution request naming a single rune id.
    /// </summary>
    public class GS_RUNE_EVOLUTION_REQ : IPoolable
    {
        public int i32RuneUnique;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune evolution reply with the old rune's id, attribute and remaining count, the new rune's
    /// id, type, attribute and count, and the money afterwards.
    /// </summary>
    public class GS_RUNE_EVOLUTION_ACK : IPoolable
    {
        public int i32RuneUnique;
        public long i64StateAtb;
        public long i64AfterRuneNum;
        public int i32NewRuneUnique;
        public Teldetec.COMMON.COMMON_Type.eRUNETYPE eNewRuneType;
        public long i64NewStateAtb;
        public int i32Result = -1;
        public long i64AfterMoney;
        public long i64AfterNewRuneNum;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
            i64StateAtb = 0;
            i64AfterRuneNum = 0;
            i32NewRuneUnique = 0;
            // Both rune type fields in the rune replies reset to eRUNETYPE_NONE, as they do here.
            eNewRuneType = Teldetec.COMMON.COMMON_Type.eRUNETYPE.eRUNETYPE_NONE;
            i64NewStateAtb = 0;
            i32Result = -1;
            i64AfterMoney = 0;
            i64AfterNewRuneNum = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune sell request naming a rune id and a 64-bit count.
    /// </summary>
    public class GS_RUNE_SELL_REQ : IPoolable
    {
        public int i32RuneUnique;
        public long i64RuneNum;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
            i64RuneNum = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune sell reply with the sold rune's id, attribute and type, the count left and the money
    /// afterwards.
    /// </summary>
    public class GS_RUNE_SELL_ACK : IPoolable
    {
        public int i32RuneUnique;
        public long i64StateAtb;
        public Teldetec.COMMON.COMMON_Type.eRUNETYPE eRuneType;
        public long i64AfterRuneNum;
        public long i64AfterMoney;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
            i64StateAtb = 0;
            eRuneType = Teldetec.COMMON.COMMON_Type.eRUNETYPE.eRUNETYPE_NONE;
            i64AfterRuneNum = 0;
            i32Result = -1;
            i64AfterMoney = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune inventory add request. Note that the count is 32-bit here, while the reply carries the
    /// counts as 64-bit.
    /// </summary>
    public class GS_RUNE_INVEN_ADD_REQ : IPoolable
    {
        public int i32RuneUnique;
        public int i32AddRuneNum;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
            i32AddRuneNum = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune inventory add reply with the current, added and resulting counts for one rune.
    /// </summary>
    public class GS_RUNE_INVEN_ADD_ACK : IPoolable
    {
        public int i32RuneUnique;
        public long i64StateAtb;
        public Teldetec.COMMON.COMMON_Type.eRUNETYPE eRuneType;
        public long i64CurRuneNum;
        public long i64AddRuneNum;
        public long i64AfterRuneNum;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
            i64StateAtb = 0;
            eRuneType = Teldetec.COMMON.COMMON_Type.eRUNETYPE.eRUNETYPE_NONE;
            i64CurRuneNum = 0;
            i64AddRuneNum = 0;
            i32Result = -1;
            i64AfterRuneNum = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Single rune equip or unequip request, with the rune described by a nested clRUNE_EQUIP_INFO
    /// reset through Init.
    /// </summary>
    public class GS_RUNE_ONE_EQUIP_REQ : IPoolable
    {
        public Teldetec.COMMON.clRUNE_EQUIP_INFO RuneEquipInfo = new Teldetec.COMMON.clRUNE_EQUIP_INFO();
        /// <summary>
        /// 1 : 장착, 0 : 해제
        /// </summary>
        public byte iEquip;

        public void OnAcquire()
        {
            // Resets the nested info in place and then sets iEquip to 0, the unequip value.
            RuneEquipInfo.Init();
            iEquip = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Single rune equip reply with the nested rune info, counts, money before and required, and
    /// counts and money after.
    /// </summary>
    public class GS_RUNE_ONE_EQUIP_ACK : IPoolable
    {
        public Teldetec.COMMON.clRUNE_EQUIP_INFO RuneEquipInfo = new Teldetec.COMMON.clRUNE_EQUIP_INFO();
        public long i64CurRuneNum;
        public long i64StateAtb;
        /// <summary>
        /// 1 : 장착, 0 : 해제
        /// </summary>
        public byte iEquip;
        public long i64CurMoney;
        public long i64NeedMoney;
        public int i32Result = -1;
        public int i32SubResult;
        public long i64AfterRuneNum;
        public long i64AfterMoney;

        public void OnAcquire()
        {
            // The nested info is reset through Init and the ten scalar fields are zeroed, with
            // i32Result back at -1.
            RuneEquipInfo.Init();
            i64CurRuneNum = 0;
            i64StateAtb = 0;
            iEquip = 0;
            i64CurMoney = 0;
            i64NeedMoney = 0;
            i32Result = -1;
            i32SubResult = 0;
            i64AfterRuneNum = 0;
            i64AfterMoney = 0;
        }

        public void OnRelease()
        {
        }
    }
    
    /// <summary>
    /// Request naming one rune id, cleared to 0 by OnAcquire.
    /// </summary>
    public class GS_RUNE_STATEATB_DEL_NEW_REQ : IPoolable
    {
        public int i32RuneUnique;

        public void OnAcquire()
        {
            i32RuneUnique = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Reply carrying one 64-bit attribute value and the two result codes.
    /// </summary>
    public class GS_RUNE_STATEATB_DEL_NEW_ACK : IPoolable
    {
        public long i64DelStateAtb;
        public int i32SubResult;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i64DelStateAtb = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// User sub-data set request, a single 16-bit type paired with a 64-bit value. Both are cleared
    /// to 0.
    /// </summary>
    public class GS_USER_SUBDATA_SET_REQ : IPoolable
    {
        /// <summary>
        /// Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS 
        /// </summary>
        public short i16SubDataType;
        /// <summary>
        /// 1 : 행동력회복타임(하트기준), 2 : 행동력회복타임(돈기준 1시간당 60), 3 : 행동력회복타임(돈기준 1시간당 5회), 4 : 최초접속타임
        /// </summary>
        public long i64SubDataValue;

        public void OnAcquire()
        {
            i16SubDataType = 0;
            i64SubDataValue = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// User sub-data set reply echoing type and value and adding a typed enum field and the result.
    /// </summary>
    public class GS_USER_SUBDATA_SET_ACK : IPoolable
    {
        /// <summary>
        /// Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS 
        /// </summary>
        public short i16SubDataType;
        /// <summary>
        /// 1 : 행동력회복타임(하트기준), 2 : 행동력회복타임(돈기준 1시간당 60), 3 : 행동력회복타임(돈기준 1시간당 5회), 4 : 최초접속타임
        /// </summary>
        public long i64SubDataValue;
        public Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS eUserSubData_UseContents;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i16SubDataType = 0;
            i64SubDataValue = 0;
            // The enum resets to its named eUSERSUBDATA_NONE member, while the 16-bit type field
            // above resets to plain 0.
            eUserSubData_UseContents = Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS.eUSERSUBDATA_NONE;
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero sub-data set request, a hero id plus one type and value pair.
    /// </summary>
    public class GS_HERO_SUBDATA_SET_REQ : IPoolable
    {
        public long i64HeroID;
        /// <summary>
        /// Teldetec.COMMON.COMMON_Type.eHEROSUBDATA_USECONTENTS 
        /// </summary>
        public short i16SubDataType;
        public long i64SubDataValue;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i16SubDataType = 0;
            i64SubDataValue = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero sub-data set reply echoing the request fields plus the result, which is reset to -1.
    /// </summary>
    public class GS_HERO_SUBDATA_SET_ACK : IPoolable
    {
        public long i64HeroID;
        /// <summary>
        /// Teldetec.COMMON.COMMON_Type.eHEROSUBDATA_USECONTENTS 
        /// </summary>
        public short i16SubDataType;
        public long i64SubDataValue;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i16SubDataType = 0;
            i64SubDataValue = 0;
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Derives from SUB_PACKET and carries only a result code, reset to -1 without touching
    /// SUB_PACKET.
    /// </summary>
    public class GS_HERO_UNLOCK_CONDITION_GET_ACK : SUB_PACKET, IPoolable
    {
        public int i32Result = -1;

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero unlock request naming the unlock entry, the hero and a store index.
    /// </summary>
    public class GS_HERO_UNLOCK_SET_REQ : IPoolable
    {
        public short i16UnlockUnique;
        public long i64HeroID;
        public short i16StoreIndex;   // index가 1,2는 돌파석, 3은 원석

        public void OnAcquire()
        {
            i16UnlockUnique = 0;
            i64HeroID = 0;
            i16StoreIndex = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero unlock reply with the hero's slot, two nested hero objects, item position data, money
    /// and item counts, and result codes.
    /// </summary>
    public class GS_HERO_UNLOCK_SET_ACK : IPoolable
    {
        public long i64HeroID;              // 캐릭터 고유 index
        public short i16UnlockUnique;
        public short i16UserSubDataType;
        public long i64UserSubDataValue;
        public short i16HeroSlot;           // 이  캐릭터가 배치된 slot의 index
        /// <summary>
        /// The two nested objects are reset through different methods, Init for _HeroInfo and
        /// OnAcquire for _HeroConstellation. Adding another nested field means checking which
        /// method its type provides.
        /// </summary>
        public Teldetec.COMMON.clHeroInfo _HeroInfo = new Teldetec.COMMON.clHeroInfo();                 // 캐릭터 overall Info
        public Teldetec.COMMON.clHeroConstellation _HeroConstellation = new Teldetec.COMMON.clHeroConstellation();     // 캐릭터 성좌 Info
        /// <summary>
        /// ItemAccurunt의  SerialNumber
        /// </summary>
        public long i64ItemID;              // Iteminfo의 ID      
        /// <summary>
        /// ItemAccurunt의  현재 보유한 ItemInfo의 타입
        /// </summary>
        public short i16PosType;            // PosType

        // 인벤에서 위치
        public short i16ItemPos;            // ItemInvSlot

        /// <summary>
        /// 성좌 개방에서 필요한 돌파석/원석 골드
        /// </summary>
        public long i64NeedMoney;
        public short i16StoreIndex;   // index가 1,2는 돌파석, 3은 원석
        public int i32SubResult;
        public long i64AfterMoney;
        public long i32AfterItemNum;
        public int i32Result = -1;

        public void OnAcquire()
        {
            // Every scalar field is zeroed and i32Result goes back to -1, then both nested objects
            // are reset in place.
            i64HeroID = 0;
            i16UnlockUnique = 0;
            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
            i16HeroSlot = 0;
            i64ItemID = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i64NeedMoney = 0;
            i16StoreIndex = 0;
            i32Result = -1;
            i32SubResult = 0;
            i64AfterMoney = 0;
            i32AfterItemNum = 0;
            _HeroInfo.Init();
            _HeroConstellation.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// GM command reply with a fixed 40-character command buffer, one 64-bit parameter and a
    /// success flag.
    /// </summary>
    public class GS_GMCOMMAND_ACK : IPoolable
    {
        /// <summary>
        /// 명령의 종류
        /// </summary>
        public char[] strGMCommand = new char[40];
        public long i64Param;
        public bool bSuccess;

        public GS_GMCOMMAND_ACK() { }

        public void OnAcquire()
        {
            // Clears all 40 chars so a shorter command does not keep the tail of an earlier longer
            // one.
            for (int i = 0; i < 40; ++i)
                strGMCommand[i] = '\0';
            i64Param = 0;
            bSuccess = false;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero delete request naming a single hero id.
    /// </summary>
    public class GS_HERO_DELETE_SET_REQ : IPoolable
    {
        public long i64HeroID;

        public void OnAcquire()
        {
            i64HeroID = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero delete reply echoing the hero id with a result code.
    /// </summary>
    public class GS_HERO_DELETE_SET_ACK : IPoolable
    {
        public long i64HeroID;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero experience request carrying only the hero id.
    /// </summary>
    public class GS_HERO_EXP_SET_REQ : IPoolable
    {
        public long i64HeroID;

        public void OnAcquire()
        {
            i64HeroID = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Hero experience reply returning the remaining experience, level and grade, the same trio
    /// GS_HERO_LEVEL_SET_ACK returns.
    /// </summary>
    public class GS_HERO_EXP_SET_ACK : IPoolable
    {
        public long i64HeroID;
        public long i64AfterExp;
        public short i16Level;
        public byte byGrade;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i32Result = -1;
            i64AfterExp = 0;
            i16Level = 0;
            byGrade = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Bolete
    /// </summary>
    public class GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY : IPoolable
    {
        /// <summary>
        /// Raid matching room delete notice carrying only a result field named result, which starts
        /// and resets at -1.
        /// </summary>
        public int result = -1;

        public GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY() { }

        public void OnAcquire()
        {
            result = -1;
        }

        public void OnRelease()
        {
        }
    }

    public class GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY : IPoolable
    {
        /// <summary>
        /// PvP counterpart of the raid matching room delete notice, with the same single result
        /// field and reset.
        /// </summary>
        public int result = -1;

        public GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY() { }

        public void OnAcquire()
        {
            result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Shop info request whose only field is a 32-bit type, cleared to 0.
    /// </summary>
    public class GS_SHOP_INFO_REQ : IPoolable
    {
        public int i32Type;

        public GS_SHOP_INFO_REQ() { }

        public void OnAcquire()
        {
            i32Type = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Derives from SUB_PACKET. OnAcquire clears only i32Type and makes no call into SUB_PACKET.
    /// </summary>
    public class GS_SHOP_INFO_ACK : SUB_PACKET, IPoolable
    {
        public int i32Type; // 1 : iap, 2: md, 3 : hero unlock

        public GS_SHOP_INFO_ACK() { }

        public void OnAcquire()
        {
            i32Type = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Same shape as GS_SHOP_INFO_REQ: one 32-bit type cleared to 0.
    /// </summary>
    public class GS_HEROUNLOCK_INFO_REQ : IPoolable
    {
        public int i32Type;

        public GS_HEROUNLOCK_INFO_REQ() { }

        public void OnAcquire()
        {
            i32Type = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Same shape as GS_SHOP_INFO_ACK: derives from SUB_PACKET and resets only its own i32Type.
    /// </summary>
    public class GS_HEROUNLOCK_INFO_ACK : SUB_PACKET, IPoolable
    {
        public int i32Type; // 1 : iap, 2: md, 3 : hero unlock

        public GS_HEROUNLOCK_INFO_ACK() { }

        public void OnAcquire()
        {
            i32Type = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Derives from SUB_PACKET and carries only a result code, reset to -1.
    /// </summary>
    public class GS_OPENSCHEDULE_INFO_ACK : SUB_PACKET, IPoolable
    {
        public int i32Result = -1;

        public GS_OPENSCHEDULE_INFO_ACK() { }

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune page add request naming the page index to add.
    /// </summary>
    public class GS_ADD_RUNE_PAGE_REQ : IPoolable
    {
        public short i16AddPageIndex;

        public GS_ADD_RUNE_PAGE_REQ() { }

        public void OnAcquire()
        {
            i16AddPageIndex = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Rune page add reply holding current, needed and after values for items, money and hearts,
    /// plus item position data and one sub-data pair.
    /// </summary>
    public class GS_ADD_RUNE_PAGE_ACK : IPoolable
    {
        public short i16AddPageIndex;
        public long i64ItemID;
        public long i64ItemUnique;
        public long i64CurItemNum;
        public long i64NeedItemNum;
        public short i16InvIndex;
        public short i16ItemPosType;
        public long i64CurMoney;
        public long i64NeedMoney;
        public long i64CurHearts;
        public long i64NeedHearts;
        public short i16UserSubDataType;
        public long i64UserSubDataValue;
        public long i64AfterItemNum;
        public long i64AfterMoney;
        public long i64AfterHearts;
        public int i32Result = -1;

        public GS_ADD_RUNE_PAGE_ACK() { }

        public void OnAcquire()
        {
            // All sixteen non-result fields return to 0 and i32Result to -1. Any field added to
            // this class needs a matching line here, or it will keep the previous use's value.
            i16AddPageIndex = 0;
            i64ItemID = 0;
            i64ItemUnique = 0;
            i64CurItemNum = 0;
            i64NeedItemNum = 0;
            i16InvIndex = 0;
            i16ItemPosType = 0;
            i64CurMoney = 0;
            i64NeedMoney = 0;
            i64CurHearts = 0;
            i64NeedHearts = 0;
            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
            i32Result = -1;
            i64AfterItemNum = 0;
            i64AfterMoney = 0;
            i64AfterHearts = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Fight power reply with a hero id, its 32-bit fight power and the result.
    /// </summary>
    public class GS_HERO_FIGHTPOWER_SET_ACK : IPoolable
    {
        public long i64HeroID;
        public int i32FightPower;
        public int i32Result = -1;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i32FightPower = 0;
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Wealth notice with current money and cash and no result code. Both amounts are reset to 0.
    /// </summary>
    public class GS_USER_WEALTH_NFY : IPoolable
    {
        public long CurrentMoney;
        public long CurrentCash;

        public void OnAcquire()
        {
            CurrentMoney = 0;
            CurrentCash = 0;
        }

        public void OnRelease()
        {
        }
    }

    /// <summary>
    /// Request to switch the rune page in use, carrying only the page index, which is cleared to 0.
    /// </summary>
    public class GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ : IPoolable
    {
        public short i16CurUseRunePageIndex;

        public GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ() { }

        public void OnAcquire()
        {
            i16CurUseRunePageIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
