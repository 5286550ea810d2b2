/*
 * Holds one hero detail stat entry: the stat enum from column 1 (lowercased before lookup), a
 * display text looked up by the group and key in columns 3 and 4, and a float from column 5 stored
 * as fFightPower.
 */
using System;
using Teldetec.COMMON;
using ValtaNix;

public class NrTableDetatilStat_Info
{
    public eHERO_DETAIL_STAT eHeroDetailStat = eHERO_DETAIL_STAT.MAX;
    public string strText = string.Empty;
    public float fFightPower;

    public void SetData(NDataReader.Row row)
    {
        string _key = string.Empty;
        string _type = string.Empty;

        row.GetColumn<string>(1, ref _key);

        _key = _key.ToLower();
        eHeroDetailStat = TableManager.Instance.GetHeroDetailStatByString(_key);
        row.GetColumn<string>(3, ref _type);
        row.GetColumn<string>(4, ref _key);
        strText = TableText.Instance.GetText(_type, _key);

        row.GetColumn<float>(5, ref fFightPower);
    }
}
