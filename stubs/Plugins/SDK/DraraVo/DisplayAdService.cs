// Stand-in for the DraraVo display-ad service (its Android classes): ads load at once and close when shown.
using System.Collections.Generic;
using UnityEngine;

namespace DraraVo.StandIn
{
    /// <summary>com.unity3d.player.UnityPlayer: the current activity the ad views are made in.</summary>
    internal class UnityPlayerStandIn : AndroidJavaStandIn
    {
        AndroidJavaObject activity;
        public override string ClassName { get { return "com.unity3d.player.UnityPlayer"; } }
        public override object GetStatic(string fieldName)
        {
            // Other fields give null here, while Unity throws an AndroidJavaException for a field
            // the Java class lacks.
            if (fieldName != "currentActivity")
                return null;
            if (activity == null)
                activity = new AndroidJavaObject("android.app.Activity");
            return activity;
        }
    }

    /// <summary>The service of the plugin: init, and the ending ad that answers through the DraraVoPlugin object.</summary>
    internal class DraraVoUnityStandIn : AndroidJavaStandIn
    {
        bool initialized;
        readonly HashSet<string> loadedEndingAds = new HashSet<string>();
        public override string ClassName { get { return "com.prirelin.displayad.unity.DraraVoUnity"; } }

        public override object CallStatic(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "init": initialized = true; break;
                case "destroy": initialized = false; loadedEndingAds.Clear(); break;
                case "loadEndingAd": if (initialized) loadedEndingAds.Add((string)args[0]); break;
                case "showEndingAd":
                    {
                        GameObject plugin = GameObject.Find("DraraVoPlugin");
                        if (plugin == null)
                            break;
                        bool shown = initialized && loadedEndingAds.Remove((string)args[0]);
                        plugin.SendMessage(shown ? "OnEndingAdShowedForUnity" : "OnEndingAdFailedToShowForUnity", shown ? "true" : "false", SendMessageOptions.DontRequireReceiver);
                        break;
                    }
            }
            return null;
        }
    }

    /// <summary>An ad object of the service: made with (activity, callback proxy); showing it loads it, then it closes.</summary>
    internal abstract class AdViewStandIn : AndroidJavaStandIn
    {
        internal class View
        {
            public AndroidJavaProxy listener;
            public bool visible;
        }

        public override object Construct(object[] args)
        {
            View view = new View();
            view.listener = args != null && args.Length > 1 ? args[1] as AndroidJavaProxy : null;
            return view;
        }

        protected static void Tell(View view, string methodName, params object[] args)
        {
            if (view != null && view.listener != null)
                view.listener.Invoke(methodName, args);
        }

        /// <summary>A spot key is needed to get an ad; without one the service answers an error.</summary>
        protected static bool Load(View view, string spotKey)
        {
            if (string.IsNullOrEmpty(spotKey))
            {
                Tell(view, "AdLoadFailed", 400, "no spot key");
                return false;
            }
            Tell(view, "AdLoadSuccess");
            return true;
        }
    }

    internal class InterstitialStandIn : AdViewStandIn
    {
        public override string ClassName { get { return "com.prirelin.displayad.unity.DraraVoUnityInterstitial"; } }
        public override object Call(object javaObject, string methodName, object[] args)
        {
            View view = javaObject as View;
            if (methodName == "showInterstitialAd" && Load(view, (string)args[0]))
                Tell(view, "AdClose");
            return null;
        }
    }

    internal class PopupAdStandIn : AdViewStandIn
    {
        public override string ClassName { get { return "com.prirelin.displayad.unity.DraraVoUnityPopupAd"; } }
        public override object Call(object javaObject, string methodName, object[] args)
        {
            View view = javaObject as View;
            if (methodName == "showPopupAd" && Load(view, (string)args[0]))
                Tell(view, "AdClose");
            return null;
        }
    }

    internal class BannerStandIn : AdViewStandIn
    {
        public override string ClassName { get { return "com.prirelin.displayad.unity.DraraVoUnityBanner"; } }
        public override object Call(object javaObject, string methodName, object[] args)
        {
            View view = javaObject as View;
            switch (methodName)
            {
                case "startBannerAd": view.visible = Load(view, args != null && args.Length > 0 ? args[0] as string : null); break;
                case "stopBannerAd": view.visible = false; Tell(view, "AdClose"); break;
                case "setVisibility": view.visible = args != null && args.Length > 0 && args[0] is bool && (bool)args[0]; break;
            }
            return null;
        }
    }

    internal class NativeAdStandIn : AdViewStandIn
    {
        internal class NativeView : View
        {
            public string spotKey;
            public bool loaded;
        }

        public override string ClassName { get { return "com.prirelin.nativead.unity.SolmemexNativeAdUnity"; } }

        public override object Construct(object[] args)
        {
            NativeView view = new NativeView();
            view.listener = args != null && args.Length > 1 ? args[1] as AndroidJavaProxy : null;
            return view;
        }

        public override object Call(object javaObject, string methodName, object[] args)
        {
            NativeView view = javaObject as NativeView;
            switch (methodName)
            {
                case "create": view.spotKey = (string)args[0]; break;
                case "loadAd":
                    if (string.IsNullOrEmpty(view.spotKey))
                        Tell(view, "AdLoadFailed", 400, "no spot key");
                    else
                    {
                        view.loaded = true;
                        Tell(view, "AdLoadSuccess", "Ad", "icon.png", 64, 64, "summary", "detail", "shot.png", 320, 480, "4.5", "Install");
                    }
                    break;
                case "destroyAd": view.loaded = false; break;
                case "getNativeAdContents": return view.loaded ? "{\"title\":\"Ad\"}" : string.Empty;
                case "getNativeAdImpressionURL": return view.loaded ? "http://127.0.0.1/impression" : string.Empty;
                case "getNativeAdClickURL": return view.loaded ? "http://127.0.0.1/click" : string.Empty;
            }
            return null;
        }
    }
}
