/*
 * Loads the defense-battle summoner table, one row per summoner level, with an attack range, an
 * attack cooldown, upgrade attack values, SP costs and a maximum upgrade level. Rows arrive
 * through Load, LoadTXT (run once) or the LoadAsset coroutine. CommonParse turns them into a
 * dictionary keyed by level, which GetDefenseSummonerInfo reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using foundation;

public class NrTableDefense_SummonerInfo
{
    public short i16SummonerLevel = 1;

    public int i32MinAttack;
    public int i32MaxAttack;
    public float fAttackCoolTime;
    public long i64AttackCoolTime;

    public int i32UpgradeMinAttack;
    public int i32UpgradeMaxAttack;

    public int i32CostBaseSP;
    public int i32CostIncSP;

    public int i32MaxUpgradeLevel;

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn<short>(0, ref i16SummonerLevel);

        row.GetColumn<int>(1, out i32MinAttack);
        row.GetColumn<int>(2, out i32MaxAttack);
        row.GetColumn<float>(3, ref fAttackCoolTime);
        // For example, a 0.8 second cooldown becomes 8,000,000 ticks; the cast truncates anything
        // under one tick.
        i64AttackCoolTime = (long)(fAttackCoolTime * 10000000L); // 0.0000001 초에 해당하는 Tick은 1이다. //TimeSpan.TicksPerSecond = 10000000

        row.GetColumn<int>(4, out i32UpgradeMinAttack);
        row.GetColumn<int>(5, out i32UpgradeMaxAttack);

        row.GetColumn<int>(6, out i32CostBaseSP);
        // Column 6 is the base SP cost and column 7 the increase; how they combine is left to
        // callers.
        row.GetColumn<int>(7, out i32CostIncSP);

        row.GetColumn<int>(8, out i32MaxUpgradeLevel);
    }
}

/// <summary>
/// .
/// Excel > defense_battle.
/// </summary>
public class TableDefense_SummonerInfo : NrTSingleton<TableDefense_SummonerInfo>
{
    private bool _isLoaded = false;
    /// <summary>
    /// Keyed by summoner level; each level maps to exactly one row.
    /// </summary>
    private Dictionary<short, NrTableDefense_SummonerInfo> m_DicDefenseSummonerInfo = new Dictionary<short, NrTableDefense_SummonerInfo>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableDefense_SummonerInfo()
    {
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public bool Initialize()
    {    
        return true;
    }

    /// <summary>
    /// 리소스 파일 로딩.
    /// </summary>
    /// <param name="filename">파일이름.</param>
    public string LoadFromResource(string filename)
    {
        // Shares the Resources folder "Mobile/ndt/battle/defense_battle/" with the stage table.
        string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/battle/defense_battle/" + "{0}", filename);
        TextAsset asset = Resources.Load(path) as TextAsset;
        return asset.text;
    }

    /// <summary>
    /// 데이터 파싱.
    /// </summary>
    /// <param name="dr">The dr.</param>
    void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
            return;
        
        foreach (NDataReader.Row row in dr)
        {
            NrTableDefense_SummonerInfo table = new NrTableDefense_SummonerInfo();
            table.SetData(row);

            // A repeated level is logged as an error and skipped, so the first row for each level
            // is the one kept.
            if (m_DicDefenseSummonerInfo.ContainsKey(table.i16SummonerLevel))
            {
                UnityEngine.Debug.LogError("TableDefense_SummonerInfo Overlap SummonerLevel : " + table.i16SummonerLevel);
                continue;
            }
            else
                m_DicDefenseSummonerInfo.Add(table.i16SummonerLevel, table);
             
        }
    }

    /// <summary>
    /// 파일 읽기 함수.
    /// </summary>
    /// <param name="filename">파일명.</param>
    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        // Load does not check _isLoaded, so calling it after LoadTXT re-parses the rows and logs
        // every level already present as a duplicate.
        if (!dr.LoadFrom(LoadFromResource(filename)))
            return;

        CommonParse(dr);
    }

    /// <summary>
    /// 통합 데이터 파일 읽기 함수.
    /// </summary>
    /// <param name="strRootPath">Root Path.</param>
    /// <param name="filepath">파일Path.</param>
    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded == true)
            return;

        NDataReader dr = new NDataReader();

        // _isLoaded is set below even if conversion fails, so the text file is tried only once.
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
            CommonParse(dr);

        _isLoaded = true;
    }

    /// <summary>
    /// 에셋번들 읽기.
    /// </summary>
    /// <param name="www">에셋번들.</param>
    /// <param name="error">로드 에러 플래그.</param>
    /// <returns>코루틴용 값.</returns>
    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
            yield break;

        NDataReader dr = new NDataReader();

        // If the bundle's main asset cannot be turned into reader data, the coroutine ends before
        // parsing.
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
        
        if (!_convertResult)
            yield break;

        CommonParse(dr);

        // Unload(false) frees the bundle while keeping objects already loaded from it.
        www.assetBundle.Unload(false);

        yield return true;
    }   

    public NrTableDefense_SummonerInfo GetDefenseSummonerInfo(short i16SummonerLevel)
    {
        // Returns null for a level with no row.
        if (!m_DicDefenseSummonerInfo.ContainsKey(i16SummonerLevel))
            return null;

        return m_DicDefenseSummonerInfo[i16SummonerLevel];
    }
}
