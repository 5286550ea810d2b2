using System;

namespace Teldetec.COMMON
{
    /// <summary>The items one hero wears, one a slot of eEQUIPITEM_POSTYPE.</summary>
    public class clCHAR_EQUIPITEM_DATA : Core.Memory.IPoolable
    {
        public enum eENUM
        {
            WEAPON = (int)eEQUIPITEM_POSTYPE.WEAPON,
            BACKBOARD = (int)eEQUIPITEM_POSTYPE.CAP,
            ANTIQUE = (int)eEQUIPITEM_POSTYPE.DRESS,
            MAX = (int)eEQUIPITEM_POSTYPE.MAX,
        }

        public long i64HeroID = 0;
        public ITEM[] EQUIPITEM = new ITEM[(int)eEQUIPITEM_POSTYPE.MAX];

        public clCHAR_EQUIPITEM_DATA()
        {
            for (int i = 0; i < EQUIPITEM.Length; ++i)
                EQUIPITEM[i] = new ITEM();
        }

        public void Set(clCHAR_EQUIPITEM_DATA src)
        {
            if (src == null)
                return;
            i64HeroID = src.i64HeroID;
            for (int i = 0; i < EQUIPITEM.Length && i < src.EQUIPITEM.Length; ++i)
            {
                if (src.EQUIPITEM[i] == null)
                    EQUIPITEM[i].Init();
                else
                    EQUIPITEM[i].AddItem(src.EQUIPITEM[i]);
            }
        }

        public void OnAcquire()
        {
            i64HeroID = 0;
            for (int i = 0; i < EQUIPITEM.Length; ++i)
                EQUIPITEM[i].Init();
        }

        public void OnRelease()
        {
        }
    }
}
