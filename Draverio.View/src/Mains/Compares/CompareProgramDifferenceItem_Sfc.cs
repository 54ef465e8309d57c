/*
 * Difference item for an SFC chart, built from an ISfcDifference instead of a ladder difference.
 * The base gets null, so each display property is overridden to read the SFC difference, and the
 * base's cell-level check is switched off.
 */
namespace Draverio.View.Mains.Compares
{
    public class CompareProgramDifferenceItem_Sfc : CompareProgramDifferenceItem
    {
        private Draverio.Common.Compares.Ladders.ISfcDifference diff_sfc;
        public CompareProgramDifferenceItem_Sfc(Draverio.Common.Compares.Ladders.ISfcDifference _diff_sfc)
            : base(null)
        {
            this.diff_sfc = _diff_sfc;
        }
        public Draverio.Common.Compares.Ladders.ISfcDifference Diff_Sfc
        {
            get { return this.diff_sfc; }
        }

        public override string Name
        {
            get
            {
                // A null difference, chart or ladder gives an empty name.
                if (this.diff_sfc?.Sfc0?.Lad == null)
                    return string.Empty;
                return string.Format("{0}(SFC)", this.diff_sfc.Sfc0.Lad.Name);
            }
        }
        public override int Network
        {
            get
            {
                // A constant 0 is reported, not -1, even when there are no ranges.
                return 0;
            }
        }
        public override int Row
        {
            get
            {
                if (this.diff_sfc == null)
                    return -1;
                if (this.diff_sfc.R0s.Count == 0)
                    return -1;
                return this.diff_sfc.R0s[0].Y0;
            }
        }
        public override CompareStatus Status
        {
            get
            {
                if (this.diff_sfc == null)
                    return CompareWindow.Status_Change;
                // Same order as the base: an empty Sfc0 gives Remove before Sfc1 is tested.
                if (this.diff_sfc.IsEmpty(this.diff_sfc.Sfc0))
                    return CompareWindow.Status_Remove;
                if (this.diff_sfc.IsEmpty(this.diff_sfc.Sfc1))
                    return CompareWindow.Status_New;
                return CompareWindow.Status_Change;
            }
        }
        public override bool IsDefinitelyDifferent()
        {
            // The base check reads ranges from Diff, which is null here, so SFC items are never
            // reported as definitely different.
            return false;
        }
    }
}
