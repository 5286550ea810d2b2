/*
 * AndroidJavaProxy for the shared Java callback interface, which Java invokes by method name on
 * behalf of an interstitial. Each of its three callbacks logs and then passes the call on to the
 * wrapped IEventCallbackListener. The method names and parameter lists must stay in step with the
 * Java interface.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Interstitial
{
	internal class InterstitialEventCallbackListener : AndroidJavaProxy
	{
	#region Public const variables
	  /// <summary>
	  /// Same Java interface name as the banner and popup proxies, so all three share one callback
	  /// shape.
	  /// </summary>
	  public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.unity.DraraVoUnityCallbackListener";
	#endregion
	#region Private member variables
		IEventCallbackListener listener;
	#endregion
	#region IJavaObject implementation
	internal InterstitialEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
	{
		this.listener = listener;
	}
	#endregion
	#region IGAHandlerManager implementation
		private void AdLoadSuccess()
		{
		    Debug.Log("InterstitialEventCallbackListener : AdLoadSuccess");

		    if (listener != null)
		    {
		        listener.AdLoadSuccess();
		    }
		}
		
		private void AdLoadFailed(int errorCode, string errorMessage)
		{
		    Debug.Log("InterstitialEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

		    if (listener != null)
		    {
				listener.AdLoadFailed(errorCode, errorMessage);
		    }
		}

		private void AdClose()
		{
		    Debug.Log("InterstitialEventCallbackListener : AdClose");
			listener.AdClose();
		}
	#endregion
	}
	
}
