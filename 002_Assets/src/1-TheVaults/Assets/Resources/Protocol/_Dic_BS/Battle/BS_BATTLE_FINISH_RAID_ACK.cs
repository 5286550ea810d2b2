/*
 * Holds the result of a finished raid as a poolable sub-packet: user level and level-up flag, a
 * battle result, seven per-character finish records, 20 condition pairs, one sub-data pair and two
 * guild item records. The constructor allocates every nested record once, and OnAcquire resets
 * them in place. The result code starts at -1 and returns to -1 on every acquire.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;
    using Teldetec.COMMON;

    public class BS_BATTLE_FINISH_RAID_ACK : SUB_PACKET, IPoolable
    {
        public int UserLevel;
        public bool IsUserLevelUp;
        public int BattleResult;
        public clGS_CHAR_BATTLE_FINISH_DATA[] CharBattleFinishData;

        /// <summary>
        /// i16ConditionUnique and i64ConditionValue are parallel arrays of 20, and the reset loop
        /// clears index i of both together.
        /// </summary>
        public short[] i16ConditionUnique = new short[20];
        public long[] i64ConditionValue = new long[20];
        public int iResult = -1;

        public short i16UserSubDataType = 0;
        public long i64UserSubDataValue = 0;

        public cl_GuildMakeItemData[] _GuildMakeItemData;

        public BS_BATTLE_FINISH_RAID_ACK()
        {
            // Seven character records; the reset loop below also uses the literal 7, so both must
            // change together.
            this.CharBattleFinishData = new clGS_CHAR_BATTLE_FINISH_DATA[7];
            for (int i = 0; i < 7; i++)
            {
                this.CharBattleFinishData[i] = new clGS_CHAR_BATTLE_FINISH_DATA();
            }

            // The guild item loops use _GuildMakeItemData.Length, so only this count of 2 sets
            // their bounds.
            this._GuildMakeItemData = new cl_GuildMakeItemData[2];
            for (int i = 0; i < this._GuildMakeItemData.Length; i++)
            {
                this._GuildMakeItemData[i] = new cl_GuildMakeItemData();
            }            
        }

        public void OnAcquire()
        {
            // iResult goes back to -1, matching its initializer, rather than to 0.
            this.iResult = -1;
            this.UserLevel = 0;
            this.IsUserLevelUp = false;
            this.BattleResult = 0;
            for (int i = 0; i < 7; i++)
            {
                this.CharBattleFinishData[i].OnAcquire();
            }

            // The literal 20 must match the sizes of both condition arrays, or this loop will
            // throw or leave entries uncleared.
            for (int i = 0; i < 20; i++)
            {
                i16ConditionUnique[i] = 0;
                i64ConditionValue[i] = 0;
            }
            this.i16UserSubDataType = 0;
            this.i64UserSubDataValue = 0;

            for (int i = 0; i < this._GuildMakeItemData.Length; i++)
            {
                this._GuildMakeItemData[i].OnAcquire();
            }            
        }

        public void OnRelease()
        {

        }
    }
}
