using foundation;

/// <summary>
/// Reads the attribute column of the item and rune tables into attribute bits. The column gives the bits as a
/// number, or several numbers joined with '|' whose bits add up; an empty column or "none" gives no bits.
/// </summary>
public class AtbManger : NrTSingleton<AtbManger>
{
	private AtbManger()
	{
	}

	public long GetItemAtbValue(string strAtb)
	{
		return _parse(strAtb);
	}

	public long GetRuneAtbValue(string strAtb)
	{
		return _parse(strAtb);
	}

	static long _parse(string strAtb)
	{
		if (string.IsNullOrEmpty(strAtb))
			return 0;

		long i64Atb = 0;
		string[] parts = strAtb.Split('|');
		for (int i = 0; i < parts.Length; ++i)
		{
			long value;
			if (long.TryParse(parts[i].Trim(), out value))
				i64Atb |= value;
		}
		return i64Atb;
	}
}
