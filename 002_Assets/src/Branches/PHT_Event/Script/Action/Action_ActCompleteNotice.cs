/*
 * Shows a notice message box whose text has @number@ replaced by ActNumber, and holds the trigger
 * step until the player closes the box.
 */
using System;
using MelreLix;
using EventTriggerSystem;
using UnityEngine;
using foundation;
using PROTOCOL;

/// <summary>
/// Action_ActCompleteNotice.cs
/// 2014. 9. 10
/// ACT를 모두 진행했다는 공지를 화면에 띄움.
/// </summary>
public class Action_ActCompleteNotice : EventTriggerSystem.Action
{
    public int ActNumber;

    bool _bError = false;
    bool _bClose_MsgBox = false;
    string _strError = string.Empty;

    public override void Init()
    {
        // Reset so that a reused action waits for its new box.
        _bClose_MsgBox = false;

        string strTitle = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2062");
        string strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2055");
        strText = strText.Replace("@number@", ActNumber.ToString());
        UIFormManager.Instance.OpenMsgBox(strTitle, strText, _Close_MsgBox, null, string.Empty, string.Empty);
    }

    /// <summary>
    /// Always returns false; the step waits on IsNext instead.
    /// </summary>
    public override bool Execute()
    {
        if (_bError == true)
            return false;

        return false;
    }

    public override bool IsNext()
    {
        // An error lets the step move on after logging it, instead of waiting for the box.
        if (_bError == true)
        {
            Debug.LogError(_strError);
            return true;
        }

        return _bClose_MsgBox;
    }

    public override string GetComment()
    {
        return StringBuilder.StringFormat("Act {0} 완료 연출 진행", ActNumber);
    }

    /// <summary>
    /// Message box close callback; it releases IsNext.
    /// </summary>
    void _Close_MsgBox(GameObject obj)
    {
        _bClose_MsgBox = true;
    }
}
