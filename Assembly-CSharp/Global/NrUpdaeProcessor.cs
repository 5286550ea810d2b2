using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Calls the registered updates from the frame step (GameMain), each at its own interval in seconds
/// (0: every frame): the actors' update, the network checks, the user's timed actions.</summary>
public class NrUpdaeProcessor : foundation.NrTSingleton<NrUpdaeProcessor>
{
	class UpdateItem
	{
		public Action update;
		public float fInterval;
		public float fElapsed;
	}

	List<UpdateItem> _listUpdate = new List<UpdateItem>();

	private NrUpdaeProcessor()
	{
	}

	public void AddUpdate(Action update, float fInterval)
	{
		if (update == null)
			return;
		for (int i = 0; i < _listUpdate.Count; i++)
		{
			if (_listUpdate[i].update == update)
			{
				_listUpdate[i].fInterval = fInterval;
				return;
			}
		}
		UpdateItem item = new UpdateItem();
		item.update = update;
		item.fInterval = fInterval;
		_listUpdate.Add(item);
	}

	public void DellUpdate(Action update)
	{
		for (int i = _listUpdate.Count - 1; i >= 0; i--)
		{
			if (_listUpdate[i].update == update)
				_listUpdate.RemoveAt(i);
		}
	}

	public void Update()
	{
		UpdateItem[] items = _listUpdate.ToArray();
		for (int i = 0; i < items.Length; i++)
		{
			UpdateItem item = items[i];
			item.fElapsed += Time.deltaTime;
			if (item.fElapsed < item.fInterval)
				continue;
			item.fElapsed = 0f;
			item.update();
		}
	}
}
