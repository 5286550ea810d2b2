namespace EventTriggerSystem
{
    /// <summary>
    /// A condition of a trigger. The trigger joins its states with the operations (AND, OR, brackets)
    /// and runs only while the joined condition verifies.
    /// </summary>
    public abstract class State : EventTriggerItem
    {
        protected State()
            : base()
        {
        }

        public abstract bool Verify();
    }
}
