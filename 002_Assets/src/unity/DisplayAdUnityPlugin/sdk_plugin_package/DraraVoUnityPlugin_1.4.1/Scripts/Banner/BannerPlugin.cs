/*
 * Holds the Java banner object and turns each C# call into a Java method call of the same name on
 * it. The constructor fetches Unity's current Android activity from UnityPlayer. It then builds
 * the Java banner with that activity and a new callback proxy wrapping the given listener, so
 * every later method talks to that one Java instance.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Banner
{
	  internal class BannerPlugin
	  {
	  #region Private member variables
		private AndroidJavaObject bannerAndroidObject;
	  #endregion
      #region Constructor
		public BannerPlugin(IEventCallbackListener listener)
		{
		    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		    AndroidJavaObject currentActivityObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
		    bannerAndroidObject = new AndroidJavaObject("com.prirelin.displayad.unity.DraraVoUnityBanner", currentActivityObj, new BannerEventCallbackListener(listener));
		 }
        #endregion
		
		public void createBannerView(string spotkey, int gravity)
        {
            bannerAndroidObject.Call ("create", spotkey, gravity);
        }
		
		public void startBannerAd(string spotkey)
        {
            bannerAndroidObject.Call ("startBannerAd", spotkey);
        }

		public void pauseBannerAd(string spotkey)
		{
            bannerAndroidObject.Call ("pauseBannerAd", spotkey);
        }

		public void stopBannerAd(string spotkey)
		{
            bannerAndroidObject.Call ("stopBannerAd", spotkey);
        }

		public void setVisibility(bool visible)
        {
            bannerAndroidObject.Call ("setVisibility", visible);
        }


      }

}
