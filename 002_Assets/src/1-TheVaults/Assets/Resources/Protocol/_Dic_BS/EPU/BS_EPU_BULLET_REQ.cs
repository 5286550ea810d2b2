/*
 * Holds shooter and target ids, a battle id and a bullet index as a poolable object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_BULLET_REQ : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public long BattleUnique;
        public int BulletIndex;

       

        public void OnAcquire()
        {
            // The actor ids reset to -1, while the battle id and bullet index reset to 0.
            Unique = -1;
            TargetUnique = -1;
            BulletIndex = 0;
            BattleUnique = 0;
        }

        public void OnRelease()
        {

        }
    }
}
