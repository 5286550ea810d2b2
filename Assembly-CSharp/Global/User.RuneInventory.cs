// The part of the player that holds his runes: those in the rune inventory and those set in his rune pages.
public partial class User
{
    public CRuneInventory RuneInventory = new CRuneInventory();
}
