using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The lobby part as the game drives it: forms opened through UIFormManager on their blank placeholders,
// their own button handlers pressed, the visible result read back from the bound controls.
public class UiLobbyTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // Job: opening and closing forms and message boxes through UIFormManager.
    [Fact]
    public void MessageBoxOpensAndItsOkButtonRunsTheCallbackAndCloses()
    {
        GameObject answered = null;
        UIFormManager.Instance.OpenMsgBox("Shop", "Buy this package?", go => answered = go, go => { });

        UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
        Assert.True(box.Visible);
        Assert.Equal("Buy this package?", Control<UILabel>(box, "note").text);
        Assert.True(Control<UIButton>(box, "ButtonCancel").gameObject.activeSelf);

        Control<UIButton>(box, "ButtonOK").OnClick();

        Assert.Same(box.gameObject, answered);
        Assert.False(box.Visible);
        Assert.True(box.Closing);
    }
}
