/*
 * Wraps one Android native ad. Construction builds NativeAdPlugin with this object as the callback
 * target and immediately calls Java create with the spot key; loadAd then starts a request. On
 * success Java passes eleven raw fields, which are copied into a NativeAdModel and raised as
 * OnNativeAdRequestSucceeded. Failures become an ErrorResult on OnNativeAdRequestFailed. The
 * getters and the impression and click actions are forwarded to the same Java object.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.NativeAd
{
      public class NativeAd : INativeAdEventCallbackListener
      {
      #region Private member variables
        private NativeAdPlugin nativeAdPlugin;
		private NativeAdEventCallbackListener listener;
		
		string spotKey;
		#endregion
		
      #region Public events
        public event EventHandler<NativeAdModel> OnNativeAdRequestSucceeded = delegate {};
        public event EventHandler<ErrorResult> OnNativeAdRequestFailed = delegate {};
		#endregion
		
		#region Constructor
		public NativeAd(string spotKey){
			this.spotKey = spotKey;
			nativeAdPlugin = new NativeAdPlugin(this);
		    nativeAdPlugin.create(spotKey);
		}

		/// <summary>
		/// Argument order must match NativeAdEventCallbackListener.AdLoadSuccess, which passes
		/// Java's values through unchanged. Swapping two parameters of the same type, such as icon
		/// height and width, would silently mislabel the model.
		/// </summary>
		void INativeAdEventCallbackListener.AdLoadSuccess (string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action){
			
			Debug.Log("NativeAd.AdLoadSuccess()");

            /* Invoke - OnNativeAdRequestSucceeded */
            if (OnNativeAdRequestSucceeded != null)
            {
                // A fresh model is built for each success, so a subscriber can keep it without a
                // later load overwriting its values.
                NativeAdModel result = new NativeAdModel();
                result.title = title;
                result.iconImgURL = iconImgURL;
                result.iconHeight = iconHeight;
                result.iconWidth = iconWidth;
                result.summary_description = summary_description;
                result.detail_description = detail_description;
                result.screenshotsImgURL = screenshotsImgURL;
                result.screenShotsHeight = screenShotsHeight;
                result.screenShotsWidth = screenShotsWidth;
                result.rating = rating;
                result.action = action;
                OnNativeAdRequestSucceeded(this, result);
            }
		}
		
		void INativeAdEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log("NativeAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

            /* Invoke - OnNativeAdRequestFailed */
            if (OnNativeAdRequestFailed != null)
            {
            	ErrorResult result = new ErrorResult();
   				result.errorCode = errorCode;
    			result.errorMessage = errorMessage;

                OnNativeAdRequestFailed(this, result);
            }
		}

		public void loadAd(){
			nativeAdPlugin.loadAd();
		}

		public void destroyAd(){
			nativeAdPlugin.destroyAd();
		}

		/// <summary>
		/// Returns the string Java gives back, converted by AndroidJavaObject.Call&lt;string&gt;;
		/// its format is decided on the Java side.
		/// </summary>
		public string getNativeAdContents(){
			return nativeAdPlugin.getNativeAdContents();
		}

		public string getNativeAdImpressionURL(){
			return nativeAdPlugin.getNativeAdImpressionURL();
		}

		public string getNativeAdClickURL(){
			return nativeAdPlugin.getNativeAdClickURL();
		}

		public void impressionAction()
		{
			nativeAdPlugin.impressionAction();
		}

		public void clickAction()
		{
			nativeAdPlugin.clickAction();
		}
		#endregion
	}
	
}
