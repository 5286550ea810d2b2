using ValtaNix;

/// <summary>One pack group (ndt/item/pack_compose_group_info): the pack group code an item names and the compose
/// group whose rows (TablePackItemInfo) say what the pack gives.</summary>
public class NrTablePack_Compose_Group
{
	public string strPack_Group_Code = string.Empty;
	public string strCompose_Group_Code = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref strPack_Group_Code);
		row.GetColumn(1, ref strCompose_Group_Code);
	}
}
