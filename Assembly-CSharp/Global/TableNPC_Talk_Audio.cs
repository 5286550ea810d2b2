/*
 * Maps a building and an action to one voice row, under an int key built from both, and plays that
 * row's clip through the audio manager. Before LoadTXT, or for a pair the table lacks, Get returns
 * null and PlayTalkAudio returns false without requesting anything.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The NPC voices of the buildings (ndt/npc_talk_audio), by building and action.</summary>
public class TableNPC_Talk_Audio : NrTSingleton<TableNPC_Talk_Audio>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableNPC_Talk_Audio> _dicTable = new Dictionary<int, NrTableNPC_Talk_Audio>();

	private TableNPC_Talk_Audio()
	{
	}

	static int _key(Define.NPC_Building eBuilding, Define.NPC_Building_Action eAction)
	{
		// Building 3 with action 7 gives 307. The key stays unique only while action values are
		// within 0..99.
		return (int)eBuilding * 100 + (int)eAction;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableNPC_Talk_Audio kTable = new NrTableNPC_Talk_Audio();
			kTable.SetData(row);
			int key = _key(kTable.eBuilding, kTable.eAction);
			// When a building and action pair repeats, its first row is kept.
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		// the same reading as MonoPatch.Helper_TxtToGameData: <root><path in lower case>.ndt
		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableNPC_Talk_Audio Get(Define.NPC_Building eBuilding, Define.NPC_Building_Action eAction)
	{
		NrTableNPC_Talk_Audio kTable;
		if (_dicTable.TryGetValue(_key(eBuilding, eAction), out kTable))
			return kTable;
		return null;
	}

	// Plays the NPC's voice for this building and action; nothing where the table has none.
	public bool PlayTalkAudio(Define.NPC_Building eBuilding, Define.NPC_Building_Action eAction)
	{
		NrTableNPC_Talk_Audio kTable = Get(eBuilding, eAction);
		if (kTable == null)
			return false;
		// The row's domain, category and key select the clip, and the audio manager's result for
		// the request is returned as is.
		return TsAudioManager.Container.RequestAudioClip(kTable.strDomain, kTable.strCategory, kTable.strKey,
			NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}
}
