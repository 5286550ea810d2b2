using System;
using Core.Memory;

namespace Teldetec.COMMON
{
    /// <summary>One shop item the player has bought already (GS_SHOP_INFO_ACK sends one per item).</summary>
    public class clSHOPDATA : IPoolable
    {
        public long i64ItemUnique = 0;

        public clSHOPDATA()
        {
        }

        public void Init()
        {
            i64ItemUnique = 0;
        }

        public void OnAcquire() { Init(); }

        public void OnRelease() { }
    }
}
