/*
 * Shows the expedition completion panel inside this form, listing one default reward and two extra
 * rewards. BindUIControls creates the nested clUIExpeditionComplete helper. The helper binds its
 * controls under the "Expedition_Complete" child and adds three reward item prefabs to its grid.
 * Open hides the panel, so it stays hidden until ShowCompletePopup passes the reward data. The
 * panel's OK button closes the whole form.
 */
using System;
using UnityEngine;
using MelreLix;
using Teldetec.Framework.Stage;
using TsBundle;
using Teldetec.COMMON;

using foundation;

/*---------------------------------------------------------------------
	[UIExpedition_Popup]
	파일명        : UIExpedition_Popup.cs
	
	설명:        - 던전 채집 Popup
---------------------------------------------------------------------*/
public class UIExpedition_Popup : UIForm
{
    /// <summary>
    /// Created in BindUIControls; Open and ShowCompletePopup call into it, so BindUIControls must
    /// have run first.
    /// </summary>
    private clUIExpeditionComplete m_uiExpeditionComplete;

	public override void BindUIControls()
    {
        m_uiExpeditionComplete = new clUIExpeditionComplete();
        m_uiExpeditionComplete.Init(this);
    }

    public override void Open()
    {
        base.Open();

        m_uiExpeditionComplete.Hide();
    }

    public override void CallbackClose()
	{
		Close();
    }

    public void ShowCompletePopup(cl_ITEM_DATA _ItemData_Default, cl_ITEM_DATA[] _ItemData_Reward)
    {
        m_uiExpeditionComplete.Show(_ItemData_Default, _ItemData_Reward);
    }

    #region Nested classes

    public class clUIExpeditionComplete
    {
        private UIForm m_uiForm = null;
        private Transform m_tfParent = null;
        private UIButton m_btnConfirm = null;
        private UIGrid m_grItem = null;
        public UIBattleRewardItem m_uiRewardItem_Default = null;
        /// <summary>
        /// Fixed at two slots; Show reads exactly two entries from the reward array to match.
        /// </summary>
        public UIBattleRewardItem[] m_uiRewardItem_Add = new UIBattleRewardItem[2];

        public void Init(UIForm form)
        {
            this.m_uiForm = form;
            this._bindUIControls();
            this._bindUIEvents();
        }

        /// <summary>
        /// bind control
        /// </summary>
        private void _bindUIControls()
        {
            // With no form, or with no Expedition_Complete child, binding stops early and no
            // reward items are created.
            if (this.m_uiForm == null)
            {
                return;
            }

            this.m_uiForm.BindControl(ref this.m_tfParent, "Expedition_Complete");
            if (this.m_tfParent == null)
            {
                return;
            }
            
            this.m_uiForm.BindControl(this.m_tfParent, ref this.m_btnConfirm, "Btn_OK", 0);
            this.m_uiForm.BindControl(this.m_tfParent, ref this.m_grItem, "Grid_Item", 0);

            GameObject goItem = null;
            // The default reward slot is created first, then the two extra ones, all as children
            // of the grid at its origin with unit scale.
            goItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/BattleRewardItem2", this.m_grItem.transform, false);
            goItem.transform.localPosition = Vector3.zero;
            goItem.transform.localScale = Vector3.one;
            this.m_uiRewardItem_Default = goItem.GetComponent<UIBattleRewardItem>();

            for (int i = 0; i < 2; ++i)
            {
                goItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/BattleRewardItem2", this.m_grItem.transform, false);
                goItem.transform.localPosition = Vector3.zero;
                goItem.transform.localScale = Vector3.one;
                this.m_uiRewardItem_Add[i] = goItem.GetComponent<UIBattleRewardItem>();
            }
        }
        
        /// <summary>
        /// 이벤트 바인드
        /// </summary>
        private void _bindUIEvents()
        {
            if (this.m_uiForm == null)
            {
                return;
            }

            this.m_uiForm.BindEvent(this.m_btnConfirm, new EventDelegate.Callback(_BtnClick_Confirm));
        }
        
        private void _ShowPopup(bool isShow)
        {
            if (this.m_tfParent != null)
            {
                this.m_tfParent.gameObject.SetActive(isShow);
            }
        }

        public void Show(cl_ITEM_DATA _ItemData_Default, cl_ITEM_DATA[] _ItemData_Reward)
        {
            _ShowPopup(true);
            
            // Asks for the reward sound; the download callback passed here plays it.
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "REWARD-BUTTON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            
            _SetRewardItemData(_ItemData_Default, this.m_uiRewardItem_Default);
            // _ItemData_Reward needs at least two entries; a shorter array throws
            // IndexOutOfRangeException.
            for (int i = 0; i < 2; ++i)
            {
                _SetRewardItemData(_ItemData_Reward[i], this.m_uiRewardItem_Add[i]);
            }
            // Lays the grid out again after the slots above were shown or hidden.
            this.m_grItem.Reposition();
            
            return;
        }
        
        private void _SetRewardItemData(cl_ITEM_DATA _ItemData, UIBattleRewardItem uiRewardItem)
        {
            // A unique of zero or below means no item, so the slot is hidden instead of filled.
            if (_ItemData.clItem.i32ItemUnique <= 0)
            {
                uiRewardItem.gameObject.SetActive(false);
                return;
            }
            
            uiRewardItem.gameObject.SetActive(true);
            
            // The drop info comes from an object pool and goes back right after SetRewardItem
            // returns, so it is only valid during that call.
            CDropItemInfo _dropItemInfo = Core.Memory.ObjectPools.Acquire<CDropItemInfo>();
            _dropItemInfo.tItem.AddItem(_ItemData.clItem);
            _dropItemInfo.i64ItemNum = _ItemData.clItem.i64ItemNum;
            uiRewardItem.SetRewardItem(_dropItemInfo, false);
            Core.Memory.ObjectPools.Release(_dropItemInfo);
        }
        
        public void Hide()
        {
            _ShowPopup(false);
        }

        /// <summary>
        /// OK 버튼 클릭 콜백 함수
        /// </summary>
        private void _BtnClick_Confirm()
        {
            // Closes the whole form, not just this panel; the next Open hides the panel again.
            this.m_uiForm.Close();
        }
    }

    #endregion Nested classes
}
