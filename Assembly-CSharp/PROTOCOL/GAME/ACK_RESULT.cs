namespace PROTOCOL.GAME
{
    // Results the login server answers a login or account creation with.
    public enum ACK_RESULT
    {
        USER_LOGIN_SUCCESS = 0,
        USER_LOGIN_CREATE_USER_SUCCESS,
        USER_LOGIN_DUPLICATE_SAME_NAME,
        USER_LOGIN_CREATE_USER_ID_HAVE_SPACEBAR,
        USER_LOGIN_GUEST_LIMIT,
        USER_LOGIN_Login_AUTHKEY_EXPIRED,
        USER_LOGIN_Login_impossible_auth_type,
        USER_LOGIN_Login_restrict_Ban_user,
        USER_LOGIN_Login_restrict_delete_user,
        USER_LOGIN_SERVER_MAINTENANCE,
    }
}
