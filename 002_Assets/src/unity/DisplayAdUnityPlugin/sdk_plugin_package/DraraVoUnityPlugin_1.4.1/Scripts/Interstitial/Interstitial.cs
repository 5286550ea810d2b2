/*
 * Wraps an Android interstitial for one spot key. Construction builds the Java interstitial
 * through InterstitialPlugin with this object as listener, and showInterstitialAd asks Java to
 * show it using the stored key. Java's load success, load failure and close callbacks come back
 * through the proxy into the explicit interface methods here. These raise the matching public
 * events, packing failures into an ErrorResult.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.Interstitial
{
	public class Interstitial : IEventCallbackListener
	{
		private InterstitialPlugin interstitialPlugin;

		string spotKey;

		public event EventHandler<EventArgs> OnInterstitialReceiveSuccess = delegate {};
		public event EventHandler<ErrorResult> OnInterstitialReceiveFailed = delegate {};
		public event EventHandler<EventArgs> OnInterstitialClosed = delegate {};

		/// <summary>
		/// Unlike Banner, nothing is requested from Java here; the first request happens in
		/// showInterstitialAd.
		/// </summary>
		public Interstitial(string spotKey)
		{
			this.spotKey = spotKey;
			interstitialPlugin = new InterstitialPlugin(this);
		}

		void IEventCallbackListener.AdLoadSuccess()
		{
			Debug.Log("Interstitial.AdLoadSuccess()");

            /* Invoke - OnInterstitialReceiveSuccess */
            if (OnInterstitialReceiveSuccess != null)
            {
                OnInterstitialReceiveSuccess(this, EventArgs.Empty);
            }
		}
		
		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("Interstitial.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

            /* Invoke - OnInterstitialReceiveFailed */
            if (OnInterstitialReceiveFailed != null)
            {
            	ErrorResult result = new ErrorResult();
   				result.errorCode = errorCode;
    			result.errorMessage = errorMessage;

                OnInterstitialReceiveFailed(this, result);
            }
        }

        void IEventCallbackListener.AdClose()
        {
        	Debug.Log("Interstitial.AdClose()");

	        /* Invoke - OnInterstitialClosed */
	        if (OnInterstitialClosed != null)
	        {
	            OnInterstitialClosed(this, EventArgs.Empty);
	        }
        }
		public void showInterstitialAd()
		{
			interstitialPlugin.showInterstitialAd(spotKey);
		}
	}
	
}
