/// <summary>The item a monster of a single battle drops when it dies (the server tells it when the wave starts).</summary>
public class CSingle_BattleMon_Item
{
	public int iItemUnique;
	public int iItemNum;

	/// <summary>Adds a drop: the same item adds up, a monster that drops nothing yet takes the new one.</summary>
	public void Add(CSingle_BattleMon_Item item)
	{
		if (item == null || item.iItemUnique <= 0)
			return;

		if (iItemUnique == item.iItemUnique)
		{
			iItemNum += item.iItemNum;
		}
		else if (iItemUnique <= 0)
		{
			iItemUnique = item.iItemUnique;
			iItemNum = item.iItemNum;
		}
	}
}
