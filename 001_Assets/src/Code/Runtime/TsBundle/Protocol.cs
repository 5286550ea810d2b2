/*
 * Enumerates protocols FILE through Resources as 0 to 3, so MAX, at 4, equals their count.
 */
namespace TsBundle
{
    public enum Protocol
    {
        FILE = 0,
        HTTP,
        FTP,

        Resources,
        MAX,
    }
}
