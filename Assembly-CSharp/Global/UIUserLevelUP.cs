/*
 * Holds the level before and after and the reward items. SetResultLevel must be called first,
 * since it clears the rewards that SetRewardItem then adds up.
 */
using System.Collections.Generic;

/// <summary>The leader's level-up dialog ("User_LevelUP_dlg"): the level before and after, and the items
/// the level-up gave (the answer of the server fills it).</summary>
public class UIUserLevelUP : UIForm
{
	private short _i16LevelBefore = 0;
	private short _i16LevelAfter = 0;
	/// <summary>
	/// Maps each item unique to the total count given.
	/// </summary>
	private Dictionary<int, long> _dicRewardItem = new Dictionary<int, long>();

	private UILabel _lbLevelBefore = null;
	private UILabel _lbLevelAfter = null;

	public short LevelBefore { get { return _i16LevelBefore; } }
	public short LevelAfter { get { return _i16LevelAfter; } }
	public Dictionary<int, long> RewardItem { get { return _dicRewardItem; } }

	public override void BindUIControls()
	{
		BindControl(ref _lbLevelBefore, "Label_Level_Before");
		BindControl(ref _lbLevelAfter, "Label_Level_After");
	}

	public void SetResultLevel(short i16LevelBefore, short i16LevelAfter)
	{
		_i16LevelBefore = i16LevelBefore;
		_i16LevelAfter = i16LevelAfter;
		// Rewards from an earlier level-up are dropped here, so any added before this call are
		// lost.
		_dicRewardItem.Clear();

		if (_lbLevelBefore != null)
			_lbLevelBefore.text = i16LevelBefore.ToString();
		if (_lbLevelAfter != null)
			_lbLevelAfter.text = i16LevelAfter.ToString();
	}

	public void SetRewardItem(int i32ItemUnique, long i64ItemNum)
	{
		// A repeated item adds to its existing count: item 7 given 5 and then 3 holds 8.
		if (_dicRewardItem.ContainsKey(i32ItemUnique))
			_dicRewardItem[i32ItemUnique] += i64ItemNum;
		else
			_dicRewardItem.Add(i32ItemUnique, i64ItemNum);
	}
}
