using ValtaNix;

/// <summary>Where a hero is got (ndt/hero_get_shortcut): the chapter, map, stage and difficulty that drop it;
/// a hero's GET_HERO (charinfo) is its key.</summary>
public class NrTableHero_Get_ShortCut
{
	public const int MAX_DATA = 4;

	public int i32GetHero = 0;
	public int[] Datas = new int[MAX_DATA];

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32GetHero);
		for (int i = 0; i < MAX_DATA; ++i)
			row.GetColumn(1 + i, ref Datas[i]);
	}
}
