/*
 * Schedules and cancels OS local push notifications for the expedition, the four camp slots and
 * agit work. Each Send_Push_* method first returns early when the PushSetting preference is 1. It
 * then calls a Check_* helper, which works out the push ID and, when the timer is still running,
 * schedules the push itself and returns true. When the helper returns false, the caller cancels
 * whatever push is registered under that ID. The message builders fill push text templates with
 * building, research or item names. The research builder writes into the shared m_strText field.
 */
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using foundation;

public class LocalPushManager : NrTSingleton< LocalPushManager >
{
	/// <summary>
	/// Buffer that ReplaceParam fills by reference. Each research message call overwrites it.
	/// </summary>
	string m_strText = string.Empty;
	
	LocalPushManager( )
	{
	}

	public void Send_Push_Militia( int i32Index )
	{
	}

	int _GetLocalPushID_Expedition()
	{
		return (int)eLOCALPUSH_ID.EXPEDITION;
	}

	public void Cancel_Push_Expedition()
	{
		int i32LocalPushID = _GetLocalPushID_Expedition();

		TsPlatform.Operator.CancelLocalPush( i32LocalPushID );
	}

	public void Send_Push_Expedition( byte bySlotIndex )
	{
		// A stored PushSetting of 1 turns pushes off. A missing key reads as 0, so pushes stay on
		// by default.
		if (PlayerPrefs.GetInt("PushSetting", 0) == 1)
		{
			return;
		}
		
		int i32LocalPushID = 0;

		// A false result means the expedition is not running or is already over, so any push still
		// pending under the ID is removed.
		if( false == Check_Local_Push_Expedition( bySlotIndex, ref i32LocalPushID ) )
		{
			TsPlatform.Operator.CancelLocalPush( i32LocalPushID );
			return;
		}
	}

	bool Check_Local_Push_Expedition( byte bySlotIndex, ref int i32LocalPushID )
	{
		i32LocalPushID = _GetLocalPushID_Expedition() ;
		if( i32LocalPushID <= 0 )
		{ 
			return false; 
		}

		// Only the slot of the current expedition group can have a push.
		if (bySlotIndex != User.Instance.m_ExpeditionData_Now.byGroup)
		{
			return false;
		}
		
		EXPEDITION_INFO ExpeditionInfo = User.Instance.m_ExpeditionInfo;
		
		if( ExpeditionInfo.i64ExpeditionTime > COMMON_Type.GetCorrectTimeTicks() )
		{
			// The expedition end time is compared in ticks of 100 ns, so dividing by 10,000,000
			// gives seconds. For example, 20,000,000,000 ticks is 2000 s, and at 1900 s now the
			// push fires in 100 s.
			long i64RemainsTimeSec = ( ExpeditionInfo.i64ExpeditionTime / 10000000 ) - COMMON_Type.GetCorrectTimeSec();

			TsPlatform.Operator.SendLocalPush( i32LocalPushID, i64RemainsTimeSec, NrTSingleton<TableTextBeforePatch>.Instance.GetText( "162" ) );

			return true;
		}

		return false;
	}

	/// <summary>
	/// With cancel set, the expedition push and the pushes for camp slots 0–3 are removed.
	/// Otherwise each of them is sent again, and each send either schedules or cancels its own
	/// push.
	/// </summary>
	public void Check_Local_Push_All( bool cancel )
	{
		int i32LocalPushID = 0;

		if( cancel )
		{
			Cancel_Push_Expedition();
		}
		else
		{
			Send_Push_Expedition( User.Instance.m_ExpeditionData_Now.byGroup );
		}

		for( int i = 0 ; i < 4 ; ++i )
		{
			if( cancel )
			{
				i32LocalPushID = _GetLocalPushID_Camp( (byte)i );
				if( i32LocalPushID <= 0 ) { continue; }

				TsPlatform.Operator.CancelLocalPush( i32LocalPushID );
			}
			else
			{
				LocalPushManager.Instance.Send_Push_Camp( (byte)i );
			}
		}
		
	}

	public void Send_Push_Camp( byte bySlotIndex )
	{
		if (PlayerPrefs.GetInt("PushSetting", 0) == 1)
		{
			return;
		}
		
		int i32LocalPushID = 0;
		
		if( false == Check_Local_Push_Camp( bySlotIndex, ref i32LocalPushID ) )
		{
			TsPlatform.Operator.CancelLocalPush( i32LocalPushID );
			return;
		}
	}

	int _GetLocalPushID_Camp( byte bySlotIndex )
	{
		// Each camp slot gets its own ID, offset from CAMP. Slots 0–3 give CAMP to CAMP+3.
		return (int)eLOCALPUSH_ID.CAMP + (int)bySlotIndex;
	}

	bool Check_Local_Push_Camp( byte bySlotIndex, ref int i32LocalPushID )
	{
		i32LocalPushID = _GetLocalPushID_Camp( bySlotIndex );
		if( i32LocalPushID <= 0 )
		{
			return false;
		}

		CAMP_HERO_DATA CampHeroData = User.Instance.GetCampHeroData( bySlotIndex );
		if( CampHeroData == null ) 
		{ 
			return false; 
		}

		// The camp duration comes from the table row for the user's camp grade, not from the slot.
		NrTableCamp_Data_Table CampDataTable = NrTSingleton< TableCamp_Data_Table >.Instance.GetCampDataTable( User.Instance.GetCampGrade() );
		if( CampDataTable == null ) 
		{ 
			return false; 
		}

		if( CampDataTable.IsCampComplete( CampHeroData.i64StartTimeSec ) == false )
		{
			// Remaining time is the start plus the maximum duration minus now. For example, a
			// start of 1000, a maximum of 3600 and now at 2000 give 2600 s.
			long i64RemainsTimeSec = CampHeroData.i64StartTimeSec + CampDataTable.i64MaxTimeSec - COMMON_Type.GetCorrectTimeSec();
			TsPlatform.Operator.SendLocalPush( i32LocalPushID, i64RemainsTimeSec, NrTSingleton<TableTextBeforePatch>.Instance.GetText( "163" ) );
			return true;
		}

		return false;
	}

	// Agit
	public void Send_Push_Agit( Agit_Work_Data _Agit_Work_Data, string strText )
	{
		if (PlayerPrefs.GetInt("PushSetting", 0) == 1)
		{
			return;
		}

		if (strText == string.Empty)
		{
			return;
		}
		
		// Work types that map to no positive ID get no push.
		int i32LocalPushID = COMMON_Type.GetLocalPushIDByAgitWorkType( _Agit_Work_Data.byWorkType );
		if( i32LocalPushID <= 0 )
		{ 
			return; 
		}

		long i64RemainsTimeSec = _Agit_Work_Data.i64CompleteTime - COMMON_Type.GetCorrectTimeSec();
		
		// A completion time that is now or already past is logged as an error instead of being
		// scheduled.
		if (i64RemainsTimeSec > 0)
		{
			TsPlatform.Operator.SendLocalPush(i32LocalPushID, i64RemainsTimeSec, strText);
		}
		else
		{
			Debug.LogError("Send_Push_Agit WorkType :" + _Agit_Work_Data.byWorkType + " LocalPushID :" + (eLOCALPUSH_ID)i32LocalPushID + " TimeSec : " + i64RemainsTimeSec + " Text : "+ strText);
		}
	}

	public string GetPushMessageByBuildingType( byte byBuildingType )
	{
		NrTableAgit_Building_Info Agit_Building_Info = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info( byBuildingType );
		if( Agit_Building_Info == null )
		{
			return string.Empty;
		}

		// The building's display name replaces @BDName@ in push template "1". An unknown building
		// type gives an empty string.
		return MelreLix.StringBuilder.Replace( NrTSingleton<TableText>.Instance.GetTextByPushMessage( "1" ), "@BDName@", NrTSingleton<TableText>.Instance.GetText( Agit_Building_Info.strTextGroupType, Agit_Building_Info.strTextNameKey ) );
	}

	public string GetPushMessageByResearchType( byte byBuildingType, short i16Research )
	{
		Agit_Building _Agit_Building = User.Instance.GetAgitBuilding( byBuildingType );
		if( _Agit_Building == null )
		{
			return string.Empty;
		}

		NrTableAgit_Building_Info Agit_Building_Info = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info( byBuildingType );
		if( Agit_Building_Info == null )
		{
			return string.Empty;
		}

		NrTableAgit_Research_Info Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info( i16Research );
		if( Agit_Research_Info == null )
		{
			return string.Empty;
		}

		// The research text is looked up for the building's next level, which is the current level
		// plus 1.
		NrTSingleton<TextParser>.Instance.ReplaceParam( ref m_strText, NrTSingleton<TableText>.Instance.GetTextByPushMessage( "2" ), "BDName", NrTSingleton<TableText>.Instance.GetText( Agit_Building_Info.strTextGroupType, Agit_Building_Info.strTextNameKey ), "Research", Agit_Research_Info.GetResearchText( (byte)( _Agit_Building.byLevel + 1 ) ) );
		return m_strText;
	}

	public string GetPushMessageByItemName( ITEM_INFO _ItemInfo )
	{
		if( _ItemInfo == null )
		{
			return string.Empty;
		}

		return MelreLix.StringBuilder.Replace( NrTSingleton<TableText>.Instance.GetTextByPushMessage( "6" ), "@ItemName@", _ItemInfo.strName );
	}

	public void Send_Push_Agit_Production( byte byBuildingType )
	{
	}
}
