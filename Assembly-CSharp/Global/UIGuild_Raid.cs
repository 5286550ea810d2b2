// The guild raid form ("Guild_Raid"); the lobby closes it when a shortcut leaves the guild camp.
public class UIGuild_Raid : UIForm
{
    public void BtnClick_Close()
    {
        Close();
    }
}
