using UnityEngine;

/// <summary>The component on a table asset's object that holds its TsGameData.</summary>
public class TsGameDataAdapter : MonoBehaviour
{
	[SerializeField]
	TsGameData _gameData = new TsGameData();

	public TsGameData GameData
	{
		get { return _gameData; }
		set { _gameData = value; }
	}
}
