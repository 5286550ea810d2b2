/*
 * Fills one row of a free-pass reward history grid. A row is either an entry row with up to three
 * reward item slots, or a footer row with EXP, gold and produce totals. SetGridData reads the
 * payload from obj[1] and picks the mode by its type: FreePassItemInfo goes to SetItem, and
 * TotalResultInfo goes to SetTotalInfo. Each mode turns on its own panel and hides the other. Item
 * slots create an inventory item prefab on demand. When an entry is not yet flagged as started,
 * they also play a reward effect, which EffectCallback and TimeCoroutineActiveEffect set up and
 * restart.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using MelreLix;
using foundation;
using Teldetec.COMMON;

/*---------------------------------------------------------------------
	[UIFreePassHistory] 
	파일명		:UIFreePassHistory.cs
	
	설명:		- 프리패스 보상 내역 그리드 아이템
---------------------------------------------------------------------*/
public class UIFreePassHistory : MonoBehaviour
{
    /// <summary>
    /// MAX is the slot count (3) and sizes every per-slot array. The serialized arrays need at
    /// least MAX entries because SetItem indexes them up to MAX - 1.
    /// </summary>
    public enum eCount : int
    {
        ONE = 0,
        TWO,
        THREE,
        MAX,
    }

    public class FreePassItemInfo
    {
        public int iIndex;
        public List<cl_ITEM_DATA> clItem;
        /// <summary>
        /// When false, SetItem plays the reward effect on the slots it fills; SetGridData sets it
        /// back to true after the first use.
        /// </summary>
        public bool bStart = true;
    }

    public class TotalResultInfo
    {
        public long iEXP;
        public long iGold;
        public long iProduce;
    }

    [SerializeField]
    UILabel _lbTitle = null;
    [SerializeField]
    Transform _trGetInfo = null;
    [SerializeField]
    Transform _trTotalResult = null;
    [SerializeField]
    UILabel _lbEXP = null;
    [SerializeField]
    UILabel _lbGold = null;
    [SerializeField]
    UILabel _lbProduce = null;
    [SerializeField]
    Transform[] _trItem = new Transform[(int)eCount.MAX];
    [SerializeField]
    UISprite[] _spItem1 = new UISprite[(int)eCount.MAX];

    ITEM[] _clItem = new ITEM[(int)eCount.MAX];

    /// <summary>
    /// Each slot's effect is created on demand and kept for reuse; null means the slot has never
    /// had one.
    /// </summary>
    SFXEffect[] _effect = new SFXEffect[(int)eCount.MAX];

    public void Initialize()
    {
        for (int i = 0; i < (int)eCount.MAX; ++i)
        {
            _clItem[i] = new ITEM();
            _clItem[i].Init();
        }
    }

    public void SetGridData(object[] obj)
    {
        // Only one of the two casts can succeed for a given payload, so at most one mode runs; a
        // null or other payload leaves the row as it was.
        var headerInfo = obj[1] as FreePassItemInfo;
        if (headerInfo != null)
        {
            SetItem(headerInfo.iIndex, headerInfo.clItem, headerInfo.bStart);
            // Reset after display, so a later SetGridData with the same info object skips the
            // effect.
            headerInfo.bStart = true;
        }

        var footerInfo = obj[1] as TotalResultInfo;
        if (footerInfo != null)
        {
            SetTotalInfo(footerInfo);
        }
    }

    void SetTotalInfo(TotalResultInfo info)
    {
        _trGetInfo.gameObject.SetActive(false);
        _trTotalResult.gameObject.SetActive(true);

        _lbEXP.text = MelreLix.StringUtility.ConvertStringToMoney(info.iEXP);
        _lbGold.text = MelreLix.StringUtility.ConvertStringToMoney(info.iGold);

        // The produce amount is still formatted into the label when it is zero; it is just not
        // shown.
        if (info.iProduce == 0)
            _lbProduce.gameObject.SetActive(false);
        else
            _lbProduce.gameObject.SetActive(true);
        _lbProduce.text = MelreLix.StringUtility.ConvertStringToMoney(info.iProduce);

        // Looks up the result form by its registered name and passes this footer row to it; if no
        // form is found, nothing more happens.
        UIFreePassResult form = UIFormManager.Instance.FindUIForm<UIFreePassResult>("Battle_Clear_Reward_Info");
        if (form != null)
        {
            form.SetFreePassResult(this);
        }
    }

    public void SetProduceInfo(long iProduce)
    {
        if (iProduce == 0)
            _lbProduce.gameObject.SetActive(false);
        else
            _lbProduce.gameObject.SetActive(true);

        _lbProduce.gameObject.SetActive(true);
        _lbProduce.text = MelreLix.StringUtility.ConvertStringToMoney(iProduce);
    }

    void SetItem(int iCountNumber, List<cl_ITEM_DATA> listItem, bool isCheck)
    {
        _trGetInfo.gameObject.SetActive(true);
        _trTotalResult.gameObject.SetActive(false);

        string strText = string.Empty;
        // ReplaceParam fills the "num" parameter of interface text 2435 with iCountNumber, which
        // comes from FreePassItemInfo.iIndex.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strText,
                                         new object[] {
                                            NrTSingleton<TableText>.Instance.GetTextByInterface("2435"),
                                            "num",
                                            iCountNumber });
        _lbTitle.text = strText;

        // Entries whose item unique is 999999 are dropped before slots are assigned, so they take
        // no slot. For example, [A, 999999, B] puts A in slot 0 and B in slot 1, and hides slot 2.
        List<cl_ITEM_DATA> listGetItem = new List<cl_ITEM_DATA>();

        for (int i = 0; i < listItem.Count; ++i)
        {
            if (listItem[i].clItem.i32ItemUnique == 999999)
                continue;

            listGetItem.Add(listItem[i]);
        }

        int iGetCount = listGetItem.Count;

        for (int i = 0; i < (int)eCount.MAX; ++i)
        {
            Transform container = null;
            // Every existing effect is hidden first; only slots that get data while isCheck is
            // false turn theirs on again, through the coroutine or the creation callback.
            if (_effect[i] != null)
                _effect[i].gameObject.SetActive(false);

            // Slots past the filtered count hide their sprite and item container, but keep the
            // container so it can be reused later.
            if (i >= iGetCount)
            {
                _spItem1[i].gameObject.SetActive(false);
                if (_trItem[i].childCount > 0)
                {
                    container = _trItem[i].GetChild(0);
                    if (container != null)
                    {
                        container.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // The slot's first child is the item container. It is created once from the
                // InventoryItem prefab at the slot's origin with unit scale, and later calls find
                // it again with GetChild(0).
                if (_trItem[i].childCount == 0)
                {
                    GameObject go = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
                    go.transform.parent = _trItem[i];
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    container = go.transform;
                }
                else
                {
                    container = _trItem[i].GetChild(0);
                }

                // isCheck is FreePassItemInfo.bStart; false marks a fresh entry that animates.
                if (!isCheck)
                {
                    if (_effect[i] == null)
                    {
                        // A new effect is parented to the slot and reset here. EffectCallback
                        // repeats the reset, sets the layer and render queue, and then starts it.
                        SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(_trItem[i].gameObject, "FX_UI_REWARDITEM");
                        _effect[i] = EffectManager.Instance.CreateEffect(baseData, EffectCallback);
                        _effect[i].transform.parent = _trItem[i];

                        if (_effect[i].transform.childCount > 0)
                        {
                            _effect[i].transform.GetChild(0).localScale = Vector3.one;
                        }
                        _effect[i].transform.localScale = Vector3.one;
                        _effect[i].transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        // An existing effect is hidden and shown again by the coroutine, then
                        // parented back to the slot with reset transforms.
                        StartCoroutine(TimeCoroutineActiveEffect(_effect[i]));
                        _effect[i].transform.parent = _trItem[i];

                        if (_effect[i].transform.childCount > 0)
                        {
                            _effect[i].transform.GetChild(0).localScale = Vector3.one;
                        }
                        _effect[i].transform.localScale = Vector3.one;
                        _effect[i].transform.localPosition = Vector3.zero;
                    }
                }
               
                container.gameObject.SetActive(true);
                UIInventory_Item itemBox = container.GetComponent<UIInventory_Item>();
                if (itemBox != null)
                {
                    // Equip items get no count; all other items show i64ItemNum.
                    var equip = NrTSingleton<ItemManager>.Instance.IsEquipItem(listGetItem[i].clItem.i32ItemUnique);
                    itemBox.SetData(listGetItem[i].clItem, false, false, eEQUIPITEM_POSTYPE.MAX);
                    itemBox.HideNewImage();

                    if(!equip)
                        itemBox.SetCount(listGetItem[i].clItem.i64ItemNum);
                }
            }
        }
    }

    /// <summary>
    /// Called by EffectManager with a created effect. It resets the effect's transform, moves it
    /// and all its children to the VIEW_UI layer, sets its renderers' render queue to 3100, and
    /// then starts the show toggle.
    /// </summary>
    void EffectCallback(SFXEffect effect)
    {
        if (effect.transform.childCount > 0)
        {
            effect.transform.GetChild(0).localScale = Vector3.one;
        }
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;

        MelreLix.ScreenUtility.ChangeLayerWithAllChildren(effect.transform, (int)TsLayer.VIEW_UI);
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(effect.gameObject, 3100);

        StartCoroutine(TimeCoroutineActiveEffect(effect));
    }

    /// <summary>
    /// Turns the effect off and turns it on again after a zero-second wait. That wait resumes on a
    /// later frame, so the effect always makes one inactive-to-active change.
    /// </summary>
    IEnumerator TimeCoroutineActiveEffect(SFXEffect effect)
    {
        effect.SetActive(false);
        yield return new WaitForSeconds(0.0f);
        effect.SetActive(true);
    }
}
