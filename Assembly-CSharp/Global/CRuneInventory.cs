using System.Collections.Generic;
using Teldetec.COMMON;

/// <summary>
/// The runes the user holds (one entry a rune unique, with its count and state bits) and the runes set in the
/// slots of each rune page, by rune type. The server sends the counts after each change, so the counts given here
/// replace the held ones; a rune whose count falls to 0 leaves the inventory.
/// </summary>
public class CRuneInventory
{
    // State bit of a rune that came in since the user last looked at the rune inventory.
    public const long RUNE_STATEATB_NEW = 0x01;

    private List<clRUNE_INFO> _listRuneInven = new List<clRUNE_INFO>();
    private Dictionary<short, List<clRUNE_EQUIP_INFO>[]> _dicRuneEquip = new Dictionary<short, List<clRUNE_EQUIP_INFO>[]>();

    // ---- held runes -------------------------------------------------------------------------------
    public void ClearRuneInvenInfo()
    {
        _listRuneInven.Clear();
    }

    public void AddRuneInvenInfo(clRUNE_INFO tRuneInfo)
    {
        if (tRuneInfo == null || tRuneInfo.i32RuneUnique <= 0)
            return;

        clRUNE_INFO held = _findRune(tRuneInfo.i32RuneUnique);
        if (held == null)
        {
            held = new clRUNE_INFO();
            _listRuneInven.Add(held);
        }
        held.Set(tRuneInfo);

        if (held.i64RuneNum <= 0)
            _listRuneInven.Remove(held);
    }

    public void AddRuneInveNum(int i32RuneUnique, COMMON_Type.eRUNETYPE eRuneType, long i64AfterRuneNum, long i64StateAtb = 0)
    {
        if (i32RuneUnique <= 0)
            return;

        clRUNE_INFO held = _findRune(i32RuneUnique);
        if (held == null)
        {
            if (i64AfterRuneNum <= 0)
                return;
            held = new clRUNE_INFO();
            held.i32RuneUnique = i32RuneUnique;
            _listRuneInven.Add(held);
        }
        held.eRuneType = eRuneType;
        held.i64RuneNum = i64AfterRuneNum;
        held.i64StateAtb = i64StateAtb;

        if (held.i64RuneNum <= 0)
            _listRuneInven.Remove(held);
    }

    public void DecRuneInveNum(int i32RuneUnique, long i64AfterRuneNum, long i64StateAtb = 0)
    {
        clRUNE_INFO held = _findRune(i32RuneUnique);
        if (held == null)
            return;

        if (i64AfterRuneNum <= 0)
        {
            _listRuneInven.Remove(held);
            return;
        }
        held.i64RuneNum = i64AfterRuneNum;
        held.i64StateAtb = i64StateAtb;
    }

    public long GetRuneInvenNum(int i32RuneUnique)
    {
        clRUNE_INFO held = _findRune(i32RuneUnique);
        return held == null ? 0 : held.i64RuneNum;
    }

    // Called when the answer to a rune add comes, before its count is set. This client holds nothing back
    // for a rune while its add is asked, so there is nothing to undo here.
    public void InitReserveRuneInven(int i32RuneUnique)
    {
    }

    // A copy of every held rune, one list line a rune, for the inventory list of the rune form.
    public void GetCopyRuneInvenInfo(ref List<CRuneInvenInfo> listRuneInvenInfo)
    {
        if (listRuneInvenInfo == null)
            listRuneInvenInfo = new List<CRuneInvenInfo>();
        listRuneInvenInfo.Clear();

        for (int i = 0; i < _listRuneInven.Count; ++i)
        {
            CRuneInvenInfo line = new CRuneInvenInfo();
            line.SetRuneInfo(_listRuneInven[i]);
            listRuneInvenInfo.Add(line);
        }
    }

    public bool CheckNewRune()
    {
        for (int i = 0; i < _listRuneInven.Count; ++i)
        {
            if ((_listRuneInven[i].i64StateAtb & RUNE_STATEATB_NEW) != 0)
                return true;
        }
        return false;
    }

    public void AllRuneDelStateAtb(long i64DelStateAtb)
    {
        for (int i = 0; i < _listRuneInven.Count; ++i)
            _listRuneInven[i].i64StateAtb &= ~i64DelStateAtb;
    }

    // ---- runes set in the pages ------------------------------------------------------------------
    public void AllClearRuneEquipInfo()
    {
        _dicRuneEquip.Clear();
    }

    public void AddRuneEquipInfo(clRUNE_EQUIP_INFO tEquipInfo)
    {
        clRUNE_EQUIP_INFO slot = _getSlot(tEquipInfo, true);
        if (slot != null)
            slot.Set(tEquipInfo);
    }

    // The rune of this slot was taken off: the slot is empty again.
    public void InitRuneEquipInfo(clRUNE_EQUIP_INFO tEquipInfo)
    {
        clRUNE_EQUIP_INFO slot = _getSlot(tEquipInfo, false);
        if (slot == null)
            return;
        short i16InvPage = slot.i16InvPage;
        COMMON_Type.eRUNETYPE eRuneType = slot.eRuneType;
        short i16InvenIndex = slot.i16InvenIndex;
        slot.Init();
        slot.i16InvPage = i16InvPage;
        slot.eRuneType = eRuneType;
        slot.i16InvenIndex = i16InvenIndex;
    }

    // The slots of one rune type on a page, all COMMON.nRUNE_EQUIP_MAX of them once one is set (null before).
    public clRUNE_EQUIP_INFO[] GetRuneEquipInfo(short i16InvPage, COMMON_Type.eRUNETYPE eRuneType)
    {
        List<clRUNE_EQUIP_INFO>[] page;
        if (!_dicRuneEquip.TryGetValue(i16InvPage, out page))
            return null;
        int type = (int)eRuneType;
        if (type < 0 || type >= page.Length || page[type].Count == 0)
            return null;
        return page[type].ToArray();
    }

    public clRUNE_EQUIP_INFO GetRuneEquipInfoByRuneType(short i16InvPage, COMMON_Type.eRUNETYPE eRuneType, short i16InvenIndex)
    {
        clRUNE_EQUIP_INFO[] slots = GetRuneEquipInfo(i16InvPage, eRuneType);
        if (slots == null || i16InvenIndex < 0 || i16InvenIndex >= slots.Length)
            return null;
        if (slots[i16InvenIndex].i32RuneUnique <= 0)
            return null;
        return slots[i16InvenIndex];
    }

    // ---- private ---------------------------------------------------------------------------------
    private clRUNE_INFO _findRune(int i32RuneUnique)
    {
        for (int i = 0; i < _listRuneInven.Count; ++i)
        {
            if (_listRuneInven[i].i32RuneUnique == i32RuneUnique)
                return _listRuneInven[i];
        }
        return null;
    }

    private clRUNE_EQUIP_INFO _getSlot(clRUNE_EQUIP_INFO tEquipInfo, bool bCreate)
    {
        if (tEquipInfo == null || tEquipInfo.i16InvenIndex < 0)
            return null;
        int type = (int)tEquipInfo.eRuneType;
        if (type < 0 || type >= (int)COMMON_Type.eRUNETYPE.Max)
            return null;

        List<clRUNE_EQUIP_INFO>[] page;
        if (!_dicRuneEquip.TryGetValue(tEquipInfo.i16InvPage, out page))
        {
            if (!bCreate)
                return null;
            page = new List<clRUNE_EQUIP_INFO>[(int)COMMON_Type.eRUNETYPE.Max];
            for (int i = 0; i < page.Length; ++i)
                page[i] = new List<clRUNE_EQUIP_INFO>();
            _dicRuneEquip.Add(tEquipInfo.i16InvPage, page);
        }

        List<clRUNE_EQUIP_INFO> slots = page[type];
        if (tEquipInfo.i16InvenIndex >= slots.Count && !bCreate)
            return null;
        while (slots.Count <= tEquipInfo.i16InvenIndex || slots.Count < COMMON.nRUNE_EQUIP_MAX)
        {
            clRUNE_EQUIP_INFO empty = new clRUNE_EQUIP_INFO();
            empty.i16InvPage = tEquipInfo.i16InvPage;
            empty.eRuneType = tEquipInfo.eRuneType;
            empty.i16InvenIndex = (short)slots.Count;
            slots.Add(empty);
        }
        return slots[tEquipInfo.i16InvenIndex];
    }
}
