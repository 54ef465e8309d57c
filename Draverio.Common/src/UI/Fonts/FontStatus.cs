/*
 * Holds the font settings table: the constructor builds one FontStatus per Enum_FontStatus value,
 * one FontUsage per Enum_FontUsage value and one FontUsageUnit per usage. Lookups and Create cast
 * an enum value to int and use it as a list position. Load walks an XML tree of usage elements
 * holding status elements and calls Create for each pair it can parse, then hands the element to
 * the new FontUnit. Save writes the same two-level shape back, storing usage and status as enum
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Common.UI.Fonts
{
    public class FontStatus
    {
        public FontStatus(Enum_FontStatus _e)
        {
            e = _e;
            parent = null;
        }
        public override string ToString()
        {
            // Looks up the key Font.Status.<enum name> in App.LS; if that lookup gives null, the
            // result is null instead of an exception.
            return App.LS[$"Font.Status.{E}"]?.ToString();
        }

        public Enum_FontStatus E => e;
        public FontStatus Parent { get => parent; set => parent = value; }
        #region Private

        private Enum_FontStatus e;
        private FontStatus parent;

        #endregion
    }

    public class FontSystem
    {
        public FontSystem ()
        {
            status = Enum.GetValues(typeof(Enum_FontStatus))
                .Cast<Enum_FontStatus>()
                .Select(e => new FontStatus(e))
                .ToList();
            usages = Enum.GetValues(typeof(Enum_FontUsage))
                .Cast<Enum_FontUsage>()
                .Select(e => new FontUsage(e))
                .ToList();
            unitofusages = usages
                .Select(_usage => new FontUsageUnit(_usage))
                .ToList();
        }

        public IList<FontStatus> Status => status;
        public IList<FontUsage> Usages => usages;
        public IList<FontUsageUnit> UnitOfUsages => unitofusages;
        public FontUsageUnit this[Enum_FontUsage _usage]
        {
            get
            {
                int i = (int)_usage;
                // Out-of-range values give null. Enum.GetValues sorts by value, so the value 2
                // reaches the third unit only when the enum values run 0, 1, 2 and so on.
                if (i < 0 || i >= unitofusages.Count()) return null;
                return unitofusages[i];
            }
        }
        public FontUnit this[Enum_FontUsage _usage, Enum_FontStatus _status]
        {
            get
            {
                FontUsageUnit f = this[_usage];
                if (f == null) return null;
                return f[_status];
            }
        }

        public FontUnit Create (Enum_FontUsage _usage, Enum_FontStatus _status)
        {
            // Unlike the indexers, these list lookups throw ArgumentOutOfRangeException for a
            // value outside the lists.
            var u = usages[(int)_usage];
            var s = status[(int)_status];
            var f = this[_usage];
            // Reuses the shared usage and status objects from the constructor lists, so each
            // FontUnit made here points at those same instances.
            var g = new FontUnit(u, s);
            if (f == null) f = new FontUsageUnit(u);
            f[_status] = g;
            return g;
        }
        public void Load(XElement xe)
        {
            foreach (XElement xe_unit in xe.Elements())
            {
                // A child whose Usage value does not parse is skipped together with all its status
                // children.
                if (Enum.TryParse(xe_unit.GetV("Usage"), out Enum_FontUsage usage))
                {
                    foreach (XElement xe_fontunit in xe_unit.Elements())
                    {
                        if (Enum.TryParse(xe_fontunit.GetV("Status"), out Enum_FontStatus status))
                        {
                            Create(usage, status).Load(xe_fontunit);
                        }
                    }
                }
            }
        }
        public void Save (XElement xe)
        {
            // Every usage gets an element, even one with no fonts. Only the units listed by
            // UnitExists are written under it.
            foreach (var unit in UnitOfUsages)
            {
                XElement xe_unit = xe.AddC("Usage");
                xe_unit.SetV("Usage", unit.Usage.E.ToString());
                foreach (var fontunit in unit.UnitExists)
                {
                    XElement xe_fontunit = xe_unit.AddC("Status");
                    xe_fontunit.SetV("Status", fontunit.Status.E.ToString());
                    fontunit.Save(xe_fontunit);
                }
            }
        }
        #region Private

        private List<FontStatus> status;
        private List<FontUsage> usages;
        private List<FontUsageUnit> unitofusages;

        #endregion
    }
}
