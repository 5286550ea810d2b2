/*
 * Loads a text data table of battle room end times and answers lookups by map, floor and
 * difficulty. Each row becomes an NrTableBattleRoom_EndTime record. CommonParse files these
 * records into a three-level dictionary, adding the inner map and floor levels as new keys appear.
 * LoadTXT runs the parse once per singleton, and Get falls back to the row keyed 0, 0, 0 when the
 * exact combination is absent.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections.Generic;

public class NrTableBattleRoom_EndTime
{
    public int i32MapID;//	i32MapID	i32floorID	i32DifficultyLevel	i32EndTime

    public int i32floorID;

    public int i32DifficultyLevel;

    public int i32EndTime;

    public NrTableBattleRoom_EndTime()
    { }

    /// <summary>
    /// Reads the first four columns in order as map, floor, difficulty and end time; any further
    /// columns are ignored.
    /// </summary>
    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out i32MapID);
        row.GetColumn(1, out i32floorID);
        row.GetColumn(2, out i32DifficultyLevel);
        row.GetColumn(3, out i32EndTime);
    }
}

public class TableBattleRoom_EndTime : NrTSingleton<TableBattleRoom_EndTime>
{
    /// <summary>
    /// LoadTXT sets this after its first call whether or not the data converted, so a failed load
    /// is not retried later.
    /// </summary>
    bool _isLoaded = false;
    //map , floor, diff 3 depth
    private Dictionary<int, Dictionary<int, Dictionary<int, NrTableBattleRoom_EndTime>>> _tableBattleRoomEndTime = new Dictionary<int, Dictionary<int, Dictionary<int, NrTableBattleRoom_EndTime>>>();

    TableBattleRoom_EndTime()
    { }

    public bool Initialize()
    {
        return true;
    }

    private void CommonParse(NDataReader dr)
    {
        if (dr.BeginSection("[Table]") == false)
        {
            return;
        }

        // Rows are processed in file order. If two rows share map, floor and difficulty, the first
        // one is kept and later ones are dropped without notice.
        foreach (NDataReader.Row row in dr)
        {
            NrTableBattleRoom_EndTime a_tabel = new NrTableBattleRoom_EndTime();
            a_tabel.SetData(row);

            if (false == _tableBattleRoomEndTime.ContainsKey(a_tabel.i32MapID))
            {
                Dictionary<int, Dictionary<int, NrTableBattleRoom_EndTime>> tableFloor = new Dictionary<int, Dictionary<int, NrTableBattleRoom_EndTime>>();                
                _tableBattleRoomEndTime.Add(a_tabel.i32MapID, tableFloor);
            }
            if (false == _tableBattleRoomEndTime[a_tabel.i32MapID].ContainsKey(a_tabel.i32floorID))
            {
                Dictionary<int, NrTableBattleRoom_EndTime> tablediff = new Dictionary<int,NrTableBattleRoom_EndTime>();
                _tableBattleRoomEndTime[a_tabel.i32MapID].Add(a_tabel.i32floorID, tablediff);
            }
            if (false == _tableBattleRoomEndTime[a_tabel.i32MapID][a_tabel.i32floorID].ContainsKey(a_tabel.i32DifficultyLevel))
            {
                _tableBattleRoomEndTime[a_tabel.i32MapID][a_tabel.i32floorID].Add(a_tabel.i32DifficultyLevel, a_tabel);
            }
        }
    }

    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded)
            return;

        NDataReader dr = new NDataReader();

        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        _isLoaded = true;
    }

    public NrTableBattleRoom_EndTime Get(int i32MapID, int i32floorID, int i32DifficultyLevel)
    {
        if (_tableBattleRoomEndTime.ContainsKey(i32MapID)
            && _tableBattleRoomEndTime[i32MapID].ContainsKey(i32floorID)
            && _tableBattleRoomEndTime[i32MapID][i32floorID].ContainsKey(i32DifficultyLevel))
        {
            return _tableBattleRoomEndTime[i32MapID][i32floorID][i32DifficultyLevel];
        }

        // When the exact key is missing, the record at map 0, floor 0, difficulty 0 serves as the
        // default. For example, Get(5, 2, 3) with no such row returns that record, or null if the
        // table has no 0, 0, 0 row either.
        if (false == _tableBattleRoomEndTime.ContainsKey(0))
        {
            return null;
        }
        if (false == _tableBattleRoomEndTime[0].ContainsKey(0))
        {
            return null;
        }
        if (false == _tableBattleRoomEndTime[0][0].ContainsKey(0))
        {
            return null;
        }
        return _tableBattleRoomEndTime[0][0][0];
    }
}
