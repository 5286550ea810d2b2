/*
 * Pauses or resumes the battle's monster wave system once, in Init, depending on isPause.
 */
using UnityEngine;
using EventTriggerSystem;

public class Action_BattleWavePauseResume : Action
{
    /// <summary>
    /// True pauses the waves; false resumes them.
    /// </summary>
    public bool isPause = true;
    
    #region EventTrigger override
    public override void Init()
    {
        if (isPause) { Battle.Instance.PauseWaveSystem(); }
        else { Battle.Instance.ResumeWaveSystem(); }
    }

    public override bool Execute()
    {
        return false;
    }
	
	public override bool IsNext()
	{
		return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("몬스터 웨이브를 멈추고 재실행합니다.");
    }
    #endregion
}
