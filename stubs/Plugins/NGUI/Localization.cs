// Stand-in for NGUI's Localization: the current language and the list of languages known.
public static partial class Localization
{
	static string mLanguage = "English";
	static string[] mLanguages = new string[] { "English" };

	public static string[] knownLanguages { get { return mLanguages; } }

	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			if (System.Array.IndexOf(mLanguages, value) < 0)
			{
				System.Array.Resize(ref mLanguages, mLanguages.Length + 1);
				mLanguages[mLanguages.Length - 1] = value;
			}
		}
	}
}
