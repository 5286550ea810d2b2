using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of hero_default_shape: the bone, parts and weapons that a hero body (key: the body's character
/// attribute bits) wears when nothing is equipped.</summary>
public class NrTableHero_Default_Shape
{
	public enum eCOLUMN
	{
		eCharAtb,
		eBonePath,
		ePartPath,
	}

	public long i64CharAtb;
	public string BonePath = string.Empty;
	public string[] PartPath = new string[(int)PartSystem.ePartType.total];
	public string[] WeaponPath = new string[(int)eWEAPON_TYPE.MAX_WEAPON_NUM];

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eCharAtb, ref i64CharAtb);
		row.GetColumn((int)eCOLUMN.eBonePath, ref BonePath);
		int column = (int)eCOLUMN.ePartPath;
		for (int i = 0; i < PartPath.Length; i++)
		{
			PartPath[i] = string.Empty;
			row.GetColumn(column++, ref PartPath[i]);
		}
		for (int i = 0; i < WeaponPath.Length; i++)
		{
			WeaponPath[i] = string.Empty;
			row.GetColumn(column++, ref WeaponPath[i]);
		}
	}
}
