// Kinds of monster a battle create-character answer can carry that the client creates as summons.
public enum eENEMYKIND
{
    ENEMYKIND_NONE = 0,
    ENEMYKIND_EVENT_SUMMON,
    ENEMYKIND_COOP_EVENT_SUMMON,
    ENEMYKIND_PVP_EVENT_SUMMON,
}
