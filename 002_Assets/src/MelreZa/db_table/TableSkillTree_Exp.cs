/*
 * Holds one skill tree experience row: potential level, experience and a reset value read from
 * columns 0 to 2.
 */
using System;
using UnityEngine;
using ValtaNix;

using DarkTonic.MasterAudio;

/////////////////////////////////////////////////////////////////////////////////
/// have Table_SkillTree_Exp dataMember 
public class NrTableSkillTree_Exp
{
    public Int16 Potential_Level;
    public Int32 Exp;
    public Int16 Reset;

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, ref Potential_Level);
        row.GetColumn(1, out Exp);
        row.GetColumn(2, ref Reset);
    }
}
