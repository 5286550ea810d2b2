// The popup that asks to confirm using an art (the constellation tier reset); the reset answer closes it.
public class UIConfirmUseArtPopup : UIForm
{
}
