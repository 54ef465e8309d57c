/*
 * Wraps a ladder value as a sortable address that prints the name shown by the value's store. Once
 * the null cases are settled, ordering defers to the value's own comparison. After Dispose, the
 * address prints null and sorts as empty.
 */
using System;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.Values
{
    public class InteractionAddress : IInteractionAddress
    {
        private LadVal ladval;

        public InteractionAddress(LadVal _ladval)
        {
            ladval = _ladval;
        }

        public void Dispose()
        {
            ladval = null;
        }

        public override string ToString()
        {
            return ladval?.Store?.ShowName;
        }

        /// <summary>
        /// A null argument sorts before this address. An address with no value sorts before one
        /// with a value, and two empty addresses are equal.
        /// </summary>
        public int CompareTo(IInteractionAddress that)
        {
            if (that == null)
            {
                return 1;
            }
            if (ladval == null && that.LadVal == null)
            {
                return 0;
            }
            if (ladval == null && that.LadVal != null)
            {
                return -1;
            }
            if (ladval != null && that.LadVal == null)
            {
                return 1;
            }
            return ladval.CompareTo(that.LadVal);
        }
        /// <summary>
        /// Objects that are not addresses become null through the cast, so they get 1.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as IInteractionAddress);
        }

        public LadVal LadVal
        {
            get
            {
                return ladval;
            }
        }

        ILadVal IInteractionAddress.LadVal
        {
            get
            {
                return LadVal;
            }
        }
    }
}
