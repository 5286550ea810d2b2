// Keys of the notify texts (TableText group "notify") that the handlers show; each value is its key.
public enum NotifyType
{
    Notify_16 = 16,
    Notify_29 = 29,
    Notify_42 = 42,
    Notify_173 = 173,
    ItemEmpty = 406,    // the battle use item slot is empty
}
