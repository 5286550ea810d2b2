/// <summary>The forge's item make popup (Agit_Menu_Forge_Make); the make start answer closes it.</summary>
public class UIAgit_ItemMake : UIForm
{
}
