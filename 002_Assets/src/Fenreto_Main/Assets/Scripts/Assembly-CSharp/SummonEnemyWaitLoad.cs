/*
 * Small record of a summoned enemy's kind, zone and index; Kind 0 marks it empty, and the
 * constructor calls Init so a new record starts empty.
 */
using System;
using Teldetec.Framework.Stage;
using UnityEngine;
internal class SummonEnemyWaitLoad
{
    public int Kind;
    public int Zone_Index;
    public int Index;
    public SummonEnemyWaitLoad()
    {
        Init();
    }
    public void Init()
    {
        Kind = 0;
        Zone_Index = 0;
        Index = 0;
    }
    public bool IsEmpty()
    {
        if (Kind == 0)
            return true;
        return false;
    }
}
