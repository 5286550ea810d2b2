/*
 * Shows a guide message and completes once ViewMessageTime has passed or the message is hidden
 * some other way. Execute does no work; IsNext decides completion.
 */
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;

public class Action_GuideMessage : EventTriggerSystem.Action
{
    public string GuideMessage = string.Empty;
    public int Text_ID;
    public float ViewMessageTime = 1.0f;

    private CDelayTime _viewtime = new CDelayTime();
    private UIGuideMessage _messgae;

    private bool _bError;
    public override void Init()
    {
        // A nonzero Text_ID replaces GuideMessage with the "eventscript" entry from the text
        // table.
        if (Text_ID != 0)
        {
            GuideMessage = NrTSingleton<TableText>.Instance.GetText("eventscript", Text_ID.ToString());
        }

        _messgae = UIFormManager.Instance.OpenUIForm<UIGuideMessage>("Guide_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (_messgae == null)
        {
            _bError = true;
            return;
        }

        _messgae.ShowGuideMessage(GuideMessage);

        _viewtime.Set(ViewMessageTime);
        _viewtime.Play();
    }

    public override bool Execute()
    {
        return false;
    }

    /// <summary>
    /// A failed form open ends the step at once. A timeout hides the message before finishing.
    /// </summary>
    public override bool IsNext()
    {
        if (_bError)
            return true;


        if (_viewtime.CheckTime())
        {
            _messgae.HideGuideMessage();
            _viewtime.Stop();
            return true;
        }

        // If the message was already hidden before the timer ran out, the step ends early.
        if (!_messgae.Visible)
        {
            _viewtime.Stop();
            return true;
        }


        return false;
    }

    public override string GetComment()
    {
        return StringBuilder.StringFormat("이벤트 진행 안내메시지 출력");
    }
}
