/*
 * Creates the Java interstitial object, bound to Unity's current activity and a new callback proxy
 * around the given listener. It then forwards show requests with the spot key to the Java
 * showInterstitialAd method.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Interstitial
{
	  internal class InterstitialPlugin
	  {
		private AndroidJavaObject interstitialAd;

        #region Constructor
		public InterstitialPlugin(IEventCallbackListener listener)
	    {
	        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject currentActivityObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
	        interstitialAd = new AndroidJavaObject("com.prirelin.displayad.unity.DraraVoUnityInterstitial", currentActivityObj, new InterstitialEventCallbackListener(listener));
	    }

	    #endregion

	    public void showInterstitialAd(string spotkey)
	    {
	        interstitialAd.Call ("showInterstitialAd", spotkey);
	    }

	  }
	
}
