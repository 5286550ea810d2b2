// The "UI_WebView" frame opened behind a web page (terms of use, privacy policy, store notes) that
// TsPlatform.Operator.OpenURL shows over it; the back key closes it with the page.
public class UI_WebView : UIForm
{
	public override void Open()
	{
		base.Open();
		UIFormManager.Instance.AddUIPopupList(this, true);
	}
}
