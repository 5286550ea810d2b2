// The notice line for a server answer that failed: the text of its result code in the result texts (ndt/resultText).
public partial class UIFormManager
{
    public void OpenNotifyByResult(int i32Result, float showTime = 2.5f)
    {
        NrTableResultText resultText = foundation.NrTSingleton<TableResultText>.Instance.Get(((eRESULT)i32Result).ToString());
        if (resultText != null)
            OpenNotify(resultText.ResultText, showTime);
        else
            UnityEngine.Debug.LogError("OpenNotifyByResult : " + (eRESULT)i32Result);
    }

    public void ShowNotifyByReuslt(eRESULT eResult)
    {
        OpenNotifyByResult((int)eResult);
    }
}
