using System.Collections.Generic;

/// <summary>
/// The data a table asset bundle carries: the table's text, as NDataReader reads it
/// (MonoPatch.Helper_GameObjectToGameData loads serializeGameDatas[0]).
/// </summary>
[System.Serializable]
public class TsGameData
{
	public List<string> serializeGameDatas = new List<string>();
}
