/*
 * Builds a character from separately loaded assets: an animator controller, a skeleton, per-part
 * meshes and a weapon. Each is requested through the PartSystem singleton, whose callbacks arrive
 * later. A Load method takes the asset paths from the character and equipment tables, resets the
 * once-only flags and sets the step to ANIMATION. Update then moves through one step at a time and
 * each finish callback moves the step on, so the order is animation, skeleton, part meshes,
 * linking or combining, weapon, finish. The finished skeleton is parented under this object and
 * passed to OnCallback. The public switch, ChangePart and ShowCostume methods later replace or
 * show single parts on the skeleton already built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MelreLix;
using System.Linq;
using TsBundle;
using Teldetec.Memory;
using Teldetec.Framework;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;

public partial class ActorPartLoad : MonoBehaviour 
{
	/// <summary>
	/// Decides how part meshes are handled: eBattle skips per-part instances and merges everything
	/// in _CombineMeshs, while the other types instantiate each part as it arrives and go through
	/// the LINKMESHS step.
	/// </summary>
	private enum CharLoadType
	{
		eBattle,
		eLobby,
		eNewChar,
	}

	/// <summary>
	/// Steps run in declaration order, and WAIT makes Update do nothing. ANIMATION, SKELETON,
	/// PARTMODEL and ITEMWEAPON each send one request and wait for a PartSystem callback to move
	/// the step on.
	/// </summary>
	private enum eProcessStep
	{
		WAIT = -1,		
		ANIMATION,
		SKELETON,
		PARTMODEL,
		LINKMESHS,
		COMBINEMESHS,
		ITEMWEAPON,
		FINISH,		
		TOTAL
	}

	/// <summary>
	/// Receives the finished skeleton, together with the object stored by SetParam, when
	/// _FinishLoad runs.
	/// </summary>
	public Action<GameObject, System.Object> OnCallback;
	public delegate void PostProcPreSwitch(PartSystem.ePartType partType);
	public delegate void PostProcPreSwitchAnimation();
	public delegate void PostProcPreSwitchWeapon();
	/// <summary>
	/// Set by _SwitchPart, SwitchWeapon and SwitchAnimation. Each field holds only the latest
	/// caller's callback, so a second switch of the same kind before the first finishes replaces
	/// it, and the finish handler calls the newer one.
	/// </summary>
	private PostProcPreSwitch finishSwitchCallback;
	private PostProcPreSwitchAnimation finishSwitchAnimationCallback;
	private PostProcPreSwitchWeapon finishSwitchWeaponCallback;
	private eProcessStep _loadProcessStep = eProcessStep.WAIT;
	private RuntimeAnimatorController _aniController;
	private GameObject _waponMesh;
	private GameObject _skeletonModel;
	private System.Object _objParam;
	/// <summary>
	/// Loaded part assets indexed by ePartType, kept as received so _CombineMeshs can instantiate
	/// them again; _modelMesh holds the live copies parented under the skeleton.
	/// </summary>
	private GameObject[] _modelMeshCollect = new GameObject[(int)PartSystem.ePartType.total];
	private GameObject[] _modelMesh = new GameObject[(int)PartSystem.ePartType.total];
	/// <summary>
	/// Bone names for each part, used to bind that part's renderers to the skeleton transforms with
	/// the same names.
	/// </summary>
	private NrHolderStrings[] _boneName = new NrHolderStrings[(int)PartSystem.ePartType.total];
	private string _bonePath;
	private string _weaponPath;
	private string _animPath;
	/// <summary>
	/// Indexed by ePartType. SetPartPath replaces the array reference itself, so later edits to the
	/// caller's array are seen here.
	/// </summary>
	private string[] _partPath = new string[(int)PartSystem.ePartType.total];
	private byte _weaponGrade = 0;
	private byte _weaponStrength = 0;
	private bool _isEquipCostumeCap = false;
	private bool _isEquipCostumeDress = false;
	private bool _isShowCostumeCap = false;
	private bool _isShowCostumeDress = false;
	private int _charKind;
	private bool _isMyChar = false;

	/// <summary>
	/// Number of part meshes delivered so far; _FinishLoadMesh compares it with
	/// _GetFinishModelLoadCounter to know when every requested part has arrived.
	/// </summary>
	private int _downloadModelMeshCounter;
	/// <summary>
	/// Guards for Update: a step stays current for many frames while its asynchronous load is
	/// pending, and these flags make sure its request is sent only once per load.
	/// </summary>
	private bool _isLoadAnimation = false;
	private bool _isLoadSkeleton = false;
	private bool _isLoadModelMesh = false;
	private bool _isLoadItemWeapon = false;
	private CharLoadType _eCharLoadType; 

    /// <summary>
    /// Prepares a new-character load with the table's bone and animation paths. Part paths and the
    /// weapon path are left as they are, from SetPartPath or an earlier load. Grade 5 with strength
    /// 15 meets RefreshWeaponEffect's threshold of 5 for both, so the upgrade effect is shown.
    /// </summary>
    public void LoadNewChar(int charKind, bool isHigh)
    {
        _isLoadAnimation = false;
        _isLoadSkeleton = false;
        _isLoadModelMesh = false;
        _isLoadItemWeapon = false;
        _eCharLoadType = CharLoadType.eNewChar;
        _loadProcessStep = eProcessStep.ANIMATION;
		_charKind = charKind;
		long charAtb = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).i64CharAtb;
		NrTableHero_Default_Shape heroData = foundation.NrTSingleton<TableHero_Default_Shape>.Instance.Get(charAtb);
		_bonePath = heroData.BonePath;
		_animPath = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).szModelpath;
        _weaponGrade = 5;
        _weaponStrength = 15;
    }

	public void SetParam(System.Object param){
		_objParam = param;
	}

	public void SetPartPath(string[] partPath)
	{
		_partPath = partPath;
	}

	/// <summary>
	/// Sets the kind and at once reloads its animation. refreshCharKind is false because _charKind
	/// is already updated, and no callback is passed.
	/// </summary>
	public void SetCharKind(int charKind)
	{
        _charKind = charKind;
        string animPath = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).szModelpath;
        SwitchAnimation(animPath, _charKind, false, null);
	}

	/// <summary>
	/// Costumes are shown by default; for the player's own character the user's saved show settings
	/// replace them.
	/// </summary>
	public void LoadLobbyChar(int charKind, bool isHigh, bool isMyChar, clCHAR_EQUIPITEM_DATA itemData)
    {
		bool isShowCap = true, isShowDress = true;
		if (isMyChar) {
			isShowCap = User.Instance.ShowCostumeCap();
			isShowDress= User.Instance.ShowCostumeDress();
		}

		_LoadChar (charKind, isHigh, isMyChar, isShowCap, isShowDress, itemData);
	}

	/// <summary>
	/// Same as the other overload but with caller-given show flags, which are still overridden by
	/// the User settings when isMyChar is true.
	/// </summary>
	public void LoadLobbyChar(int charKind, bool isHigh, bool isMyChar, bool isShowCap, bool isShowDress, clCHAR_EQUIPITEM_DATA itemData)
	{
		if (isMyChar) {
			isShowCap = User.Instance.ShowCostumeCap();
			isShowDress= User.Instance.ShowCostumeDress();
		}
		_LoadChar (charKind, isHigh, isMyChar, isShowCap, isShowDress, itemData);
	}

	/// <summary>
	/// Resets the once-only flags and costume state, then lets _FindHeroSetting fill the paths.
	/// Because the step is ANIMATION, the next Update starts loading.
	/// </summary>
	private void _LoadChar(int charKind,bool isHigh, bool isMyChar, bool isShowCap, bool isShowDress, clCHAR_EQUIPITEM_DATA itemData){
		_isLoadAnimation = false;
		_isLoadSkeleton = false;
		_isLoadModelMesh = false;
		_isLoadItemWeapon = false;
		_isEquipCostumeCap = false;
		_isEquipCostumeDress = false;
		_isShowCostumeCap = isShowCap;
		_isShowCostumeDress = isShowDress;
		_eCharLoadType = CharLoadType.eLobby;
		_loadProcessStep = eProcessStep.ANIMATION;
		_charKind = charKind;
		_isMyChar = isMyChar;
		_FindHeroSetting(isHigh, itemData);
		
	}

	/// <summary>
	/// Starts from the default shape for the character's attribute, then overrides it with equipped
	/// items. Equipment slot i maps to part index i-1, and the slot whose number equals helmet's
	/// value holds the weapon. The loop therefore fills the weapon and the ordinary parts up to
	/// index costume_cap-1. Slots 7 and 8 are the costume cap and dress and are handled after the
	/// loop.
	/// </summary>
	private void _FindHeroSetting(bool isHigh, clCHAR_EQUIPITEM_DATA itemData)
	{
		long charAtb = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).i64CharAtb;
		NrTableHero_Default_Shape heroData = foundation.NrTSingleton<TableHero_Default_Shape>.Instance.Get(charAtb);
		_bonePath = heroData.BonePath;
		_animPath = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).szModelpath;
		_weaponGrade = 0;
		_weaponStrength = 0;
		for(int i = (int)PartSystem.ePartType.helmet; i <= (int)PartSystem.ePartType.costume_cap; i++)
		{
			if(i == (int)PartSystem.ePartType.helmet)
			{
				eWEAPON_TYPE equipType = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).eWeaponType;
				// The weapon path is chosen by the character's weapon type. Grade and strength
				// stay 0 unless an item is equipped in this slot.
				_weaponPath = isHigh ? _GetHighPath(heroData.WeaponPath[(int)equipType]) : heroData.WeaponPath[(int)equipType];

				if(itemData != null && itemData.IsEquipItem(i))
				{
					_EquipItem(itemData.EQUIPITEM[(int)i].i32ItemUnique, isHigh, ref _weaponPath);
					_weaponStrength = itemData.EQUIPITEM[(int)i].byItemRank;
					_weaponGrade = itemData.EQUIPITEM[(int)i].byItemGrade;
				}
			}
			else
			{
				int pretype = (int)i - 1;
				_partPath[pretype] = isHigh ? _GetHighPath(heroData.PartPath[pretype]) : heroData.PartPath[pretype];

				if(itemData != null && itemData.IsEquipItem(i))
				{
					_EquipItem(itemData.EQUIPITEM[(int)i].i32ItemUnique, isHigh, ref _partPath[pretype]);
				}
			}
		}

		// Costume paths have no default. They are set only when the costume slot is filled, and
		// the equip flags then tell the mesh loaders whether to request them.
		if (itemData != null) {
			
			if(itemData.IsEquipItem(7)) 
			{
				//코스튬 모자가 장착 되어 있는 경우
				_EquipItem(itemData.EQUIPITEM[7].i32ItemUnique, isHigh, ref _partPath[(int)PartSystem.ePartType.costume_cap]);
				_isEquipCostumeCap = true;
			}

			if(itemData.IsEquipItem(8))
			{
				//코스튬 옷이 장착 되어 있는경우
				_EquipItem(itemData.EQUIPITEM[8].i32ItemUnique, isHigh, ref _partPath[(int)PartSystem.ePartType.costume_dress]);
				_isEquipCostumeDress = true;
			}
		}
	}

	/// <summary>
	/// Overwrites filePath only when the item exists and its bundle path for the character's sex is
	/// not "NONE"; otherwise the default passed in by ref stays. Male is checked first, so a
	/// character with both attributes uses the male path, and one with neither keeps the default.
	/// </summary>
	private void _EquipItem(int itemUnique, bool isHigh, ref string filePath)
	{
		ITEM_INFO item = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(itemUnique);
		if(foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).IsCharAtb((long)eCharAtb.SupportSexMale))
		{
			if(item != null && !item.strHM_BundlePath.Equals("NONE"))
			{
				filePath = isHigh ? _GetHighPath(item.strHM_BundlePath) : item.strHM_BundlePath;
			}
		}
		else if(foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).IsCharAtb((long)eCharAtb.SupportSexFemale))
		{
			if(item != null && !item.strHF_BundlePath.Equals("NONE"))
			{
				filePath = isHigh ? _GetHighPath(item.strHF_BundlePath) : item.strHF_BundlePath;
			}
		}
	}

    private void _LoadAnimation()
    { 
		// PartSystem calls _FinishLoadAnimation when the controller is ready, and that moves the
		// step to SKELETON.
		foundation.NrTSingleton<PartSystem>.Instance.LoadAnimation(_animPath, _charKind, _FinishLoadAnimation);
    }

    private void _FinishLoadAnimation(RuntimeAnimatorController aniController)
    { 
        _aniController = aniController;
        _loadProcessStep = eProcessStep.SKELETON;
    }

    private void _LoadSkeleton()
    {
        foundation.NrTSingleton<PartSystem>.Instance.LoadSkeleton(_bonePath, _FinishLoadSkeleton);
    }

    /// <summary>
    /// Replaces any skeleton from an earlier load, then gives the new instance the controller from
    /// the previous step, which is why the animation must load first.
    /// </summary>
    private void _FinishLoadSkeleton(GameObject skeleton)
    {
        if(_skeletonModel != null)
        {
            Destroy(_skeletonModel);
            _skeletonModel = null;
        }        
        _skeletonModel = GameObject.Instantiate(skeleton) as GameObject;

        Animator animator = _skeletonModel.GetComponent<Animator>();

        if(animator != null)
        {
			animator.runtimeAnimatorController = _aniController;
        }
		
        _loadProcessStep = eProcessStep.PARTMODEL;
    }

    /// <summary>
    /// The player's own character loads every part, including each equipped costume, so they can be
    /// toggled later; other characters load only what will be visible.
    /// </summary>
    private void _LoadModelMesh()
    {
		if (_isMyChar) {
			_LoadMyModelMesh();
		} else {
			_LoadOhterModelMesh();
		}
        
    }
	/// <summary>
	/// A shown costume head replaces the helmet, and a shown costume body replaces both hands and
	/// the body. The number of requests must match _GetFinishModelLoadCounter: a shown dress gives
	/// 2 requests, otherwise 4.
	/// </summary>
	private void _LoadOhterModelMesh()
	{
		if(_isEquipCostumeCap && _isShowCostumeCap)
		{
			string partFilePath = _partPath[(int)PartSystem.ePartType.costume_cap];
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCostume_Head), 
				_FinishLoadMesh);
		}
		else
		{
			string headFilePath = _partPath[(int)PartSystem.ePartType.helmet];
			
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(headFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Head), 
				_FinishLoadMesh);
		}
		
		
		if(_isEquipCostumeDress && _isShowCostumeDress)
		{
			string partFilePath = _partPath[(int)PartSystem.ePartType.costume_dress];
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCostume_Body), 
				_FinishLoadMesh);
		}
		else
		{
			string partRHandFilePath = _partPath[(int)PartSystem.ePartType.r_hand];
			
			string partLHandFilePath = _partPath[(int)PartSystem.ePartType.l_hand];
			
			string partBodyFilePath = _partPath[(int)PartSystem.ePartType.body];
			
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partRHandFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Arm_Right), 
				_FinishLoadMesh);
			
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partLHandFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Arm_Left), 
				_FinishLoadMesh);
			
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partBodyFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Body), 
				_FinishLoadMesh);
		}
	}

	/// <summary>
	/// Loads the 4 common parts plus each equipped costume, whether shown or not; _HideMeshModel
	/// decides visibility as they arrive.
	/// </summary>
	private void _LoadMyModelMesh(){

		string partRHandFilePath = _partPath[(int)PartSystem.ePartType.r_hand];
		
		string partLHandFilePath = _partPath[(int)PartSystem.ePartType.l_hand];
		
		string partBodyFilePath = _partPath[(int)PartSystem.ePartType.body];

		string headFilePath = _partPath[(int)PartSystem.ePartType.helmet];
		
		if(_isEquipCostumeCap)
		{
			string partFilePath = _partPath[(int)PartSystem.ePartType.costume_cap];
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCostume_Head), 
				_FinishLoadMesh);
		}

		if(_isEquipCostumeDress)
		{
			string partFilePath = _partPath[(int)PartSystem.ePartType.costume_dress];
			foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCostume_Body), 
				_FinishLoadMesh);
		}
		
		foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(headFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Head), 
			_FinishLoadMesh);
		
		foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partRHandFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Arm_Right), 
			_FinishLoadMesh);
		
		foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partLHandFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Arm_Left), 
			_FinishLoadMesh);
		
		foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(partBodyFilePath, (TsBundle.ItemType)(eBundleItem.BundleCharacterCommon_Body), 
			_FinishLoadMesh);
	}

	/// <summary>
	/// Callbacks can arrive in any order, so each one stores its part and counts it. Outside battle
	/// it also instantiates the part under the skeleton, replacing an older copy, so the skeleton
	/// must already exist. When the count reaches the expected number, the step moves to
	/// COMBINEMESHS for battle or to LINKMESHS otherwise.
	/// </summary>
	private void _FinishLoadMesh(GameObject partMesh, NrHolderStrings boneName, int partIndex) {
		_modelMeshCollect[partIndex] = partMesh;
		_boneName[partIndex] = boneName;
		_downloadModelMeshCounter++;

		if (_eCharLoadType != CharLoadType.eBattle) {
			if (_modelMesh [partIndex] != null) {
				Destroy (_modelMesh [partIndex]);
				_modelMesh [partIndex] = null;
			}
			_modelMesh [partIndex] = GameObject.Instantiate (_modelMeshCollect [partIndex]) as GameObject;
			_modelMesh [partIndex].transform.parent = _skeletonModel.transform;
			_modelMesh [partIndex].transform.localPosition = Vector3.zero;
			_modelMesh [partIndex].transform.localRotation = Quaternion.identity;

			// Applied on each arrival because the paired part (helmet or costume cap, body parts
			// or costume dress) may come before or after this one.
			_HideMeshModel(partIndex);

			if (TsPlatform.IsEditor) {
				MelreLix.ShaderUtility.SetShaderSetting<Renderer> (_modelMesh [partIndex]);
			}
		}
		int counter = _GetFinishModelLoadCounter ();

		if (_downloadModelMeshCounter >= counter) {
			if(_eCharLoadType == CharLoadType.eBattle) {
				_loadProcessStep = eProcessStep.COMBINEMESHS;
			} else {
				_loadProcessStep = eProcessStep.LINKMESHS;
			}
		}
	}

	/// <summary>
	/// Expected number of _FinishLoadMesh calls, matching what the loaders requested. For the own
	/// character this is 4 common parts, 5 with one costume and 6 with both. For others it is 4, or
	/// 2 when the dress is equipped and shown (costume body plus one head). A shown cap alone swaps
	/// one head for another and stays at 4.
	/// </summary>
	private int _GetFinishModelLoadCounter(){
		int counter = 4;
		if (_isMyChar) {
			counter = 4;
			if((_isEquipCostumeDress && !_isEquipCostumeCap) ||
			   (!_isEquipCostumeDress && _isEquipCostumeCap)) {
				
				counter = 5;
			}
			if(_isEquipCostumeCap && _isEquipCostumeDress) {
				
				counter = 6;
			}
		} else {
			counter = 4;
			if(_isEquipCostumeDress && _isShowCostumeDress) {				
				counter = 2;
			}
		}
		return counter;
	}

	/// <summary>
	/// Only the player's own character loads hidden parts, so others need no toggling. With a cap
	/// equipped, the helmet (index 0) and the cap are shown opposite each other. With a dress, the
	/// two hands and the body are shown opposite the dress. A costume index also resets its paired
	/// parts in the same call.
	/// </summary>
	private void _HideMeshModel(int partIndex){
		if (_isMyChar) {
			if(_isEquipCostumeCap)
			{
				if(partIndex == (int)PartSystem.ePartType.helmet)
				{
					if ( _modelMesh [partIndex] != null )
					{
							_modelMesh [partIndex].SetActive (!_isShowCostumeCap);
					}
				}
				else if(partIndex == (int)PartSystem.ePartType.costume_cap)
				{
					if ( _modelMesh [0] != null )
					{
						_modelMesh [0].SetActive (!_isShowCostumeCap);
					}
					
					if ( _modelMesh [partIndex] != null )
					{
							_modelMesh [partIndex].SetActive (_isShowCostumeCap);
					}
				}
			}
			
			if(_isEquipCostumeDress)
			{
				if(partIndex == (int)PartSystem.ePartType.r_hand ||
				   partIndex == (int)PartSystem.ePartType.l_hand ||
				   partIndex == (int)PartSystem.ePartType.body)
				{
					if ( _modelMesh [partIndex] != null ) {
						
						_modelMesh [partIndex].SetActive (!_isShowCostumeDress);
					}
				}
				else if(partIndex == (int)PartSystem.ePartType.costume_dress)
				{
					if ( _modelMesh [(int)PartSystem.ePartType.l_hand] != null ) {
						
						_modelMesh [(int)PartSystem.ePartType.l_hand].SetActive (!_isShowCostumeDress);
					}
					
					if ( _modelMesh [(int)PartSystem.ePartType.body] != null ) {
						
						_modelMesh [(int)PartSystem.ePartType.body].SetActive (!_isShowCostumeDress);
					}
					if ( _modelMesh [(int)PartSystem.ePartType.r_hand] != null ) {
						
						_modelMesh [(int)PartSystem.ePartType.r_hand].SetActive (!_isShowCostumeDress);
					}
					if ( _modelMesh [partIndex] != null ) {
						
						_modelMesh [partIndex].SetActive (_isShowCostumeDress);
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a single-part swap on an existing skeleton. It replaces the live copy, reapplies
	/// costume visibility, then rebinds the new renderers to the skeleton's bones by name.
	/// </summary>
	private void _FinishSwitchPart(GameObject partMesh, NrHolderStrings boneName, int partIndex)
	{
        _modelMeshCollect[partIndex] = partMesh;
        _boneName[partIndex] = boneName;

		if(_modelMesh[partIndex] != null)
        {
			Destroy(_modelMesh[partIndex]);
            _modelMesh[partIndex] = null;
        }

		_modelMesh[partIndex] = GameObject.Instantiate(_modelMeshCollect[partIndex]) as GameObject;
        _modelMesh[partIndex].transform.parent = _skeletonModel.transform;
        _modelMesh[partIndex].transform.localPosition = Vector3.zero;
        _modelMesh[partIndex].transform.localRotation = Quaternion.identity;

		_HideMeshModel(partIndex);

		List<Transform> boneTransListFake = new List<Transform>();
		List<Transform> boneTransListShadow = new List<Transform>();
		Transform[] boneTransform = _skeletonModel.transform.GetComponentsInChildren<Transform>();
		Transform rootBone = null;
		
		GameObject characterChild = _modelMesh[partIndex];
		string[] boneNameFake = _boneName[partIndex].GetContent();
		string[] boneNameShadow = _boneName[partIndex].GetShadowContent();
		int boneTransCount = boneTransform.Length;
		int boneNameFakeCount = boneNameFake.Length;
		// Adds every transform whose name matches, so a duplicated name adds more than one entry.
		// The root bone is the first transform matching m_kRootBoneName and is found only inside
		// this loop, so it stays null if the name list is empty.
		for (int i = 0 ; i < boneNameFakeCount ; i++)
		{
			string nameBone = boneNameFake[i];
			for (int j = 0 ; j < boneTransCount ; j++)
			{
				Transform trans = boneTransform[j];
				if (trans.name.Equals(nameBone))
				{
					boneTransListFake.Add(trans);
				}
				if (rootBone == null && trans.name.Equals(_boneName[partIndex].m_kRootBoneName)) 
				{
					rootBone = trans;
				}
			}
		}
		boneNameFakeCount = boneNameShadow.Length;
		for (int i = 0 ; i < boneNameFakeCount ; i++)
		{
			string nameBone = boneNameShadow[i];
			for (int j = 0 ; j < boneTransCount ; j++)
			{
				Transform trans = boneTransform[j];
				if (trans.name.Equals(nameBone))
				{
					boneTransListShadow.Add(trans);
				}
			}
		}
		// Inactive children are included. Renderers carrying FakeShadowMesh get the shadow bone
		// list and are pivoted on this object; all others get the normal list.
		SkinnedMeshRenderer[] characterRenderer = characterChild.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		boneNameFakeCount = characterRenderer.Length;
		for (int j = 0 ; j < boneNameFakeCount ; j++ ) {
			SkinnedMeshRenderer skinnedMeshRenderer = characterRenderer[j];
			skinnedMeshRenderer.rootBone = rootBone;
			
			FakeShadowMesh shadowMesh = skinnedMeshRenderer.gameObject.GetComponent<FakeShadowMesh>();
			if (shadowMesh != null)
			{
				skinnedMeshRenderer.bones = boneTransListShadow.ToArray();
				shadowMesh.pivotObject = this.transform;
			}
			else
			{
				skinnedMeshRenderer.bones = boneTransListFake.ToArray();
			}
		}

		// Runs after the bones are bound; editor-only shader setup follows.
		if (finishSwitchCallback != null) {
			finishSwitchCallback((PartSystem.ePartType)partIndex);
		}

		if (TsPlatform.IsEditor) {
			MelreLix.ShaderUtility.SetShaderSetting<Renderer>(characterChild);
		}
	}

	/// <summary>
	/// Swaps the controller on the live skeleton, which must already exist.
	/// </summary>
	private void _FinishSwitchAnimation(RuntimeAnimatorController aniController)
	{

		_aniController = aniController;
		Animator animator = _skeletonModel.GetComponent<Animator>();
		if(animator != null) {
			animator.runtimeAnimatorController = _aniController;
		}
		if (finishSwitchAnimationCallback != null) {
			finishSwitchAnimationCallback ();
		}
	}

    private void _LoadItemWeapon()
    {
		foundation.NrTSingleton<PartSystem>.Instance.LoadItemWeapon(_weaponPath, _FinishLoadWeapon);

    }

    /// <summary>
    /// Used both by the load sequence and by SwitchWeapon; any earlier weapon instance is destroyed
    /// first.
    /// </summary>
    private void _FinishLoadWeapon(GameObject weapon)
    {
		if(_waponMesh != null)
        {
			Destroy(_waponMesh);
			_waponMesh = null;
        }

        _waponMesh = GameObject.Instantiate(weapon) as GameObject;
		MeshRenderer[] meshRenderers = _waponMesh.GetComponentsInChildren<MeshRenderer>(true);
		// Only the first FakeShadowMesh found is pivoted on this object.
		foreach(MeshRenderer meshRenderer in meshRenderers)
		{
			FakeShadowMesh shadowMesh = meshRenderer.gameObject.GetComponent<FakeShadowMesh>();
			if (shadowMesh != null)
			{
				shadowMesh.pivotObject = this.transform;
				break;
			}
		}

        string WeaponName = "wpndm";

		// The weapon is attached to the skeleton child with this name; if none is found it stays
		// unparented where Instantiate put it.
		Transform weaponBone = MelreLix.ScreenUtility.GetChild(_skeletonModel.transform, WeaponName);
		if(weaponBone != null)
		{
			_waponMesh.transform.parent = weaponBone;
			_waponMesh.transform.localScale = Vector3.one;
			_waponMesh.transform.localPosition = Vector3.zero;
			_waponMesh.transform.localRotation = Quaternion.identity;
		}
		// Moves to FINISH only during a load, so a SwitchWeapon while idle (WAIT) does not run
		// _FinishLoad again.
		if(_loadProcessStep != eProcessStep.WAIT) {
			_loadProcessStep = eProcessStep.FINISH;
		}

		if (finishSwitchWeaponCallback != null) {
			finishSwitchWeaponCallback ();
		}

        // Reads _waponMesh, which is assigned above.
        RefreshWeaponEffect(_weaponGrade, _weaponStrength);
		if (TsPlatform.IsEditor) {
			MelreLix.ShaderUtility.SetShaderSetting<Renderer>(_waponMesh);
		}
	}

	/// <summary>
	/// Battle path that merges every part into the skeleton's own SkinnedMeshRenderer. Each part is
	/// instantiated for a moment to read its renderer. It adds one CombineInstance per submesh, all
	/// its materials, and the first skeleton transform matching each bone name, and then the
	/// temporary object is destroyed. Every index below total needs a loaded mesh. Submeshes are
	/// not merged, so each part's submeshes are appended in the same order as its materials.
	/// </summary>
	private void _CombineMeshs()
	{
		List<CombineInstance> combines = new List<CombineInstance>();
		List<Material> materials = new List<Material>();
		List<Transform> boneList = new List<Transform>();
		Transform[] boneTransforms = _skeletonModel.GetComponentsInChildren<Transform>();
		for (int i = 0; i < (int)PartSystem.ePartType.total; i++)
		{			
			SkinnedMeshRenderer skinnedMeshRenderer = new SkinnedMeshRenderer();			
			
			GameObject tempMeshObject = GameObject.Instantiate(_modelMeshCollect[i]) as GameObject;
			skinnedMeshRenderer = tempMeshObject.GetComponent<SkinnedMeshRenderer>();
			
			tempMeshObject.transform.parent = _skeletonModel.transform;
			tempMeshObject.transform.localPosition = Vector3.zero;
			tempMeshObject.transform.localRotation = Quaternion.identity;

			materials.AddRange(skinnedMeshRenderer.materials);

			for (int matindex = 0; matindex < skinnedMeshRenderer.sharedMesh.subMeshCount; matindex++)
			{
				CombineInstance combine = new CombineInstance();
				
				combine.mesh = skinnedMeshRenderer.sharedMesh;
				
				combine.subMeshIndex = matindex;

				combines.Add(combine);
			}

			string[] boneName = _boneName[i].GetContent();

			for(int j = 0 ; j < boneName.Length ; j++)
			{
				string name = boneName[j];
				int boneTransLength = boneTransforms.Length;
				for(int x = 0 ; x < boneTransLength; x++)
				{
					Transform bone = boneTransforms[x];
					if(bone.name != name) 
						continue;
					boneList.Add(bone);
					break;
				}
			}
			GameObject.Destroy (tempMeshObject);

		}

		SkinnedMeshRenderer combineSkinnedMesh = _skeletonModel.GetComponent<SkinnedMeshRenderer>();
		combineSkinnedMesh.sharedMesh = new Mesh();
		combineSkinnedMesh.sharedMesh.CombineMeshes(combines.ToArray(), false, false);
		combineSkinnedMesh.bones = boneList.ToArray();
		combineSkinnedMesh.materials = materials.ToArray();

		_loadProcessStep = eProcessStep.ITEMWEAPON;
	}

    /// <summary>
    /// Parents the skeleton under this object with identity local position and rotation and unit
    /// scale. It then hands the skeleton to OnCallback with the object from SetParam and returns to
    /// WAIT, so Update idles.
    /// </summary>
    private void _FinishLoad()
    {
		if(_skeletonModel == null)
		{
			TsLog.LogError ("ActorPartLoad::_FinishLoad()_skeletonModel == null");
		}

		if(this.transform == null)
		{
			TsLog.LogError ("ActorPartLoad::_FinishLoad()transform == null");
		}
        _skeletonModel.transform.parent = this.transform;
        _skeletonModel.transform.localPosition = Vector3.zero;
        _skeletonModel.transform.localRotation = Quaternion.identity;
        _skeletonModel.transform.localScale = Vector3.one;

		if(OnCallback != null)
		{
			OnCallback(_skeletonModel, _objParam);
		}

        _loadProcessStep = eProcessStep.WAIT;
    }

	/// <summary>
	/// The bundle type is Common_Head offset by the part index, so the bundle item order must
	/// follow the ePartType order.
	/// </summary>
	private void _SwitchPart(PartSystem.ePartType partType, bool isHigh, string filePath, PostProcPreSwitch callback)
	{
		finishSwitchCallback = callback;
		filePath = isHigh ? _GetHighPath(filePath) : filePath;
        TsBundle.ItemType bundleType = (TsBundle.ItemType)((eBundleItem.BundleCharacterCommon_Head) + (int)partType);
		foundation.NrTSingleton<PartSystem>.Instance.LoadModelMesh(filePath, bundleType, _FinishSwitchPart);
	}

	/// <summary>
	/// _FinishLoadWeapon calls the callback once the weapon is placed.
	/// </summary>
	public void SwitchWeapon(string filePath, bool isHigh, PostProcPreSwitchWeapon callback)
	{
		finishSwitchWeaponCallback = callback;
		filePath = isHigh ? _GetHighPath(filePath) : filePath;
		foundation.NrTSingleton<PartSystem>.Instance.LoadItemWeapon(filePath, _FinishLoadWeapon);
	}

	/// <summary>
	/// When refreshCharKind is false, the charKind argument is ignored and the current kind is
	/// used.
	/// </summary>
	public void SwitchAnimation(string filePath, int charKind, bool refreshCharKind, PostProcPreSwitchAnimation callback){
		if (refreshCharKind) _charKind = charKind;
		finishSwitchAnimationCallback = callback;
		foundation.NrTSingleton<PartSystem>.Instance.LoadAnimation (filePath, _charKind, _FinishSwitchAnimation);
	}

	/// <summary>
	/// Runs every frame. Steps that wait for a callback send their request once, then idle until
	/// the callback changes _loadProcessStep.
	/// </summary>
	void Update()
	{
        if (_loadProcessStep == eProcessStep.WAIT)
        {
            return;
        }

        switch (_loadProcessStep)
        {
            case eProcessStep.ANIMATION:
                {
                    if(!_isLoadAnimation)
                    {
                        _isLoadAnimation = true;
                        _LoadAnimation();
                    }
                }
                break;

            case eProcessStep.SKELETON:
                {
                    if(!_isLoadSkeleton)
                    {
                        _isLoadSkeleton = true;
                        _LoadSkeleton();
                    }
                }
                break;

            case eProcessStep.PARTMODEL:
                {
                    if(!_isLoadModelMesh)
                    {
                        _isLoadModelMesh = true;
                        _LoadModelMesh();
                    }
                }
                break;

			// These two steps have no once-only flag; _CombineMeshs moves on to ITEMWEAPON itself
			// in the same call.
			case eProcessStep.LINKMESHS:
				_LinkMeshs();
				break;

            case eProcessStep.COMBINEMESHS:
                _CombineMeshs();
                break;

            case eProcessStep.ITEMWEAPON:
                {
                    if(!_isLoadItemWeapon)
                    {
                        _isLoadItemWeapon = true;
                        _LoadItemWeapon();
                    }
                }
                break;

            case eProcessStep.FINISH:
                _FinishLoad();
                break;
        }       
	}

	/// <summary>
	/// Replaces every case-sensitive occurrence of "low" with "high"; for example
	/// "char/low/body_low" becomes "char/high/body_high".
	/// </summary>
	private string _GetHighPath(string path)
	{
		string highPath = path.Replace("low", "high");
		return highPath;
	}

	/// <summary>
	/// itemPos 0 is the weapon slot, and a null itemData restores the default weapon with no grade.
	/// For slots 7 and 8, isCostumeEquipped false removes the costume instance and shows the parts
	/// it covered without loading anything. Every other case loads the slot's item, or the default
	/// shape when itemData is null (item id 0).
	/// </summary>
	public void ChangePart(clCHAR_EQUIPITEM_DATA itemData, short itemPos, bool isHigh, bool isCostumeEquipped, PostProcPreSwitch callback)
	{
		if(itemPos == 0)
		{			
			int iFindId = 0;
			if(itemData == null)
			{
				_weaponGrade = 0;
				_weaponStrength = 0;
			}
			else
			{
				iFindId =itemData.EQUIPITEM[itemPos].i32ItemUnique;
				_weaponGrade = itemData.EQUIPITEM[itemPos].byItemGrade;
				_weaponStrength = itemData.EQUIPITEM[itemPos].byItemRank;
			}
			_SwitchWeapon(iFindId, isHigh);
		}
		else
		{
			bool isChange = true;
			if(itemPos == 7)
			{
				_isEquipCostumeCap = isCostumeEquipped;
				if(isCostumeEquipped == false)
				{
					{
						isChange = false;

						_isEquipCostumeCap = false;
						_modelMesh[0].SetActive(true);
						if(_modelMesh[(int)PartSystem.ePartType.costume_cap] != null)
						{
							Destroy(_modelMesh[(int)PartSystem.ePartType.costume_cap]);
							_modelMesh[(int)PartSystem.ePartType.costume_cap] = null;
						}
					}
				}
			}
			if(itemPos == 8)
			{
				_isEquipCostumeDress = isCostumeEquipped;

				if(isCostumeEquipped == false)
				{
					{
						isChange = false;
						_isEquipCostumeDress = false;
						// Shows every part from r_hand up to the one before costume_cap, the same
						// range that ShowCostume toggles against the dress.
						for (int i = (int)PartSystem.ePartType.r_hand; i < (int)PartSystem.ePartType.costume_cap; i++) {
							_modelMesh[i].SetActive(true);
						}
						if(_modelMesh[(int)PartSystem.ePartType.costume_dress] != null)
						{
							Destroy(_modelMesh[(int)PartSystem.ePartType.costume_dress]);
							_modelMesh[(int)PartSystem.ePartType.costume_dress] = null;
						}
					}
				}

			}
			if(isChange)
			{
				int iFindid = 0;
				if(itemData != null)
					iFindid = itemData.EQUIPITEM[itemPos].i32ItemUnique;
				_SwitchPart(iFindid, itemPos, isHigh, callback);
			}
		}
	}

	/// <summary>
	/// Works like _EquipItem but applies no high-path conversion; the switch methods do that
	/// afterward. A "NONE" path, or a character with neither sex attribute, keeps the default.
	/// </summary>
	private void _FindPartPath(int itemUnique, ref string bundlePath)
	{
		ITEM_INFO item = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(itemUnique);
		if(foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).IsCharAtb((long)eCharAtb.SupportSexMale))
		{
			if(!item.strHM_BundlePath.Equals("NONE"))
			{
				bundlePath = item.strHM_BundlePath;
			}
		}
		else if(foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).IsCharAtb((long)eCharAtb.SupportSexFemale))
		{
			if(!item.strHF_BundlePath.Equals("NONE"))
			{
				bundlePath = item.strHF_BundlePath;
			}
		}
	}

	/// <summary>
	/// Starts from the default weapon for the character's weapon type and replaces it only for a
	/// positive item id.
	/// </summary>
	private void _SwitchWeapon(int itemUnique, bool isHigh)
	{		
		long charAtb = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).i64CharAtb;
		NrTableHero_Default_Shape heroData = foundation.NrTSingleton<TableHero_Default_Shape>.Instance.Get(charAtb);
		eWEAPON_TYPE equipType = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).eWeaponType;
		string filePath = heroData.WeaponPath[(int)equipType];
		if(itemUnique > 0)
		{
			_FindPartPath(itemUnique, ref filePath);
		}

		SwitchWeapon(filePath, isHigh, null);
	}

	/// <summary>
	/// Slot number maps to part index itemPos-1, with 7 and 8 forced to the costume parts. For
	/// example, slot 1 becomes part index 0, which _HideMeshModel treats as the helmet.
	/// </summary>
	private void _SwitchPart(int itemUnique, short itemPos, bool isHigh, PostProcPreSwitch callback)
	{
		PartSystem.ePartType partType = (PartSystem.ePartType)(itemPos-1);
		if(itemPos == 7)
			partType = PartSystem.ePartType.costume_cap;
		if(itemPos == 8)
			partType = PartSystem.ePartType.costume_dress;

		long charAtb = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_charKind).i64CharAtb;
		NrTableHero_Default_Shape heroData = foundation.NrTSingleton<TableHero_Default_Shape>.Instance.Get(charAtb);

		string filePath = heroData.PartPath[(int)partType];

		if(itemUnique > 0)
		{
			_FindPartPath(itemUnique, ref filePath);
		}
		_SwitchPart(partType, isHigh, filePath, callback);
	}

	/// <summary>
	/// Destroys the current weapon instance; a later SwitchWeapon creates a new one.
	/// </summary>
	public void RemoveWeapon()
	{
		if(_waponMesh != null)
		{
			Destroy(_waponMesh);
			_waponMesh = null;
		}
	}

	/// <summary>
	/// Shows the effect only when both grade and rank are at least 5. For example, grade 5 and rank
	/// 15 call ShowEffect with 15, while grade 4 shows nothing. A weapon instance must exist.
	/// </summary>
	public void RefreshWeaponEffect(byte itemGrade, byte itemRank)
	{
		if(itemGrade >= 5 && itemRank >= 5)
		{
			ItemUpgradeEffect ItemUpgradeEff = _waponMesh.GetComponent<ItemUpgradeEffect>();

			if(ItemUpgradeEff != null)
			{
				ItemUpgradeEff.ShowEffect(itemRank);
			}
		}
	}


	/// <summary>
	/// Returns false for non-costume parts. The show flag is stored even when the costume mesh is
	/// absent, so later arrivals through _HideMeshModel use it. The covered parts are toggled only
	/// when the costume instance exists.
	/// </summary>
	public bool ShowCostume(bool show, PartSystem.ePartType part)
	{
		if(part != PartSystem.ePartType.costume_cap && part != PartSystem.ePartType.costume_dress)
		{
			return false;
		}

		if(part == PartSystem.ePartType.costume_cap)
		{
			_isShowCostumeCap = show;
			if(_modelMesh[(int)part] != null)
			{
				_modelMesh[(int)part].SetActive(_isShowCostumeCap);
				
				if(_modelMesh[(int)PartSystem.ePartType.helmet] != null )
				{
					_modelMesh[(int)PartSystem.ePartType.helmet].SetActive(! _isShowCostumeCap);
				}
			}
		}
		else if(part == PartSystem.ePartType.costume_dress)
		{
			_isShowCostumeDress = show;
			if(_modelMesh[(int)part] != null)
			{
				_modelMesh[(int)part].SetActive(_isShowCostumeDress);
				for (int i = (int)PartSystem.ePartType.r_hand; i < (int)PartSystem.ePartType.costume_cap; i++) {
					_modelMesh[i].SetActive(! _isShowCostumeDress);
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// Only clears references; the instantiated objects are not destroyed here.
	/// </summary>
	private void OnDestroy()
	{
		_waponMesh = null;
		_skeletonModel = null;
		_modelMeshCollect = null;
		_modelMesh = null;
		_boneName = null;
	}
}
