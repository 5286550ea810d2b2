/*
 * Unity component that records the long ids of actors inside this bush; the list changes only
 * through AddActor, RemoveActor and ClearActorList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.Stage;
using static Define;

public class BushUnique : MonoBehaviour
{
	public int	bushUnique;
	
	private List<long>			_InsideActorList	= new List<long>();
	
	private void	awake()
	{
		ClearActorList();
	}
	
	/// <summary>
	/// There is no duplicate check, so adding an id twice stores it twice, and RemoveActor then
	/// removes one copy.
	/// </summary>
	public void	AddActor( long charUnique )
	{
		_InsideActorList.Add( charUnique );
	}
	
	public void	RemoveActor( long charUnique )
	{
		if( IsExistActor(charUnique) )
			_InsideActorList.Remove( charUnique );
	}
	
	public void	ClearActorList()
	{
		_InsideActorList.Clear();
	}
	
	public bool	IsExistActor( long charUnique )
	{
		return _InsideActorList.Contains( charUnique );
	}	
	
}
