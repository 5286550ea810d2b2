using ValtaNix;

/// <summary>A row of lodingpage: a loading screen picture (byType 0, with bShowTip whether the tip box shows over it)
/// or a loading tip (byType 1, its text key).</summary>
public class NrTableLoading_Data
{
	public const byte TYPE_BG = 0;
	public const byte TYPE_TIP = 1;

	public int iUnique = 0;
	public byte byType = 0;
	public string strTexture = string.Empty;
	public string strTextKey = string.Empty;
	public bool bShowTip = true;

	public void SetData(NDataReader.Row row)
	{
		byte byShowTip = 1;
		row.GetColumn(0, ref iUnique);
		row.GetColumn(1, ref byType);
		row.GetColumn(2, ref strTexture);
		row.GetColumn(3, ref strTextKey);
		row.GetColumn(4, ref byShowTip);
		bShowTip = byShowTip != 0;
	}
}
