/// <summary>The passive buff slots an actor holds at once (Play_Data.PassiveBnDLists).</summary>
public enum ePassiveBuff
{
    COUNT = 20,
}
