/*
 * Represents one device group from an ESI file: a sort order, a type string that serves as its
 * key, localized names and comments, and an optional icon. Load builds an instance from a Group
 * element, and Clone makes a new instance with its own lists. A shared Unknown instance stands in
 * when a lookup by type misses.
 */
using Draverio.Common.Files;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    public class Group_ESI : IGroup_ESI, IComparable<IGroup_ESI>, ICloneable, IDisposable
    {
        private int order;
        private string type;
        private List<NameType> names;
        private List<NameType> comments;
        private System.Windows.Media.ImageSource icon;

        #region ( Public Properties )

        public Group_ESI()
        {
            this.type = string.Empty;

            this.names = new List<NameType>();
            this.comments = new List<NameType>();
        }

        public void Dispose()
        {
            this.names.Clear();
            this.comments.Clear();
            this.icon = null;
        }

        #endregion

        #region ( IGroup_ESI Interface )

        public int Order
        {
            get { return this.order; }
        }

        public string Type
        {
            get { return this.type; }
        }

        public IList<NameType> Names
        {
            get { return this.names; }
        }

        public IList<NameType> Comments
        {
            get { return this.comments; }
        }

        public System.Windows.Media.ImageSource Icon
        {
            get { return this.icon; }
        }

        #endregion

        #region ( Static Properties )

        /// <summary>
        /// One shared instance; every FindGroup miss returns this same object, so changing it
        /// affects all such callers.
        /// </summary>
        public static readonly Group_ESI Unknown = new Group_ESI() { type = "Unknown" };

        #endregion

        #region ( Sort )

        /// <summary>
        /// Sorts by Type using culture-sensitive string comparison; Order plays no part, and a null
        /// argument throws.
        /// </summary>
        public int CompareTo(IGroup_ESI that)
        {
            return this.type.CompareTo(that.Type);
        }

        #endregion

        #region ( Load / Clone )

        /// <summary>
        /// Unrecognized child elements are ignored. A non-numeric SortOrder makes int.Parse throw;
        /// a repeated Type keeps the last value, while each Name and Comment is appended. The icon
        /// is read from the Group element itself.
        /// </summary>
        public static Group_ESI Load(XElement xe)
        {
            Group_ESI res = new Group_ESI();
            foreach (XElement ele in xe.Elements())
            {
                switch (ele.Name.LocalName)
                {
                    case "SortOrder":
                        res.order = int.Parse(ele.Value);
                        break;
                    case "Type":
                        res.type = ele.Value;
                        break;
                    case "Name":
                        res.names.Add(NameType.Load(ele));
                        break;
                    case "Comment":
                        res.comments.Add(NameType.Load(ele));
                        break;
                }
            }
            res.icon = ESIParser.TryParseImage(xe);
            return res;
        }

        /// <summary>
        /// The name and comment lists are new, so adding to the clone leaves this one untouched,
        /// but they hold the same entries and the same icon object.
        /// </summary>
        public Group_ESI Clone()
        {
            Group_ESI res = new Group_ESI() { order = order, type = type };
            res.names.AddRange(this.names);
            res.comments.AddRange(this.comments);
            res.icon = icon;
            return res;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
