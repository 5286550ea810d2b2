/*
 * Enumerates five WWW access modes, numbered 0 to 4 in declaration order.
 */
namespace RPU
{
    public enum WWWMode
    {
        HTTP,
        VHTTP,
        FILE,
        UNITY_CACHE,
        TELDETEC_CACHE
    }
}
