/*
 * Loads the defense-battle stage settings: each row gives a stage's map, floor, difficulty, text
 * and image keys, battle IDs, level and gold growth, hero limits and SP rules. Rows may come from
 * a Resources text asset, a combined text file read once, or an asset bundle. Every path goes
 * through CommonParse, which keys stages by i32StageUnique. Time values read in seconds are also
 * stored as ticks. Callers fetch one stage by its unique ID or a fresh list of all stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ValtaNix;
using foundation;

public class NrTableDefense_StageInfo
{
    public int i32StageUnique;
    public int i32BattleMapID;
    public int i32FloorID;
    public short i16DifficultyLevel;

    public string strTextTypeName = string.Empty;
    public string strTextKeyName = string.Empty;
    public string strImageFile = string.Empty;
    public string strNormalBattleUnique = string.Empty;
    public string strBossBattleUnique = string.Empty;
    
    public short i16BaseLevel;
    public short i16IncLevel;

    public long i64IncGold;

    public float fIncTime;
    public long i64IncTimeTicks;

    public int i32StartHeroNum;
    public int i32MaxHeroNum;
    public byte i32LimitStartHeroGrade;
    public long i64MaxGold;

    public int i32MaxSP;
    public int i32IncSP_byNormal;
    public int i32IncSP_byKillBoss;

    public float fIncSP_bySec;
    public long i64IncSP_bySecTicks;    
    
    public void SetData(NDataReader.Row row)
    {
        row.GetColumn<int>(0, out i32StageUnique);
        row.GetColumn<int>(1, out i32BattleMapID);
        row.GetColumn<int>(2, out i32FloorID);
        row.GetColumn<short>(3, ref i16DifficultyLevel);

        row.GetColumn<string>(4, ref strTextTypeName);
        row.GetColumn<string>(5, ref strTextKeyName);
        row.GetColumn<string>(6, ref strImageFile);
        // Column 7 is skipped; the normal and boss battle IDs are kept as raw strings.
        row.GetColumn<string>(8, ref strNormalBattleUnique);
        row.GetColumn<string>(9, ref strBossBattleUnique);

        row.GetColumn<short>(10, ref i16BaseLevel);
        row.GetColumn<short>(11, ref i16IncLevel);

        row.GetColumn<long>(12, ref i64IncGold);
        
        row.GetColumn<float>(13, ref fIncTime);
        // For example, 1.5 seconds gives 15,000,000 ticks; any fraction below one tick is
        // truncated by the cast.
        i64IncTimeTicks = (long)(fIncTime * 10000000L); // 0.0000001 초에 해당하는 Tick은 1이다. //TimeSpan.TicksPerSecond = 10000000

        row.GetColumn<int>(14, out i32StartHeroNum);
        row.GetColumn<int>(15, out i32MaxHeroNum);
        // This field is a byte, so it holds values from 0 to 255.
        row.GetColumn<byte>(16, ref i32LimitStartHeroGrade);
        row.GetColumn<long>(17, ref i64MaxGold);
        
        row.GetColumn<int>(18, out i32MaxSP);
        row.GetColumn<int>(19, out i32IncSP_byNormal);
        row.GetColumn<int>(20, out i32IncSP_byKillBoss);

        row.GetColumn<float>(21, ref fIncSP_bySec);
        // For example, 0.25 gives 2,500,000 ticks.
        i64IncSP_bySecTicks = (long)(fIncSP_bySec * 10000000L); // 0.0000001 초에 해당하는 Tick은 1이다. //TimeSpan.TicksPerSecond = 10000000
    }
}

/// <summary>
/// .
/// 결전장 Stage설정 테이블.
/// .
/// Excel > defense_battle.
/// </summary>
public class TableDefense_StageInfo : NrTSingleton<TableDefense_StageInfo>
{
    private bool _isLoaded = false;
    private Dictionary<int, NrTableDefense_StageInfo> m_DicDefenseStageInfo = new Dictionary<int, NrTableDefense_StageInfo>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableDefense_StageInfo()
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
        // Stage files live under the Resources path "Mobile/ndt/battle/defense_battle/".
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
            NrTableDefense_StageInfo table = new NrTableDefense_StageInfo();            
            table.SetData(row);

            // The first row for a stage ID wins; later duplicates are dropped without a log.
            if (!m_DicDefenseStageInfo.ContainsKey(table.i32StageUnique))
                m_DicDefenseStageInfo.Add(table.i32StageUnique, table);
        }
    }

    /// <summary>
    /// 파일 읽기 함수.
    /// </summary>
    /// <param name="filename">파일명.</param>
    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        // Load skips the _isLoaded check, so it may add stages after LoadTXT; IDs already present
        // are kept.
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

        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
            CommonParse(dr);

        // Set even if conversion failed, so LoadTXT never retries.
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

        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
        
        if (!_convertResult)
            yield break;

        CommonParse(dr);

        // Unload(false) frees the bundle while keeping objects already loaded from it.
        www.assetBundle.Unload(false);

        yield return true;
    }
    
    public NrTableDefense_StageInfo GetDefenseStageInfo(int i32StageUnique)
    {
        // Returns null for an unknown stage ID.
        if (!m_DicDefenseStageInfo.ContainsKey(i32StageUnique))        
            return null;

        return m_DicDefenseStageInfo[i32StageUnique]; 
    }

    public List<NrTableDefense_StageInfo> GetDefenseStageInfoList()
    {
        // Builds a new list on every call, so callers can change it without touching the table;
        // its order is the dictionary's enumeration order, which Dictionary does not define.
        List<NrTableDefense_StageInfo> listInfo = new List<NrTableDefense_StageInfo>();

        foreach (NrTableDefense_StageInfo Info in m_DicDefenseStageInfo.Values)
        {
            listInfo.Add(Info);
        }

        return listInfo;
    }
}
