namespace Teldetec.COMMON
{
    // What a GS_BILLING_ITEM_RECODE_REQ records on the server.
    public enum eBILLING_RECORDING_TYPE
    {
        CASH_BUY_RESULT = 0,
    }
}
