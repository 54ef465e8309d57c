/*
 * Reads one data-type entry of an object dictionary: name, base type and bit size as single
 * values, and comments, array infos, sub-items and properties as lists. Load walks the element's
 * children by local name, so XML namespaces do not matter, and skips unknown ones. Clone clones
 * each sub-item but adds the entries of the other lists as they are, and Dispose empties every
 * list while keeping the single values.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// オブジェクト辞書のデータ型（ESIのDataType要素）：名前、ビット数、基本型、サブ項目、配列情報。
    /// </summary>
    public class DataType : IDataType, IDisposable, ICloneable
    {
        private string name;
        private List<NameType> comments;
        private int bitsize;
        private string basetype;
        private List<DataTypeSubItem> subitems;
        private List<ArrayInfo> arrayinfos;
        private List<PropertyType> properties;

        /// <summary>
        /// Every list starts empty here, so Load, Clone and callers can add to them without null
        /// checks.
        /// </summary>
        public DataType()
        {
            comments = new List<NameType>();
            subitems = new List<DataTypeSubItem>();
            arrayinfos = new List<ArrayInfo>();
            properties = new List<PropertyType>();
        }

        /// <summary>
        /// Only the lists are cleared; Name, BitSize and BaseType still return their values
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            comments.Clear();
            subitems.Clear();
            arrayinfos.Clear();
            properties.Clear();
        }

        /// <summary>
        /// Null when the element has no Name child.
        /// </summary>
        public string Name { get { return name; } }

        public IList<NameType> Comments { get { return comments; } }

        /// <summary>
        /// Stays 0 when there is no BitSize child.
        /// </summary>
        public int BitSize { get { return bitsize; } }

        public string BaseType { get { return basetype; } }

        public IList<DataTypeSubItem> SubItems { get { return subitems; } }

        public IList<ArrayInfo> ArrayInfos { get { return arrayinfos; } }

        public IList<PropertyType> Properties { get { return properties; } }

        public static DataType Load(XElement xe)
        {
            var v = new DataType();
            // Name, BaseType and BitSize take the last matching child when one repeats; the list
            // cases append every match in document order.
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "Name":
                        v.name = e.Value;
                        break;
                    case "Comment":
                        v.comments.Add(NameType.Load(e));
                        break;
                    case "BaseType":
                        v.basetype = e.Value;
                        break;
                    case "BitSize":
                        // int.Parse throws FormatException on empty or non-numeric text, which
                        // stops the whole Load.
                        v.bitsize = int.Parse(e.Value);
                        break;
                    case "ArrayInfo":
                        v.arrayinfos.Add(ArrayInfo.Load(e));
                        break;
                    case "SubItem":
                        v.subitems.Add(DataTypeSubItem.Load(e));
                        break;
                    // Property elements sit one level down inside a Properties wrapper; other
                    // children of the wrapper are skipped, and several wrappers all add to the
                    // same list.
                    case "Properties":
                        foreach (var props in e.Elements())
                        {
                            if (props.Name.LocalName == "Property")
                            {
                                v.properties.Add(PropertyType.Load(props));
                            }
                        }
                        break;
                }
            }
            return v;
        }

        public DataType Clone()
        {
            var v = new DataType()
            {
                name = this.name,
                bitsize = this.bitsize,
                basetype = this.basetype,
            };
            v.comments.AddRange(comments);
            // Sub-items are cloned one by one through a cast of Clone's result, while comments,
            // array infos and properties are added to the copy's lists as they are.
            foreach (var s in subitems) v.subitems.Add((DataTypeSubItem)s.Clone());
            v.arrayinfos.AddRange(arrayinfos);
            v.properties.AddRange(properties);
            return v;
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
