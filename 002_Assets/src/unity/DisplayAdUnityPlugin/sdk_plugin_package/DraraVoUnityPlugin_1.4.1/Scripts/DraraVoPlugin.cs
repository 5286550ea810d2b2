/*
 * Static entry point to the Java-side ad SDK class. init creates that class handle and a
 * persistent host GameObject, and every other static method forwards straight to a Java static
 * method of the same name. The MonoBehaviour part keeps only the first instance alive across scene
 * loads. It also exposes methods taking a string argument that relay button and ending-ad results
 * to the static delegates. init must run before any other static call, since the Java class handle
 * is only assigned there.
 */
using UnityEngine;

namespace DraraVo
{
	public class DraraVoPlugin : MonoBehaviour
	{
		public delegate void onBtnClickListener(bool finish);

		public static onEndingAdShowed OnEndingAdShowed;
		public static onEndingAdFailedToShow OnEndingAdFailedToShow;

		public delegate void onEndingAdFailedToShow();
		public delegate void onEndingAdShowed();

		private static DraraVoPlugin draraVoPluginInstance;

		private static AndroidJavaClass draraVoPluginClass;

		public static onBtnClickListener OnBtnClickListener = null;

		/// <summary>
		/// Counts every DraraVoPlugin that has run Awake in the process; it is never decremented,
		/// so only the first one ever gets index 0.
		/// </summary>
		private static int numOfObject = 0;
		private int currentObjectIndex;

		private void Awake()
		{
			currentObjectIndex = numOfObject;
			numOfObject++;
			
			// The first instance to wake gets 0 and is kept alive across scene loads; a second
			// gets 1 and its whole GameObject is destroyed.
			if (currentObjectIndex == 0)
			{
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		public static void init()
		{
			init(false, false);
		}

		public static void init(bool isTestMode, bool enableDetailLog)
		{
			// If the _instance reference has not been set yet...
			if (draraVoPluginInstance == null)
			{
				// Create a game object programmatically and attach an DraraVoPlugin
				GameObject obj = new GameObject("DraraVoPlugin");
				// AddComponent runs Awake at once, which takes the next index from the counter
				// above.
				draraVoPluginInstance = obj.AddComponent<DraraVoPlugin>();
			}
			
			if (draraVoPluginClass == null)
			{
			    Debug.Log ("draraVoPluginClass Create!!!");
			    draraVoPluginClass = new AndroidJavaClass("com.prirelin.displayad.unity.DraraVoUnity");
			}
			else
			{
			    Debug.Log ("draraVoPluginClass Already Created!!!");
			}
				
		    Debug.Log ("draraVoPluginClass Call init(isTestMode, enableDetailLog)!!!");
		    // This runs on every call, even when the handle already existed, so each init call
		    // repeats the Java init with the flags given.
		    draraVoPluginClass.CallStatic ("init", isTestMode, enableDetailLog);
		}
		
		public static void destroy()
        {
            Debug.Log ("draraVoPluginClass Call destroy!!!");
            // Like the static methods below, this needs an earlier init; otherwise
            // draraVoPluginClass is still null.
            draraVoPluginClass.CallStatic ("destroy");
        }

		public static void loadEndingAd(string spotKey)
		{
			Debug.Log ("draraVoPluginClass Call loadEndingAd!!!");
			draraVoPluginClass.CallStatic("loadEndingAd", spotKey);
		}
		public static void showEndingAd(string spotKey)
		{
			Debug.Log ("draraVoPluginClass Call showEndingAd!!!");
			draraVoPluginClass.CallStatic("showEndingAd", spotKey);
		}

		public static void showEndingAd(string spotKey, bool hideEndingAdNormalPopup)
		{
			Debug.Log ("draraVoPluginClass Call showEndingAd!!!");
			draraVoPluginClass.CallStatic("showEndingAd", spotKey, hideEndingAdNormalPopup);
		}

		public static void setRefreshTime(int seconds)
		{
			Debug.Log ("draraVoPluginClass Call setRefreshTime!!!");
			draraVoPluginClass.CallStatic("setRefreshTime", seconds);
		}

		public static void setLocation(double latitude, double longitude)
		{
			Debug.Log ("draraVoPluginClass Call setLocation!!!");
			draraVoPluginClass.CallStatic("setLocation", latitude, longitude);
		}

		public static void setEndingAdEventCallbackListener(string spotKey)
		{
			Debug.Log ("draraVoPluginClass Call setEndingAdEventCallbackListener !!!");
			draraVoPluginClass.CallStatic("setEndingAdEventCallbackListener", spotKey);
		}

		public static void setEndingAdResultCallbackListener(string spotKey)
		{
			Debug.Log ("draraVoPluginClass Call setEndingAdResultCallbackListener !!!");
			draraVoPluginClass.CallStatic("setEndingAdResultCallbackListener", spotKey);
		}

		public void OnBtnClickListenerForUnity(string finish)
		{
			Debug.Log ("draraVoPluginClass Call OnBtnClickListenerForUnity !!!");
			if(OnBtnClickListener != null){
				// Only the exact, case-sensitive text "true" yields true; any other string,
				// including "True", yields false.
				if(finish.Equals("true")){
					OnBtnClickListener(true);
				}else{
					OnBtnClickListener(false);
				}
			}
		}

		public void OnEndingAdShowedForUnity(string result)
		{
			Debug.Log ("draraVoPluginClass Call OnEndingAdShowedForUnity !!!");
			if(OnEndingAdShowed != null){
				OnEndingAdShowed();
			}
		}

		public void OnEndingAdFailedToShowForUnity(string result)
		{
			Debug.Log ("draraVoPluginClass Call OnEndingAdFailedToShowForUnity !!!");
			if(OnEndingAdFailedToShow != null){
				OnEndingAdFailedToShow();
			}
		}
	}
}
