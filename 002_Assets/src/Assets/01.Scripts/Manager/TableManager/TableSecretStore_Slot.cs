/*
 * Loads secret store slot rows and groups them by slot number, so a slot's candidate entries can
 * be listed or one picked by index. SetData reads the index, slot and registration rate, skipping
 * column 1. CommonParse drops rows whose index is not positive and appends the rest to their
 * slot's list in file order. GetItem scans one slot's list, and Get returns the whole list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;
using Teldetec.COMMON;

public class NrTableSecretStore_Slot
{
    public int i32Index;
    public Int16 i16Slot;
    public long i64RegistRate;

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out i32Index);
        row.GetColumn(2, ref i16Slot);
        row.GetColumn(3, ref i64RegistRate);
    }
}

// Store 목록 관리 (신비의 상점)
public class TableSecretStore_Slot : foundation.NrTSingleton<TableSecretStore_Slot>
{
    private bool _isLoaded;

    /// <summary>
    /// Keyed by slot; the same index may appear under several slots and is not deduplicated within
    /// one.
    /// </summary>
    private Dictionary<Int16, List<NrTableSecretStore_Slot>> _dicSlot = new Dictionary<Int16, List<NrTableSecretStore_Slot>>();

    private TableSecretStore_Slot() { }

    public bool Initialize()
    {
        return true;
    }

    void CommonParse(NDataReader dr)
    {
        if (false == dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableSecretStore_Slot kTable = new NrTableSecretStore_Slot();
            kTable.SetData(row);

            if (kTable.i32Index > 0)
            {
                if (!_dicSlot.ContainsKey(kTable.i16Slot))
                {
                    List<NrTableSecretStore_Slot> _listSlot = new List<NrTableSecretStore_Slot>();
                    _dicSlot.Add(kTable.i16Slot, _listSlot);
                }

                _dicSlot[kTable.i16Slot].Add(kTable);
            }
        }
    }

    public void LoadTXT(string strRootPath, string filepath)
    {
        if (this._isLoaded)
            return;

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        this._isLoaded = true;
    }

    public NrTableSecretStore_Slot GetItem(Int16 i16Slot, int i32Index)
    {
        if (!_dicSlot.ContainsKey(i16Slot))
            return null;

        // Returns the first row in the slot with a matching index, or null.
        for (int i = 0; i < _dicSlot[i16Slot].Count; i++)
        { 
            if (_dicSlot[i16Slot][i].i32Index == i32Index)
                return _dicSlot[i16Slot][i];
        }

        return null;
    }

    public List<NrTableSecretStore_Slot> Get(Int16 i16Slot)
    {
        if (_dicSlot.ContainsKey(i16Slot))
        {
            // The stored list is returned, not a copy; a slot with no rows gives null, never an
            // empty list.
            return _dicSlot[i16Slot];
        }

        return null;
    }
}
