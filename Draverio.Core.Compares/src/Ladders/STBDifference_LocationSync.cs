/*
 * Gives STBs the same range and edit-tracking support that function blocks have. STBRange is a
 * TextRange tied to one STB. STBDifference_LocationSync subscribes to the STB's CodeChanged event
 * on construction and unsubscribes on Dispose. On each change, it passes this STB's non-empty
 * ranges from its DifferenceList to the inherited SynchrousLocation, together with the edit's
 * start, count and change data, and then raises LocationChanged.
 */
using Draverio.Common.Compares;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Compares.FuncBlocks;
using System;
using System.Linq;

namespace Draverio.Core.Compares.Ladders
{
    /// <summary>
    /// Pairs the four text positions with the STB given to the constructor.
    /// </summary>
    public class STBRange :
        TextRange,
        ISTBRange
    {

        private ISTB stb = null;

        public STBRange(ISTB _stb, int _textstart, int _textcount, int _linestart, int _linecount) :
            base(_textstart, _textcount, _linestart, _linecount)
        {
            this.stb = _stb;
        }

        public ISTB Stb { get { return this.stb; } }

    }

    public class STBDifference_LocationSync :
        TextDifference_LocationSync,
        ISTBDifference_LocationSync,
        IDisposable
    {

        private ISTB stb = null;

        public STBDifference_LocationSync(ISTB _stb)
        {
            this.stb = _stb;
            if (this.stb != null)
            {
                this.stb.CodeChanged +=
                    this.Stb_CodeChanged;
            }
        }

        public void Dispose()
        {
            if (this.stb != null)
            {
                this.stb.CodeChanged -=
                    this.Stb_CodeChanged;
            }
            this.stb = null;
        }

        public ISTB Stb { get { return this.stb; } }

        private void Stb_CodeChanged(
            object sender,
            STBChangedEventArgs e)
        {
            // Returns at once after Dispose has cleared the STB, or when the STB has no difference
            // list.
            if (this.stb == null) { return; }
            if (this.stb.DifferenceList == null) { return; }
            this.SynchrousLocation(
                this.stb.DifferenceList.Select(
                    _diff =>
                    {
                        // When a difference has this STB on both sides, R1 overrides R0 because it
                        // is assigned last.
                        ISTBRange range = null;
                        if (_diff.Stb0 == this.stb)
                        { range = _diff.R0; }
                        if (_diff.Stb1 == this.stb)
                        { range = _diff.R1; }
                        // Ranges that are not TextRange become null here, and the filter below
                        // removes them together with zero-length ranges before synchronizing.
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
            // Raised after SynchrousLocation has run, even when no range was passed to it.
            this.LocationChanged?.Invoke(
                this, new EventArgs());
        }

        public event EventHandler LocationChanged;

    }

}
