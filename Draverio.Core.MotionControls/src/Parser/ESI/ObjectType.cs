/*
 * Describes one object read from an XML element, including its index, names, comments, type text,
 * size in bits, flags, properties and an optional info block. Load goes through the element's
 * direct children once. Flags and Properties are containers whose own children are read in a
 * nested loop. Info is handed to ObjectInfo.Load, flag text is turned into enum values by
 * FlagHelper, and the other scalars are parsed in place. The getters expose the parsed fields, and
 * Clone builds a new instance that shares the same info object with this one.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Object Type クラスの定義を提供します。
    /// </summary>
    public class ObjectType : IObjectType, IDisposable, ICloneable
    {
        /// <summary>
        /// Keeps its default value when the element has no Index child.
        /// </summary>
        private HexDecValue index;
        private List<NameType> names;
        private List<NameType> comments;
        private string type;
        /// <summary>
        /// Stays 0 when no BitSize child is present.
        /// </summary>
        private int bitsize;
        private List<PropertyType> properties;
        /// <summary>
        /// The three flags are nullable, so a missing Flags entry reads as null instead of as an
        /// enum value.
        /// </summary>
        private Access_Flag? access;
        private Category_Flag? category;
        private PdoMapping_Flag? pdomapping;
        /// <summary>
        /// Null unless an Info child was loaded.
        /// </summary>
        private IObjectInfo info;

        /// <summary>
        /// Object Type クラスのインスタンスを初期化します。
        /// </summary>
        public ObjectType() : base()
        {
            names = new List<NameType>();
            comments = new List<NameType>();
            properties = new List<PropertyType>();
        }

        public void Dispose()
        {
            // Clears the three lists; index, type, bit size, flags and info keep their values.
            names.Clear();
            comments.Clear();
            properties.Clear();
        }

        /// <summary>
        /// インデックスを取得します。
        /// </summary>
        public HexDecValue Index
        {
            get { return index; }
        }

        /// <summary>
        /// 名前のリストを取得します。
        /// </summary>
        public IList<NameType> Names
        {
            // Live list: several Name children give several entries, in document order.
            get { return names; }
        }

        /// <summary>
        /// コメントのリストを取得します。
        /// </summary>
        public IList<NameType> Comments
        {
            get { return comments; }
        }

        /// <summary>
        /// タイプを取得します。
        /// </summary>
        public string Type
        {
            get { return type; }
        }

        /// <summary>
        /// ビットサイズを取得します。
        /// </summary>
        public int BitSize
        {
            get { return bitsize; }
        }

        /// <summary>
        /// プロパティのリストを取得します。
        /// </summary>
        public IList<PropertyType> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// アクセス設定を取得します。
        /// </summary>
        public Access_Flag? Access
        {
            get { return access; }
        }

        /// <summary>
        /// カテゴリを取得します。
        /// </summary>
        public Category_Flag? Category
        {
            get { return category; }
        }

        /// <summary>
        /// PDOのマッピングについての情報を取得します。
        /// </summary>
        public PdoMapping_Flag? PdoMapping
        {
            get { return pdomapping; }
        }

        /// <summary>
        /// インフォを取得します。
        /// </summary>
        public IObjectInfo Info
        {
            get { return info; }
        }

        /// <summary>
        /// xmlからObject Typeを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static ObjectType Load(XElement xe)
        {
            var v = new ObjectType();
            foreach (var e in xe.Elements())
            {
                // Children are matched by local name only, so a namespace on a child does not stop
                // it from being read.
                switch (e.Name.LocalName)
                {
                    case "Index":
                        v.index = HexDecValue.Parse(e.Value);
                        break;

                    case "Name":
                        v.names.Add(NameType.Load(e));
                        break;

                    case "Comment":
                        v.comments.Add(NameType.Load(e));
                        break;

                    case "Type":
                        // Type is kept as raw text, while the other scalars are parsed.
                        v.type = e.Value;
                        break;

                    case "BitSize":
                        // int.Parse throws FormatException on non-integer text such as "8h", so
                        // one bad BitSize aborts the whole Load.
                        v.bitsize = int.Parse(e.Value);
                        break;

                    case "Info":
                        v.info = ObjectInfo.Load(e);
                        break;

                    case "Flags":
                        // Inside Flags, a child other than Access, Category or PdoMapping is
                        // ignored, and a repeated flag keeps the last value.
                        foreach (var flagitem in e.Elements())
                        {
                            switch (flagitem.Name.LocalName)
                            {
                                case "Access":
                                    v.access = FlagHelper.ParseAccess(flagitem.Value);
                                    break;
                                case "Category":
                                    v.category = FlagHelper.ParseCategory(flagitem.Value);
                                    break;
                                case "PdoMapping":
                                    v.pdomapping = FlagHelper.ParsePdoMap(flagitem.Value);
                                    break;
                            }
                        }
                        break;

                    case "Properties":
                        foreach (var props in e.Elements())
                        {
                            // Only Property children of Properties are loaded; siblings with other
                            // names inside Properties are skipped.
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



        public ObjectType Clone()
        {
            // The info object is assigned, not cloned, so both instances refer to the same
            // IObjectInfo.
            var v = new ObjectType()
            {
                index = this.index,
                type = this.type,
                bitsize = this.bitsize,
                info = this.info,
                access = this.access,
                category = this.category,
                pdomapping = this.pdomapping,
            };
            v.comments.AddRange(comments);
            v.properties.AddRange(properties);
            return v;
        }
        /// <summary>
        /// Explicit interface member that forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
