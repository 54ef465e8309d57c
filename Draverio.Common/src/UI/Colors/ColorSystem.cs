/*
 * Holds a color scheme: one ColorStatus per Enum_ColorStatus value, one ColorUsage per
 * Enum_ColorUsage value, and one ColorUsageUnit per usage that stores ColorUnit entries keyed by
 * status, plus an optional array of integer custom colors. The indexers find entries by using an
 * enum value's integer as a list position. Load rebuilds entries from XML through Create, which
 * puts a new black ColorUnit into the usage's unit before that unit reads its own settings. Save
 * writes the same layout back, so its output can be passed to Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;
namespace Draverio.Common.UI.Colors
{
    /// <summary>~zh_CN
    /// 一個配色系統
    /// </summary>
    public class ColorSystem
    {
        private List<ColorStatus> status;
        /// <summary>~zh_CN
        /// 配色狀態列表
        /// </summary>
        public IList<ColorStatus> Status { get { return status; } }
        private List<ColorUsage> usages;
        /// <summary>~zh_CN
        /// 配色類型列表
        /// </summary>
        public IList<ColorUsage> Usages { get { return usages; } }
        private List<ColorUsageUnit> unitofusages;
        /// <summary>~zh_CN
        /// 配色單位列表
        /// </summary>
        public IList<ColorUsageUnit> UnitOfUsages { get { return unitofusages; } }
        private int[] customcolors;
        /// <summary>~zh_CN
        /// 自定義配色
        /// </summary>
        public int[] CustomColors { get { return customcolors; } set { customcolors = value; } }
        /// <summary>~zh_CN
        /// 建立一個配置系統對象
        /// </summary>
        public ColorSystem()
        {
            // Lists are built in Enum.GetValues order, which sorts by value; the indexers and
            // Create use an enum value's integer as its position, so the two line up only while
            // the enum values run 0, 1, 2 and so on.
            status = Enum.GetValues(typeof(Enum_ColorStatus)).Cast<Enum_ColorStatus>().Select((Enum_ColorStatus e) => { return new ColorStatus(e); }).ToList();
            usages = Enum.GetValues(typeof(Enum_ColorUsage)).Cast<Enum_ColorUsage>().Select((Enum_ColorUsage e) => { return new ColorUsage(e); }).ToList();
            // Each usage gets its unit here, so unitofusages has the same count and order as
            // usages.
            unitofusages = usages.Select((ColorUsage _usage) => { return new ColorUsageUnit(_usage); }).ToList();
            // Null means no custom colors, and Save then writes no CustomColor elements.
            customcolors = null;
        }
        /// <summary>~zh_CN
        /// 獲取指定配色單位
        /// </summary>
        /// <param name="_usage">指定某配色類型</param>
        /// <returns>指定配色單位，當不存在配色類型時返回null</returns>
        public ColorUsageUnit this[Enum_ColorUsage _usage]
        {
            get
            {
                int index = (int)_usage;
                // Returns null instead of throwing for values outside the list, for example a
                // value cast from 99 when there are fewer than 100 usages.
                if (index < 0 || index >= unitofusages.Count())
                {
                    return null;
                }
                return unitofusages[index];
            }
        }
        /// <summary>~zh_CN
        /// 獲取指定配置
        /// </summary>
        /// <param name="_usage">指定某配色類型</param>
        /// <param name="_status">指定某配色狀態</param>
        /// <returns>指定配色，不存在配色類型或配色狀態時返回null</returns>
        public ColorUnit this[Enum_ColorUsage _usage, Enum_ColorStatus _status]
        {
            get
            {
                ColorUsageUnit usageunit = this[_usage];
                if (usageunit == null)
                {
                    return null;
                }
                return usageunit[_status];
            }
        }

        /// <summary>~zh_CN
        /// 創建一個指定配色對象
        /// </summary>
        /// <param name="_usage">指定某配色類型</param>
        /// <param name="_status">指定某配色狀態</param>
        /// <returns>創建的指定配色</returns>
        public ColorUnit Create(Enum_ColorUsage _usage, Enum_ColorStatus _status)
        {
            // These list lookups are not range-checked, so an undefined enum value throws here
            // before any unit is changed.
            ColorUsage usage = usages[(int)_usage];
            ColorStatus sta = status[(int)_status];
            ColorUsageUnit usageunit = this[_usage];
            ColorUnit unit = new ColorUnit(usage, sta, Brushes.Black);
            if (usageunit == null)
            {
                usageunit = new ColorUsageUnit(usage);
            }
            // Replaces any unit already stored for this status, so calling Create again discards
            // earlier settings for that usage and status pair.
            usageunit[_status] = unit;
            return unit;
        }

        /// <summary>~zh_CN
        /// 讀取配色系統
        /// </summary>
        /// <param name="xe">XML元素文件</param>
        public void Load(XElement xe)
        {
            foreach (XElement xeusage in xe.Elements("Usage"))
            {
                // A Usage element whose Usage value does not parse is skipped along with all of
                // its children.
                if (!Enum.TryParse<Enum_ColorUsage>(xeusage.GetV("Usage"), out Enum_ColorUsage usage))
                {
                    continue;
                }
                // Every child is read, whatever its element name; Save names them Status.
                foreach (XElement xestate in xeusage.Elements())
                {
                    if (!Enum.TryParse<Enum_ColorStatus>(xestate.GetV("Status"), out Enum_ColorStatus status))
                    {
                        continue;
                    }
                    // Create starts the unit as black, and unit.Load then applies whatever the
                    // element holds.
                    ColorUnit unit = Create(usage, status);
                    unit.Load(xestate);
                }
            }
            List<int> clist = new List<int>();
            foreach (XElement xeciterator in xe.Elements("CustomColor"))
            {
                int c = 0;
                if (int.TryParse(xeciterator.Value, out c))
                {
                    clist.Add(c);
                }
            }
            // CustomColors is replaced only when at least one integer parsed, so an empty or
            // non-numeric list keeps the previous array.
            if (clist.Count() > 0)
            {
                CustomColors = clist.ToArray();
            }
        }
        /// <summary>~zh_CN
        /// 保存配色系統
        /// </summary>
        /// <param name="xe">XML元素文件</param>
        public void Save(XElement xe)
        {
            // Writes every usage, including ones with no units, as an element carrying its enum
            // name, which Load parses back.
            foreach (ColorUsageUnit unitofusage in UnitOfUsages)
            {
                XElement xeusage = xe.AddC("Usage");
                xeusage.SetV("Usage", unitofusage.Usage.E.ToString());
                // Only existing units are written, so a status that was never created leaves no
                // element.
                foreach (ColorUnit unit in unitofusage.UnitExists)
                {
                    XElement xestate = xeusage.AddC("Status");
                    xestate.SetV("Status", unit.Status.E.ToString());
                    unit.Save(xestate);
                }
            }
            if (CustomColors != null)
            {
                foreach (int c in CustomColors)
                {
                    XElement xeciterator = xe.AddC("CustomColor");
                    xeciterator.SetValue(c);
                }
            }
        }
    }
}
