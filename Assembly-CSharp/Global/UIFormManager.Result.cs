// The notice line for a server answer that failed: the handlers show the answer's result code.
public partial class UIFormManager
{
    public void OpenNotifyByResult(int i32Result, float showTime = 2.5f)
    {
        OpenNotify(((eRESULT)i32Result).ToString(), showTime);
    }

    public void ShowNotifyByReuslt(eRESULT eResult)
    {
        OpenNotifyByResult((int)eResult);
    }
}
