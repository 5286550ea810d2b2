/// <summary>The buff and debuff slots an actor holds at once (Play_Data.BnDLists); a new buff takes an empty slot.</summary>
public enum eBuff
{
    COUNT = 20,
}
