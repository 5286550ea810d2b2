using Teldetec.COMMON;

/// <summary>An item dropped in battle and its count, as the battle result lists it.</summary>
public class CDropItemInfo : Core.Memory.IPoolable
{
	public ITEM tItem = new ITEM();
	public long i64ItemNum = 0;

	public void Init()
	{
		tItem.Init();
		i64ItemNum = 0;
	}

	public void SetData(CDropItemInfo dropItemInfo)
	{
		tItem.AddItem(dropItemInfo.tItem);
		i64ItemNum = dropItemInfo.i64ItemNum;
	}

	public void OnAcquire()
	{
		Init();
	}

	public void OnRelease()
	{
	}
}
