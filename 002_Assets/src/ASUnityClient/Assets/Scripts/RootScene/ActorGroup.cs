/*
 * Keeps serialized tallies of actors per side, each readable and writable through a matching
 * property. AddActor and DeleteActor both go through ActorCount, which changes the player tally
 * for the first ally type and the enemy tally for the second. Ally types not handled in its switch
 * change nothing.
 */
using UnityEngine;
using Teldetec.COMMON;

public class ActorGroup : MonoBehaviour
{
    public const string NAME = "@_ActorGroup";

    [SerializeField] private int _siTeamACount;
    [SerializeField] private int _siTeamBCount;
    [SerializeField] private int _siPlayerCount;
    [SerializeField] private int _siEnemyCount;
    [SerializeField] private int _siSummonEnemyCount;
    [SerializeField] private int _siEnemyTotalCount;

    public int TeamACount { get { return _siTeamACount; } set { _siTeamACount = value; } }
    public int TeamBCount { get { return _siTeamBCount; } set { _siTeamBCount = value; } }
    public int PlayerCount { get { return _siPlayerCount; } set { _siPlayerCount = value; } }
    public int EnemyCount { get { return _siEnemyCount; } set { _siEnemyCount = value; } }
    public int SummonEnemyCount { get { return _siSummonEnemyCount; } set { _siSummonEnemyCount = value; } }
    public int EnemyTotalCount { get { return _siEnemyTotalCount; } set { _siEnemyTotalCount = value; } }

    public void AddActor(eAllyType allyType) { ActorCount(allyType, true); }
    public void DeleteActor(eAllyType allyType) { ActorCount(allyType, false); }

    public delegate void CallBack(int enemyCount);

    /// <summary>
    /// Removing an enemy also lowers the overall enemy total, but adding one leaves that total
    /// unchanged, so it rises only through its setter. Team and summon tallies likewise change only
    /// through their setters.
    /// </summary>
    private void ActorCount(eAllyType allyType, bool bPlus)
    {
        switch (allyType)
        {
            case eAllyType.eAllyType_Ally1:
                if (bPlus)
                    _siPlayerCount++;
                else
                    _siPlayerCount--;
                break;
            case eAllyType.eAllyType_Ally2:
                if (bPlus)
                    _siEnemyCount++;
                else
                {
                    _siEnemyCount--;
                    _siEnemyTotalCount--;
                }
                break;
        }
    }
}
