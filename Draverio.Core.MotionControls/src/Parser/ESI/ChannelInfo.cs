/*
 * Reads one channel-info element of a device description into a profile number, an optional extra
 * number and a list of display names, and lets callers copy or empty that data.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// プロファイルのチャンネル情報（ESIのChannelInfo要素）：プロファイル番号、追加情報、表示名。
    /// </summary>
    public class ChannelInfo : IChannelInfo, IDisposable, ICloneable
    {
        private int profileno;
        /// <summary>
        /// Stays null when the element has no AddInfo child, so callers can tell a missing value
        /// from an explicit 0.
        /// </summary>
        private int? addinfo;
        private List<NameType> displaynames = new List<NameType>();

        public void Dispose()
        {
            this.displaynames.Clear();
        }

        public int ProfileNo { get { return this.profileno; } }

        public int? AddInfo { get { return this.addinfo; } }

        public IList<NameType> DisplayNames { get { return this.displaynames; } }

        public static ChannelInfo Load(XElement xe)
        {
            var v = new ChannelInfo();
            // Children with other names are skipped; if a name repeats, the last ProfileNo or
            // AddInfo wins, while every DisplayName is kept in document order.
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "ProfileNo":
                        // int.Parse throws FormatException on empty or non-numeric text; without a
                        // ProfileNo child the value stays 0.
                        v.profileno = int.Parse(e.Value);
                        break;
                    case "AddInfo":
                        v.addinfo = int.Parse(e.Value);
                        break;
                    case "DisplayName":
                        v.displaynames.Add(NameType.Load(e));
                        break;
                }
            }
            return v;
        }

        public ChannelInfo Clone()
        {
            var v = new ChannelInfo() { profileno = this.profileno, addinfo = this.addinfo };
            // The copy gets its own list, so adding or removing names on it leaves this object's
            // list alone; the NameType entries are added as they are.
            v.displaynames.AddRange(this.displaynames);
            return v;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
