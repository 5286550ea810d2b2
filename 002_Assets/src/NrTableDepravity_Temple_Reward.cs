/*
 * Loads the temple reward table: each row names an area, stage, stage type and battle index and
 * lists up to eight reward items as item ID and count pairs. CommonParse stores each row both in
 * per-area lists keyed by i16AreaID and in a flat list in file order. Reward lookups and the
 * temple-battle checks search the flat list by battle index. Rows arrive through Load, LoadTXT
 * (run once) or the LoadAsset coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Teldetec.COMMON;
using UnityEngine;
using ValtaNix;
using foundation;

public class NrTableDepravity_Temple_Reward
{
    public class clRewardInfo
    {
        public int i32ItemUnique;
        public int i32ItemNum;        
    }

    /// <summary>
    /// Fixed number of reward slots per row; SetData reads exactly this many item and count pairs.
    /// </summary>
    public const int siRewardItemMax = 8;

    public short i16AreaID;
    public int i32StageID;
    public eDT_StageType StageType;
    public short i16BattleIndex;
    /// <summary>
    /// The array exists at construction, but its elements are null until SetData fills them.
    /// </summary>
    public clRewardInfo[] itemInfoArr = new clRewardInfo[siRewardItemMax];


    public void SetData(NDataReader.Row row)
    {
        row.GetColumn<short>(0, ref i16AreaID);
        row.GetColumn<int>(1, out i32StageID);
        string _type = string.Empty;
        row.GetColumn<string>(2, ref _type);
        StageType = TableManager.Instance.GetDTStageType(_type);
        // Column 4 is not read; reward pairs start at column 5.
        row.GetColumn<short>(3, ref i16BattleIndex);

        for (int i = 0; i < siRewardItemMax; ++i)
        {
            itemInfoArr[i] = new clRewardInfo();

            // Each slot uses two columns: slot 0 reads columns 5 and 6, slot 1 reads columns 7 and
            // 8, and slot 7 reads columns 19 and 20.
            int iBase = i * 2;
            row.GetColumn<int>(5 + iBase, out itemInfoArr[i].i32ItemUnique);
            row.GetColumn<int>(6 + iBase, out itemInfoArr[i].i32ItemNum);
        }
    }

    public bool IsWeekRewardStage()
    {
        if (StageType == eDT_StageType.weekreward)
        {
            return true;
        }

        return false;
    }
}

public class TableDepravity_Temple_Reward : NrTSingleton<TableDepravity_Temple_Reward>
{
    private bool _isLoaded = false;
    private Dictionary<short, List<NrTableDepravity_Temple_Reward>> _dicTableDepravityTempleReward = new Dictionary<short, List<NrTableDepravity_Temple_Reward>>();
    private List<NrTableDepravity_Temple_Reward> _listTableDepravityTempleReward = new List<NrTableDepravity_Temple_Reward>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableDepravity_Temple_Reward()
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
            NrTableDepravity_Temple_Reward table = new NrTableDepravity_Temple_Reward();

            table.SetData(row);

            if (!_dicTableDepravityTempleReward.ContainsKey(table.i16AreaID))
            {
                List<NrTableDepravity_Temple_Reward> list = new List<NrTableDepravity_Temple_Reward>();
                _dicTableDepravityTempleReward.Add(table.i16AreaID, list);
            }

            // No duplicate check: every row is kept, so two rows with the same battle index both
            // stay and lookups return the earlier one.
            _dicTableDepravityTempleReward[table.i16AreaID].Add(table);
            _listTableDepravityTempleReward.Add(table);
        }
    }

    /// <summary>
    /// 파일 읽기 함수.
    /// </summary>
    /// <param name="filename">파일명.</param>
    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        // Load skips the _isLoaded check, so calling it after LoadTXT appends every row a second
        // time.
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

        // _isLoaded is set after this even if conversion fails, so LoadTXT tries the file only
        // once.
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

        // Unload(false) frees the bundle while keeping objects already loaded from it.
        www.assetBundle.Unload(false);

        yield return true;
    }
    
    public NrTableDepravity_Temple_Reward GetByBattleIndex(short BattleIndex)
    {
        // Searches in file order and returns the first row with this battle index, or null.
        for(int i = 0; i < _listTableDepravityTempleReward.Count; ++i)
        {
            if(_listTableDepravityTempleReward[i].i16BattleIndex == BattleIndex)
            {
                return _listTableDepravityTempleReward[i];
            }
        }

        return null;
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

    /// <summary>
    /// True only when a row is found for this battle index and its type is weekreward.
    /// </summary>
    public bool IsWeekRewardStage(short BattleIndex)
    {
        var battleInfo = GetByBattleIndex(BattleIndex);

        if (battleInfo != null && battleInfo.IsWeekRewardStage())
        {
            return true;
        }

        return false;
    }

    public int GetDepravityTempleStageCount()
    {
        // Counts distinct area IDs, not reward rows.
        return _dicTableDepravityTempleReward.Count;
    }
}
