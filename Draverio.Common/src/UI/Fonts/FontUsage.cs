/*
 * Names font usages and resolves the FontUnit to use for a given status. FontUsage wraps an
 * Enum_FontUsage value with an optional parent and a display name looked up in App.LS.
 * FontUsageUnit keeps one FontUnit slot per Enum_FontStatus value. When a slot is empty, its
 * indexer falls back along the status parent chain held in App.FS.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.UI.Fonts
{
    /// <summary>
    /// 字体用途分类，不需要加载过程，直接从Enum读取。应包括系统所有完整的用途说明。
    /// 用以一一匹配得到的字体控件。如果匹配失败，将按照继承的用途进行再次匹配。
    /// 一般情况下，不再匹配使用默认字体。
    /// </summary>
    public class FontUsage
    {
        private Enum_FontUsage e;
        private FontUsage parent;

        public FontUsage(Enum_FontUsage _e)
        {
            this.e = _e;
            this.parent = null;
        }

        public override string ToString()
        {
            // The key is built from the enum name, for example Font.Usage.<name>, and ?. returns
            // null when the lookup yields null.
            var temp = App.LS[string.Format("Font.Usage.{0}", E)];
            return temp?.ToString();
        }

        public Enum_FontUsage E
        {
            get
            { return e; }
        }

        public FontUsage Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }
    }

    /// <summary>
    /// 字体用途单元，用于按用途显示字体
    /// </summary>
    public class FontUsageUnit
    {
        private FontUsage usage;
        private List<FontUnit> unitofstatus;

        public FontUsageUnit(FontUsage _usage)
        {
            this.usage = _usage; 
            // Creates one null slot per enum value. The indexer uses (int)status as the position,
            // which lines up only while the enum values run 0, 1, 2 in declaration order.
            unitofstatus = Enum.GetValues(typeof(Enum_FontStatus)).Cast<Enum_FontStatus>().
                Select(_st => (FontUnit)null).ToList();
        }

        public FontUsage Usage
        {
            get { return usage; }
            set { usage = value; }
        }

        public IList<FontUnit> UnitOfStatus
        {
            get { return unitofstatus; }
        }

        public IEnumerable<FontUnit> UnitExists
        {
            get
            {
                // Lazily yields the filled slots in enum order, without the fallback that the
                // indexer applies.
                foreach (var v in unitofstatus)
                    if (v != null)
                        yield return v;
                yield break;
            }
        }

        public FontUnit this[Enum_FontStatus status]
        {
            get
            {
                // Suppose status A is empty and its parent B is filled: B's unit is returned. If B
                // is also empty and has no parent, the Default status is tried and the loop stops
                // there, even when that slot is null. A lookup that starts at Default returns its
                // slot directly.
                FontStatus fs = App.FS.Status[(int)status];
                FontUnit fu = unitofstatus[(int)status];
                while (fs != null && fs.E != Enum_FontStatus.Default && fu == null)
                {
                    FontStatus temp = fs.Parent;
                    if (temp == null)
                        temp = App.FS.Status.FirstOrDefault(_fs => _fs.E == Enum_FontStatus.Default);
                    fs = temp;
                    if (fs != null)
                        fu = unitofstatus[(int)fs.E];
                }
                return fu;
            }
            set
            {
                // Statuses below zero or at or past the slot count are ignored rather than
                // throwing, and the list is left unchanged.
                if ((int)status < 0)
                    return;
                if ((int)status >= unitofstatus.Count)
                    return;
                unitofstatus[(int)status] = value;
            }
        }
    }
}
