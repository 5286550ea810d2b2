using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of bulletinfo: the shot of a ranged character (key siUnique = NrTableCharInfo.siBulletUnique):
/// its effect bundle, hit effect, how it flies and where it hits.</summary>
public class NrTableBulletInfo
{
	public enum eCOLUMN
	{
		eUnique,
		eBundlePath,
		eHit,
		eBulletMoveType,
		eBulletHitType,
		eSpeed,
		eHight,
		eDistance,
		eHitArea,
	}

	public int siUnique;
	public string strBundlePath = string.Empty;
	public string strHit = string.Empty;
	public eBulletMoveType eBulletMoveType;
	public eBulletHitType eBulletHitType;
	public float fSpeed;
	public float fHight;
	public float fDistance;
	public float fHitArea;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eUnique, ref siUnique);
		row.GetColumn((int)eCOLUMN.eBundlePath, ref strBundlePath);
		row.GetColumn((int)eCOLUMN.eHit, ref strHit);
		row.GetColumn((int)eCOLUMN.eBulletMoveType, ref eBulletMoveType);
		row.GetColumn((int)eCOLUMN.eBulletHitType, ref eBulletHitType);
		row.GetColumn((int)eCOLUMN.eSpeed, ref fSpeed);
		row.GetColumn((int)eCOLUMN.eHight, ref fHight);
		row.GetColumn((int)eCOLUMN.eDistance, ref fDistance);
		row.GetColumn((int)eCOLUMN.eHitArea, ref fHitArea);
	}
}
