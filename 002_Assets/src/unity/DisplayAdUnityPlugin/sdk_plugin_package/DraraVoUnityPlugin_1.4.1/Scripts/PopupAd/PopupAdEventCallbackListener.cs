/*
 * AndroidJavaProxy that Java calls by method name through the shared callback interface for popup
 * ads. All three callbacks log, then forward to the stored IEventCallbackListener only when it is
 * not null, so a proxy built without a listener just logs.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.PopupAd
{
	internal class PopupAdEventCallbackListener : AndroidJavaProxy
	{
	#region Public const variables
	  public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.unity.DraraVoUnityCallbackListener";
	#endregion
	#region Private member variables
		IEventCallbackListener listener;
	#endregion
	#region IJavaObject implementation
	internal PopupAdEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
	{
		this.listener = listener;
	}
	#endregion
	#region IGAHandlerManager implementation
		private void AdLoadSuccess()
		{
		    Debug.Log("PopupAdEventCallbackListener : AdLoadSuccess");

		    if (listener != null)
		    {
		        listener.AdLoadSuccess();
		    }
		}
		
		private void AdLoadFailed(int errorCode, string errorMessage)
		{
		    Debug.Log("PopupAdEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

		    if (listener != null)
		    {
				listener.AdLoadFailed(errorCode, errorMessage);
		    }
		}

		/// <summary>
		/// Forwarding the close here is what lets PopupAd raise OnPopupAdClosed.
		/// </summary>
		private void AdClose()
		{
		    Debug.Log("PopupAdEventCallbackListener : AdClose");

		    if (listener != null)
		    {
				listener.AdClose();
		    }
		}
	#endregion
	}
	
}
