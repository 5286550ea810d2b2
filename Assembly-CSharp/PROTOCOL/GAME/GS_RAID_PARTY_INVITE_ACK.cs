/*
 * Poolable answer with a result, a party unique, PartyReaderUserID, map, floor, difficulty and
 * raid type, and a name in a fixed 21-char buffer. OnAcquire zeroes the seven numbers and clears
 * every char of Name.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_INVITE_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public long PartyUnique;
        public long PartyReaderUserID;
        public int BattleMapID;
        public int FloorID;
        public int DifficultyLevel;
        public byte RaidType;
        public char[] Name = new char[21];

        public void OnAcquire()
        {
            result = 0;
            PartyUnique = 0;
            PartyReaderUserID = 0;
            BattleMapID = 0;
            FloorID = 0;
            DifficultyLevel = 0;
            RaidType = 0;
            System.Array.Clear(Name, 0, Name.Length);
        }

        public void OnRelease()
        {
        }
    }
}
