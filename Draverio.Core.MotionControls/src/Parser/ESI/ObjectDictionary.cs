/*
 * Holds an ESI object dictionary: data types keyed by name and objects keyed by their index. Load
 * fills both tables from the DataTypes and Objects children of an element, and the lookup methods
 * return null for unknown keys. Clone builds new tables whose values come from each entry's Clone,
 * and Dispose disposes every entry before emptying the tables.
 */
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    public class ObjectDictionary : IObjectDictionary, IDisposable, ICloneable
    {
        private Dictionary<string, DataType> datatypes;
        private Dictionary<HexDecValue, ObjectType> objects;

        #region ( Public Properties )

        public ObjectDictionary()
        {
            this.datatypes = new Dictionary<string, DataType>();
            this.objects = new Dictionary<HexDecValue, ObjectType>();
        }

        public void Dispose()
        {
            // Entries are disposed before the tables are cleared, since after Clear they can no
            // longer be reached.
            this.datatypes.Values.Dispose();
            this.objects.Values.Dispose();

            this.datatypes.Clear();
            this.objects.Clear();
        }

        #endregion

        #region ( IObjectDictionary Interface )

        public IDictionary<string, DataType> DataTypes
        {
            get { return this.datatypes; }
        }

        public IDictionary<HexDecValue, ObjectType> Objects
        {
            get { return this.objects; }
        }

        /// <summary>
        /// The interface view exposes the same values typed as IObjectType, without building a new
        /// collection.
        /// </summary>
        IEnumerable<IObjectType> IObjectDictionary.Objects
        {
            get { return this.objects.Values; }
        }

        /// <summary>
        /// TryGetValue leaves type null on a miss, so an unknown name returns null rather than
        /// throwing.
        /// </summary>
        public IDataType GetDataType(string name)
        {
            DataType type = null;
            this.datatypes.TryGetValue(name, out type);
            return type;
        }
        public IObjectType GetObjectType(HexDecValue index)
        {
            ObjectType type = null;
            this.objects.TryGetValue(index, out type);
            return type;
        }

        #endregion

        /// <summary>
        /// Only DataType children of DataTypes and Object children of Objects are loaded;
        /// everything else is skipped. Add throws ArgumentException on a repeated data type name or
        /// object index, so such a file fails to load.
        /// </summary>
        public static ObjectDictionary Load(XElement xe)
        {
            ObjectDictionary res = new ObjectDictionary();
            foreach (XElement e in xe.Elements())
            {
                string n = e.Name.LocalName;
                if (n == "DataTypes")
                {
                    foreach (XElement s in e.Elements())
                    {
                        if (s.Name.LocalName == "DataType")
                        {
                            DataType d = DataType.Load(s);
                            res.datatypes.Add(d.Name, d);
                        }
                    }
                    continue;
                }
                if (n == "Objects")
                {
                    foreach (XElement s in e.Elements())
                    {
                        if (s.Name.LocalName == "Object")
                        {
                            ObjectType o = ObjectType.Load(s);
                            res.objects.Add(o.Index, o);
                        }
                    }
                    continue;
                }
            }
            return res;
        }

        /// <summary>
        /// Keys are reused while each value is replaced by the result of its own Clone, so entries
        /// can be added to or removed from either table without affecting the other.
        /// </summary>
        public ObjectDictionary Clone()
        {
            ObjectDictionary res = new ObjectDictionary();
            foreach (KeyValuePair<string, DataType> item in this.datatypes)
            {
                res.datatypes.Add(item.Key, item.Value.Clone());
            }
            foreach (KeyValuePair<HexDecValue, ObjectType> item in this.objects)
            {
                res.objects.Add(item.Key, item.Value.Clone());
            }
            return res;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
