/*
 * Fills one hero-unlock card from table data and the player's state. Set looks up the unlock
 * record and its character row, then either shows the unknown sprite or fills in the portrait,
 * attack-type icon, rarity frame, owned count and a progress text. The progress text sets met
 * requirements against all requirements. It picks a text-table key by whether the card has a
 * prerequisite, whether the player already owns the same hero, and whether the prerequisites lie
 * on the same line. A click reports the stored unlock unique through the delegate given to
 * CardClick.
 */
using UnityEngine;
using Teldetec.COMMON;

public class UIEmployCard : CEmploySlot {

	[SerializeField]
	private UISprite _spriteIcon;
	[SerializeField]
	private UISprite _spriteHeroType;
	[SerializeField]
	private UISprite _spriteHaveMember;
	[SerializeField]
	private UISprite _spriteMemberBlack;
	[SerializeField]
	private UISprite _spriteUnknown;
	[SerializeField]
	private UISprite _spriteHeroGrade;
	[SerializeField]
	private UISprite _spriteHeroGradeBG;
	
	[SerializeField]
	private UILabel _labelHeroNumber;
	[SerializeField]
	private GameObject _goWillEmploy;
	[SerializeField]
	private UILabel _labelWillEmploy;				// 무엇을 충족시켰는가? 에 대한 텍스트

	public delegate void DelegateClick( int heroKind );
	/// <summary>
	/// Set only through CardClick; OnClick does nothing while it is null.
	/// </summary>
	private DelegateClick _onClick;
	public DelegateClick CardClick
	{
		set { _onClick = value; }
	}

	private int _iHeroUnlockUnique;		// 영웅해금 유니크
	public int UnlockUnique
	{
		get { return _iHeroUnlockUnique; }
	}

	public override void Initialize ()
	{
	
	}

	/// <summary>
	/// Maps a rarity value to a frame sprite name; any value other than the three listed gives an
	/// empty string.
	/// </summary>
	private string _getSpriteNameHeroRarity( int heroRarity )
	{
		string spriteName = string.Empty;
		
		switch( heroRarity )
		{
		case (int)COMMON_Type.eHERO_RARITY.NORMAL:
			spriteName = "HeroFrame_Normal";
			break;
		case (int)COMMON_Type.eHERO_RARITY.RARE:
			spriteName = "HeroFrame_Rare";
			break;
		case (int)COMMON_Type.eHERO_RARITY.LEGEND:
			spriteName = "HeroFrame_Legend";
			break;
		}

		return spriteName;
	}

	/// <summary>
	/// Non-positive uniques and missing table rows return early and leave the card's sprites and
	/// labels as they were. The grade sprite is set before the visibility check, so a hidden card
	/// still shows its grade.
	/// </summary>
	public override void Set (int iHeroUnlockUnique, int iSlotLineKind = 0)
	{
		if( iHeroUnlockUnique <= 0 )
			return;

		_iHeroUnlockUnique = iHeroUnlockUnique;

		NrTableHero_Unlock_Info nrUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo( (short)iHeroUnlockUnique );
		if( nrUnlockInfo == null )
		{
			Debug.LogError("nrCharInfo is Null");
			return;
		}

		NrTableCharInfo charInfo = TableCharInfo.Instance.Get( nrUnlockInfo.i32CharKind );
		if( charInfo == null )
			return;

		_spriteHeroGrade.spriteName = charInfo.GetGradeSpriteName( 0 );
									
		// 해금정보가 안보일 때
		if( nrUnlockInfo.i16ShowInfo != 1 )
		{
			NGUITools.SetActive( _spriteUnknown.gameObject, true );
			_goWillEmploy.SetActive( false );
			return;
		}

		// Only heroes the unlock manager reports as gotten get full details; all others get the
		// unknown sprite in the final else.
		if( UIHeroUnlockManager.Instance.IsGetHero( (short)iHeroUnlockUnique ) )
		{
			NGUITools.SetActive( _spriteUnknown.gameObject, false );
			if( _spriteIcon != null )
			{
				_spriteIcon.spriteName = charInfo.szPortraitpath;			// 초상화 스프라이트 이름
			}

			string typeKind = string.Empty;
			// An attack stat not listed here leaves typeKind empty, which clears the type sprite.
			switch( charInfo.eAttackStat )
			{
			case eAttack_Stat.VIT:
				typeKind = "Shield";
				break;
			case eAttack_Stat.STR:
				typeKind = "Ax";
				break;
			case eAttack_Stat.DEX:
				typeKind = "Arrow";
				break;
			case eAttack_Stat.INT:
				typeKind = "Stick";
				break;
			}
			_spriteHeroType.spriteName = typeKind;

			if( _spriteHeroGradeBG != null )
			{
				_spriteHeroGradeBG.spriteName = this._getSpriteNameHeroRarity( charInfo.i32HeroRarity );
			}

			int iAllConditionCount = 0;
			int iConditionCompletedCount = 0;
			
			short i16ConditinonUnique = 0;
			long i64Value = 0;
			bool bHaveSameHero = false;
			
			// 같은 영웅이 있는가?
			bHaveSameHero = User.Instance.HerosInvetory.IsHaveHeroByCharKind( nrUnlockInfo.i32CharKind );
			
			// 해금중일때 보여질 영웅의 수량
			if( bHaveSameHero )
			{
				int iHeroCount = User.Instance.HerosInvetory.GetHeroNumByCharKind( nrUnlockInfo.i32CharKind );
				_labelHeroNumber.text = MelreLix.StringBuilder.StringFormat( "x{0}", iHeroCount );
			}
			else
			{
				_labelHeroNumber.text = string.Empty;
			}
			// Only the first slot decides whether any prerequisite exists; the loops below skip
			// non-positive slots.
			if( nrUnlockInfo.i16LinkUnlockUnique[0] > 0 )			// 선행 해금요건
			{
				iAllConditionCount++;

				if( bHaveSameHero )									// 같은영웅이 보유 되어 있을 경우
				{
					_labelWillEmploy.text = TableText.Instance.GetTextByInterface("520");
				}
				else
				{
					bool bLinkUnclockHaveHero = false;
					// One owned prerequisite is enough: the loop counts it once and stops, so the
					// prerequisite adds exactly 1 to the total and at most 1 to the completed
					// count.
					for( int i = 0; i < nrUnlockInfo.i16LinkUnlockUnique.Length; i++ )
					{
						if( nrUnlockInfo.i16LinkUnlockUnique[ i ] <= 0 )
							continue;
						
						if( User.Instance.IsHeroUnlockHaveHero( nrUnlockInfo.i16LinkUnlockUnique[ i ] ) )
						{
							bLinkUnclockHaveHero = true;
							iConditionCompletedCount++;
							break;
						}
					}
					
					// 선행 해금요건을 만족 시킨 경우
					if( bLinkUnclockHaveHero )
					{
						NrTableHero_Unlock_Condition nrUnlockCondition = null;
						// Each condition with a table row adds 1 to the total, and adds 1 to the
						// completed count when the user check returns 0. Conditions without a row
						// are not counted at all.
						for( int i = 0; i < nrUnlockInfo.i16ConditionUnique.Length; i++ )
						{
							i16ConditinonUnique = nrUnlockInfo.i16ConditionUnique[ i ];
							i64Value = nrUnlockInfo.i64ConditionValue[ i ];
							
							nrUnlockCondition = TableHero_Unlock_Condition.Instance.GetHeroUnlockConditionInfo( i16ConditinonUnique );
							if( nrUnlockCondition == null )
								continue;
							
							if( User.Instance.IsHeroUnlockConditionComplete( i16ConditinonUnique, i64Value ) == 0 )
								iConditionCompletedCount++;
							
							iAllConditionCount++;
						}
						
						// 재화해금 체크
						if( User.Instance.HaveNeedItem( nrUnlockInfo.i32NeedItemUnique, nrUnlockInfo.i64NeddItemNum ) )
							iConditionCompletedCount++;

						// The item cost always counts as one requirement. For example, a met
						// prerequisite, two conditions with one complete and an owned item give 3
						// completed of 4, so one remains.
						iAllConditionCount++;
						
						int iRemainCount = iAllConditionCount - iConditionCompletedCount;
						if( iRemainCount > 0 )
						{
							if( nrUnlockInfo.i16LinkUnlockUnique[ 0 ] > 0 )			// 선행 해금요건
							{
								// Any prerequisite whose record has a different line index from
								// this card selects the second text; prerequisites with no record
								// are ignored.
								bool bSameLine = true;
								for( int i = 0; i < nrUnlockInfo.i16LinkUnlockUnique.Length; i++ )
								{
									if( nrUnlockInfo.i16LinkUnlockUnique[ i ] <= 0 )
										continue;

									NrTableHero_Unlock_Info nrBeforeUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo( nrUnlockInfo.i16LinkUnlockUnique[i] );
									if( nrBeforeUnlockInfo != null && nrUnlockInfo.i16LineIndex != nrBeforeUnlockInfo.i16LineIndex )
									{
										bSameLine = false;
										break;
									}
								}

								if( bSameLine )
								{
									// Shown as the text followed by (completed/all), for example
									// (3/4).
									_labelWillEmploy.text = MelreLix.StringBuilder.StringFormat( "{0}({1}/{2})", TableText.Instance.GetTextByInterface("521"), iConditionCompletedCount, iAllConditionCount );
								}
								else
								{
									_labelWillEmploy.text = MelreLix.StringBuilder.StringFormat( "{0}({1}/{2})", TableText.Instance.GetTextByInterface("522"), iConditionCompletedCount, iAllConditionCount );
								}
								
							}
						}
						else
						{
							if( nrUnlockInfo.i16LinkUnlockUnique[ 0 ] > 0 )			// 선행 해금요건
							{
								// Every requirement is met, so the member sprite switches to the
								// active frame, and the same line test picks between the two
								// finished texts.
								_spriteHaveMember.spriteName = "win_hero_active";
								bool bSameLine = true;
								for( int i = 0; i < nrUnlockInfo.i16LinkUnlockUnique.Length; i++ )
								{
									if( nrUnlockInfo.i16LinkUnlockUnique[ i ] <= 0 )
										continue;
									
									NrTableHero_Unlock_Info nrBeforeUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo( nrUnlockInfo.i16LinkUnlockUnique[i] );
									if( nrBeforeUnlockInfo != null && nrUnlockInfo.i16LineIndex != nrBeforeUnlockInfo.i16LineIndex )
									{
										bSameLine = false;
										break;
									}
								}
								
								if( bSameLine )
								{
									_labelWillEmploy.text = MelreLix.StringBuilder.StringFormat( "{0}({1}/{2})", TableText.Instance.GetTextByInterface("523"), iConditionCompletedCount, iAllConditionCount );
								}
								else
								{
									_labelWillEmploy.text = MelreLix.StringBuilder.StringFormat( "{0}({1}/{2})", TableText.Instance.GetTextByInterface("524"), iConditionCompletedCount, iAllConditionCount );
								}

							}
						}
						_goWillEmploy.SetActive( true );
					}
					else
					{
						// No prerequisite is owned: the card is darkened and the progress box
						// hidden, and the other requirements are never counted.
						NGUITools.SetActive( _spriteMemberBlack.gameObject, true );
						_spriteHaveMember.spriteName = "win_hero_inactive";
						_goWillEmploy.SetActive( false );
					}
				}
			}
			else					// 선행 해금요건이 존재하지 않을 경우
			{
				// Without a prerequisite the label shows only a fixed text with no counts: same
				// hero owned, item on hand, or item missing.
				if( bHaveSameHero )
				{
					_labelWillEmploy.text = TableText.Instance.GetTextByInterface("519");
				}
				else
				{
					if( User.Instance.HaveNeedItem( nrUnlockInfo.i32NeedItemUnique, nrUnlockInfo.i64NeddItemNum ) )
					{
						_labelWillEmploy.text = TableText.Instance.GetTextByInterface("529");
					}
					else
					{
						_labelWillEmploy.text = TableText.Instance.GetTextByInterface("1504");
					}
				}
			}
		}
		else
		{
			NGUITools.SetActive( _spriteUnknown.gameObject, true );
			_goWillEmploy.SetActive( false );
		}
	}

	/// <summary>
	/// Sends the unlock unique stored by Set, which stays 0 if Set never accepted one.
	/// </summary>
	private void OnClick()
	{
		if( _onClick != null )
		{
			_onClick( this._iHeroUnlockUnique );
		}
	}

	/// <summary>
	/// Like _getSpriteNameHeroRarity but takes the enum, and any unlisted rarity falls back to the
	/// normal image.
	/// </summary>
	private string _getHeroRarityImage( COMMON_Type.eHERO_RARITY eHeroRarity )
	{
		string sprite = string.Empty;

		switch( eHeroRarity )
		{
		case COMMON_Type.eHERO_RARITY.NORMAL:
			sprite = "HeroRarity_Normal";
			break;
		case COMMON_Type.eHERO_RARITY.RARE:
			sprite = "HeroRarity_Rare";
			break;
		case COMMON_Type.eHERO_RARITY.LEGEND:
			sprite = "HeroRarity_Legend";
			break;
			
		default:
			sprite = "HeroRarity_Normal";
			break;
		}

		return sprite;
	}
}
