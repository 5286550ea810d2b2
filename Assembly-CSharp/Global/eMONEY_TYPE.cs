// What a purchase costs (the cost type of the buy answers).
public enum eMONEY_TYPE
{
    GOLD = 0,
    TICKET,
}
