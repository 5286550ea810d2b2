/*
 * A sale dialog for one rune stack. SetRuneInfo is called before Open: it stores the rune, fills
 * the icon, grade, name and description, and limits the input length. Open resets the sale count
 * to 1 and recomputes the price. The up and down buttons or typed input change _iSellCount, which
 * is clamped to the owned count, and the price label shows the table sell price times that count.
 * The sell button sends a rune sell request with the unique and the count.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;
public class UIRune_Sell : UIForm
{
	UIButton				_btnCountUp;
	UIButton				_btnCountDown;
	UIButton				_btnSell;
	UIButton				_btnClose;

	UISprite				_spriteRuneImage;
	UISprite				_spriteRuneGrade;
	UISprite				_spriteRuneIcon;
	UILabel					_labelRuneName;
	UILabel					_labelRuneInfo;
	UILabel					_labelSellCount;
	UILabel					_labelSellMoney;

	UIInput 				_tCustomInput;

	/// <summary>
	/// Holds the caller's object, not a copy; its i64RuneNum is the upper bound for the sale count.
	/// </summary>
	clRUNE_INFO				_tSelectedRuneInfo;
	
	/// <summary>
	/// Starts at 1 on Open and stays between 0 and the owned count.
	/// </summary>
	long					_iSellCount;

	public override void BindUIControls()
	{
		BindControl(ref _btnCountUp, "Btn_CountUp");
		BindControl(ref _btnCountDown, "Btn_CountDown");
		BindControl(ref _btnSell, "Button_Sell");
		BindControl(ref _btnClose, "Btn_Close");

		BindControl(ref _spriteRuneImage, "Sprite_Icn");
		BindControl(ref _spriteRuneIcon, "Sprite_Icon");
		BindControl(ref _spriteRuneGrade, "Sprite_Grade");
		BindControl(ref _labelRuneName, "Label_ItemName");
		BindControl(ref _labelRuneInfo, "Label_ItemAttribute");
		BindControl(ref _labelSellCount, "Label_ItemCount");
		BindControl(ref _labelSellMoney, "Label_GoldNum");
		BindControl(ref _tCustomInput, "Input_ItemCount");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnClose, OnClickClose);
		BindEvent(_btnCountUp, OnClickCountUp);
		BindEvent(_btnCountDown, OnClickCountDown);
		BindEvent(_btnSell, _onClickSell);
	}
	
	public override void Init()
	{
		_tCustomInput.onSubmit.Add (new EventDelegate (OnSubmit));
		_tCustomInput.onChange.Add( new EventDelegate(OnChange));
	}
	
	public override void Open()
	{
		base.Open();
		
		_initialize();
	}

	void _initialize()
	{
		_iSellCount			= 1;
		_labelSellCount.text  = _iSellCount.ToString();
		
		_updateSellMoney();
	}
	
	void OnClickClose()
	{
		base.Close();
	}
	/// <summary>
	/// A lone "-" counts as 0, so it never reaches int.Parse. If the player owns 5 and types 9, the
	/// count becomes 5 and is written back to the input and the label; 0 or less becomes 0, which
	/// _onClickSell refuses. With no rune set, _iSellCount is left alone.
	/// </summary>
	public void OnChange()
	{
		string input	 = _tCustomInput.label.text;
		long inputVal	 = 0;

		if (!string.IsNullOrEmpty(input))
		{
			if (string.Equals(input, "-"))
			{
				inputVal = 0;
			}
			else
			{
				inputVal = int.Parse(_tCustomInput.label.text);
			}

		}


		if (inputVal <= 0)
		{
			inputVal = 0;
		}
		if (_tSelectedRuneInfo != null)
		{
			if (inputVal > _tSelectedRuneInfo.i64RuneNum)
			{
				inputVal = _tSelectedRuneInfo.i64RuneNum;
				_iSellCount = inputVal;
			}
			else if (inputVal <= 0)	
			{
				inputVal = 0;
				_iSellCount = inputVal;
			}
			else 
			{	
				_iSellCount = inputVal;
			}

			_tCustomInput.label.text = _iSellCount.ToString ();
			_labelSellCount.text  = _iSellCount.ToString ();
			_tCustomInput.value = _iSellCount.ToString ();
		}
		
		_updateSellMoney();
	}
	
	public void OnSubmit()
    {
        _tCustomInput.value = _iSellCount.ToString();
        _updateSellMoney();
    }

	/// <summary>
	/// Returns false and stores nothing for an id of 0 or less. The input limit is the digit count
	/// of the owned number plus one, e.g. 120 owned gives 3 digits and a limit of 4.
	/// </summary>
	public bool SetRuneInfo(clRUNE_INFO tRuneInfo)
	{
		bool isSetting	= false;

		if (tRuneInfo.i32RuneUnique <= 0)
		{
			return false;
		}

		_tSelectedRuneInfo				= tRuneInfo;
		isSetting = true;

		NrTableRune_Info runeInfo		= TableRune_Info.Instance.GetRuneInfo(tRuneInfo.i32RuneUnique);

		if (runeInfo != null)
		{
			_spriteRuneImage.spriteName			= ItemManager.Instance.GetRuneIconNameByRuneType(runeInfo.eRuneType);
			// The grade sprite name is the grade appended to "rune_grade", e.g. grade 3 gives
			// "rune_grade3".
			_spriteRuneGrade.spriteName			= MelreLix.StringBuilder.StringFormat("rune_grade" + runeInfo.iGrade.ToString());

			_spriteRuneIcon.spriteName				= runeInfo.strIconFile;

			string strRuneName						= string.Empty;
			strRuneName 							= TableText.Instance.GetText(runeInfo.strTextTypeName, runeInfo.strTextKeyName);
			_labelRuneName.text						= MelreLix.StringBuilder.StringFormat("[FBC432]" + strRuneName);
			
			string strRuneInfo						= TableText.Instance.GetText(runeInfo.strTextTypeExplain, runeInfo.strTextKeyExplain);
			strRuneInfo								= strRuneInfo.Replace("@param1@", runeInfo.fParam[0].ToString());

			_labelRuneInfo.text						= MelreLix.StringBuilder.StringFormat("[ffc09a]" + strRuneInfo);

            
		}
        int iValueLength = tRuneInfo.i64RuneNum.ToString().Length;
        _tCustomInput.characterLimit = iValueLength + 1 ;

        return isSetting;

	}
	
	/// <summary>
	/// Stops at the owned count.
	/// </summary>
	void OnClickCountUp()
	{
		if (_iSellCount < _tSelectedRuneInfo.i64RuneNum)
		{
			_iSellCount++;
			
			_labelSellCount.text		= _iSellCount.ToString();
			_tCustomInput.value			= _iSellCount.ToString();
			_updateSellMoney();
		}
	}
	
	/// <summary>
	/// Stops at 1, so the buttons never reach 0; only typed input can.
	/// </summary>
	void OnClickCountDown()
	{
		if (_iSellCount > 1 && _iSellCount <= _tSelectedRuneInfo.i64RuneNum)
		{
			_iSellCount--;
			
			_labelSellCount.text		= _iSellCount.ToString();
			_tCustomInput.value			= _iSellCount.ToString();
			_updateSellMoney();
		}
	}
	
	/// <summary>
	/// Price is the table sell price times the count, e.g. 50 × 3 = 150; with no table row the
	/// label keeps its old text.
	/// </summary>
	void _updateSellMoney()
	{
		NrTableRune_Info runeInfo		= TableRune_Info.Instance.GetRuneInfo(_tSelectedRuneInfo.i32RuneUnique);
		
		if (runeInfo != null)
		{
			_labelSellMoney.text = (runeInfo.i64SellPrice * _iSellCount).ToString();
		}
	}
	
	/// <summary>
	/// A count of 0 sends nothing. The pooled request is filled, sent and released right after
	/// SendObject; the dialog itself stays open.
	/// </summary>
	void _onClickSell()
	{
		if(_iSellCount <= 0)
		{
			return;
		}
		
		PROTOCOL.GAME.GS_RUNE_SELL_REQ req = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_RUNE_SELL_REQ>();

		req.i32RuneUnique				= _tSelectedRuneInfo.i32RuneUnique;
		req.i64RuneNum					= _iSellCount;

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RUNE_SELL_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}

}
