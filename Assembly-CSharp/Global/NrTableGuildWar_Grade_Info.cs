using Teldetec.COMMON;

/// <summary>A guild war grade: the rating points a guild needs for it (from i16MinRatingPoint to i16MaxRatingPoint).</summary>
public class NrTableGuildWar_Grade_Info
{
	public eGUILDWAR_GRADE eGuildWarGrade = eGUILDWAR_GRADE.NONE;
	public short i16MinRatingPoint;
	public short i16MaxRatingPoint;
}
