/*
 * Models one process data object read from XML. Its data covers the fixed and mandatory flags, a
 * sync manager number, an index, names, excluded indexes, excluded sync managers and data entries.
 * Load reads the element's attributes first and then its child elements, so a setting given both
 * ways ends up with the child's value. Entries are built by EntryType.Load, and BitSize is
 * recomputed from them on every read. Sm is the only property with a setter, so the sync manager
 * can be assigned after loading.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Pdo Type クラスの定義を提供します。
    /// </summary>
    public class PdoType : IPdoType, ICloneable, IDisposable
    {
        /// <summary>
        /// Both flags stay false when neither an attribute nor a child element supplies them.
        /// </summary>
        private bool _fixed;
        private bool mandatory;
        /// <summary>
        /// Null when no Sm attribute or child is given; it can also be assigned later through Sm.
        /// </summary>
        private int? sm;
        private HexDecValue index;
        private List<NameType> names;
        /// <summary>
        /// Each Exclude child adds one value here in document order, and duplicates are kept.
        /// </summary>
        private List<HexDecValue> excludes;
        private List<int> excludedsm;
        private List<IEntryType> entries;

        /// <summary>
        /// Pdo Type クラスのインスタンスを初期化します。
        /// </summary>
        public PdoType() : base()
        {
            names = new List<NameType>();
            excludes = new List<HexDecValue>();
            excludedsm = new List<int>();
            entries = new List<IEntryType>();
        }
        public void Dispose()
        {
            // Clears the four lists; the entry objects themselves are not disposed.
            names.Clear();
            excludes.Clear();
            excludedsm.Clear();
            entries.Clear();
        }
        /// <summary>
        /// PDOが固定されているかどうかを取得します。
        /// </summary>
        public bool Fixed
        {
            get { return _fixed; }
        }

        /// <summary>
        /// 必須のPDOかどうかを取得します。
        /// </summary>
        public bool Mandatory
        {
            get { return mandatory; }
        }

        /// <summary>
        /// PDOが割り当てられるsync managerの番号を取得します。
        /// </summary>
        public int? Sm
        {
            get { return sm; }
            set { sm = value; }
        }

        /// <summary>
        /// エントリのインデックスを取得します。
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
            get { return names; }
        }

        /// <summary>
        /// Gives the first loaded name, or NameType.Empty when there is none, so callers get a
        /// value without checking the list count.
        /// </summary>
        public NameType Name
        {
            get
            {
                if (names != null && names.Count > 0)
                {
                    return names[0];
                }
                else
                {
                    return NameType.Empty;
                }
            }
        }

        /// <summary>
        /// 除外値のリストを取得します。
        /// </summary>
        public IList<HexDecValue> Excludes
        {
            get { return excludes; }
        }

        /// <summary>
        /// 割り当てられないSMのリストを取得します。
        /// </summary>
        public IList<int> ExcludedSm
        {
            get { return excludedsm; }
        }

        /// <summary>
        /// エントリのリストを取得します。
        /// </summary>
        public IList<IEntryType> Entries
        {
            get { return entries; }
        }


        /// <summary>
        /// サイズを取得します。
        /// </summary>
        public int BitSize
        {
            get
            {
                // Summed on every read, so entries added or removed through Entries change the
                // size. For example, entries of 16 and 32 bits give 48, and 56 after an 8-bit
                // entry is added.
                int bitsize = 0;
                if (entries != null)
                {
                    foreach (var e in entries)
                    {
                        bitsize += e.BitSize;
                    }
                }
                return bitsize;
            }
        }


        /// <summary>
        /// xmlからPDOを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static PdoType Load(XElement xe)
        {
            var v = new PdoType();
            // In an ESI file Fixed, Mandatory and Sm are attributes of the RxPdo/TxPdo element.
            foreach (var a in xe.Attributes())
            {
                // Attributes are matched by local name, and unknown attributes are ignored.
                switch (a.Name.LocalName)
                {
                    case "Fixed":
                        // ESIParser.ParseStringToBool converts the attribute text, and the result
                        // overwrites the default false.
                        v._fixed = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "Mandatory":
                        v.mandatory = ESIParser.ParseStringToBool(a.Value);
                        break;
                    case "Sm":
                        // int.Parse throws on non-numeric Sm text, which stops the whole load.
                        v.sm = int.Parse(a.Value);
                        break;
                }
            }
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    // These cases run after the attribute loop. For example, Sm="2" as an
                    // attribute together with an Sm child holding 3 leaves sm at 3.
                    case "Fixed":
                        v._fixed = ESIParser.ParseStringToBool(e.Value);
                        break;
                    case "Mandatory":
                        v.mandatory = ESIParser.ParseStringToBool(e.Value);
                        break;
                    case "Sm":
                        v.sm = int.Parse(e.Value);
                        break;

                    // Index keeps only the last value seen, while Exclude and ExcludedSm below
                    // gain one value per child.
                    case "Index":
                        v.index = HexDecValue.Parse(e.Value);
                        break;

                    case "Name":
                        v.names.Add(NameType.Load(e));
                        break;

                    case "Exclude":
                        v.excludes.Add(HexDecValue.Parse(e.Value));
                        break;

                    case "ExcludedSm":
                        v.excludedsm.Add(int.Parse(e.Value));
                        break;

                    // Each Entry child becomes an IEntryType whose own BitSize is added up by the
                    // BitSize property.
                    case "Entry":
                        v.entries.Add(EntryType.Load(e));
                        break;
                }
            }
            return v;
        }

        /// <summary>
        /// The clone gets new lists but shares the entry objects; its size is summed from its own
        /// entry list.
        /// </summary>
        public PdoType Clone()
        {
            var v = new PdoType()
            {
                _fixed = this._fixed,
                mandatory = this.mandatory,
                sm = this.sm,

                index = this.index,
            };
            // For example, removing an entry from the clone lowers only the clone's BitSize; this
            // PDO's size stays the same.
            v.names.AddRange(names);
            v.excludes.AddRange(excludes);
            v.excludedsm.AddRange(excludedsm);
            v.entries.AddRange(entries);
            return v;
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }

    }
}
