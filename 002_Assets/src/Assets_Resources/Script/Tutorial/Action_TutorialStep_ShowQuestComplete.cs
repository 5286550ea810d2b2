/// <summary>
/// A one-shot step: Init asks the user object to show the completion popup, and IsNext returns true
/// on the first check, so the step never waits for the popup to close.
/// </summary>
public class Action_TutorialStep_ShowQuestComplete : ITutorialStep
{
    private bool _bError = false;

    public Action_TutorialStep_ShowQuestComplete()
    {
    }

    public eTutorialStep GetStepID()
    {
        return eTutorialStep.기사단임무완료팝업표시;
    }

    public void Init(string value1, string value2)
    {
        // 완료된 기사단 임무가 있으면 완료팝업이 뜨도록 합니다.
        User.Instance.ShowQuestComplete();
    }

    public bool Execute()
    {
        return false;
    }

    public bool IsNext()
    {
        if (_bError)
        {
            return true;
        }

        return true;
    }
    
    public string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("완료된 기사단 임무가 있으면 완료팝업이 뜨도록 합니다.");
    }
}
