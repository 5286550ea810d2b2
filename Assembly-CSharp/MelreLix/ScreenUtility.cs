using UnityEngine;

namespace MelreLix
{
    // Screen helpers of the client: fade in/out through the FADE_INOUT form, textures from files onto UI textures,
    // child and layer lookups, and moving points between the world, the screen and the UI root.
    public static class ScreenUtility
    {
        public const string FADE_FORM = "FADE_INOUT";
        public const float UI_HEIGHT = 720f;

        private static bool _bLobbyNight = false;

        // The lobby shows its night map (set with the lobby map's file name).
        public static bool IsLobbyNight { get { return _bLobbyNight; } }

        public static string ChangeLobbyMapFileName(string strFileName)
        {
            if (string.IsNullOrEmpty(strFileName))
                return strFileName;
            _bLobbyNight = strFileName.ToLower().Contains("night");
            return strFileName;
        }

        public static void FadeIn(float fDuration, float fDelay = 0f, UIFadeIO.CallBack callback = null)
        {
            UIFadeIO fade = UIFormManager.Instance.OpenUIForm<UIFadeIO>(FADE_FORM);
            if (fade != null)
                fade.FadeIn(fDuration, fDelay, callback);
        }

        public static void FadeIn(float fDuration, UIFadeIO.CallBack callback)
        {
            FadeIn(fDuration, 0f, callback);
        }

        public static void FadeOut(float fDuration = 0.5f, UIFadeIO.CallBack callback = null)
        {
            UIFadeIO fade = UIFormManager.Instance.OpenUIForm<UIFadeIO>(FADE_FORM);
            if (fade != null)
                fade.FadeOut(fDuration, callback);
        }

        // Loads the texture of that file; puts it on the UI texture and/or hands it to the callback.
        public static Texture2D GetTextureAtFile(string strPath, UITexture uiTexture, TsBundle.PostProcPerItem callback = null)
        {
            if (string.IsNullOrEmpty(strPath))
                return null;

            string strResPath = strPath;
            int iExt = strResPath.LastIndexOf('.');
            if (iExt > strResPath.LastIndexOf('/'))
                strResPath = strResPath.Substring(0, iExt);

            Texture2D texture = Resources.Load(strResPath, typeof(Texture2D)) as Texture2D;
            if (uiTexture != null && texture != null)
                uiTexture.mainTexture = texture;
            TsBundle.WWWItem item = new TsBundle.WWWItem(strPath, null);
            item.SetItemType(TsBundle.ItemType.USER_ASSETB);
            item.SetCallback(callback, uiTexture);
            item.Complete(null, null, texture);
            return texture;
        }

        // The descendant of that name (depth first), or null.
        public static Transform GetChild(Transform trParent, string strName)
        {
            if (trParent == null)
                return null;
            for (int i = 0; i < trParent.childCount; i++)
            {
                Transform child = trParent.GetChild(i);
                if (child.name == strName)
                    return child;
                Transform found = GetChild(child, strName);
                if (found != null)
                    return found;
            }
            // not among the children: Find, which gives the named part of art not loaded (a blank placeholder)
            return trParent.Find(strName);
        }

        public static void ChangeLayerWithAllChildren(this Transform tr, int iLayer)
        {
            if (tr == null)
                return;
            tr.gameObject.layer = iLayer;
            for (int i = 0; i < tr.childCount; i++)
                ChangeLayerWithAllChildren(tr.GetChild(i), iLayer);
        }

        // Screen point to UI root point (the root is UI_HEIGHT high, centred).
        public static Vector3 ScreenToUI(Vector3 vScreen)
        {
            float fScale = UI_HEIGHT / Mathf.Max(1, Screen.height);
            return new Vector3((vScreen.x - Screen.width * 0.5f) * fScale, (vScreen.y - Screen.height * 0.5f) * fScale, 0f);
        }

        public static Vector3 WorldToUIPos(Vector3 vWorld)
        {
            Camera camera = Camera.main;
            if (camera == null)
                return Vector3.zero;
            return ScreenToUI(camera.WorldToScreenPoint(vWorld));
        }

        // The touch point kept inside the screen.
        public static Vector3 PosReviseScreen(Vector3 vScreen)
        {
            return new Vector3(Mathf.Clamp(vScreen.x, 0f, Screen.width), Mathf.Clamp(vScreen.y, 0f, Screen.height), vScreen.z);
        }

        // Whether the touch fell on the portraits on the left of the screen.
        public static bool CheckPortraitUI(Vector3 vScreen)
        {
            return ScreenToUI(vScreen).x <= -(UI_HEIGHT * Screen.width / Mathf.Max(1, Screen.height)) * 0.5f + 300f;
        }

        // Whether the world point shows on screen with that margin (pixels).
        public static bool CheckInScreen(Vector3 vWorld, float fMargin)
        {
            Camera camera = Camera.main;
            if (camera == null)
                return false;
            Vector3 vScreen = camera.WorldToScreenPoint(vWorld);
            return vScreen.z > 0f && vScreen.x >= -fMargin && vScreen.x <= Screen.width + fMargin && vScreen.y >= -fMargin && vScreen.y <= Screen.height + fMargin;
        }

        // The world point moved to the nearest place that shows on screen with that margin.
        public static Vector3 CheckInScreenA(Vector3 vWorld, float fMargin)
        {
            Camera camera = Camera.main;
            if (camera == null)
                return vWorld;
            Vector3 vScreen = camera.WorldToScreenPoint(vWorld);
            vScreen.x = Mathf.Clamp(vScreen.x, fMargin, Screen.width - fMargin);
            vScreen.y = Mathf.Clamp(vScreen.y, fMargin, Screen.height - fMargin);
            return camera.ScreenToWorldPoint(vScreen);
        }

        public static void SetWarningAlramInvoking()
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "WARNING", "ALARM", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
    }
}
