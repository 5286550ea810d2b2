using Teldetec.COMMON;

/// <summary>One line of the rune inventory list: a copy of the held rune's info.</summary>
public class CRuneInvenInfo
{
    public clRUNE_INFO RuneInfo = new clRUNE_INFO();

    public void SetRuneInfo(clRUNE_INFO tRuneInfo)
    {
        RuneInfo.Set(tRuneInfo);
    }
}
