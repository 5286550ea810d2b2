/*
 * Operators for the state-condition tree that EventTrigger builds from its state list. AND and OR
 * each verify a left and a right State, and either side may itself be an operator. A missing side
 * is skipped, so an AND with no sides verifies true and an OR with no sides verifies false. The
 * bracket types only mark grouping while the tree is built, and on their own they verify true.
 */
namespace EventTriggerSystem
{
    #region Operation

    public abstract class Operation : State
    {
        /// <summary>
        /// Filled by EventTrigger.GetStateOperation; because these are private, copying an item by
        /// its public fields leaves them empty.
        /// </summary>
        private State _lItem = null;
        private State _rItem = null;

        protected Operation()
            : base()
        {
        }

        public State lItem
        {
            get { return _lItem; }
            set { _lItem = value; }
        }

        public State rItem
        {
            get { return _rItem; }
            set { _rItem = value; }
        }

        public void Clear()
        {
            _lItem = null;
            _rItem = null;
        }

        public override bool Verify()
        {
            return true;
        }
    }

    public class Operation_AND : Operation
    {
        public Operation_AND()
            : base()
        {
        }

        public override bool Verify()
        {
            // Stops at the first failing side, so the right side is not checked once the left
            // fails.
            if (lItem != null)
            {
                if (!lItem.Verify())
                {
                    return false;
                }
            }

            if (rItem != null)
            {
                if (!rItem.Verify())
                {
                    return false;
                }
            }

            return true;
        }
    }

    public class Operation_BracketClose : Operation
    {
        public Operation_BracketClose()
            : base()
        {
        }

        public override bool Verify()
        {
            return true;
        }
    }

    public class Operation_BracketOpen : Operation
    {
        public Operation_BracketOpen()
            : base()
        {
        }

        public override bool Verify()
        {
            return true;
        }
    }

    public class Operation_OR : Operation
    {
        public Operation_OR()
            : base()
        {
        }

        public override bool Verify()
        {
            if (lItem != null)
            {
                // The right side is checked only when the left is missing or fails.
                if (lItem.Verify())
                {
                    return true;
                }
            }

            if (rItem != null)
            {
                if (rItem.Verify())
                {
                    return true;
                }
            }

            return false;
        }
    }

    #endregion
}
