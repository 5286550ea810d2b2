/*
 * Proxy implementing a separate Java callback interface for native ads, whose success callback
 * carries eleven content fields rather than none. Java invokes AdLoadSuccess and AdLoadFailed by
 * name. Each logs and hands the values unchanged to the stored INativeAdEventCallbackListener, and
 * calls are only logged when that listener is null.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.NativeAd
{
      internal class NativeAdEventCallbackListener : AndroidJavaProxy
      {
      #region Public const variables
        public const string ANDROID_NATIVEAD_CALLBACK_CLASS_NAME = "com.prirelin.nativead.unity.SolmemexNativeAdUnityCallbackListener";
      #endregion
		
        #region Private member variables
        INativeAdEventCallbackListener listener;
		#endregion
		
		#region Constructor
        internal NativeAdEventCallbackListener(INativeAdEventCallbackListener listener) : base(ANDROID_NATIVEAD_CALLBACK_CLASS_NAME)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The names, types and order of these eleven parameters have to match the Java interface
        /// method for the proxy to route the call here.
        /// </summary>
        private void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action)
        {
            Debug.Log("NativeAdEventCallbackListener : AdLoadSuccess");

            if (listener != null)
            {
                listener.AdLoadSuccess(title, iconImgURL, iconHeight, iconWidth, summary_description, detail_description, screenshotsImgURL, screenShotsHeight, screenShotsWidth, rating, action);               
            }
        }
        
		private void AdLoadFailed(int errorCode, string errorMessage)
        {
            Debug.Log("NativeAdEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

            if (listener != null)
            {
            	listener.AdLoadFailed(errorCode, errorMessage);
            }
        }
        #endregion
      }
}
