public partial class UIForm
{
	/// <summary>Shows the form's object without what the form's own Show does (a form shown back under another).</summary>
	public void JustShow()
	{
		gameObject.SetActive(true);
	}

	/// <summary>Hides the form's object without what the form's own Hide does (a form kept under another).</summary>
	public void JustHide()
	{
		gameObject.SetActive(false);
	}
}
