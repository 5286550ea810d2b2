/*
 * A thin facade that lets outside code query the grid. `Create` logs an error and returns null for
 * a null owner, and `LastDataIsShown` forwards to the rolling manager.
 */
using UnityEngine;

namespace ScrollGrid
{
	public class Interface
	{
		private CustomGrid _owner;

		private Interface(CustomGrid owner)
		{
			_owner = owner;
		}

		public static Interface Create(CustomGrid owner)
		{
			if( owner == null)
			{
				Debug.LogError( "ERROR, ScrollGrid.Interface.cs, Create(), owner is Null" );
				return null;
			}

			Interface i = new Interface( owner );

			return i;
		}

		public bool LastDataIsShown()
		{
			return _owner._rollingObjManager.LastDataIsShown();
		}
	}
}
