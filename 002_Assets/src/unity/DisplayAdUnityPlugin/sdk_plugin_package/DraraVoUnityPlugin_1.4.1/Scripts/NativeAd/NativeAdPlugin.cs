/*
 * Owns the Java native ad object, created with Unity's current activity and a
 * NativeAdEventCallbackListener around the given listener. It maps each method to the Java method
 * of the same name. NativeAd calls create with the spot key right after construction, and later
 * calls pass no key. The three getters return the Java String results converted to C# strings.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.NativeAd
{
    internal class NativeAdPlugin
    {
		
		#region Private member variables
		private AndroidJavaObject nativeAd;
		#endregion
		
        #region Constructor
		public NativeAdPlugin(INativeAdEventCallbackListener listener)
		{
		    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		    AndroidJavaObject currentActivityObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
		    nativeAd = new AndroidJavaObject("com.prirelin.nativead.unity.SolmemexNativeAdUnity", currentActivityObj, new NativeAdEventCallbackListener(listener));
		 }
        #endregion
		
		public void create(string spotkey){
			nativeAd.Call("create", spotkey);
		}

		public void loadAd(){
			nativeAd.Call("loadAd");
		}

		public void destroyAd(){
			nativeAd.Call("destroyAd");
		}

		public string getNativeAdContents(){
			string stringFromJava = nativeAd.Call<string>("getNativeAdContents");
			return stringFromJava;
		}

		public string getNativeAdImpressionURL(){
			string stringFromJava = nativeAd.Call<string>("getNativeAdImpressionURL");
			return stringFromJava;
		}

		public string getNativeAdClickURL(){
			string stringFromJava = nativeAd.Call<string>("getNativeAdClickURL");
			return stringFromJava;
		}

		public void impressionAction(){
			nativeAd.Call("impressionAction");
		}

		public void clickAction(){
			nativeAd.Call("clickAction");
		}

      }
  
}
