/// <summary>The character kind held in a hero slot: eTYPE_Unknown (0) marks a slot that holds no hero.</summary>
public enum eTYPE
{
    eTYPE_Unknown = 0,
}
