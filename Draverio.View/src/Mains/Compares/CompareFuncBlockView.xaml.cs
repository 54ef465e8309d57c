/*
 * Wraps one function-block difference for a comparison list, showing its name, its start row and a
 * status chosen by which side of the difference is empty.
 */
using Draverio.Common;
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Compares.Modbuses;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.UI;
using System.Windows;

namespace Draverio.View.Mains.Compares
{
    public class CompareFuncBlockDifferenceItem
    {
        private IFuncBlockDifference diff;

        public CompareFuncBlockDifferenceItem(IFuncBlockDifference _diff)
        {
            this.diff = _diff;
        }

        public IFuncBlockDifference Diff
        {
            get { return diff; }
        }

        public string Name
        {
            get { return diff.Fbk0.Name; }
        }

        public int Row
        {
            get
            {
                // With no R0 range the row falls back to 0 rather than throwing.
                return diff.R0 == null ? 0 : diff.R0.LineStart;
            }
        }

        public CompareStatus Status
        {
            get
            {
                // Fbk0 is checked first, so a difference where both sides are empty reports
                // Remove.
                if(diff.IsEmpty(diff.Fbk0))
                {
                    return CompareWindow.Status_Remove;
                }
                if(diff.IsEmpty(diff.Fbk1))
                {
                    return CompareWindow.Status_New;
                }
                return CompareWindow.Status_Change;
            }
        }
    }
}
