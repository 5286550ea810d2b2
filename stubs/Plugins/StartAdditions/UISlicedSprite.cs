// Stand-in for NGUI's UISlicedSprite (older NGUI): a sprite drawn in nine slices; it is a UISprite.
public partial class UISlicedSprite : UISprite
{
}
