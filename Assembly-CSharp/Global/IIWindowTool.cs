/// <summary>
/// A window of a screen that the screen's manager opens and closes by its slot (CCWindowTool holds one UIForm).
/// </summary>
public interface IIWindowTool
{
	void Init(UIForm form);
	void Open();
	void Close();
	UIForm GetUIForm();
}
