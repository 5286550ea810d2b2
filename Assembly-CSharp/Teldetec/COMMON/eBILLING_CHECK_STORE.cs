namespace Teldetec.COMMON
{
    // The store a purchase went through, as the server checks its receipt.
    public enum eBILLING_CHECK_STORE
    {
        STORECHK_GOOGLE = 0,
    }
}
