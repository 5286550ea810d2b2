/// <summary>The Google sign-in an account is moved to (GS_AUTHPLATFORM_CHANGE_ACK.byAuthPlatfromType), kept in
/// PlayerPrefs "AuthType": GP the Google account the option form asks for (YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE),
/// GPGS the Google Play Games service.</summary>
public enum eGPGS_TYPE
{
	GP = 2,
	GPGS = 5,
}
