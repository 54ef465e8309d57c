/*
 * Ties one role tag (Enable, Index or Code) to the value store it reads and keeps a back-reference
 * to the owning ErrorWatchItem. ErrorWatchItem.Initialize creates these with a store fetched from
 * the value system; parent, tag and store are fixed at construction.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Errors;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Errors
{
    /**
     * Implementationクラス。
     * */
    public class ErrorWatchValue : IErrorWatchValue, IMonitorViewportElement
    {
        private ErrorWatchItem parent;
        private Enum_ErrorWatchValue e;
        private IValStore store;
        /// <summary>
        /// Starts at 0 and changes only through the Tick setter, which stores any value as given.
        /// </summary>
        private int tick;

        public ErrorWatchValue(ErrorWatchItem _parent, Enum_ErrorWatchValue _e, IValStore _store)
        {
            this.parent = _parent;
            this.e = _e;
            this.store = _store;
        }
        public ErrorWatchItem Parent
        {
            get
            {
                return this.parent;
            }
        }

        // インターフェースの実装

        IErrorWatchItem IErrorWatchValue.Parent
        {
            get
            {
                return this.parent;
            }
        }

        public Enum_ErrorWatchValue E
        {
            get
            {
                return this.e;
            }
        }

        public IValStore Store
        {
            get
            {
                return store;
            }
        }

        public int Tick
        {
            get
            {
                return tick;
            }
            set
            {
                tick = value;
            }
        }
    }
}
