/// <summary>
/// Holds one UIForm set by Init; Open opens it only when inactive in the hierarchy, Close always
/// closes it.
/// </summary>
public class CCWindowTool : IIWindowTool
{
	UIForm _uiForm;

	public void Init(UIForm form)
	{
		_uiForm = form;
	}

	public void Open()
	{
		if (!_uiForm.gameObject.activeInHierarchy) _uiForm.Open();
	}

	public void Close()
	{
		_uiForm.Close();
	}

	public UIForm GetUIForm()
	{
		return _uiForm;
	}
}
