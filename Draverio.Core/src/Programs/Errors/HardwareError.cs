/*
 * Groups the hardware error items of an ErrorWatchSystem behind a back-reference and a list. The
 * list starts empty and Errors returns it live, so whatever a caller adds is what
 * ErrorWatchSystem.Initialize later copies into its flat list.
 */
using Draverio.Common.Programs.Errors;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Errors
{
    public class HardwareError : IHardwareError
    {
        private ErrorWatchSystem parent;
        private List<ErrorWatchItem> errors;

        public HardwareError(ErrorWatchSystem _parent)
        {
            this.parent = _parent;
            this.errors = new List<ErrorWatchItem>();
        }
        public ErrorWatchSystem Parent
        {
            get
            {
                return this.parent;
            }
        }

        // --- --- --- インターフェースの実装

        IErrorWatchSystem IHardwareError.Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IList<ErrorWatchItem> Errors
        {
            get
            {
                return this.errors;
            }
        }
    }
}
