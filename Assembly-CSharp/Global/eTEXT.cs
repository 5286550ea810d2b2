// Text numbers of the "notify" text table that the forms name.
public enum eTEXT
{
    NOTYFY_RAID_READY = 296,
}
