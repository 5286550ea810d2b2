/*
 * Holds a battle id, attacker and target ids, an x/z point and a move flag as a poolable object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_ATTACK_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public long TargetUnique = -1;
        public float x;
        public float z;
        public bool isMove;

        public void OnAcquire()
        {
            Battleunique = 0;
            // Both actor ids reset to -1, while the battle id resets to 0.
            Unique = -1;
            TargetUnique = -1;
            x = 0;
            z = 0;
            isMove = false;
        }

        public void OnRelease()
        {

        }
    }
}
