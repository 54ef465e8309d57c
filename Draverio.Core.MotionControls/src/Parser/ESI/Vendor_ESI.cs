/*
 * Reads the vendor element of a device description: a hexadecimal or decimal id, name, comment and
 * URL lists, and an icon that ESIParser.TryParseImage takes from the vendor element itself.
 * Vendors sort by their id, Clone makes new lists holding the same entries and the same icon, and
 * Dispose empties the lists and drops the icon.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// 記述ファイルのベンダー（ESIのVendor要素）：番号、名前、コメント、URL、アイコン。
    /// </summary>
    public class Vendor_ESI : IVendor_ESI, IComparable<IVendor_ESI>, ICloneable, IDisposable
    {
        /// <summary>
        /// Parsed by HexDecValue.Parse, so the id can be written in either notation.
        /// </summary>
        private HexDecValue id;
        private List<NameType> names;
        private List<NameType> comments;
        private List<NameType> urls;
        /// <summary>
        /// Stays null when TryParseImage finds no image.
        /// </summary>
        private System.Windows.Media.ImageSource icon;

        public Vendor_ESI()
        {
            this.names = new List<NameType>();
            this.comments = new List<NameType>();
            this.urls = new List<NameType>();
        }

        public void Dispose()
        {
            this.names.Clear();
            this.comments.Clear();
            this.urls.Clear();
            this.icon = null;
        }

        public HexDecValue ID { get { return this.id; } }

        public IList<NameType> Names { get { return this.names; } }

        public IList<NameType> Comments { get { return this.comments; } }

        public IList<NameType> Urls { get { return this.urls; } }

        public System.Windows.Media.ImageSource Icon { get { return this.icon; } }

        /// <summary>
        /// Compares the ids as unsigned numbers, so ids 2 and 10 sort as 2 before 10, and an id
        /// with the top bit set sorts after every smaller one instead of before zero.
        /// </summary>
        public int CompareTo(IVendor_ESI that)
        {
            return ((uint)this.id).CompareTo((uint)that.ID);
        }

        public static Vendor_ESI Load(XElement xe)
        {
            Vendor_ESI res = new Vendor_ESI();
            // Name, Comment and URL children each add to their list in document order; a repeated
            // Id keeps the last one, and unknown children are skipped.
            foreach (XElement ele in xe.Elements())
            {
                switch (ele.Name.LocalName)
                {
                    case "Id":
                        res.id = HexDecValue.Parse(ele.Value);
                        break;
                    case "Name":
                        res.names.Add(NameType.Load(ele));
                        break;
                    case "Comment":
                        res.comments.Add(NameType.Load(ele));
                        break;
                    case "URL":
                        res.urls.Add(NameType.Load(ele));
                        break;
                }
            }
            // Runs after the loop and is passed the whole vendor element, not one of its children.
            res.icon = ESIParser.TryParseImage(xe);
            return res;
        }

        public Vendor_ESI Clone()
        {
            // The copy gets its own lists with the same NameType entries and the same icon object.
            Vendor_ESI res = new Vendor_ESI() { id = id };
            res.names.AddRange(this.names);
            res.comments.AddRange(this.comments);
            res.urls.AddRange(this.urls);
            res.icon = icon;
            return res;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
