using Core.Memory;

namespace Teldetec.COMMON
{
    /// <summary>One line of the shop info the server sends (GS_SHOP_INFO_ACK): an item the user has bought
    /// already and may not buy again.</summary>
    public class clSHOPDATA : IPoolable
    {
        public long i64ItemUnique = 0;

        public void OnAcquire()
        {
            i64ItemUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
