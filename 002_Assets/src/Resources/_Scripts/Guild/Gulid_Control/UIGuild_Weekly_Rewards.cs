/*
 * Fills the weekly guild reward popup. SetReward writes the previous rank, adds a top-percent
 * figure for grades with no rank limit, and splits each reward mail item into a total and a bonus.
 * The bonus is the mailed amount minus the rank's base reward. The OK button and closing the form
 * both call Close.
 */
using UnityEngine;
using TsBundle;
using Teldetec.Memory;
using System.Collections.Generic;
using Teldetec.COMMON;
using MelreLix;
using foundation;

public class UIGuild_Weekly_Rewards : UIForm
{
	UILabel m_lbArtReward;
	UILabel m_lbArtBonus;
	
	UILabel m_lbGoldReward;
	UILabel m_lbGoldBonus;

	UILabel m_lbRank;
	
    UIButton m_btnConfirm;

	public override void BindUIControls()
	{
		this.BindControl<UILabel>( ref m_lbArtReward,	 "Label_Art_Reward" );
		this.BindControl<UILabel>( ref m_lbArtBonus,	 "Label_Art_Bonus" );
		this.BindControl<UILabel>( ref m_lbGoldReward,	 "Label_Gold_Reward" );
		this.BindControl<UILabel>( ref m_lbGoldBonus,	 "Label_Gold_Bonus" );
		this.BindControl<UILabel>( ref m_lbRank,		 "Label_Guild_Ranking" );
        this.BindControl<UIButton>(ref m_btnConfirm, "Button_OK");
	}

	public override void BindUIEvents()
	{
        BindEvent(m_btnConfirm, BtnClick_Close);
	}
	
	public override void CallbackClose()
	{
		BtnClick_Close();
	}

	public void SetReward( byte guildClass, int prevGrade, int prevRank, int LastPreviousRank, List<clMailInfo> RewardItemList )
	{
		// The class info is only checked for null; if it or the rank info is missing, no label is
		// filled and no sound plays.
		NrTableGuild_Class_Info guildData = TableGuild_Class_Info.Instance.Get( guildClass );
		if( guildData == null )
			return;
		
		string strText = string.Empty;
		TextParser.Instance.ReplaceParam( ref strText , TableText.Instance.GetTextByInterface( "2360" ) , "rank" , prevRank );
		
		NrTableGuildRank RankInfo = TableGuildRankInfo.Instance.GetRankInfo( prevGrade );
		if( RankInfo == null )
			return;
		
		if( RankInfo.i32RankingRank <= 0 )		// 랭킹 순위 제한이 없는 기사단 등급이면 %로 추가해서 보여줌
		{
			string strRank = string.Empty;
			// Example: rank 3 of 40 gives 75, which stays 75 after Ceil and shows as 7.5; rank 1
			// of 3 gives 333.3, which rounds up to 334 and shows as 33.4.
			float GuildTopPercent = ( float )prevRank / ( float )LastPreviousRank * 1000;			// * 100 하고, 0.1을 곱해주면 Ceil 후 소수점이 표시됨.
			GuildTopPercent = Mathf.Ceil( GuildTopPercent ) * 0.1f;
			TextParser.Instance.ReplaceParam( ref strRank, TableText.Instance.GetTextByInterface( "2361" ), "percent" , GuildTopPercent );
			strText = StringBuilder.StringFormat( "{0} {1}" , strText , strRank );
		}
		
		m_lbRank.text = strText;
		
		for( int i = 0 ; i < RewardItemList.Count ; ++i )
		{
			clMailInfo mailInfo = RewardItemList[ i ];
			if( mailInfo == null )
				continue;
			
			long num = mailInfo.ItemData.ItemNum;
			string strText1 = string.Empty;
			
			// Only these two item ids fill labels; every other mail item is ignored.
			if( mailInfo.ItemData.ItemUnique == 988888 )
			{
				// The bonus is what exceeds the rank's base amount; for example 1500 mailed
				// against a base of 1000 shows 1500 as the reward and 500 as the bonus.
				num -= RankInfo.i32RewardHearts;
				TextParser.Instance.ReplaceParam( ref strText1 , TableText.Instance.GetTextByInterface( "1158" ) , "num" , StringUtility.ConvertStringToMoney( num ) );
				m_lbArtReward.text = StringUtility.ConvertStringToMoney( mailInfo.ItemData.ItemNum );
				m_lbArtBonus.text = strText1;
			}
			else if( mailInfo.ItemData.ItemUnique == 999999 )
			{
				num -= RankInfo.i32RewardGold;
				TextParser.Instance.ReplaceParam( ref strText1 , TableText.Instance.GetTextByInterface( "1158" ) , "num" , StringUtility.ConvertStringToMoney( num ) );
				m_lbGoldReward.text = StringUtility.ConvertStringToMoney( mailInfo.ItemData.ItemNum );
				m_lbGoldBonus.text = strText1;
			}
		}

		TsAudioManager.Container.RequestAudioClip( "UI_SFX" , "QUEST" , "REWARD-BUTTON" , NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}

   private void BtnClick_Close()
    {
        Close();
    }
}
