namespace ValtaNix.AuthServer.PROTOCOL
{
    // Tells the auth server the client is done with it (a header only, no body).
    public struct SU_Auth_End_NFY
    {
    }
}
