using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_GUILD_BATTLE_FINISH_G_C_POINT_NFY : IPoolable {
        /// <summary>
        /// This field has no initializer, so a fresh object holds 0 until OnAcquire sets -1, which
        /// the comment reads as no guild or user info.
        /// </summary>
        public int i32Result;		//0: 성공 -1: 길드 또는 유저 정보가 없음 (GuildBattle에서 기여도 받아갈 때는 eNRT_NOT_INIT_INFO)
        public int GuildBattleType = -1;
        public long i64AfterContribute;				// 이전에 유저의 n-point
        public long i64AfterTotalContribute;			// 이전에 유저의 총 n-point
        public long i64AfterGuildContribute;		// 증가 이후의 길드 기여도
        public long i64AfterTotalGuildContribute;	// 증가 이후의 총 기여도
        public long GuildID = 0;		//0이면 길드 미가입
        public long ADD_C_Point = 0;			// 증가시킨 C-Point
        public cl_GuildMakeItemWorkLoad _FirstGuildMakeItemWorkLoad = new cl_GuildMakeItemWorkLoad();		// [원정대]에서 사용하는 길드 생성 아이템 데이터(0일 경우는 미참가 길드)
        public cl_GuildMakeItemWorkLoad _MyGuildMakeItemWorkLoad = new cl_GuildMakeItemWorkLoad();	// [원정대]에서 사용하는 길드 자신의 길드 생성 아이템 데이터
        /// <summary>
        /// Guild level restarts at 1, not 0, both here and in OnAcquire.
        /// </summary>
        public byte byGuildLevel = 1;                 //길드 레벨
        public long i64AddGuildExp;                   //길드가 늘릴 GP
        public long i64AfterGuildExp;                 //늘려진 후의 길드 GP
        public long i64UserID;

        public GS_GUILD_BATTLE_FINISH_G_C_POINT_NFY() { }
    
        public void OnAcquire()
        {
            i32Result = -1;
            GuildBattleType = -1;
            i64AfterContribute = 0;
            i64AfterTotalContribute = 0;
            i64AfterGuildContribute = 0;
            i64AfterTotalGuildContribute = 0;
            GuildID = 0;
            ADD_C_Point = 0;
            // Both workload objects are reset in place rather than reallocated.
            _FirstGuildMakeItemWorkLoad.OnAcquire();
            _MyGuildMakeItemWorkLoad.OnAcquire();
            byGuildLevel = 1;
            i64AddGuildExp = 0;
            i64AfterGuildExp = 0;
            i64UserID = 0;
        }

        public void OnRelease() { }
    }
}
