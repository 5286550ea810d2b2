// Stand-in for NGUI's UIScrollBar: a slider that also has a bar size.
public partial class UIScrollBar : UISlider
{
}
