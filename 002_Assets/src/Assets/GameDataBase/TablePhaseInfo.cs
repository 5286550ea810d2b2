/*
 * Loads battle phase data and turns a unit's current HP into a phase and into a fill amount for
 * that phase's HP bar. Rows are grouped by battle index and then by phase number. Each row carries
 * a damage threshold, three stat increases and two bar colours. GetbyHP picks the phase from the
 * damage taken so far, and GetStageHpAmount reports how much of that phase's band of damage is
 * still left.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class NrTablePhaseInfo
{
    public int i32BattleIndex;
    public short i16Phase;

    /// <summary>
    /// Damage threshold for this phase, compared against MaxHp minus Hp by GetbyHP and
    /// GetStageHpAmount.
    /// </summary>
    public double fHPLimit;

    public long i32Increase_Attack = 0;
    public long i32Increase_PDefense = 0;
    public long i32Increase_MDefense = 0;

    public Color cHpBarColor = new Color();
    public Color cNext_HpBarColor = new Color();

    public NrTablePhaseInfo()
    { }

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out i32BattleIndex);
        row.GetColumn(1, out i16Phase);

        row.GetColumn(2, out fHPLimit);
        row.GetColumn(3, out i32Increase_Attack);
        row.GetColumn(4, out i32Increase_PDefense);
        row.GetColumn(5, out i32Increase_MDefense);

        // Columns 6 and 7 hold colours as four underscore-separated numbers. The first three are
        // divided by 255 and the fourth is used unchanged as alpha, so "255_128_0_1" gives roughly
        // (1, 0.502, 0, 1). InvariantCulture keeps '.' as the decimal point whatever the device
        // locale.
        string color = string.Empty;
        string[] colorParse = null;
        row.GetColumn(6, out color);
        colorParse = color.Split('_');
        cHpBarColor = new Color(float.Parse(colorParse[0], CultureInfo.InvariantCulture) / 255f, float.Parse(colorParse[1], CultureInfo.InvariantCulture) / 255f, float.Parse(colorParse[2], CultureInfo.InvariantCulture) / 255f, float.Parse(colorParse[3], CultureInfo.InvariantCulture));

        row.GetColumn(7, out color);
        colorParse = color.Split('_');
        cNext_HpBarColor = new Color(float.Parse(colorParse[0], CultureInfo.InvariantCulture) / 255f, float.Parse(colorParse[1], CultureInfo.InvariantCulture) / 255f, float.Parse(colorParse[2], CultureInfo.InvariantCulture) / 255f, float.Parse(colorParse[3], CultureInfo.InvariantCulture));
    }
}

public class TablePhaseInfo : NrTSingleton<TablePhaseInfo>
{
    bool _isLoaded = false;
    private Dictionary<int, Dictionary<short, NrTablePhaseInfo>> TablePhaseInfoList = new Dictionary<int, Dictionary<short, NrTablePhaseInfo>>();

    TablePhaseInfo()
    { }

    public bool Initialize()
    {
        return true;
    }

    public string LoadFromResource(string filename)
    {
        string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
        Object o = Resources.Load(path);
        TextAsset tex = o as TextAsset;
        return tex.text;
    }

    private void CommonParse(NDataReader dr)
    {
        if (dr.BeginSection("[Table]") == false)
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTablePhaseInfo phaseInfo = new NrTablePhaseInfo();
            phaseInfo.SetData(row);

            // Every battle index gets a phase dictionary, but rows with a phase of 0 or less are
            // not stored in it. A battle can therefore exist with no phases.
            if (TablePhaseInfoList.ContainsKey(phaseInfo.i32BattleIndex) == false)
            {
                Dictionary<short, NrTablePhaseInfo> tableByPhase = new Dictionary<short, NrTablePhaseInfo>();
                TablePhaseInfoList.Add(phaseInfo.i32BattleIndex, tableByPhase);
            }
            if (0 < phaseInfo.i16Phase)
                TablePhaseInfoList[phaseInfo.i32BattleIndex].Add(phaseInfo.i16Phase, phaseInfo);
        }
    }

    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        if (dr.LoadFrom(LoadFromResource(filename)) == false)
        {
            return;
        }

        CommonParse(dr);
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

    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
        {
            yield break;
        }

        NDataReader dr = new NDataReader();

        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);

        if (!_convertResult)
        {
            yield break;
        }

        CommonParse(dr);

        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTablePhaseInfo Get(int index, short phase)
    {
        if (false == TablePhaseInfoList.ContainsKey(index))
        {
            return null;
        }

        if (false == TablePhaseInfoList[index].ContainsKey(phase))
        {
            return null;
        }

        return TablePhaseInfoList[index][phase];
    }

    public NrTablePhaseInfo GetbyHP(int battleIndex, double Hp, double MaxHp)
    {
        if (false == TablePhaseInfoList.ContainsKey(battleIndex))
        {
            return null;
        }

        // If the probe below finds no stored phase, phase stays 1, and the check after the loop
        // returns null when phase 1 is absent.
        short phase = 1;
        // Damage taken so far, clamped to zero when Hp is at or above MaxHp.
        double curHp = MaxHp - Hp;

        if (0 >= curHp)
            curHp = 0;

        // Probes phase numbers from 1 up to the count of stored phases and stops at the first one
        // whose threshold exceeds the damage. If none does, the last phase found remains selected.
        // With thresholds 1000, 3000 and 6000 and 2000 damage, phase 1 is passed over and phase 2
        // is returned.
        for (short i = 0; i < TablePhaseInfoList[battleIndex].Count; i++)
        {
            short phaseT = (short)(i + 1);

            if (false == TablePhaseInfoList[battleIndex].ContainsKey(phaseT))
                continue;

            phase = phaseT;

            if (TablePhaseInfoList[battleIndex][phaseT].fHPLimit <= curHp)
                continue;

            break;
        }

        if (false == TablePhaseInfoList[battleIndex].ContainsKey(phase))
            return null;

        return TablePhaseInfoList[battleIndex][phase];
    }

    public float GetStageHpAmount(int battleIndex, short phase, double Hp, double MaxHp)
    {
        if (false == TablePhaseInfoList.ContainsKey(battleIndex))
        {
            return 0;
        }

        if (false == TablePhaseInfoList[battleIndex].ContainsKey(phase))
        {
            return 0;
        }

        // A phase's band runs from the previous phase's threshold up to its own; phase 1's band
        // starts at zero damage.
        double curHp = MaxHp - Hp;
        double stageHp = 0;
        double stage_removeHp = 0;
        if (1 < phase)
        {
            short preStge = (short)(phase - 1);

            if (false == TablePhaseInfoList[battleIndex].ContainsKey(preStge))
            {
                return 0;
            }

            stageHp = TablePhaseInfoList[battleIndex][phase].fHPLimit - TablePhaseInfoList[battleIndex][preStge].fHPLimit;
            stage_removeHp = curHp - TablePhaseInfoList[battleIndex][preStge].fHPLimit;

        }
        else
        {
            stageHp = TablePhaseInfoList[battleIndex][phase].fHPLimit;
            stage_removeHp = curHp;
        }

        // This is the fraction of the band still left. With a band from 1000 to 3000 and 2000
        // damage, stageHp is 2000 and stage_removeHp is 1000, giving 0.5; phase 1 with threshold
        // 1000 and 250 damage gives 0.75. The result is not clamped, so damage outside the band
        // gives values below 0 or above 1.
        float amount = (float)((stageHp - stage_removeHp) / stageHp);

        return amount;
    }

}
