using System;
using UnityEngine;

// What platform and build the client runs as, its addresses, and the native operations of
// the device (TsPlatform.Operator: dialogs, toasts, movies, local pushes, device IDs).
public static class TsPlatform
{
	public enum eBuildType
	{
		DEFAULT,
		DEVELOP,
		DEVELOP_OPTIMIZATION,
		INNER,
		QA,
		CHECK,
		CBT,
		LIVE,
		Client,
		External,
		Demo,
		ANDROID_GOOGLE,
		ANDROID_GOOGLE_ONESTORE,
		ONESTORE,
		PELLADEX,
		PELLADEXDEV,
	}

	public static eBuildType BuildType = eBuildType.DEVELOP;

	public static string VersionInfo = "1.0.0";
	public static string BundleIdentifier = "com.teldetec.client";

	// The game server and the patch server; a run on this machine points both here.
	public static string ServerIP = "127.0.0.1";
	public static string ServerReview = "127.0.0.1";
	public static string ResourceAddress = "http://127.0.0.1/patch/";
	public static string ReviewResourceAddress = "http://127.0.0.1/patch_review/";

	public static bool IsAppStart;
	public static bool CheckAutoLogin;
	public static bool IsPlayMovie;

	public static bool IsEditor { get { return Application.isEditor; } }
	public static bool IsAndroid { get { return Application.platform == RuntimePlatform.Android; } }
	public static bool IsIPhone { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
	public static bool IsWeb { get { return Application.platform == RuntimePlatform.WindowsWebPlayer; } }
	public static bool IsMobile { get { return IsAndroid || IsIPhone; } }

	public static bool IsIPad()
	{
		return IsIPhone && SystemInfo.deviceModel.StartsWith("iPad");
	}

	// Development builds skip the app version check and the network check of the start.
	public static bool IsDev()
	{
		switch (BuildType)
		{
			case eBuildType.DEFAULT:
			case eBuildType.DEVELOP:
			case eBuildType.DEVELOP_OPTIMIZATION:
			case eBuildType.INNER:
			case eBuildType.QA:
			case eBuildType.PELLADEXDEV:
				return true;
		}
		return false;
	}

	// Suffix of the asset bundles built for this platform (UI images, icons).
	public static string GetPlatformPostfix()
	{
		if (IsAndroid)
			return "_android";
		if (IsIPhone)
			return "_ios";
		return "_pc";
	}

	// Suffix of the map bundles built for this platform.
	public static string GetPlatformfix()
	{
		if (IsAndroid)
			return "_aos";
		if (IsIPhone)
			return "_ios";
		return "_win";
	}

	// Suffix of the character model bundles ("<model>_mobile<fix>.assetbundle").
	public static string GetPlatformfixByLeader()
	{
		return GetPlatformfix();
	}

	public static PlatformOperator Operator = new PlatformOperator();

	// The native side of the device. On a desktop run there is no device: the network is taken
	// as up, dialogs and toasts go to the log, and URLs open through Application.OpenURL.
	public class PlatformOperator
	{
		bool _bLocalPush = true;

		public bool IsConnetInternet() { return Application.internetReachability != NetworkReachability.NotReachable; }
		public bool IsWifiConnect() { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }

		public void ShowCircleProgreesDlg(bool bCancelable) { Debug.Log("[Platform] progress dialog shown"); }
		public void DismissCircleProgreesDlg() { }
		public void ShowToastMessage(string message) { Debug.Log("[Platform] toast: " + message); }
		public void DismissToast() { }
		public void DismissText() { }
		public void DismissMovie() { IsPlayMovie = false; }
		public void DismissMovieButton() { }

		public void PlayNextMovieURL(string path, bool bSkip, string text)
		{
			Debug.Log("[Platform] movie: " + path);
		}

		public void OpenURL(string url, string title, bool a = false, bool b = false, bool c = false, bool d = false)
		{
			Application.OpenURL(url);
		}

		public void ConnectGooglePlay(string url) { Application.OpenURL(url); }

		public void EnableLocalPush(bool enable) { _bLocalPush = enable; }

		public void SendLocalPush(int id, long remainSec, string text)
		{
			if (_bLocalPush)
				Debug.Log(string.Format("[Platform] local push {0} in {1}s: {2}", id, remainSec, text));
		}

		public void CancelLocalPush(int id) { }

		public string GetMobileDeviceId() { return SystemInfo.deviceUniqueIdentifier; }
		public string GetDeviceToken() { return string.Empty; }
		public string GetAppSignature() { return string.Empty; }
		public string GetSecondAppSignature() { return string.Empty; }
	}
}
