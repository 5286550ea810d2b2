/// <summary>What the notification work of the lobby shows: NORMAL goes through the contents that have news
/// (camp, achievement, ...) and lists their notices.</summary>
public enum eNotificationWorkType
{
    NORMAL = 0,
}
