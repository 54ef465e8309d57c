/*
 * Represents one CANopen object dictionary object: its hex index, name, description, object type
 * and an ordered list of sub-entries. Load(XElement) reads it from XML, Load(CANParam) deep-copies
 * another object, and SaveODAttr writes the attributes of the first sub-entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Draverio.Common.Collection;
using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    public class CANParam : ICANParam, IQList<ICANSubParam>
    {
        private List<CANSubParam> subs = new List<CANSubParam>();
        /// <summary>
        /// Stays -1 until an INDEX attribute is read.
        /// </summary>
        private int index = -1;

        private string name = string.Empty;
        private string description = string.Empty;
        private CANObjectType objecttype = new CANObjectType(Enum_CANObjectType.NULL);

        #region ICANParam 成员

        public int Count
        {
            get
            {
                return subs.Count();
            }
        }

        public ICANSubParam this[int id]
        {
            get
            {
                return subs[id];
            }
        }
        public int Index { get { return index; } }

        public string Name { get { return name; } }

        public string Description { get { return description; } }

        public CANObjectType ObjectType { get { return objecttype; } }
        ICANObjectType ICANParam.ObjectType { get { return objecttype; } }

        /// <summary>
        /// Attribute names are matched case-insensitively and unknown ones are ignored. INDEX is
        /// hex text without a prefix, e.g. "1A00" gives 6656; if it fails to parse, int.TryParse
        /// sets index to 0.
        /// </summary>
        public void Load(XElement xe)
        {
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName.ToUpper())
                {
                    case "INDEX":
                        int.TryParse(xa.Value, System.Globalization.NumberStyles.HexNumber, null, out index);
                        break;
                    case "NAME":
                        name = xa.Value;
                        break;
                    case "OBJECTTYPE":
                        objecttype = CANObjectType.Parse(xa.Value);
                        break;
                }
            }
            // The first sub-entry is always loaded from the object element itself, so afterwards
            // Count is at least 1 and the k-th CANopenSubObject child lands at position k.
            subs.Clear();
            {
                CANSubParam sub = new CANSubParam();
                sub.Load(xe);
                subs.Add(sub);
            }
            // Only DESCRIPTION and CANOPENSUBOBJECT child elements are used; if several
            // DESCRIPTION elements exist, the last one wins.
            foreach (XElement subxe in xe.Elements())
            {
                switch (subxe.Name.LocalName.ToUpper())
                {
                    case "DESCRIPTION": description = subxe.Value; break;
                    case "CANOPENSUBOBJECT":
                        {
                            CANSubParam sub = new CANSubParam();
                            sub.Load(subxe);
                            subs.Add(sub);
                        }
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Copies the fields and builds new sub-entries rather than sharing them; a null source
        /// leaves this object unchanged.
        /// </summary>
        public void Load(CANParam that)
        {
            if (that == null) return;
            index = that.index;
            name = that.name;
            description = that.description;
            objecttype = that.objecttype;
            subs.Clear();
            foreach (CANSubParam thatsub in that.subs)
            {
                CANSubParam sub = new CANSubParam();
                sub.Load(thatsub);
                subs.Add(sub);
            }
        }
        /// <summary>
        /// Writes the first sub-entry's attributes, or a single false byte when there are no
        /// sub-entries, as for an object never loaded.
        /// </summary>
        public void SaveODAttr(System.IO.BinaryWriter bw)
        {
            if (Count > 0)
            {
                subs[0].SaveODAttr(bw);
            }
            else
            {
                bw.Write(false);
            }
        }
        #endregion
    }
}
