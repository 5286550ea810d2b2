/*
 * Purchase request with a store index, a weapon selection, a package type and an item count.
 * OnAcquire restores the index to Index_Err, the weapon to eSTORE_SELECT_WEAPON.MAX, the package
 * type to NONE and the count to 1.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_PURCHASE_PRICE_REQ : IPoolable
    {
        public Int16 i16Index = (Int16)eBUY_ERROR.Index_Err;
        public Int16 i16StoreSelectWeapon;
        public Int16 i16PackageType = (Int16)ePACKAGE_TYPE.PACKAGE_TYPE_NONE;
        public Int64 i64ItemNum = 1;    // 패키지 구매 아이템 개수.

        public void OnAcquire()
        {
            i16Index = (Int16)eBUY_ERROR.Index_Err;
            // A new instance holds 0 here because the field has no initializer, while OnAcquire
            // sets MAX.
            i16StoreSelectWeapon = (Int16)eSTORE_SELECT_WEAPON.MAX;
            i16PackageType = (Int16)ePACKAGE_TYPE.PACKAGE_TYPE_NONE;
            i64ItemNum = 1;
        }

        public void OnRelease()
        {
        }
    }
}
