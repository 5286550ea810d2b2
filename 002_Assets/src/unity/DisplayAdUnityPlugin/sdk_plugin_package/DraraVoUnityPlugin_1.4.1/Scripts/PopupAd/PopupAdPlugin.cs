/*
 * Builds the Java popup ad object from Unity's current activity and a new callback proxy for the
 * given listener. Each show request is then forwarded with its spot key to the Java showPopupAd
 * method.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	  internal class PopupAdPlugin
	  {
		private AndroidJavaObject popupAd;

        #region Constructor
		public PopupAdPlugin(IEventCallbackListener listener)
	    {
	        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject currentActivityObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
	        popupAd = new AndroidJavaObject("com.prirelin.displayad.unity.DraraVoUnityPopupAd", currentActivityObj, new PopupAdEventCallbackListener(listener));
	    }

	    #endregion

	    public void showPopupAd(string spotkey)
	    {
	        popupAd.Call ("showPopupAd", spotkey);
	    }

	  }
	
}
