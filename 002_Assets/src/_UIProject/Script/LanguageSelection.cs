/*
 * Fills the required popup list with Localization's known languages and writes the chosen one back
 * to Localization.language on change.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.knownLanguages != null)
		{
			// Items are replaced only when known languages exist; otherwise the editor-set items
			// stay.
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add( Localization.knownLanguages[i] );
			
			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// Language selection has changed.
	/// </summary>

	void OnChange ()
	{
		Localization.language = UIPopupList.current.value;
	}
}
