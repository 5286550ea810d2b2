/*
 * Wraps an Android popup ad for one spot key, built like Interstitial. The constructor creates the
 * Java popup through PopupAdPlugin with this object as listener, and showPopupAd forwards the
 * stored key to Java. Load success, load failure and close callbacks return through
 * PopupAdEventCallbackListener. They are raised as the three public events, with failures packed
 * into an ErrorResult.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	public class PopupAd : IEventCallbackListener
	{
		private PopupAdPlugin popupAdPlugin;

		string spotKey;

		/// <summary>
		/// Events start with an empty delegate, so they are never null when raised.
		/// </summary>
		public event EventHandler<EventArgs> OnPopupAdReceiveSuccess = delegate {};
		public event EventHandler<ErrorResult> OnPopupAdReceiveFailed = delegate {};
		public event EventHandler<EventArgs> OnPopupAdClosed = delegate {};

		public PopupAd(string spotKey)
		{
			this.spotKey = spotKey;
			popupAdPlugin = new PopupAdPlugin(this);
		}

		void IEventCallbackListener.AdLoadSuccess()
		{
			Debug.Log("PopupAd.AdLoadSuccess()");

            /* Invoke - OnPopupAdReceiveSuccess */
            if (OnPopupAdReceiveSuccess != null)
            {
                OnPopupAdReceiveSuccess(this, EventArgs.Empty);
            }
		}
		
		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("PopupAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

            /* Invoke - OnPopupAdReceiveFailed */
            if (OnPopupAdReceiveFailed != null)
            {
            	ErrorResult result = new ErrorResult();
   				result.errorCode = errorCode;
    			result.errorMessage = errorMessage;

                OnPopupAdReceiveFailed(this, result);
            }
        }

        void IEventCallbackListener.AdClose()
        {
        	Debug.Log("PopupAd.AdClose()");

	        /* Invoke - OnPopupAdClosed */
	        if (OnPopupAdClosed != null)
	        {
	            OnPopupAdClosed(this, EventArgs.Empty);
	        }
        }

		public void showPopupAd()
		{
			popupAdPlugin.showPopupAd(spotKey);
		}
	}
	
}
