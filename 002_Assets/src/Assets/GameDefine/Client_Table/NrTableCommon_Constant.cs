/*
 * Holds the game's common constants as one float per eCommonConstantType, kept in a fixed array
 * indexed by the enum's integer value. Values arrive two ways. AddData copies a server-sent
 * COMMON_CONSTANT_DATA straight into its slot. LoadTXT parses a "[Table]" text section and fills
 * only slots still marked eCommonConstant_NONE, so server values that arrive before the file load
 * take precedence over file rows. Readers fetch a slot by type as the whole entry, as a float, or
 * truncated to int; an out-of-range type is logged and answered with null or zero.
 */
using Teldetec.COMMON;
using ValtaNix;
using foundation;

// 1. 데이터 테이블
public class NrTableCommon_Constant
{
    public eCommonConstantType CommonConstantType;
    public float Value;

    public NrTableCommon_Constant()
    {
    }

    public NrTableCommon_Constant(eCommonConstantType type, float _Value)
    {
        CommonConstantType = type;
        Value = _Value;
    }

    public void Init()
    {
        CommonConstantType = eCommonConstantType.eCommonConstant_NONE;
        Value = 0.0f;
    }

    /// <summary>
    /// Column 0 holds the constant's name, which TableManager turns into the enum; column 1 holds
    /// its float value.
    /// </summary>
    public void SetData(NDataReader.Row row)
    {
        string _key = string.Empty;
        row.GetColumn<string>(0, ref _key);

        CommonConstantType = TableManager.Instance.GetCommonConstantTypeByString(_key);
        row.GetColumn<float>(1, ref Value);
    }

    public void Add(NrTableCommon_Constant _Common_Constant)
    {
        CommonConstantType = _Common_Constant.CommonConstantType;
        Value = _Common_Constant.Value;
    }

    public void AddData(COMMON_CONSTANT_DATA _Common_Constant)
    {
        CommonConstantType = (eCommonConstantType)_Common_Constant.i16CommonConstantType;        
        Value = _Common_Constant.fValue;
    }
}

/// <summary>
/// .
/// 공통상수 테이블.
/// .
/// Excel > 메인시트.
/// </summary>
public class TableCommon_Constant : NrTSingleton<TableCommon_Constant>
{
    private static readonly int COMMON_CONSTANT_MAX = System.Enum.GetValues(typeof(eCommonConstantType)).Length;    // every constant named, those past eCommonConstant_Max too

    private bool _isLoaded = false;
    /// <summary>
    /// One preallocated entry per enum name; the constructor fills every slot, so lookups never
    /// meet a null element.
    /// </summary>
    private NrTableCommon_Constant[] m_CommonConstant = new NrTableCommon_Constant[COMMON_CONSTANT_MAX];

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableCommon_Constant()
    {
        Initialize();
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public bool Initialize()
    {
        for (int i = 0; i < COMMON_CONSTANT_MAX; i++)
        {
            m_CommonConstant[i] = new NrTableCommon_Constant();            
        }


        return true;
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
            NrTableCommon_Constant table = new NrTableCommon_Constant();
            table.SetData(row);

            // Rows whose name maps to NONE or below, or to an index past the array, are dropped
            // without a log.
            if (table.CommonConstantType <= eCommonConstantType.eCommonConstant_NONE || (int)table.CommonConstantType >= COMMON_CONSTANT_MAX)
            {
                continue;
            }

            // Once a slot is filled, by the server or by an earlier row, later rows for the same
            // type leave it alone, so the first file row for a type wins.
            if (m_CommonConstant[(int)table.CommonConstantType].CommonConstantType != eCommonConstantType.eCommonConstant_NONE)
            {
                continue;   // the game server sent it
            }

            m_CommonConstant[(int)table.CommonConstantType].Add(table);
        }
    }

    /// <summary>
    /// 데이터 테이블 파일 읽기 함수
    /// </summary>
    /// <param name="strRootPath"></param>
    /// <param name="filepath"></param>
    public void LoadTXT(string strRootPath, string filepath)
    {
        // The flag is set even when the text could not be converted, so a second call never
        // retries the file.
        if (_isLoaded == true)
            return;

        NDataReader dr = new NDataReader();

        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
            CommonParse(dr);

        _isLoaded = true;
    }

    public NrTableCommon_Constant Get_CommonConstantInfo(eCommonConstantType eType)
    {
        if (eType <= eCommonConstantType.eCommonConstant_NONE || (int)eType >= COMMON_CONSTANT_MAX)
        {
            UnityEngine.Debug.LogError("Get_CommonConstantInfo Fail :" + eType);
            return null;
        }            

        return m_CommonConstant[(int)eType];
    }

    public float GetCommonConstantByType(eCommonConstantType eType)
    {
        if (eType <= eCommonConstantType.eCommonConstant_NONE || (int)eType >= COMMON_CONSTANT_MAX)
        {
            UnityEngine.Debug.LogError("GetCommonConstantByType Fail :" + eType);
            return 0.0f;
        }      

        return m_CommonConstant[(int)eType].Value;
    }

    public int GetCommonConstantValueByType(eCommonConstantType eType)
    {
        if (eType <= eCommonConstantType.eCommonConstant_NONE || (int)eType >= COMMON_CONSTANT_MAX)
        {
            UnityEngine.Debug.LogError("GetCommonConstantValueByType Fail :" + eType);
            return 0;
        }      

        // The float is cast to int, which drops the fraction toward zero: 2.9 gives 2 and -1.5
        // gives -1.
        return (int)m_CommonConstant[(int)eType].Value;
    }

    public void AddData(COMMON_CONSTANT_DATA kData)
    {        
        // Unlike the file path, this write ignores whether the slot is already filled, so a later
        // server value replaces an earlier one.
        if (kData.i16CommonConstantType <= (short)eCommonConstantType.eCommonConstant_NONE || kData.i16CommonConstantType >= COMMON_CONSTANT_MAX)
        {
            UnityEngine.Debug.LogError("TableCommon_Constant AddData Fail : " + (eCommonConstantType)kData.i16CommonConstantType);
            return;
        }

        m_CommonConstant[kData.i16CommonConstantType].AddData(kData);
    }
}
