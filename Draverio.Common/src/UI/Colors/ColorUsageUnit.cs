/*
 * Holds one optional ColorUnit per color status for a usage and fills a missing status by falling
 * back through parent statuses toward Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.UI.Colors
{
    public class ColorUsageUnit
    {
        ColorUsage usage;
        public ColorUsageUnit(ColorUsage _usage)
        {
            usage = _usage;
            // One null slot per Enum_ColorStatus value, indexed by the enum's integer value.
            unitofstatus = Enum.GetValues(typeof(Enum_ColorStatus)).Cast<Enum_ColorStatus>().Select(e =>
            {
                return (ColorUnit)null;
            }).ToList();
        }
        public ColorUsage Usage { get { return usage; } set { usage = value; } }

        List<ColorUnit> unitofstatus;
        public IList<ColorUnit> UnitOfStatus { get { return unitofstatus; } }
        public IEnumerable<ColorUnit> UnitExists { get {
                foreach (var item in unitofstatus) if (item != null) yield return item;
            } }

        public ColorUnit this[Enum_ColorStatus status]
        {
            get {
                var cstatus = App.RS.Status[(int)status];
                var cunit = unitofstatus[(int)status];
                // Follows the status's Parent, or jumps to the Default status when there is none,
                // until a unit is found; reaching Default ends the walk, so a missing Default unit
                // gives null.
                while (cstatus != null && cstatus.E != Enum_ColorStatus.Default && cunit == null)
                {
                    cstatus = cstatus.Parent ?? App.RS.Status.FirstOrDefault(_fs => { return _fs.E == Enum_ColorStatus.Default; });
                    if (cstatus != null) cunit = unitofstatus[(int)cstatus.E];
                }
                return cunit;
            }
            set{
                // Out-of-range statuses are ignored instead of throwing.
                if ((int)status < 0) return;
                if ((int)status >= unitofstatus.Count()) return;
                unitofstatus[(int)status] = value;
            }
        }
    }
}
