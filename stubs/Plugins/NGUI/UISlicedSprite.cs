// Stand-in for NGUI's UISlicedSprite (the older nine-sliced sprite): a sprite drawn sliced.
public partial class UISlicedSprite : UISprite
{
}
