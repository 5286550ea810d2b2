/*
 * Drives one teammate slot of the in-battle party UI: its portrait, death mark, HP gauge, HP label
 * and name label. Init binds the slot's controls by a 1-based index. SetCharInfo then stores the
 * character unique, fills the slot from that actor's character table entry and shows it. SetHP and
 * SetRevival look the actor up again by the stored unique on each call. A face-hit effect is
 * created once per slot, attached to the portrait and kept hidden.
 */
using foundation;
using Teldetec.Framework.Stage;
using UnityEngine;

public class clUiTeammate
{
	public long m_i64CharUnique;
	public Transform m_tfParent;
	public UISprite m_spPort;
	public UISprite m_spDie;
	public UISprite m_spHpGage;
	public UILabel m_lbHP;
	public UILabel m_lbName;

	public SFXEffect m_fxFaceHit;


	public clUiTeammate() { }
	/// <summary>
	/// Slot index 0 binds the controls named with 1, such as "Teammate1" and "tm_port_sub1".
	/// </summary>
	public void Init(UIForm form, int index)
	{
		m_i64CharUnique = 0;

		_bindUIControls(form, index + 1);
	}

	void _bindUIControls(UIForm form, int index)
	{
		form.BindControl(ref m_tfParent, "Teammate" + index);
		form.BindControl(ref m_spPort, "tm_port_sub" + index);
		form.BindControl(ref m_spDie, "tm_die_sub" + index);
		form.BindControl(ref m_spHpGage, "sp_hp_sub" + index);
		form.BindControl(ref m_lbName, "label_Name" + index);
		form.BindControl(ref m_lbHP, "label_hp_sub" + index);
	}

	public void SetActive(bool bActive)
	{
		m_tfParent.gameObject.SetActive(bActive);
	}

	public void SetCharInfo(long charUnique)
	{
		// The unique is stored before the lookups. If the actor or table entry is missing, the
		// slot keeps this unique but its widgets stay unchanged.
		m_i64CharUnique = charUnique;

		Actor actor = ActorManager.Instance.GetActor(m_i64CharUnique);
		if (actor == null)
			return;

		NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(actor.PlayData.Kind);
		if (charInfo == null)
			return;

		m_spPort.spriteName = charInfo.szPortraitpath;
		m_spPort.color = Color.white;

		
		// The gauge is reset to full, so the label reads 100 from 1 × 100.
		m_spHpGage.fillAmount = 1;
		m_lbName.text = charInfo.strName;
		m_lbHP.text = MelreLix.StringBuilder.StringFormat("{0}%", (long)(m_spHpGage.fillAmount * 100.0f));

		// The effect is only requested while none is held. The callback replaces the held
		// reference with the effect it receives.
		if (m_fxFaceHit == null)
		{
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(m_spPort.gameObject, Vector3.zero, "FX_UI_FACEHIT");
			m_fxFaceHit = EffectManager.Instance.CreateEffect(baseData, _callback_FaceHitEffect);
		}

		SetActive(true);

		m_spDie.gameObject.SetActive(false);
	}

	public void SetHP(float hpAmount)
	{
		Actor actor = ActorManager.Instance.GetActor(m_i64CharUnique);
		if (actor == null)
			return;

		// A dead actor shows 0% and the death mark whatever hpAmount is passed.
		if (actor.PlayData.isDie())
		{
			m_spHpGage.fillAmount = 0;
			m_lbHP.text = "0%";

			m_spDie.gameObject.SetActive(true);
		}
		else
		{
			m_spHpGage.fillAmount = hpAmount;
			m_lbHP.text = MelreLix.StringBuilder.StringFormat("{0}%", Teldetec.COMMON.COMMON_Type.GetHpPercent(hpAmount));
		}
	}

	public void SetRevival()
	{
		// If the actor still reports dead, SetHP shows 0% and the death mark, and the next line
		// hides the mark again.
		SetHP(1);
		m_spDie.gameObject.SetActive(false);
	}

	void _callback_FaceHitEffect(SFXEffect sfxEffect)
	{
		// Attaches the effect under its base data's parent object, which is the portrait here. It
		// resets the scale and position there and keeps the effect hidden.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.SetActive(false);

		m_fxFaceHit = sfxEffect;
	}
}
