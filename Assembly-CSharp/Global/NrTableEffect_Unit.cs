using ValtaNix;

/// <summary>A row of effect_unit: an effect's code, its kind, where it sits on its holder, its scale and life time.</summary>
public class NrTableEffect_Unit
{
	public string EffectCode = string.Empty;
	public eEFFECT_TYPE eEffectType = eEFFECT_TYPE.MAX;
	public eEFFECT_POS eEffectPos = eEFFECT_POS.MAX;
	public string BoneName = string.Empty;
	public float fScale = 1f;
	public float fLifeTime = 0f;

	public void SetData(NDataReader.Row row)
	{
		string strType = string.Empty;
		string strPos = string.Empty;
		row.GetColumn(0, ref EffectCode);
		row.GetColumn(1, ref strType);
		row.GetColumn(2, ref strPos);
		row.GetColumn(3, ref BoneName);
		row.GetColumn(4, ref fScale);
		row.GetColumn(5, ref fLifeTime);
		System.Enum.TryParse(strType, out eEffectType);
		System.Enum.TryParse(strPos, out eEffectPos);
	}
}
