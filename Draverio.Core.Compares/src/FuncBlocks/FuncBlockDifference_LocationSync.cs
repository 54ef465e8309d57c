/*
 * Keeps difference ranges in step with edits to one function block. The constructor subscribes to
 * the block's CodeChanged event, and Dispose unsubscribes and drops the block. On each change, the
 * handler collects this block's non-empty ranges from its DifferenceList. It hands them, with the
 * edit's start, count and change data, to the inherited SynchrousLocation and then raises
 * LocationChanged.
 */
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks;
using System;
using System.Linq;

namespace Draverio.Core.Compares.FuncBlocks
{
    public class FuncBlockDifference_LocationSync :
        TextDifference_LocationSync,
        IFuncBlockDifference_LocationSync,
        IDisposable
    {

        private IFuncBlock fbk = null;

        public FuncBlockDifference_LocationSync(IFuncBlock _fbk)
        {
            this.fbk = _fbk;
            if (this.fbk != null)
            {
                this.fbk.CodeChanged +=
                    this.Fbk_CodeChanged;
            }
        }

        public void Dispose()
        {
            if (this.fbk != null)
            {
                this.fbk.CodeChanged -=
                    this.Fbk_CodeChanged;
            }
            this.fbk = null;
        }

        public IFuncBlock Fbk { get { return this.fbk; } }

        private void Fbk_CodeChanged(
            object sender,
            FuncBlockChangedEventArgs e)
        {
            // Returns at once after Dispose has cleared the block, or when the block has no
            // difference list.
            if (this.fbk == null) { return; }
            if (this.fbk.DifferenceList == null) { return; }
            this.SynchrousLocation(
                this.fbk.DifferenceList?.Select(
                _diff =>
                {
                    IFuncBlockRange range = null;
                    // If a difference has this block on both sides, R1 wins because it is assigned
                    // last.
                    if (_diff.Fbk0 == this.fbk)
                    { range = _diff.R0; }
                    if (_diff.Fbk1 == this.fbk)
                    { range = _diff.R1; }
                    // Ranges that are not TextRange become null here, and the filter below removes
                    // them along with ranges of zero text count.
                    return range as TextRange;
                }).
                Where(_range =>
                {
                    if (_range == null) { return false; }
                    if (_range.IsEmpty()) { return false; }
                    return true;
                }),
                e.Start,
                e.Count,
                e.Changed);
            // Listeners are notified only after the ranges have been passed to SynchrousLocation.
            this.LocationChanged?.Invoke(
                this, new EventArgs());
        }

        public event EventHandler LocationChanged;

    }

}
