using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Request to finish a temple battle, sending kill count, seven used hero IDs, area, stage,
    /// boss HP and friend data. OnAcquire clears every field to zero.
    /// </summary>
    public class GS_DEPRAVITY_TEMPLE_FINISH_REQ : IPoolable
    {
        public short i16KillCount;
        /// <summary>
        /// Seven slots, matching HeroID in the finish reply.
        /// </summary>
        public long[] UseHero = new long[7];
        public int Area;
        public int Stage;
        public long BossHP;
        public long FriendUserID;       //친구의 유저 ID
        public long FriendUseHero;      //처지 영웅..


        public GS_DEPRAVITY_TEMPLE_FINISH_REQ() { }

        public void OnAcquire()
        {
            // Clears the existing array in place; length stays 7.
            for (int i = 0; i < 7; i++)
                UseHero[i] = 0;
            Area = 0;
            Stage = 0;
            BossHP = 0;
            i16KillCount = 0;
            FriendUserID = 0;
            FriendUseHero = 0;

        }
        public void OnRelease() { }
    }
}
