// Stand-in for NGUI's NGUIText: the text alignment values that labels take.
public static partial class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}
