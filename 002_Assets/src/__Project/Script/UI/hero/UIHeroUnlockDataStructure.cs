/*
 * Holds one hero-unlock record with its column, race, class and chain entries.
 */
using System.Collections.Generic;
using Teldetec.COMMON;

public class HeroUnlockMapInfo
{
	public NrTableHero_Unlock_Info Info;
	public int ColumnIndex;
	public COMMON_Type.eHERORACE HeroRace;
	public COMMON_Type.eHEROCLASS HeroClass;
	public List<int> ChainInfo = new List<int>();
}
