/// <summary>Text of the packets' fixed char[] fields, read and written as strings.</summary>
public static class TKString
{
    public static string NEWString(char[] src)
    {
        return TKMarshal.NEWString(src);
    }

    public static void StringChar(string src, ref char[] dest)
    {
        TKMarshal.StringChar(src, ref dest);
    }

    public static void CharChar(char[] src, ref char[] dest)
    {
        TKMarshal.CharChar(src, ref dest);
    }
}
