// Stand-in for the YUI sign-in SDK (guest, Google, Facebook, ONE store accounts): no sign-in service is reachable
// here, so a platform login answers through the failed callback; the guest account and the last kind used are kept.
using System;
using UnityEngine;

public partial class YUI
{
    public enum eAUTHTYPE
    {
        eAUTHTYPE_NONE = 0,
        eAUTHTYPE_GUEST,
        eAUTHTYPE_GOOGLE,
        eAUTHTYPE_FACEBOOK,
        eAUTHTYPE_ONESTORE,
    }

    public const string LAST_AUTH_KEY = "YUI_LAST_AUTHTYPE";

    // One sign-in platform of the SDK.
    public partial class Platform
    {
        private YUI _owner;
        private eAUTHTYPE _type;

        public Platform(YUI owner, eAUTHTYPE type)
        {
            _owner = owner;
            _type = type;
        }

        public void Login() { _owner.AuthFailed(_type); }
        public void Login_GPGS() { _owner.AuthFailed(_type); }
        public string GetUserID() { return string.Empty; }
        public void SetAchievements(string achieveID) { }
        public void ShowAchievements() { }
    }

    private static YUI _instance = null;
    public static YUI Instance
    {
        get
        {
            if (_instance == null)
                _instance = new YUI();
            return _instance;
        }
    }

    private Action<int> _authSuccess = null;
    private Action<int> _authFailed = null;
    private int _authSuccessParam = 0;
    private int _authFailedParam = 0;

    public Platform Google;
    public Platform Facebook;

    public YUI()
    {
        Google = new Platform(this, eAUTHTYPE.eAUTHTYPE_GOOGLE);
        Facebook = new Platform(this, eAUTHTYPE.eAUTHTYPE_FACEBOOK);
    }

    public void RegistAuthSuccessCallback(Action<int> callback, int param = 0)
    {
        _authSuccess = callback;
        _authSuccessParam = param;
    }

    public void RegistAuthFailedCallback(Action<int> callback, int param = 0)
    {
        _authFailed = callback;
        _authFailedParam = param;
    }

    internal void AuthFailed(eAUTHTYPE type)
    {
        Debug.Log("YUI: no sign-in service for " + type);
        if (_authFailed != null)
            _authFailed(_authFailedParam);
    }

    public eAUTHTYPE GetLastAuthType()
    {
        return (eAUTHTYPE)PlayerPrefs.GetInt(LAST_AUTH_KEY, (int)eAUTHTYPE.eAUTHTYPE_NONE);
    }

    public void SetLastAuthType_Guest()
    {
        PlayerPrefs.SetInt(LAST_AUTH_KEY, (int)eAUTHTYPE.eAUTHTYPE_GUEST);
    }

    public void Logout()
    {
        PlayerPrefs.DeleteKey(LAST_AUTH_KEY);
    }

    public string GetCountryCode()
    {
        return "KR";
    }
}
