/*
 * Holds the PID error check item and eight per-loop items for one ErrorWatchSystem. The check item
 * uses the PIDError kind; loop items 0 to 7 use PIDLoopError, which ErrorWatchItem maps to the
 * words SD580 to SD587 once initialized. Count and the indexer cover only the loop items, and
 * ErrorWatchSystem.Initialize reads ErrorCheck and Items separately.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Errors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Errors
{
    public class PIDError : IPIDError, IQList<IErrorWatchItem>
    {
        private ErrorWatchSystem parent;
        private ErrorWatchItem errorcheck;
        private List<ErrorWatchItem> items;

        public PIDError(ErrorWatchSystem _parent)
        {
            this.parent = _parent;
            // The check item uses the PIDError kind, so it maps to SM423 and ignores
            // the id 0.
            this.errorcheck = new ErrorWatchItem(this.parent, Enum_ErrorWatchItem.PIDError, 0);
            this.items = new List<ErrorWatchItem>();
            // Loop ids run 0 to 7 and match each item's position in Items.
            for (int i = 0; i < 8; i++)
                this.items.Add(new ErrorWatchItem(this.parent, Enum_ErrorWatchItem.PIDLoopError, i));
        }
        public ErrorWatchSystem Parent
        {
            get
            {
                return this.parent;
            }
        }

        // --- --- --- インターフェースの実装

        IErrorWatchSystem IPIDError.Parent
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

        public IList<ErrorWatchItem> Items
        {
            get
            {
                return this.items;
            }
        }

        // --- ---

        public int Count
        {
            get
            {
                // Counts every loop item in the list (8 as built), not only those in error, unlike
                // SystemError.Count.
                return this.items.Count();
            }
        }

        public IErrorWatchItem this[int id]
        {
            get
            {
                // Out-of-range ids return null; the check item cannot be reached through this
                // indexer.
                if (id < 0 || id >= this.Count)
                    return null;
                else
                    return this.items[id];
            }
        }

        // --- --- ---

        public IEnumerable<IErrorWatchItem> GetErrors()
        {
            return new List<IErrorWatchItem>();
        }
    }
}
