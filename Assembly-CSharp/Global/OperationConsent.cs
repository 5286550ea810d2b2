// The user's consent to the use of private information, as the server keeps it in User.byconsent
// (the approve form sends 1 when the user agrees).
public static class OperationConsent
{
    public const byte NotAgree = 0;
}
