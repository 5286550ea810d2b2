/*
 * Plays a hero reveal cutscene for either one card or a bundle of eleven cards. A start method
 * stores the show data, spawns an intro effect and arms a 3.5 second timer. UpdateForm then spawns
 * the single or bundle card effect, and its creation callback finds the RandomItemBox cards, hides
 * their fronts, builds portraits, labels and icons, and wires the click and animation-event
 * handlers. Tapping a card that is in its "start" state plays "end", and the animation-event
 * handler then shows the card's front. The OK button closes single mode; in bundle mode it flips
 * the remaining cards one every 0.3 seconds until eleven are counted. _isEffectFinish keeps
 * CallbackClose from closing the form before the reveal is done.
 */
using UnityEngine;
using MelreLix;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;


public class UICutScene_HeroRandomBox : UIForm
{
	Transform _anchorCenter;

	UIButton _btnOkButton;
	UILabel _uiBtnLabel;

	/// <summary>
	/// Picks the single or bundle path in most methods below; set by the two start methods, and
	/// read later by UpdateForm and the effect callbacks.
	/// </summary>
	bool _isBundleBox = false;
	/// <summary>
	/// Counts bundle cards opened through _EffectClick, by tap or by the OK chain. Reaching 11
	/// relabels and re-enables the button and lets OK close the form. Reset by
	/// StartDirectRandomBox_Bundle and Close.
	/// </summary>
	int _itemClickCount = 0;

	HERO_GET_SHOW_DATA _heroGetShowData = new HERO_GET_SHOW_DATA();
	/// <summary>
	/// Eleven slots. _BundleItemBoxCallback pairs them with cards by array position, while
	/// _EffectClick and _AnimationEventFunc look them up by RandomItemBox.CardIndex.
	/// </summary>
	HERO_GET_SHOW_DATA[] _heroGetShowDataBundle = new HERO_GET_SHOW_DATA[11];

	GameObject _goTicketEffect;
	/// <summary>
	/// Set true when the single card opens or the eleventh bundle card opens; until then
	/// CallbackClose does nothing.
	/// </summary>
	bool _isEffectFinish = false;
	/// <summary>
	/// Only set on the first OK press in bundle mode, so the button is disabled just once while the
	/// auto-flip chain runs.
	/// </summary>
	bool _isAllOpenCard = false;

	RandomItemBox _randomHeroBox;
	RandomItemBox[] _bundleRandomHeroBox;

	/// <summary>
	/// Armed to 3.5 seconds by _StartEffect and polled in UpdateForm; when it fires, the card
	/// effect is spawned.
	/// </summary>
	MelreLix.TimesUtility.CDelayTime _cItemBoxTime = new TimesUtility.CDelayTime();

	public UICutScene_HeroRandomBox()
	{
		// All eleven entries are created up front so StartDirectRandomBox_Bundle can call Set on
		// each one without null checks.
		for( int a = 0; a < 11; a ++ ) {
			_heroGetShowDataBundle[a] = new HERO_GET_SHOW_DATA();
		}
	}

	public override void BindUIControls()
	{
		BindControl( ref _anchorCenter, "Anchor_Center" );
		
		BindControl( ref _btnOkButton, "Btn_Ok" );
		BindControl( ref _uiBtnLabel, "Label_Button" );
	}

	public override void BindUIEvents()
	{
		BindEvent( _btnOkButton, BtnClick_OK );
	}

	public override void Open()
	{
		base.Open();

		// The background form opened here is closed again at the end of Close.
		UIFormManager.Instance.OpenUIForm<UICutScene_BG>( "Lobby_Direct_BG", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		_isEffectFinish = false;
		_isAllOpenCard = false;
		// The OK button stays hidden until a card effect exists: bundle mode shows it once the
		// cards are laid out, single mode once the card is opened.
		_btnOkButton.gameObject.SetActive( false );
	}

	public override void CallbackClose()
	{
		// Close requests that arrive before the reveal is finished are ignored.
		if( !_isEffectFinish ) 
			return;

		Close();
	}

	public override void Close()
	{
		base.Close();

		// The destroyed object is the card effect root that holds the RandomItemBox cards, so the
		// card references are cleared along with it.
		GameObject.Destroy( _goTicketEffect );
		_goTicketEffect = null;
		_itemClickCount = 0;
		_randomHeroBox = null;
		_bundleRandomHeroBox = null;

		_isEffectFinish = false;

		UIFormManager.Instance.CloseUIForm<UICutScene_BG>( "Lobby_Direct_BG" );
	}

	public void BtnClick_OK()
	{
		if( !_isBundleBox ) {

			Close();

		} else {

			if( _itemClickCount >= 11 ) {
				
				Close();

			} else {

				// Stays null until _BundleItemBoxCallback has run, so a press before the cards
				// exist does nothing.
				if( _bundleRandomHeroBox == null ) {

					return;

				} else {

					// Disabling the button blocks further taps, but the chain below calls
					// BtnClick_OK through Invoke and keeps running. _EffectClick re-enables the
					// button when the count reaches 11.
					if( !_isAllOpenCard ) {


						_isAllOpenCard = true;	

						_btnOkButton.isEnabled = false;
					}

					int nCount = _bundleRandomHeroBox.Length;
					// Opens only the first card still in its "start" state, then breaks. For
					// example, with 4 cards already tapped the count is 4, and the chain opens the
					// other 7, one every 0.3 seconds.
					for( int a = 0; a < nCount; a ++ ) {
						
						RandomItemBox oRandomItemBox = _bundleRandomHeroBox[a];
						Animator cAnimator = oRandomItemBox.GetComponent<Animator>();
						
						if( cAnimator.GetCurrentAnimatorStateInfo(0).IsName( "start" ) ) {
							
							_EffectClick( oRandomItemBox.gameObject );
							
							// _EffectClick has just incremented the count, so the call after the
							// eleventh card schedules nothing and the chain stops. The chain also
							// stops if no card is left in "start".
							if( _itemClickCount < 11 ) {
								
								Invoke( "BtnClick_OK", 0.3f );
							}
							
							break;
						}
					}
				}
			}
		}
	}

	public void StartDirectRandomBox( HERO_GET_SHOW_DATA heroGetShowData )
	{
		_heroGetShowData.Set( heroGetShowData );
		_StartEffect(); 

		// The mode flag is set after _StartEffect, but it is only read later in UpdateForm and in
		// the card callbacks, so it is still in time.
		_isBundleBox = false;

		_btnOkButton.gameObject.SetActive(false);

		// This text key is the one bundle mode switches to after its eleventh card is opened.
		_uiBtnLabel.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "59" );
	}

	public void StartDirectRandomBox_Bundle( HERO_GET_SHOW_DATA[] heroGetShowData )
	{
		// Reads heroGetShowData[0] through [10], so the caller must pass at least eleven entries.
		for( int a = 0; a < 11; a ++ ) {
			_heroGetShowDataBundle[a].Set( heroGetShowData[a] );
		}
		_StartEffect(); 
		
		_isBundleBox = true;
		
		_itemClickCount = 0;

		_btnOkButton.gameObject.SetActive( false );

		_uiBtnLabel.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "1758" );
	}

	void _StartEffect()
	{
		SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_UI_DIRECT_HEROBOX" );
		// The intro effect is parented to the center anchor. The card effect itself is created
		// later in UpdateForm, when the timer set below expires.
		SFXEffect sfxEffect = EffectManager.Instance.CreateEffect( effectBaseData, _EffectCallback ); 
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.parent = _anchorCenter.transform; 

		_cItemBoxTime.Set( 3.5f );
		_cItemBoxTime.Play();
	}

	void _EffectCallback( SFXEffect sfxEffect )
	{
		// Reattaches the effect to the object it was made for and resets its transform, then plays
		// the appear sound.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-APPEAR", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}

	public override void UpdateForm()
	{
		if( _cItemBoxTime.CheckTime() ) {

			// Stopping the timer makes each start produce exactly one card effect, even though
			// UpdateForm runs every frame.
			_cItemBoxTime.Stop();

			if( _isBundleBox ) {
			
				SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_UI_DIRECT_ITEMBOX_10" );
				SFXEffect sfxEffect = EffectManager.Instance.CreateEffect( effectBaseData, _BundleItemBoxCallback ); 
				sfxEffect.transform.localScale = Vector3.one;
			
			} else {
				
				SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( _anchorCenter.gameObject, "FX_UI_NORMALCARD" ); 
				SFXEffect sfxEffect = EffectManager.Instance.CreateEffect( effectBaseData, _ItemBoxCallback ); 
				sfxEffect.transform.localScale = Vector3.one;

			}
		}
	}

	void _BundleItemBoxCallback( SFXEffect sfxEffect )
	{
		_goTicketEffect = null;
		_goTicketEffect = sfxEffect.gameObject;

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		// Collects every card under the bundle effect. In the loop, the a-th card found gets the
		// a-th show data entry.
		_bundleRandomHeroBox = _goTicketEffect.GetComponentsInChildren<RandomItemBox>();

		int nCount = _bundleRandomHeroBox.Length;

		for( int a = 0; a < nCount; a ++ ) {

			EffectClickEvent cEffectClickEvent = _bundleRandomHeroBox[a].gameObject.GetComponent<EffectClickEvent>();
			if( cEffectClickEvent != null ) {

				cEffectClickEvent.Click = _EffectClick;
			}

			EffectDirectAnimationEventFunction cEffectFunction = _bundleRandomHeroBox[a].gameObject.GetComponent<EffectDirectAnimationEventFunction>();
			if( cEffectFunction != null ) {

				cEffectFunction.InitFunc( _AnimationEventFunc );
			}

			// Item, label and star are hidden until _AnimationEventFunc shows them. Their contents
			// are built below while they are still hidden.
			Transform frontItme = _bundleRandomHeroBox[a].CardItem.transform;
			frontItme.gameObject.SetActive(false);

			Transform frontLabel= _bundleRandomHeroBox[a].CardLabel.transform;
			frontLabel.gameObject.SetActive(false);

			Transform frontStar = _bundleRandomHeroBox[a].CardStar.transform;
			frontStar.gameObject.SetActive(false);

			_AddBackImage( _bundleRandomHeroBox[a].CardGrade, _heroGetShowDataBundle[a] );
		
			_AddHeroInfo( frontItme, _heroGetShowDataBundle[a] );
			_AddLabel( frontStar, frontLabel, _heroGetShowDataBundle[a] );

			_ItemHighGrade( _bundleRandomHeroBox[a], _heroGetShowDataBundle[a] );
		}

		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-SCATTER", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );

		// In bundle mode the OK button appears as soon as the cards are laid out, so the player
		// can flip every card at once.
		_btnOkButton.gameObject.SetActive(true);

	}

	void _PotentialCallback( SFXEffect sfxEffect )
	{
		sfxEffect.transform.parent =sfxEffect.baseData.ParentGameObject.transform; 
		// fScale is set on the base data before CreateEffect, to 1.0 for the single card and 0.7
		// for bundle cards.
		sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.localRotation = Quaternion.identity;
		
		// Queue 3030 draws after the card effect's 3016 and before the 3050 front mask, because
		// higher render queues draw later.
		ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.gameObject, 3030 );
	}

	void _HeroGradeCallback( SFXEffect sfxEffect )
	{
		sfxEffect.transform.parent =sfxEffect.baseData.ParentGameObject.transform; 
		sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
		sfxEffect.transform.localPosition = Vector3.zero;

		// Only a child with this name gets the raised queue; when the child is missing, the
		// effect's queues are left as they are.
		Transform effectMask = ScreenUtility.GetChild( sfxEffect.transform, "fx_card_front_mask" );
		if( effectMask != null ) {
				
			ShaderUtility.SetRenderQueue<Renderer>( effectMask.gameObject, 3050 );
		}
	}

	void _ItemBoxCallback( SFXEffect sfxEffect )
	{
		_goTicketEffect = null;
		_goTicketEffect = sfxEffect.gameObject;

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;

		// The whole single card effect goes to queue 3016, below the potential effect (3030) and
		// the grade mask (3050).
		ShaderUtility.SetRenderQueue<Renderer>( _goTicketEffect, 3016 );

		EffectClickEvent cEffectClickEvent = sfxEffect.gameObject.GetComponentInChildren<EffectClickEvent>();
		if( cEffectClickEvent != null ) {

			cEffectClickEvent.Click = _EffectClick;
		}

		// The animation-event component is looked up on the same object that carries the click
		// component.
		EffectDirectAnimationEventFunction cEffectFunction = cEffectClickEvent.gameObject.GetComponent<EffectDirectAnimationEventFunction>();
		if( cEffectFunction != null ) {

			cEffectFunction.InitFunc( _AnimationEventFunc );
		}

		// The single card effect is expected to contain one RandomItemBox; _HeroGradeEffect and
		// _AnimationEventFunc use it through this field.
		_randomHeroBox = _goTicketEffect.GetComponentInChildren<RandomItemBox>();

		Transform frontItme = _randomHeroBox.CardItem.transform;
		frontItme.gameObject.SetActive(false);

		Transform frontLabel= _randomHeroBox.CardLabel.transform;
		frontLabel.gameObject.SetActive(false);

		Transform frontStar = _randomHeroBox.CardStar.transform;
		frontStar.gameObject.SetActive(false);

		_AddBackImage( _randomHeroBox.CardGrade, _heroGetShowData );
		_AddHeroInfo( frontItme, _heroGetShowData );
		_AddLabel( frontStar, frontLabel, _heroGetShowData );

		_ItemHighGrade( _randomHeroBox, _heroGetShowData );
	}

	/// <summary>
	/// Returns the rarity of an owned hero in the same hero group when one is found, otherwise the
	/// table rarity, otherwise 0. The front label and the bundle grade effect use this value. The
	/// back glow and the white effect use the table-only _GetHeroRarity, so front and back can
	/// disagree for owned heroes.
	/// </summary>
	int _GetFrontHeroRarity( int charKind )
	{
		NrTableHero_Unlock_Info infoHeroUnlock = foundation.NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind( charKind );
		if( infoHeroUnlock != null ) {

			clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByHeroGroup( infoHeroUnlock.i16HeroGroup );
			if( heroInfo != null )
				return heroInfo.byRarity;
		}

		NrTableCharInfo infoChar = foundation.NrTSingleton<TableCharInfo>.Instance.Get( charKind );
		if( infoChar != null ) {

			return (int)infoChar.i32HeroRarity;
		}

		return 0;
	}

	/// <summary>
	/// Table rarity of the character kind, or 0 when the kind is not in the table.
	/// </summary>
	int _GetHeroRarity( int charKind )
	{
		NrTableCharInfo infoChar = foundation.NrTSingleton<TableCharInfo>.Instance.Get( charKind );
		if( infoChar != null ) {

			return (int)infoChar.i32HeroRarity;
		}

		return 0;
	}

	void _EffectClick( GameObject go )
	{
		Animator cAnimator = go.GetComponent<Animator>();

		// Clicks on a card that has left its "start" state are ignored, so one card can't raise
		// the bundle count twice.
		if( cAnimator.GetCurrentAnimatorStateInfo(0).IsName( "start" ) ) {

			cAnimator.Play( "end" );

			if( !_isBundleBox ) {

				_btnOkButton.gameObject.SetActive(true);

				// Single mode chooses its grade effect from table rarity, not from the owned-hero
				// rarity.
				int eHeroRarity = _GetHeroRarity( _heroGetShowData.i32CharKind );
				
				_HeroGradeEffect( eHeroRarity );
				
				_isEffectFinish = true;

				TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );

			} else {

				_itemClickCount ++;
				
				// The eleventh opened card swaps the button label, re-enables the button and
				// allows closing.
				if( _itemClickCount >= 11 ) {

					_uiBtnLabel.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "59" );

					_btnOkButton.isEnabled = true;

					_isEffectFinish = true;

				}
				
				RandomItemBox randomItemBox = go.GetComponent<RandomItemBox>();
				if( randomItemBox != null ) {

					int eHeroRarity = _GetFrontHeroRarity( _heroGetShowDataBundle[randomItemBox.CardIndex].i32CharKind );

					// Rarity 1 or higher gets a grade effect and the main sound; rarity 0 only
					// gets the per-card sound.
					if( eHeroRarity >= 1 ) {

						string effectCode = _GetHeroGradeCode( eHeroRarity );
						
						SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( go, effectCode );
						EffectManager.Instance.CreateEffect( effectBaseData, _HeroGradeCallback ); 
					}

					if( eHeroRarity >= 1 ) {
						
						TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-MAIN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
						
					} else {
						
						TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DIRECTION", "CARD-EACH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
					}

				}
			}

		}
	}

	void _HeroGradeEffect( int eHeroRarity )
	{
		// Turns on effect objects already present on the single card; rarities other than purple
		// and yellow show nothing.
		switch( (COMMON_Type.eHERO_RARITY)eHeroRarity ) {

		case COMMON_Type.eHERO_RARITY.ePURPLE:

			_randomHeroBox.EffectPurple.SetActive( true );

			break;

		case COMMON_Type.eHERO_RARITY.eYELLOW:
		
			_randomHeroBox.EffectYellow.SetActive( true );
		
			break;

		}
	}

	string _GetHeroGradeCode( int eHeroRarity )
	{
		// Rarities other than purple and yellow give an empty effect code.
		switch( (COMMON_Type.eHERO_RARITY)eHeroRarity ) {
		
		case COMMON_Type.eHERO_RARITY.ePURPLE:

			return "FX_UI_CARD_PURPLE";

		case COMMON_Type.eHERO_RARITY.eYELLOW:

			return "FX_UI_CARD_YELLOW";
		}

		return string.Empty;
	}

	void _AnimationEventFunc( GameObject go )
	{
		// In single mode the white effect is a prebuilt object and is only hidden. In bundle mode
		// it was spawned by _ItemHighGrade and is destroyed here.
		if( !_isBundleBox ) {

			if( _randomHeroBox.EffectWhite.activeSelf ) {

				_randomHeroBox.EffectWhite.SetActive( false );
			}

			RandomItemBox randomItemBox = go.GetComponent<RandomItemBox>();
			if( randomItemBox != null ) {

				randomItemBox.CardItem.SetActive(true);
				randomItemBox.CardLabel.SetActive(true);
				randomItemBox.CardStar.SetActive(true);
			}

			if( _heroGetShowData.i32Potential > 0 ) {

				SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( go, "FX_UI_HERO_POTENTIAL" ); 
				
				// _PotentialCallback reads this scale when it places the effect.
				effectBaseData.EffectInfo.fScale = 1.0f;
				
				EffectManager.Instance.CreateEffect( effectBaseData, _PotentialCallback ); 
			}

		} else {

			RandomItemBox randomItemBox = go.GetComponent<RandomItemBox>();
			if( randomItemBox != null ) {

				randomItemBox.CardItem.SetActive( true );
				randomItemBox.CardLabel.SetActive( true );
				randomItemBox.CardStar.SetActive( true );

				if( _heroGetShowDataBundle[randomItemBox.CardIndex].i32Potential > 0 ) {

					SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( go, "FX_UI_HERO_POTENTIAL" ); 
					
					effectBaseData.EffectInfo.fScale = 0.7f;
					
					EffectManager.Instance.CreateEffect( effectBaseData, _PotentialCallback ); 
				}

				if( randomItemBox.EffectWhite != null ) {

					GameObject.Destroy( randomItemBox.EffectWhite );
				}
			}
		}
	}

	/// <summary>
	/// Adds two labels under the card front: the rarity text under the star object and the
	/// character name under the label object. Nothing is added when the character is not in the
	/// table.
	/// </summary>
	void _AddLabel( Transform toParent, Transform bottomParent, HERO_GET_SHOW_DATA heroGetShowData )
	{
		NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get( heroGetShowData.i32CharKind );
		if( charInfo == null ) 
			return;

		GameObject goLabel = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UILabel", false );
		goLabel.layer = (int)TsLayer.EventUI;
		goLabel.transform.parent = toParent;
		goLabel.transform.localPosition = Vector3.zero;
		goLabel.transform.localScale = Vector3.one;
		// The 180-degree turn about Y matches every other front element built in this file.
		goLabel.transform.localRotation = Quaternion.AngleAxis( 180.0f, Vector3.up );

		UILabel cLabel = goLabel.GetComponent<UILabel>();
		if( cLabel != null ) {

			int eHeroRarity = _GetFrontHeroRarity( heroGetShowData.i32CharKind );
			cLabel.text = _GetHeroRarityString( eHeroRarity );
			cLabel.fontSize = 30;
			// Bundle cards use a 26-high rarity label, the single card a 30-high one.
			int labelHeight = _isBundleBox ? 26 : 30;
			cLabel.SetDimensions( 104, labelHeight );
			cLabel.gradientTop = Color.white;
			cLabel.gradientBottom = MelreLix.ShaderUtility.NewHSV( 178, 178, 178, 255 );
		}

		goLabel = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UILabel", false );
		goLabel.layer = (int)TsLayer.EventUI;
		goLabel.transform.parent = bottomParent;
		goLabel.transform.localPosition = Vector3.zero;
		goLabel.transform.localScale = Vector3.one;
		goLabel.transform.localRotation = Quaternion.AngleAxis( 180.0f, Vector3.up );
		
		cLabel = goLabel.GetComponent<UILabel>();
		if( cLabel != null ) {
			
			cLabel.text = charInfo.strName;
			cLabel.fontSize = 30;
			cLabel.SetDimensions( 189, 64 );
		}
	}
	
	string _GetHeroRarityString( int heroRarity )
	{
		switch( (COMMON_Type.eHERO_RARITY)heroRarity ) {

		case COMMON_Type.eHERO_RARITY.NORMAL:

			return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2620" );

		case COMMON_Type.eHERO_RARITY.ePURPLE:

			return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2621" );

		case COMMON_Type.eHERO_RARITY.eYELLOW:

			return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2622" );
		}

		return string.Empty;
	}

	/// <summary>
	/// Fills the card front. When potential is above 0 it adds a potential icon at (87, -87) and a
	/// "+" value label at (-52, -87). It then adds a portrait, a scaled atlas sprite in bundle mode
	/// or a 200x200 illustration texture in single mode, and a weapon-type icon at (87, 87).
	/// </summary>
	void _AddHeroInfo( Transform parent, HERO_GET_SHOW_DATA heroGetShowData )
	{
		UISprite cUISprite = null;

		if( heroGetShowData.i32Potential > 0) {

			GameObject goPotentialIcon = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UISprite_Icon", false );
			goPotentialIcon.layer = (int)TsLayer.EventUI;
			goPotentialIcon.transform.parent = parent;
			goPotentialIcon.transform.localPosition = new Vector3( 87.0f, -87.0f, 0.0f );
			goPotentialIcon.transform.localScale = Vector3.one;
			goPotentialIcon.transform.localRotation = Quaternion.AngleAxis( 180.0f, Vector3.up );

			cUISprite = goPotentialIcon.GetComponent<UISprite>();
			cUISprite.spriteName = "Icon_Potential";
			cUISprite.SetDimensions( 80, 80 ); 
			cUISprite.depth = 1;

			GameObject goLabel = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UILabel", false );
			goLabel.layer = (int)TsLayer.EventUI;
			goLabel.transform.parent = parent;
			goLabel.transform.localPosition = new Vector3( -52.0f, -87.0f, 0.0f );
			goLabel.transform.localScale = Vector3.one;
			goLabel.transform.localRotation = Quaternion.AngleAxis( 180.0f, Vector3.up );

			UILabel cLabel = goLabel.GetComponent<UILabel>();
			if( cLabel != null ) {

				// The label text is a "+" followed by the potential value as formatted by
				// ConvertStringToMoney.
				cLabel.text = StringBuilder.StringFormat( "+{0}", StringUtility.ConvertStringToMoney(heroGetShowData.i32Potential) ); 
				cLabel.fontSize = 40;
				cLabel.SetDimensions( 200, 50 );
				cLabel.alignment = NGUIText.Alignment.Left;
				cLabel.gradientTop = MelreLix.ShaderUtility.NewHSV( 71, 164, 210, 255 );
				cLabel.gradientBottom = MelreLix.ShaderUtility.NewHSV( 229, 69, 69, 255 );
				cLabel.effectStyle = UILabel.Effect.Outline;
				cLabel.effectColor = Color.white;
				cLabel.effectDistance = new Vector2( 3, 3 );
				cLabel.color = MelreLix.ShaderUtility.NewHSV( 99, 38, 189, 255 );
				cLabel.depth = 1;
			}
		}

		if( _isBundleBox ) {

			GameObject goPortrait = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UISprite_Portrait", false );
			goPortrait.layer = (int)TsLayer.EventUI;
			goPortrait.transform.parent = parent;
			goPortrait.transform.localPosition = new Vector3( -2.0f, 5.0f, 0.0f );
			goPortrait.transform.localScale = Vector3.one * 1.54f;
			goPortrait.transform.localRotation = Quaternion.AngleAxis( 180.0f, Vector3.up );

			cUISprite = goPortrait.GetComponent<UISprite>(); 
			// In bundle mode the portrait is an atlas sprite named from the table, scaled by 1.54
			// to fit the smaller card.
			cUISprite.spriteName = foundation.NrTSingleton<TableCharInfo>.Instance.Get( heroGetShowData.i32CharKind ).szPortraitpath;
			cUISprite.SetDimensions( 140, 140 ); 

		} else {

			GameObject goPortrait = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UITexture", false );
			goPortrait.transform.parent = parent;
			goPortrait.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			goPortrait.transform.localScale = Vector3.one;
			
			UITexture cUITexture = goPortrait.GetComponent<UITexture>();
			if( cUITexture != null ) {
				
				NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get( heroGetShowData.i32CharKind );
				
				string useTexturePath = charInfo.GetillustTextrurePath( Char_Define.ePortraitExpression.none );
				
				// If no texture comes back, the texture keeps whatever the prefab had, but it is
				// still sized to 200x200.
				Texture2D t2 = ScreenUtility.GetTextureAtFile( useTexturePath, cUITexture, null );
				if( t2 != null ) {
					
					cUITexture.mainTexture = t2;
				}
				
				cUITexture.SetDimensions( 200, 200 ); 
			}
		}

		GameObject goIcon = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/UISprite_IconAtlas", false );
		goIcon.layer = (int)TsLayer.EventUI;
		goIcon.transform.parent = parent;
		goIcon.transform.localPosition = new Vector3( 87.0f, 87.0f, 0.0f );
		goIcon.transform.localScale = Vector3.one * 0.8f;
		goIcon.transform.localRotation = Quaternion.AngleAxis( 180.0f, Vector3.up );

		cUISprite = goIcon.GetComponent<UISprite>();
		cUISprite.spriteName = _GetHeroTypeName( foundation.NrTSingleton<TableCharInfo>.Instance.Get( heroGetShowData.i32CharKind ).eWeaponType );

		cUISprite.SetDimensions( 80, 80 );
		cUISprite.depth = 1;
	}

	/// <summary>
	/// Rarity 0 hides the back glow. Otherwise the glow texture is applied, and rarity 1 or 2 picks
	/// a tint; any other rarity keeps the material's existing tint.
	/// </summary>
	void _AddBackImage( GameObject grade, HERO_GET_SHOW_DATA heroGetShowData )
	{
		MeshRenderer rendererGrade = grade.GetComponent<MeshRenderer>();
		if( rendererGrade != null ) {

			int eHeroRarity = _GetHeroRarity( heroGetShowData.i32CharKind );

			if( eHeroRarity == 0 ) {

				rendererGrade.gameObject.SetActive( false );

			} else {

				string twinkleString = StringBuilder.StringFormat( "Effect/Source/Textures/Glow/fxt_glow01a" );
				Texture twinkleTexture = ResourceCache.LoadFromResources( twinkleString ) as Texture;
				if( twinkleTexture != null ) {
					
					rendererGrade.material.SetTexture( "_MainTex", twinkleTexture );	
				}

				if( eHeroRarity == 1 ) {
					
					rendererGrade.material.SetColor( "_TintColor", MelreLix.ShaderUtility.NewHSV( 98.0f, 23.0f, 255.0f, 255.0f ) );
				}

				if( eHeroRarity == 2 ) {
					
					rendererGrade.material.SetColor( "_TintColor", MelreLix.ShaderUtility.NewHSV( 255.0f, 239.0f, 210.0f, 255.0f ) );
				}

			}
		}
	}

	/// <summary>
	/// Only heroes with rarity above 0 get a white card effect. Single mode turns on the prebuilt
	/// object on _randomHeroBox. Bundle mode spawns one per card and stores it in EffectWhite, so
	/// _AnimationEventFunc can destroy it when the front is shown.
	/// </summary>
	void _ItemHighGrade( RandomItemBox randomBox, HERO_GET_SHOW_DATA heroGetShowData )
	{
		int eHeroRarity = _GetHeroRarity( heroGetShowData.i32CharKind );
		if( eHeroRarity == 0 )
			return;

		if( !_isBundleBox ) {

			_randomHeroBox.EffectWhite.SetActive( true );

		} else {
			
			SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData( randomBox.gameObject, "FX_UI_CARD_WHITE" ); 
			SFXEffect sfxEffect = EffectManager.Instance.CreateEffect( effectBaseData, _ItemGradeCallback ); 

			randomBox.EffectWhite = sfxEffect.gameObject;
		}
	}

	/// <summary>
	/// Places the spawned white effect on its card and raises its front mask to queue 3050, like
	/// _HeroGradeCallback.
	/// </summary>
	void _ItemGradeCallback( SFXEffect sfxEffect )
	{
		sfxEffect.transform.parent =sfxEffect.baseData.ParentGameObject.transform; 
		sfxEffect.transform.localScale = Vector3.one * sfxEffect.baseData.EffectInfo.fScale;
		sfxEffect.transform.localPosition = Vector3.zero;

		Transform effectMask = ScreenUtility.GetChild( sfxEffect.transform, "fx_card_front_mask" );
		if( effectMask != null ) {
			
			ShaderUtility.SetRenderQueue<Renderer>( effectMask.gameObject, 3050 );
		}
	}

	/// <summary>
	/// Maps a weapon type to a sprite name in the icon atlas; unlisted types give an empty name.
	/// </summary>
	string _GetHeroTypeName( eWEAPON_TYPE eWeaponType )
	{
		string weaponName = string.Empty;

		switch( eWeaponType ) {
		case eWEAPON_TYPE.WEAPON_SWORD: weaponName = "Sword"; break;
		case eWEAPON_TYPE.WEAPON_AXE: weaponName = "Axe"; break;
		case eWEAPON_TYPE.WEAPON_SPEAR: weaponName = "Spear"; break;
		case eWEAPON_TYPE.WEAPON_BOW: weaponName = "Arrow"; break;
		case eWEAPON_TYPE.WEAPON_STAFF: weaponName = "Stick"; break;
		}

		return weaponName;
	}
}
