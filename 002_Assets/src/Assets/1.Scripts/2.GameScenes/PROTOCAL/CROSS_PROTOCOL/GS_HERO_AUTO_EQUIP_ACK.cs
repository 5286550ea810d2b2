using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to automatic hero equipping: result codes, hero, fight power and nine slots of item
    /// ID, position type and item position. OnAcquire resets IDs to 0 but both position arrays to
    /// -1.
    /// </summary>
    public class GS_HERO_AUTO_EQUIP_ACK : IPoolable
    {
        public int i32Result = -1;		//1>Net_lib\Common\ENUM_DEFINE.h	//0:성공, 1:장착아이템 찾기실패, 2:Hero 찾기 실패, 3:아이템 정보 이상, 4:아이템 Pos값이상
        public long i64HeroID;
        public int i32FightPower;
        public int i32SubResult;		//	1>Client\Client\SQL.h
        /// <summary>
        /// The three arrays are parallel: index i in each describes the same equip slot, so all
        /// must keep length 9.
        /// </summary>
        public long[] _ItemID = new long[9]; 
        public short[] _PosType = new short[9]; 
        public short[] _ItemPos = new short[9];

        public GS_HERO_AUTO_EQUIP_ACK() {}
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            for (short i = 0; i < 9; i++) 
            {		
                _ItemID[i] = 0; 
                // -1, not 0, marks an empty position.
                _PosType[i] = -1; 
                _ItemPos[i] = -1;
            }    
            i32FightPower = 0;
            // Result back to -1, matching its initializer.
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
