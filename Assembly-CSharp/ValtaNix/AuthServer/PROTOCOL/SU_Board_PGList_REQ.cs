namespace ValtaNix.AuthServer.PROTOCOL
{
    // Asks the auth server for the notice/web view board list (a header only, no body).
    public struct SU_Board_PGList_REQ
    {
    }
}
