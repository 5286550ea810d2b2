/*
 * Fills one weapon type's pick-screen entry from a table row. SetData looks up each column by its
 * eCOLUMN member, so the enum's order is the file's column order. It stores the type, the two
 * character kinds, nine model paths and five stat values.
 */
using Teldetec.COMMON;
using ValtaNix;

/// <summary>
/// A row of hero_status: for one weapon type, the leader heroes a new player may pick (male and female kind),
/// the models of their weapon and starting armour, and the stat bars shown on the pick screen (0-100).
/// </summary>
public class NrTableHeroStatus
{
	/// <summary>
	/// Members take the values 0 to 16 in the order written, from eWeaponType at column 0 to eHP at
	/// column 16. Inserting or moving a member shifts every column after it.
	/// </summary>
	public enum eCOLUMN
	{
		eWeaponType,
		eMaleCharKind,
		eFemaleCharKind,
		eWeaponPath,
		eHM_HelmetPath,
		eHM_ArmorPath,
		eHM_GlovePath,
		eHM_BootsPath,
		eHF_HelmetPath,
		eHF_ArmorPath,
		eHF_GlovePath,
		eHF_BootsPath,
		eAttack,
		eMagic,
		ePhy_Def,
		eMag_Def,
		eHP,
	}

	public eWEAPON_TYPE eWeaponType;
	public int MaleCharKind;
	public int FemaleCharKind;
	public string WeaponPath = string.Empty;
	public string HM_HelmetPath = string.Empty;
	public string HM_ArmorPath = string.Empty;
	public string HM_GlovePath = string.Empty;
	public string HM_BootsPath = string.Empty;
	public string HF_HelmetPath = string.Empty;
	public string HF_ArmorPath = string.Empty;
	public string HF_GlovePath = string.Empty;
	public string HF_BootsPath = string.Empty;
	public int Attack;
	public int Magic;
	public int Phy_Def;
	public int Mag_Def;
	public int HP;

	public void SetData(NDataReader.Row row)
	{
		// The column is read into an int and then cast, and the cast keeps any number, whether
		// eWEAPON_TYPE lists it or not.
		int iWeaponType = 0;
		row.GetColumn((int)eCOLUMN.eWeaponType, ref iWeaponType);
		eWeaponType = (eWEAPON_TYPE)iWeaponType;
		row.GetColumn((int)eCOLUMN.eMaleCharKind, ref MaleCharKind);
		row.GetColumn((int)eCOLUMN.eFemaleCharKind, ref FemaleCharKind);
		row.GetColumn((int)eCOLUMN.eWeaponPath, ref WeaponPath);
		row.GetColumn((int)eCOLUMN.eHM_HelmetPath, ref HM_HelmetPath);
		row.GetColumn((int)eCOLUMN.eHM_ArmorPath, ref HM_ArmorPath);
		row.GetColumn((int)eCOLUMN.eHM_GlovePath, ref HM_GlovePath);
		row.GetColumn((int)eCOLUMN.eHM_BootsPath, ref HM_BootsPath);
		row.GetColumn((int)eCOLUMN.eHF_HelmetPath, ref HF_HelmetPath);
		row.GetColumn((int)eCOLUMN.eHF_ArmorPath, ref HF_ArmorPath);
		row.GetColumn((int)eCOLUMN.eHF_GlovePath, ref HF_GlovePath);
		row.GetColumn((int)eCOLUMN.eHF_BootsPath, ref HF_BootsPath);
		// The five stat bars sit at columns 12 to 16.
		row.GetColumn((int)eCOLUMN.eAttack, ref Attack);
		row.GetColumn((int)eCOLUMN.eMagic, ref Magic);
		row.GetColumn((int)eCOLUMN.ePhy_Def, ref Phy_Def);
		row.GetColumn((int)eCOLUMN.eMag_Def, ref Mag_Def);
		row.GetColumn((int)eCOLUMN.eHP, ref HP);
	}
}
