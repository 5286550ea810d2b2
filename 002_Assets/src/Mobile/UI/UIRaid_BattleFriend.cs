/*
 * A raid battle friend form that adds nothing to UIForm.
 */
using MelreLix;

public class UIRaid_BattleFriend : UIForm
{
}
