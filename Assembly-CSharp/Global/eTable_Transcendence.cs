/// <summary>The columns of item_transcendence_info, in file order.</summary>
public enum eTable_Transcendence
{
	EVOLUTIONGROUP,
	ITEMRANK,
	TRANSCENDENCE_STEP,
	NEED_ITEM_UNIQUE_0,
	NEED_ITEM_NUM_0,
	NEED_ITEM_UNIQUE_1,
	NEED_ITEM_NUM_1,
	NEED_GOLD,
	MAX
}
