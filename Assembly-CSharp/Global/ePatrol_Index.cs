/// <summary>The patrol points of a monster (Play_Data._Patrol_Index): the spawn sets five (MonoSPU_Single.SetPatrolInfo).</summary>
public enum ePatrol_Index
{
    COUNT = 5,
}
