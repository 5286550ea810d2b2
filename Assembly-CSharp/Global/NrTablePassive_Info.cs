/*
 * Copies one passive_info row into the fields: SetData reads each column at its eCOLUMN position,
 * so the enum's order has to follow the table's column order.
 */
using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of passive_info: what a passive skill is (key siSkillUnique).</summary>
public class NrTablePassive_Info
{
	/// <summary>
	/// Column positions: eSkillUnique is column 0 and eTargetType column 4; a new column goes in at
	/// its table position.
	/// </summary>
	public enum eCOLUMN
	{
		eSkillUnique,
		eTextKey,
		eTextKey_Explain,
		eSkillIconName,
		eTargetType,
	}

	public short siSkillUnique;
	public string strTextKey = string.Empty;
	public string siTextKey_Explain = string.Empty;
	public string strSkillIconName = string.Empty;
	/// <summary>PassiveTargetType, as a number.</summary>
	public PassiveTargetType byTargetType;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eSkillUnique, ref siSkillUnique);
		row.GetColumn((int)eCOLUMN.eTextKey, ref strTextKey);
		row.GetColumn((int)eCOLUMN.eTextKey_Explain, ref siTextKey_Explain);
		row.GetColumn((int)eCOLUMN.eSkillIconName, ref strSkillIconName);
		row.GetColumn((int)eCOLUMN.eTargetType, ref byTargetType);
	}
}
