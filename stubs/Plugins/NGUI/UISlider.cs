// Stand-in for NGUI's UISlider: a progress bar the player can drag.
public partial class UISlider : UIProgressBar
{
}
