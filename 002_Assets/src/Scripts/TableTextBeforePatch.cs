/*
 * Loads the bundled text asset "Text/text_preloading" once into a "preloading" group on
 * NTextManager and looks up its strings by key.
 */
using ValtaNix;
using Teldetec.COMMON;
using UnityEngine;

public class TableTextBeforePatch : foundation.NrTSingleton<TableTextBeforePatch>
{
	/// <summary>
	/// Exposed through GetLoad; it turns true only after the group text is loaded.
	/// </summary>
	bool _isLoaded = false;
	
	public bool GetLoad
	{
		get { return _isLoaded; }
	}

	private TableTextBeforePatch()
	{}

	/*
	 * Text 로딩
	 */
	public void LoadTextList_TXT()
	{
		if (_isLoaded)
			return;

		TextAsset srcAsset = Resources.Load("Text/text_preloading") as TextAsset;
		NTextManager.Instance.RegistTextGroup("preloading", false);
		NTextManager.Instance.LoadTextGroupFromContext("preloading", srcAsset.text);
		_isLoaded = true;
	}

	/*
	 * Text 가져오기
	 */
	public string GetText(string strTextKey)
	{
		return NTextManager.Instance.GetText("preloading", strTextKey, string.Empty);
	}
}
