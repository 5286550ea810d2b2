namespace ValtaNix.AuthServer.PROTOCOL
{
    // Keep-alive the auth connection sends when it has been idle (a header only, no body).
    public struct Heartbeat_NFY
    {
    }
}
