/*
 * Plain data record for one achievement event: its type, text keys, date window, open period and
 * completion reward; TableAchieve_Event_Detail reads its EventType.
 */
using System;
using ValtaNix;
using Teldetec.COMMON;

public class NrTableAchieve_Event_Info
{
	public int									EventIndex;
	public eACHIEVEMENT_TYPE					EventType;
	public string								TextKey_TypeName;
	public string								TextKey_Title;
	public string								TextKey_Desc;
	public DateTime								StartDate;
	public DateTime								EndDate;
	public short								OpenPeriod;
	public int									CompleteRewardUnique;
	public long									CompleteRewardNum;

	public NrTableAchieve_Event_Info()
	{

	}
}
