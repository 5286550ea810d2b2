using Teldetec.COMMON;
using foundation;
using UnityEngine;

/// <summary>
/// 아이템 합성 시스템 팝업 결과 아이템 정보
/// </summary>
public class UIItemExchange_ResultItem : MonoBehaviour 
{
	/// <summary>
	/// 결과 아이템
	/// </summary>
	[SerializeField]
	private Transform _trInventoryItem_Result;

	/// <summary>
	/// 재료 아이템
	/// </summary>
	[SerializeField]
	private Transform[] _trInventoryItem_Material = new Transform[(int)eMATERIAL_COUNT.MAX];

	/// <summary>
	/// 결과 아이템
	/// </summary>
	private UIInventory_Item _uiInventoryItem_Result = null;

	/// <summary>
	/// 재료 아이템
	/// </summary>
	private UIInventory_Item[] _uiInventoryItem_Material = new UIInventory_Item[(int)eMATERIAL_COUNT.MAX];

	#region UI 소속 변수

	/// <summary>
	/// 선택 이미지
	/// </summary>
	[SerializeField] private UISprite _spItemSelect = null;

	/// <summary>
	/// 품절 이미지
	/// </summary>
	[SerializeField] private UISprite _spSoldOut = null;

	/// <summary>
	/// 클릭 버튼
	/// </summary>
	[SerializeField] private UIButton _btnClick = null;

	/// <summary>
	/// 추가 합성 가능 횟수
	/// </summary>
	[SerializeField] private UILabel _lbExtraExchangeCnt = null;

	#endregion

	#region 변수

	/// <summary>
	/// 리스트에서 몇번 인덱스인가 체크
	/// </summary>
	private int _Index = -1;
	
	/// <summary>
	/// 아이템 합성 정보
	/// </summary>
	private clItemExchange_ResultItem_Info _clItemExchange_ResultItem_Info = new clItemExchange_ResultItem_Info();

	#endregion
	
	#region 성능 강화용 

	/// <summary>
	/// 강화할 재료
	/// </summary>
	public enum eMATERIAL_COUNT
	{
		/// <summary>
		/// Enum values index every material array in this class; MAX gives their length, so a new
		/// value also needs another material Transform slot set in the inspector.
		/// </summary>
		MATERIAL_1,
		MATERIAL_2,
		MATERIAL_3,
		MAX
	}

	/// <summary>
	/// 클릭 콜백
	/// </summary>
	public delegate void ClickCallback(UIItemExchange_ResultItem uiItemExchangeResultItem);

	/// <summary>
	/// 아이템 합성 정보
	/// </summary>
	public class clItemExchange_ResultItem_Info
	{
		/// <summary>
		/// 아이템 합성 관련 인덱스
		/// </summary>
		public short i16ExchangeIndex = 0;

		/// <summary>
		/// 합성 재료
		/// </summary>
		public int[] i32ItemUnique_Material = new int[(int)eMATERIAL_COUNT.MAX];
		/// <summary>
		/// Parallel to i32ItemUnique_Material: slot i in both arrays describes the same material.
		/// </summary>
		public long[] i64ItemNum_Material = new long[(int)eMATERIAL_COUNT.MAX];

		/// <summary>
		/// 결과
		/// </summary>
		public int i32ItemUnique_Result = 0;
		public long i64ItemNum_Result = 0;

		/// <summary>
		/// 합성 가능한 최대 갯수
		/// </summary>
		public long i64ExchangeCountMax = 0;

		/// <summary>
		/// 제한 타입
		/// </summary>
		public byte byLimitType = 0;

		/// <summary>
		/// 클릭 콜백
		/// </summary>
		public ClickCallback OnClick = null;

		/// <summary>
		/// Resets the same fields as Init; keep the two in step when adding fields.
		/// </summary>
		public clItemExchange_ResultItem_Info()
		{
			i16ExchangeIndex = 0;

			for (int i32Loop = 0; i32Loop < (int)eMATERIAL_COUNT.MAX; ++i32Loop)
			{
				i32ItemUnique_Material[i32Loop] = 0;
				i64ItemNum_Material[i32Loop] = 0;
			}

			i32ItemUnique_Result = 0;
			i64ItemNum_Result = 0;

			i64ExchangeCountMax = 0;

			byLimitType = 0;

			OnClick = null;
		}

		public void Init()
		{
			i16ExchangeIndex = 0;

			for (int i32Loop = 0; i32Loop < (int)eMATERIAL_COUNT.MAX; ++i32Loop)
			{
				i32ItemUnique_Material[i32Loop] = 0;
				i64ItemNum_Material[i32Loop] = 0;
			}

			i32ItemUnique_Result = 0;
			i64ItemNum_Result = 0;

			i64ExchangeCountMax = 0;

			byLimitType = 0;

			OnClick = null;
		}

		/// <summary>
		/// Overwrites every field rather than accumulating. Arrays are copied element by element,
		/// so the source arrays are not shared, but the OnClick delegate is. Source arrays must
		/// have at least MAX entries.
		/// </summary>
		public void Add(ref clItemExchange_ResultItem_Info clExchangeResultItemInfo)
		{
			i16ExchangeIndex = clExchangeResultItemInfo.i16ExchangeIndex;

			for (int i32Loop = (int)eMATERIAL_COUNT.MATERIAL_1; i32Loop < (int)eMATERIAL_COUNT.MAX; ++i32Loop)
			{
				i32ItemUnique_Material[i32Loop] = clExchangeResultItemInfo.i32ItemUnique_Material[i32Loop];
				i64ItemNum_Material[i32Loop] = clExchangeResultItemInfo.i64ItemNum_Material[i32Loop];
			}

			i32ItemUnique_Result = clExchangeResultItemInfo.i32ItemUnique_Result;
			i64ItemNum_Result = clExchangeResultItemInfo.i64ItemNum_Result;

			i64ExchangeCountMax = clExchangeResultItemInfo.i64ExchangeCountMax;

			byLimitType = clExchangeResultItemInfo.byLimitType;

			OnClick = clExchangeResultItemInfo.OnClick;
		}
	}

	#endregion

	#region MonoBehaviour 함수
	
	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		for (int i32Loop = 0; i32Loop < (int)eMATERIAL_COUNT.MAX; ++i32Loop)
		{
			// One inventory item is instantiated per material slot, so every
			// _trInventoryItem_Material entry must be assigned.
			GameObject objInventoryItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _trInventoryItem_Material[i32Loop], false);
			objInventoryItem.transform.localPosition = Vector3.zero;
			objInventoryItem.transform.localScale = Vector3.one;
			_uiInventoryItem_Material[i32Loop] = objInventoryItem.GetComponent<UIInventory_Item>();

			//기능이 필요없으므로 자르기
			if (_uiInventoryItem_Material[i32Loop] != null)
			{
				//콜라이더만 제거해서 기능을 쓰지 못하게 변경
				BoxCollider clBoxCollider = _uiInventoryItem_Material[i32Loop].GetComponent<BoxCollider>();
				if (clBoxCollider != null)
				{
					// The collider is disabled so the inventory item stops taking input and serves
					// only as a display.
					clBoxCollider.enabled = false;
				}
			}
		}

		GameObject objInventoryItem_Result = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _trInventoryItem_Result, false);
		objInventoryItem_Result.transform.localPosition = Vector3.zero;
		objInventoryItem_Result.transform.localScale = Vector3.one;
		_uiInventoryItem_Result = objInventoryItem_Result.GetComponent<UIInventory_Item>();

		//기능이 필요없으므로 자르기
		if (_uiInventoryItem_Result != null)
		{
			//콜라이더만 제거해서 기능을 쓰지 못하게 변경
			BoxCollider clBoxCollider = _uiInventoryItem_Result.GetComponent<BoxCollider>();
			if (clBoxCollider != null)
			{
				clBoxCollider.enabled = false;
			}
		}

		// Clearing first keeps a single click handler on the button.
		_btnClick.onClick.Clear();
		_btnClick.onClick.Add(new EventDelegate(_onClickItem));
	}
	
	#endregion

	#region public 함수

	/// <summary>
	/// 그리드 데이터 설정
	/// </summary>
	/// <param name="obj"> 인덱스, 클래스</param>
	public void SetGridData(object[] obj)
	{
		//인덱스 체크
		_Index = (int)obj[0];

		// _Index is already updated at this point even when obj[1] is not an info object and the
		// method returns early with the old display.
		clItemExchange_ResultItem_Info clInfo = obj[1] as clItemExchange_ResultItem_Info;
		if (clInfo == null)
		{
			//인덱스가 없으니 붙이지 말고 되돌아가기
			return;
		}

		//아이템 정보 갱신
		_clItemExchange_ResultItem_Info.Add(ref clInfo);

		//아이템 합성 정보 갱신
		_setItemExchangeInfo();

		//선택이미지는 끈다.
		SetSelect(false);

		//안넣고 잇던 아이템이면 그리고, 아니면 넘어간다.
		UIItemExchange uiExchangeMain = UIFormManager.Instance.FindUIForm<UIItemExchange>("Lobby_Exchange");
		// Registers with the main exchange form only while that form exists and is visible.
		if (uiExchangeMain == null || uiExchangeMain.Visible == false)
		{
			return;
		}

		uiExchangeMain.AddResultMember(this);
	}

	/// <summary>
	/// 수량 갱신
	/// </summary>
	public void InitCount()
	{
		//제한이 없을 수도 있음
		if (_clItemExchange_ResultItem_Info == null || _clItemExchange_ResultItem_Info.i32ItemUnique_Material[(int)eMATERIAL_COUNT.MATERIAL_1] <= 0)
		{
			// When the first material's unique is 0 or less, the label keeps its previous text.
			return;
		}

		long i64ExchangeNum = 0;
		ITEM_EXCHANGE_INFO clItemExchangeInfo = User.Instance.GetItemExchangeInfo(_clItemExchange_ResultItem_Info.i16ExchangeIndex);
		if (clItemExchangeInfo != null)
		{
			i64ExchangeNum = clItemExchangeInfo.i64ExchangeNum;
		}

		// Example: max 5 and 7 already used gives -2, which is clamped to 0, so the label shows 0
		// remaining against 5.
		long i64RemainingNum = _clItemExchange_ResultItem_Info.i64ExchangeCountMax - i64ExchangeNum;

		if (i64RemainingNum < 0)
		{
			i64RemainingNum = 0;
		}

		//남은 횟수 / 제한 횟수 형태의 텍스트를 만들어야 한다.
		string strText = string.Empty;
		// Any limit type other than DAY or LIMITED_COUNT leaves the text empty, so the
		// replacements do nothing and the label is cleared.
		switch (_clItemExchange_ResultItem_Info.byLimitType)
		{
			case (byte)eITEM_EXCHANGE_LIMIT_TYPE.DAY:				//데일리 제한
				strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2669");
				break;
			case (byte)eITEM_EXCHANGE_LIMIT_TYPE.LIMITED_COUNT:		//전체 제한
				strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2670");
				break;
		}

		//텍스트 치환
		strText = strText.Replace("@min@", i64RemainingNum.ToString());
		// @min@ takes the remaining count and @max@ the limit.
		strText = strText.Replace("@max@", _clItemExchange_ResultItem_Info.i64ExchangeCountMax.ToString());

		//감소치 셋팅
		_lbExtraExchangeCnt.text = strText;
	}

	/// <summary>
	/// 아이템 합성 정보 교체
	/// </summary>
	private void _setItemExchangeInfo()
	{
		//제한이 없을 수도 있음
		if (_clItemExchange_ResultItem_Info == null || _clItemExchange_ResultItem_Info.i32ItemUnique_Material[(int)eMATERIAL_COUNT.MATERIAL_1] <= 0)
		{
			return;
		}

		//재료 아이템
		for (int i32Loop = (int)eMATERIAL_COUNT.MATERIAL_1; i32Loop < (int)eMATERIAL_COUNT.MAX; ++i32Loop)
		{
			// An unknown unique, such as 0 in an unused slot, resets and hides that material slot.
			Teldetec.COMMON.ITEM_INFO clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItemExchange_ResultItem_Info.i32ItemUnique_Material[i32Loop]);
			if (clItemInfo == null)
			{
				//아이템 UI 설정을 초기화 해야한다.
				_uiInventoryItem_Material[i32Loop].Initialize();

				//안보이게 설정
				_uiInventoryItem_Material[i32Loop].gameObject.SetActive(false);
			}
			else
			{
				ITEM clItem = new ITEM();
				clItem.i32ItemUnique = _clItemExchange_ResultItem_Info.i32ItemUnique_Material[i32Loop];
				clItem.i64ItemNum = _clItemExchange_ResultItem_Info.i64ItemNum_Material[i32Loop];
				clItem.byItemGrade = clItemInfo.byItemGrade;

				_uiInventoryItem_Material[i32Loop].SetData(clItem);
				_uiInventoryItem_Material[i32Loop].gameObject.SetActive(true);
			}
		}

		//결과 아이템
		Teldetec.COMMON.ITEM_INFO clItemInfo_Result = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItemExchange_ResultItem_Info.i32ItemUnique_Result);
		if (clItemInfo_Result != null)
		{
			ITEM clItem_Result = new ITEM();
			clItem_Result.i32ItemUnique = _clItemExchange_ResultItem_Info.i32ItemUnique_Result;
			clItem_Result.i64ItemNum = _clItemExchange_ResultItem_Info.i64ItemNum_Result;
			clItem_Result.byItemGrade = clItemInfo_Result.byItemGrade;

			_uiInventoryItem_Result.SetData(clItem_Result);
		}

		// Same count text as in InitCount; change both together.
		long i64ExchangeNum = 0;
		ITEM_EXCHANGE_INFO clItemExchangeInfo = User.Instance.GetItemExchangeInfo(_clItemExchange_ResultItem_Info.i16ExchangeIndex);
		if (clItemExchangeInfo != null)
		{
			i64ExchangeNum = clItemExchangeInfo.i64ExchangeNum;
		}

		long i64RemainingNum = _clItemExchange_ResultItem_Info.i64ExchangeCountMax - i64ExchangeNum;
		
		if (i64RemainingNum < 0)
		{
			i64RemainingNum = 0;
		}

		//남은 횟수 / 제한 횟수 형태의 텍스트를 만들어야 한다.
		string strText = string.Empty;
		switch (_clItemExchange_ResultItem_Info.byLimitType)
		{
			case (byte)eITEM_EXCHANGE_LIMIT_TYPE.DAY:				//데일리 제한
				strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2669");
				break;
			case (byte)eITEM_EXCHANGE_LIMIT_TYPE.LIMITED_COUNT:		//전체 제한
				strText = NrTSingleton<TableText>.Instance.GetTextByInterface("2670");
				break;
		}

		//텍스트 치환
		strText = strText.Replace("@min@", i64RemainingNum.ToString());
		strText = strText.Replace("@max@", _clItemExchange_ResultItem_Info.i64ExchangeCountMax.ToString());

		//감소치 셋팅
		_lbExtraExchangeCnt.text = strText;
	}

	/// <summary>
	/// 선택된 이미지 셋팅
	/// </summary>
	public void SetSelect(bool isSelect)
	{
		_spItemSelect.gameObject.SetActive(isSelect);
	}

	#endregion 

	#region private 함수

	/// <summary>
	/// 아이템 클릭
	/// </summary>
	private void _onClickItem()
	{
		// OnClick is null until SetGridData copies in an info object that has a callback.
		if(_clItemExchange_ResultItem_Info.OnClick != null)
			_clItemExchange_ResultItem_Info.OnClick(this);
	}

	#endregion

	/// <summary>
	/// 합성 인덱스 반환
	/// </summary>
	/// <returns></returns>
	public short GetExchangeIndex()
	{
		return _clItemExchange_ResultItem_Info.i16ExchangeIndex;
	}

	/// <summary>
	/// 합성할 수 있는 갯수
	/// </summary>
	/// <returns></returns>
	public long GetExchangeCountMax()
	{
		return _clItemExchange_ResultItem_Info.i64ExchangeCountMax;
	}
}
