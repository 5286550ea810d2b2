namespace Teldetec
{
    // Sub result of the guild create answer: IS_GRADE when the user's grade does not meet the create condition.
    public enum eGUILD_CREATE
    {
        OK = 0,
        /// <summary>
        /// IS_GRADE is 1 from its place after OK; inserting a member shifts it.
        /// </summary>
        IS_GRADE,
    }
}
