/// <summary>Why a PvP or raid entry was refused; the number is the key of its "notify" text.</summary>
public enum ePVP_FAIL_TYPE
{
	PVP_NO_ACTIONPOWER_RAID = 407,
}
