/*
 * Result of finishing a temple battle: user, kill count, area and stage positions, boss HP, day
 * and week ticks, up to seven hero IDs and a friend sweep answer. It extends SUB_PACKET and is
 * also poolable. OnAcquire brings every field it declares back to the same values its field
 * initializers give, so a fresh and a reused instance look alike.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_DEPRAVITY_TEMPLE_FINISH_ACK : SUB_PACKET , IPoolable
    {
        public long i64UserID;
        public short i16KillCount;
        public int Area;
        public int Stage;
        public long BossHP;
        public int LastArea;
        public int LastStage;
        /// <summary>
        /// Defaults to 2, not 0; OnAcquire restores 2 as well, so code reading this must treat 2 as
        /// the untouched value.
        /// </summary>
        public byte isIsDayRewardCheck = 2;
        /// <summary>
        /// Starts at -1 so an unfilled reply is not mistaken for 0.
        /// </summary>
        public int i32Result = -1;
        public long DayTimeTick;
        public long WeekTimeTick;
        public int i32SubResult;

        /// <summary>
        /// Seven hero slots, matching the seven UseHero slots of the finish request.
        /// </summary>
        public long[] HeroID = new long[7];

        /// <summary>
        /// Kept separate from i32Result and also defaults to -1.
        /// </summary>
        public int i32FriendResult = -1;        //Friend에게 Auto Sweep 응답
        public long FriendUserID;       //친구의 유저 ID
        public long FriendUseHero;      //처지 영웅..
    

        public GS_DEPRAVITY_TEMPLE_FINISH_ACK() {}

        public void OnAcquire()
        {
            i64UserID = 0;
            i16KillCount = 0;
            
            isIsDayRewardCheck = 2;
            i32Result = -1;
            i32SubResult = 0;
             DayTimeTick = 0;
             WeekTimeTick = 0;
            i32FriendResult = -1;

            Area = 0;
            Stage = 0;
            LastArea = 0;
            LastStage = 0;
            BossHP = 0;
            FriendUserID = 0;
            FriendUseHero = 0;

            // Zeroes all seven IDs in place instead of allocating a new array.
            for (int i = 0; i < 7;i++)
            {
                HeroID[i] = 0;

            }
        }
    
        public void OnRelease() { }
    }
}
