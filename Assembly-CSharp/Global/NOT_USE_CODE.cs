/// <summary>Notify text keys (TableText "notify") of the cases where an item can't be used. NUC_UIEQUP_01: no hero
/// can wear the item (the key that the equip forms show in that case, 47).</summary>
public enum NOT_USE_CODE
{
	NUC_UIEQUP_01 = 47,
}
