// Limits of the hero inventory: a purchase grants at most as many heroes as GS_BILLING_MAKE_ITEM_NFY carries.
public enum eHero_Inventory
{
    MAX_BUY_HERO_COUNT = 20,
}
