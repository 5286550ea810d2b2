/*
 * Poolable notice carrying a user's whole state in one object: ID, name, money, portrait, guides,
 * action power, camp heroes, maze, store, attendance, expedition, battle heroes, leader skills,
 * secret store, day raid and item exchange data. The constructor fills every object array once.
 * OnAcquire then resets only the scalars and the primitive arrays.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_DATA_NFY : global::Core.Memory.IPoolable
    {
        public ushort SSNID;
        /// <summary>
        /// Fixed 21-char name buffer; OnAcquire clears all of it to '\0'.
        /// </summary>
        public char[] UserName = new char[21];
        public long Money;
        public byte byPortrait;
        public clEVENTTRIGGER_DATA EventTriggerData = new clEVENTTRIGGER_DATA();
        public GUIDE_QUEST_INFO GuideQuest = new GUIDE_QUEST_INFO();
        public GUIDE_QUEST_INFO GuideQuest_Guild = new GUIDE_QUEST_INFO();
        public ACTIONPOWER[] _ActionPower = new ACTIONPOWER[5];
        public long[] i64UserSubDataValue = new long[18];
        public CAMP_HERO_DATA[] _CampHeroData = new CAMP_HERO_DATA[4];
        public long i64CorrectTime;
        public long i64Hearts;
        public long i64GuildID;
        public MAZE_BATTLE_DATA[] _MazeBattleData = new MAZE_BATTLE_DATA[100];
        public clROULETTE_DATA clRouletteData = new clROULETTE_DATA();
        public STORE_DATA[] _StoreData = new STORE_DATA[100];
        public CHAT_BLOCK_DATA _ChatBlockData = new CHAT_BLOCK_DATA();
        public ATTENDANCE_DATA[] _AttendanceData = new ATTENDANCE_DATA[10];
        public EXPEDITION_INFO _ExpeditionInfo = new EXPEDITION_INFO();
        public EXPEDITION_DATA _ExpeditionData_Now = new EXPEDITION_DATA();
        public EXPEDITION_DATA[] _ExpeditionData = new EXPEDITION_DATA[4];
        public cl_BATTLESTATE_HERO[] _BattleStateHero = new cl_BATTLESTATE_HERO[8];
        public long[] i64UserDetailValue = new long[2];
        /// <summary>
        /// Sized by eLEADER_SKILL_INDEX.MAX, like LeaderConstellation in the constellation packets,
        /// so each has one slot per index below MAX.
        /// </summary>
        public long[] i64LeaderSkill = new long[(int)eLEADER_SKILL_INDEX.MAX];
        public USER_SECRET_STORE USER_SECRETSTORE_DATA = new USER_SECRET_STORE();
        public UserDayRaidData USER_DAYRAID_DATA = new UserDayRaidData();
        public ITEM_EXCHANGE_INFO[] _ItemExchangeInfo = new ITEM_EXCHANGE_INFO[100];

        /// <summary>
        /// Puts an object in every slot of the eight object arrays, 5+4+100+100+10+4+8+100 = 331
        /// objects, so none starts null. The loops follow each array's Length, so resizing a field
        /// needs no change here.
        /// </summary>
        public GS_USER_DATA_NFY()
        {
            for (int i = 0; i < _ActionPower.Length; i++) _ActionPower[i] = new ACTIONPOWER();
            for (int i = 0; i < _CampHeroData.Length; i++) _CampHeroData[i] = new CAMP_HERO_DATA();
            for (int i = 0; i < _MazeBattleData.Length; i++) _MazeBattleData[i] = new MAZE_BATTLE_DATA();
            for (int i = 0; i < _StoreData.Length; i++) _StoreData[i] = new STORE_DATA();
            for (int i = 0; i < _AttendanceData.Length; i++) _AttendanceData[i] = new ATTENDANCE_DATA();
            for (int i = 0; i < _ExpeditionData.Length; i++) _ExpeditionData[i] = new EXPEDITION_DATA();
            for (int i = 0; i < _BattleStateHero.Length; i++) _BattleStateHero[i] = new cl_BATTLESTATE_HERO();
            for (int i = 0; i < _ItemExchangeInfo.Length; i++) _ItemExchangeInfo[i] = new ITEM_EXCHANGE_INFO();
        }

        /// <summary>
        /// Zeroes SSNID, money, portrait, correct time, hearts and guild ID, and clears the name
        /// and the three long arrays. The single nested objects and the eight object arrays are not
        /// reset here.
        /// </summary>
        public void OnAcquire()
        {
            SSNID = 0;
            System.Array.Clear(UserName, 0, UserName.Length);
            Money = 0;
            byPortrait = 0;
            System.Array.Clear(i64UserSubDataValue, 0, i64UserSubDataValue.Length);
            i64CorrectTime = 0;
            i64Hearts = 0;
            i64GuildID = 0;
            System.Array.Clear(i64UserDetailValue, 0, i64UserDetailValue.Length);
            System.Array.Clear(i64LeaderSkill, 0, i64LeaderSkill.Length);
        }

        public void OnRelease()
        {
        }
    }
}
