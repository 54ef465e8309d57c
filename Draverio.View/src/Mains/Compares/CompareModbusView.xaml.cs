/*
 * Defines the rows of the Modbus comparison difference list. An abstract base exposes name, row
 * and status so plain and SDO differences can share one list. Each subclass wraps its own
 * difference type and derives status from the element counts on the two sides.
 */
using Draverio.Common;
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Compares.Modbuses;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.Mains.Compares
{
    /// <summary>
    /// Common row shape that the list binds to, whatever kind of difference sits behind it.
    /// </summary>
    public abstract class CompareModbusDifferenceItem
    {
        public abstract string Name { get; }

        public abstract int Row { get; }

        public abstract CompareStatus Status { get; }
    }

    public class CompareNormalModbusDifferenceItem : CompareModbusDifferenceItem
    {
        private IModbusDifference diff;

        public CompareNormalModbusDifferenceItem(IModbusDifference _diff)
        {
            this.diff = _diff;
        }

        public IModbusDifference Diff
        {
            get { return diff; }
        }

        public override string Name
        {
            get { return diff.Modbus0.Name; }
        }

        public override int Row
        {
            get
            {
                // Row is the start position on side 0, returned unchanged.
                return diff.Start0;
            }
        }

        public override CompareStatus Status
        {
            get
            {
                // Count0 is tested first. For example, Count0=0 and Count1=3 gives Remove,
                // Count0=2 and Count1=0 gives New, and both zero gives Remove.
                if(diff.Count0 == 0)
                {
                    return CompareWindow.Status_Remove;
                }
                if(diff.Count1 == 0)
                {
                    return CompareWindow.Status_New;
                }
                return CompareWindow.Status_Change;
            }
        }
    }

    /// <summary>
    /// SDO counterpart with the same name, row and status rules as the plain variant, built on
    /// ISDOModbusDifference.
    /// </summary>
    public class CompareSDOModbusDifferenceItem : CompareModbusDifferenceItem
    {
        private ISDOModbusDifference diff;

        public CompareSDOModbusDifferenceItem(ISDOModbusDifference _diff)
        {
            this.diff = _diff;
        }

        public ISDOModbusDifference Diff
        {
            get { return diff; }
        }

        public override string Name
        {
            get { return diff.Modbus0.Name; }
        }

        public override int Row
        {
            get
            {
                return diff.Start0;
            }
        }

        public override CompareStatus Status
        {
            get
            {
                if (diff.Count0 == 0)
                {
                    return CompareWindow.Status_Remove;
                }
                if (diff.Count1 == 0)
                {
                    return CompareWindow.Status_New;
                }
                return CompareWindow.Status_Change;
            }
        }
    }
}
