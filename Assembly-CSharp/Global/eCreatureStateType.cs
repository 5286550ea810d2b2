// State that a creature is created in (ActorCreateAgent.CreateEnemy from the event triggers).
public enum eCreatureStateType : byte
{
	CST_LIFE = 0,
}
