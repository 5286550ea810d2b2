using Teldetec.COMMON;

/// <summary>The options that a hero's equipped items (and their set) give in battle, summed by option type:
/// ItemGradeOption[type] holds the type and the sum of its values.</summary>
public class BattleItemOption : Core.Memory.IPoolable
{
	public const int MAX_OPTION_TYPE = (int)eItemOption_Type.MAX;

	public cl_ITEM_OPTION[] ItemGradeOption = new cl_ITEM_OPTION[MAX_OPTION_TYPE];

	public BattleItemOption()
	{
		for (int i = 0; i < MAX_OPTION_TYPE; ++i)
			ItemGradeOption[i] = new cl_ITEM_OPTION();
	}

	public void OnAcquire()
	{
		for (int i = 0; i < MAX_OPTION_TYPE; ++i)
			ItemGradeOption[i].OnAcquire();
	}

	public void OnRelease()
	{
	}

	/// <summary>Adds an item's fixed and random options.</summary>
	public void ItemOptionSetByItem(ITEM _Item)
	{
		if (_Item == null)
			return;
		ItemOptionSet(_Item._ItemFixedOption);
		ItemOptionSet(_Item._ItemOption);
	}

	/// <summary>Adds options (an item's, or the set options of the equipped items).</summary>
	public void ItemOptionSet(cl_ITEM_OPTION[] _Options)
	{
		if (_Options == null)
			return;
		for (int i = 0; i < _Options.Length; ++i)
		{
			cl_ITEM_OPTION option = _Options[i];
			if (option == null || option.byOptionType <= 0 || option.byOptionType >= MAX_OPTION_TYPE)
				continue;
			cl_ITEM_OPTION sum = ItemGradeOption[option.byOptionType];
			sum.byOptionType = option.byOptionType;
			sum.i32OptionValue += option.i32OptionValue;
			sum.i32BaseOptionValue += option.i32BaseOptionValue;
		}
	}

	public float GetItemOptionValue(eItemOption_Type eItemOptionType)
	{
		int index = (int)eItemOptionType;
		if (index <= 0 || index >= MAX_OPTION_TYPE)
			return 0f;
		return ItemGradeOption[index].i32OptionValue;
	}
}
