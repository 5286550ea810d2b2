/*
 * Loads the temple stage table and links its battles into a play chain. CommonParse stores each
 * row twice, in per-area lists keyed by i16AreaID and in one flat list in file order. It then
 * walks the flat list to set each row's previous and next battle index, passing over weekreward
 * stages so that normal stages link to each other. Lookups find a row by area and stage ID or by
 * battle index, and the next-battle helpers follow i16NextIndex through GetByBattleIndex. Rows
 * arrive through Load, LoadTXT (run once) or the LoadAsset coroutine.
 */
using Teldetec.COMMON;
using ValtaNix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using foundation;

public class NrTableDepravity_Temple_Info
{
    public short i16AreaID;
    public int i32StageID;
    public eDT_StageType StageType;
    public short i16BattleIndex;
    public string Boss_portrait;

    /// <summary>
    /// Not read from the file; CommonParse fills these from neighbouring rows, and a next index of
    /// 0 means no next battle.
    /// </summary>
    public short i16NextIndex;
    public short i16PrevIndex;


    public void SetData(NDataReader.Row row)
    {
        row.GetColumn<short>(0, ref i16AreaID);
        row.GetColumn<int>(1, out i32StageID);
        string _type = string.Empty;
        row.GetColumn<string>(2, ref _type);
        StageType = TableManager.Instance.GetDTStageType(_type);
        row.GetColumn<short>(3, ref i16BattleIndex);
        // Column 4 is not read; column 5 holds the boss portrait name.
        row.GetColumn<string>(5, ref Boss_portrait);
    }

    public bool IsWeekRewardStage()
    {
        if(StageType == eDT_StageType.weekreward)
        {
            return true;
        }

        return false;
    }
}

public class TableDepravity_Temple_Info : NrTSingleton<TableDepravity_Temple_Info>
{
    private bool _isLoaded = false;
    /// <summary>
    /// The same row objects appear in both collections, so links set through the flat list are also
    /// seen through area lookups.
    /// </summary>
    private Dictionary<short, List<NrTableDepravity_Temple_Info>> _dicTableDepravityTempleInfo = new Dictionary<short, List<NrTableDepravity_Temple_Info>>();
    private List<NrTableDepravity_Temple_Info> _listTableDepravityTempleInfo = new List<NrTableDepravity_Temple_Info>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableDepravity_Temple_Info()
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
    public string LoadFromResource( string filename)
    {
        string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/" + "{0}", filename);
        TextAsset asset = Resources.Load(path) as TextAsset;
        return asset.text;
    }

    /// <summary>
    /// 데이터 파싱.
    /// </summary>
    /// <param name="dr">The dr.</param>
    private void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
            return;

        foreach (NDataReader.Row row in dr)
        {
            NrTableDepravity_Temple_Info table = new NrTableDepravity_Temple_Info();

            table.SetData(row);

            if (!_dicTableDepravityTempleInfo.ContainsKey(table.i16AreaID))
            {
                List<NrTableDepravity_Temple_Info> list = new List<NrTableDepravity_Temple_Info>();
                _dicTableDepravityTempleInfo.Add(table.i16AreaID, list);
            }

            _dicTableDepravityTempleInfo[table.i16AreaID].Add(table);

            _listTableDepravityTempleInfo.Add(table);
        }

        // Linking follows file order across all areas, so rows must be listed in play order. Trace
        // with A (normal, battle 10), W (weekreward, 11) and B (normal, 12). At i=0, W.prev
        // becomes 10 and A.next becomes 11; since W is weekreward, A.next then becomes 12 and
        // B.prev 10. At i=1, W.next becomes 12 and B.prev stays 10. The final pass sets B.next to
        // 0.
        for (int i = 0; i < _listTableDepravityTempleInfo.Count; ++i)
        {
            if(i + 1 >= _listTableDepravityTempleInfo.Count)
            {
                continue;
            }

            // A weekreward row never becomes the previous battle of the row after it.
            if(_listTableDepravityTempleInfo[i].StageType != eDT_StageType.weekreward)
            {
                _listTableDepravityTempleInfo[i + 1].i16PrevIndex = _listTableDepravityTempleInfo[i].i16BattleIndex;
            }

            _listTableDepravityTempleInfo[i].i16NextIndex = _listTableDepravityTempleInfo[i + 1].i16BattleIndex;

            // When the next row is weekreward, the link jumps over it to the row two ahead; if no
            // such row exists, the current row keeps pointing at the weekreward row until the pass
            // below.
            if (_listTableDepravityTempleInfo[i + 1].StageType == eDT_StageType.weekreward)
            {
                if(i + 2 >= _listTableDepravityTempleInfo.Count)
                {
                    continue;
                }
                _listTableDepravityTempleInfo[i].i16NextIndex = _listTableDepravityTempleInfo[i + 2].i16BattleIndex;
                _listTableDepravityTempleInfo[i + 2].i16PrevIndex = _listTableDepravityTempleInfo[i].i16BattleIndex;
            }
        }

        // The last non-weekreward row ends the chain with next 0, even when weekreward rows follow
        // it.
        for (int i = _listTableDepravityTempleInfo.Count - 1; i >= 0; --i)
        {
            if(_listTableDepravityTempleInfo[i].StageType != eDT_StageType.weekreward)
            {
                _listTableDepravityTempleInfo[i].i16NextIndex = 0;
                break;
            }
        }
    }

    /// <summary>
    /// 파일 읽기 함수.
    /// </summary>
    /// <param name="filename">파일명.</param>
    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        if (!dr.LoadFrom(LoadFromResource(filename)))
            return;

        CommonParse(dr);
    }

    /// <summary>
    /// 데이터 테이블 파일 읽기 함수 정규 테이블
    /// </summary>
    /// <param name="rootPath"></param>
    /// <param name="filepath"></param>
    public void LoadTXT( string rootPath, string filepath)
    {
        if (_isLoaded == true)
            return;

        NDataReader dr = new NDataReader();

        if (MonoPatch.Helper_TxtToGameData( rootPath, filepath, ref dr))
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

        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);

        if (!_convertResult)
            yield break;

        CommonParse(dr);

        www.assetBundle.Unload(false);

        yield return true;
    }
    
    /// <summary>
    /// Returns the first row in the area whose stage ID matches, or null for an unknown area or
    /// stage.
    /// </summary>
    public NrTableDepravity_Temple_Info Get(short i16Area, int i32Stage)
    {
        if(_dicTableDepravityTempleInfo.ContainsKey(i16Area))
        {
            for(int i = 0; i < _dicTableDepravityTempleInfo[i16Area].Count; ++i)
            {
                if(_dicTableDepravityTempleInfo[i16Area][i].i32StageID == i32Stage)
                {
                    return _dicTableDepravityTempleInfo[i16Area][i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Searches every row in file order and returns the first match.
    /// </summary>
    public NrTableDepravity_Temple_Info GetByBattleIndex(short BattleIndex)
    {
        for(int i = 0; i < _listTableDepravityTempleInfo.Count; ++i)
        {
            if(_listTableDepravityTempleInfo[i].i16BattleIndex == BattleIndex)
            {
                return _listTableDepravityTempleInfo[i];
            }
        }

        return null;
    }

    public NrTableDepravity_Temple_Info GetNextBattleInfoByBattleIndex(short BattleIndex)
    {
        var cur = GetByBattleIndex(BattleIndex);

        if (cur != null)
        {
            // A next index of 0 ends the chain, so this returns null unless some row has battle
            // index 0.
            return GetByBattleIndex(cur.i16NextIndex);
        }

        return null;
    }

    public NrTableDepravity_Temple_Info GetNextBattleInfoByBattleIndex(short i16Area, int i32Stage)
    {
        var cur = Get(i16Area, i32Stage);

        if (cur != null)
        {
            return GetByBattleIndex(cur.i16NextIndex);
        }

        return null;
    }

    public short GetBattleIndex(short i16Area, int i32Stage)
    {
        var cur = Get(i16Area, i32Stage);

        if (cur != null)
        {
            return cur.i16BattleIndex;
        }

        // 0 doubles as "not found", so callers cannot tell a missing stage from a row whose battle
        // index is 0.
        return 0;
    }

    public bool IsDepravityTempleBattle(short BattleIndex)
    {
        var battleInfo = GetByBattleIndex(BattleIndex);

        if(battleInfo != null)
        {
            return true;
        }

        return false;
    }

    public bool IsWeekRewardStage(short BattleIndex)
    {
        var battleInfo = GetByBattleIndex(BattleIndex);

        if(battleInfo != null && battleInfo.IsWeekRewardStage())
        {
            return true;
        }

        return false;
    }

    public int GetDepravityTempleStageCount()
    {
        // Counts distinct area IDs, not rows: three areas of ten stages each give 3.
        return _dicTableDepravityTempleInfo.Count;
    }
}
