/*
 * Shows one guild ranking bracket and its rewards as a row in a scrolling list. SetGridData takes
 * the bracket from the row's item array. It then fills the row through SetRewardInfo, or clears it
 * through Initialize when the unique id is negative. A bracket whose minimum and maximum rank are
 * both 1 shows the top-rank marker instead of the two rank labels. Any other bracket shows a
 * from/to pair of numbers in those labels. Each number is followed by a looked-up text suffix, and
 * some unique ids add a color prefix.
 */
using MelreLix;
using Teldetec.COMMON;
using UnityEngine;

public class UIGuild_RankRewardControl : MonoBehaviour
{
	public class GuildRankInfo
	{
		public int i32RankingUnique;

		public int i32RankingMin;

		public int i32RankingMax;

		public int i32RankingPercentMin;

		public int i32RankingPercentMax;

		public int i32RewardArt;

		public int i32RewardGold;
	}

	[SerializeField]
	private Transform _trRank_Top;

	[SerializeField]
	private UILabel _lbRank_Front;

	[SerializeField]
	private UILabel _lbRank_Back;

	[SerializeField]
	private UILabel _lbReward_Art;

	[SerializeField]
	private UILabel _lbReward_Gold;

	public void Initialize()
	{
		_trRank_Top.gameObject.SetActive(false);
		_lbRank_Front.text = string.Empty;
		_lbRank_Back.text = string.Empty;
		_lbReward_Art.text = string.Empty;
		_lbReward_Gold.text = string.Empty;
	}

	public void SetRewardInfo(GuildRankInfo clGuildRankInfo)
	{
		// Null input or a negative unique id returns without touching any label or the row's
		// active state.
		if (clGuildRankInfo != null && clGuildRankInfo.i32RankingUnique >= 0)
		{
			if (clGuildRankInfo.i32RankingMin == 1 && clGuildRankInfo.i32RankingMax == 1)
			{
				_trRank_Top.gameObject.SetActive(true);
				_lbRank_Front.gameObject.SetActive(false);
				_lbRank_Back.gameObject.SetActive(false);
			}
			else
			{
				_trRank_Top.gameObject.SetActive(false);
				_lbRank_Front.gameObject.SetActive(true);
				_lbRank_Back.gameObject.SetActive(true);
				string colorTag = string.Empty;
				string frontSuffix = string.Empty;
				string backSuffix = string.Empty;
				int rankFrom = 0;
				int rankTo = 0;
				bool isPercent = false;
				// Any positive PercentMax switches both labels to percentages, even though rank
				// min and max are also filled in. PercentMax 0 falls back to the rank numbers.
				if (clGuildRankInfo.i32RankingPercentMax > 0)
				{
					isPercent = true;
				}
				if (isPercent)
				{
					rankFrom = clGuildRankInfo.i32RankingPercentMin;
					rankTo = clGuildRankInfo.i32RankingPercentMax;
					frontSuffix = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1043");
					backSuffix = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1044");
				}
				else
				{
					rankFrom = clGuildRankInfo.i32RankingMin;
					rankTo = clGuildRankInfo.i32RankingMax;
					frontSuffix = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1042");
					backSuffix = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1426");
				}
				// Only unique ids 2 and 3 get a color tag. Every other id keeps the empty tag, so
				// the label keeps its own color.
				switch (clGuildRankInfo.i32RankingUnique)
				{
				case 2:
					colorTag = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.ORANGE);
					break;
				case 3:
					colorTag = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.WHITE_FADED);
					break;
				}
				// Example: unique 2 with a percent range 11–20 gives the orange tag, then 11 and
				// the front suffix here, and 20 with the back suffix below.
				_lbRank_Front.text = StringBuilder.StringFormat("{0}{1}{2}", colorTag, rankFrom, frontSuffix);
				_lbRank_Back.text = StringBuilder.StringFormat("{0}{1}{2}", colorTag, rankTo, backSuffix);
			}
			_lbReward_Art.text = clGuildRankInfo.i32RewardArt.ToString();
			_lbReward_Gold.text = clGuildRankInfo.i32RewardGold.ToString();
			// The row is activated only after its labels are filled, so a row that was hidden
			// becomes visible again.
			base.gameObject.SetActive(true);
		}
	}

	public void SetGridData(object[] obj)
	{
		// Only the second element is read. A missing or non-GuildRankInfo value there leaves the
		// row unchanged.
		GuildRankInfo guildRankInfo = obj[1] as GuildRankInfo;
		if (guildRankInfo != null)
		{
			if (guildRankInfo.i32RankingUnique >= 0)
			{
				SetRewardInfo(guildRankInfo);
			}
			else
			{
				// Initialize blanks the labels and hides the top marker, but it does not
				// deactivate the row itself.
				Initialize();
			}
		}
	}
}
