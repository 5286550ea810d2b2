/*
 * Declares a notification enum whose only member, eCOMMON_NOTIFY_MAX, is zero.
 */
namespace Protocol.Plugin.Define
{
    public enum eCOMMON_NOTIFY
    {
        eCOMMON_NOTIFY_MAX
    }
}
