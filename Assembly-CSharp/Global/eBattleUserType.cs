// The users of a battle room whose use items the battle room packets carry (three slots).
public enum eBattleUserType
{
    count = 3,
}
