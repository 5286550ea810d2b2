/*
 * Watches for packets that should arrive. Regist starts a timer for a key that contains one of the
 * filter strings, and InspectPacket marks it received. Update, run each frame, adds Time.deltaTime
 * to each pending timer, logs an error for any key past 5 seconds, and then drops received or
 * expired keys. With an empty filter list, nothing is registered. AddQueue separately keeps the 10
 * latest names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using foundation;

class NrIssuePacket
{
	public			NrIssuePacket()
	{

	}
	public float	m_fDeltaTime;
}

public class NrPacketInspector : NrTSingleton<NrPacketInspector>
{
	NrPacketInspector()
	{
        m_dicEntities = new Dictionary<string, NrIssuePacket>();
        m_lsToDelete = new List<string>();
        m_lsFilter		= new List<string>();
        m_quePacketName	= new Queue<string>();
	}
	
	private Dictionary<string, NrIssuePacket>		m_dicEntities;
	private List<string>		m_lsToDelete;
	private List<string>		m_lsFilter;

	/// <summary>
	/// Removal is deferred to the end of Update because the dictionary cannot change while Update
	/// enumerates it.
	/// </summary>
	public	void				Delete( string strKey )
	{
		m_lsToDelete.Add( strKey );
	}

	private	Queue<string>		m_quePacketName;

	public	void				AddQueue(string str)
	{
		m_quePacketName.Enqueue( str );
		// Drops the oldest name once more than 10 are held.
		if( m_quePacketName.Count > 10 )
			m_quePacketName.Dequeue();

	}

	public	Queue<string>		GetQueue()
	{
		return m_quePacketName;
	}


	public		void					Regist( string strKey )
	{
		bool bFiltered = false;

		for( int i = 0; i < m_lsFilter.Count; ++i  )
		{
			string strFilter = m_lsFilter[i];

			if( strKey.Contains(strFilter) == true )
			{
				bFiltered = true;
				break;
			}
		}

		if( bFiltered == false )
			return ; 


		//중복된 Key에 따른 버그 방지 코드
		if( m_dicEntities.ContainsKey( strKey ) == true )
		{
			Debug.LogWarning( "[dev Code] already, the key issued is exist." );
			return ;
		}
		

		NrIssuePacket http	= new NrIssuePacket();
		http.m_fDeltaTime	= 0.0f;

		m_dicEntities.Add( strKey, http );
	}

	public	void				InspectPacket( string strPacketName)
	{
		if( m_dicEntities.ContainsKey( strPacketName ) == true )
		{
			Delete( strPacketName );
		}
	}

	public void Update()
	{
		foreach( var v in m_dicEntities )
		{
			v.Value.m_fDeltaTime	+= Time.deltaTime;

			if( 5.0f < v.Value.m_fDeltaTime )
			{
                string msg = v.Key + " is not recieved.";
				Debug.LogError( msg );
				Delete(v.Key);
			}
		}

		foreach( var v in m_lsToDelete )
		{
			m_dicEntities.Remove( v );
		}

		m_lsToDelete.Clear();

	}
}
