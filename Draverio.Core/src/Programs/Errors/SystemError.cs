/*
 * Holds the system error check item and six message items, and presents the messages as a list of
 * strings with only the entries in error. An item counts as in error when the first store in its
 * values reads a nonzero integer. Count and the string indexer therefore need each message item to
 * have at least one value, since ErrorWatchItem's indexer gives null on an empty list. IsError is
 * taken from the check item.
 */
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Errors;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Errors
{
    public class SystemError : ISystemError, IQList<string>
    {
        private ErrorWatchSystem parent;
        private ErrorWatchItem errorcheck;
        private List<ErrorWatchItem> errors;

        public SystemError(ErrorWatchSystem _parent)
        {
            this.parent = _parent;
            this.errorcheck = new ErrorWatchItem(this.parent, Enum_ErrorWatchItem.SystemError, 0);
            this.errors = new List<ErrorWatchItem>();
            // Message ids 0 to 5 map to the words SD0 to SD5 in ErrorWatchItem.
            for (int i = 0; i < 6; i++)
                this.errors.Add(new ErrorWatchItem(this.parent, Enum_ErrorWatchItem.SystemErrorMessage, i));
        }
        public ErrorWatchSystem Parent
        {
            get
            {
                return this.parent;
            }
        }

        // --- --- --- インターフェースの実装

        IErrorWatchSystem ISystemError.Parent
        {
            get
            {
                return this.parent;
            }
        }

        public ErrorWatchItem ErrorCheck
        {
            get
            {
                return this.errorcheck;
            }
        }

        public IList<ErrorWatchItem> Errors
        {
            get
            {
                return this.errors;
            }
        }

        public bool IsError
        {
            get
            {
                return this.errorcheck.IsError;
            }
        }

        // --- ---

        public int Count
        {
            get
            {
                int result = 0;
                // Each call rereads the stores, so the count follows the current values.
                foreach (ErrorWatchItem i in this.errors)
                    if (i[0].Store.GetInt() != 0)
                        result++;
                return result;
            }
        }

        public string this[int id]
        {
            get
            {
                // Skips items whose first word reads 0 and returns the id-th remaining one,
                // counting from 0. With words 0, 7, 0, 3, 0, 0, Count is 2, this[0] is item 1's
                // message, this[1] is item 3's, and this[2] falls through to an empty string. A
                // negative id never reaches 0 under id--, so it also yields an empty string.
                foreach (ErrorWatchItem i in this.errors)
                    if (i[0].Store.GetInt() != 0)
                        if (id-- == 0)
                            return i.Message;
                return string.Empty;
            }
        }
    }
}
