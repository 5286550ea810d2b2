/*
 * Fades a form's UIPanel in or out over half a second, reusing or adding a TweenAlpha on the panel
 * and restarting it on each call.
 */
using UnityEngine;

namespace MelreLix
{
public class PanelUtility 
{
	public static void SetTweenAlpha( UIForm form, bool isTurnOn, EventDelegate delegateFinish = null )
	{
		if ( null == form )
		{
			return;
		}

		var uiPanel = form.transform.GetComponent<UIPanel>();
		if( null == uiPanel ) {
			Debug.LogError("uiPanel is Null. ");
			return;
		}

		var tgeneralAlpha = uiPanel.GetComponent<TweenAlpha>();
		if (null == tgeneralAlpha)
		{
			tgeneralAlpha = uiPanel.gameObject.AddComponent<TweenAlpha>();
		}

		if ( tgeneralAlpha )
		{
			float fFrom = 0.0f;
			float fTo = 0.0f;
			if ( isTurnOn )
			{
				fFrom = 0.0f;
				fTo = 1.0f;
			}
			else
			{
				fFrom = 1.0f;
				fTo = 0.0f;
			}

			tgeneralAlpha.from = fFrom;
			tgeneralAlpha.to = fTo;
			tgeneralAlpha.duration = 0.5f;
			// Old callbacks are cleared so that a reused tween fires only this call's delegate.
			// ResetToBeginning makes the tween restart from its from value even when it is
			// interrupted mid-fade.
			tgeneralAlpha.onFinished.Clear();
			tgeneralAlpha.ResetToBeginning();
			tgeneralAlpha.PlayForward();
			if( null != delegateFinish )
				tgeneralAlpha.AddOnFinished( delegateFinish );
		}
	}
}
}
