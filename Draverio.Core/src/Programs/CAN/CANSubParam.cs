/*
 * Holds the properties of one dictionary sub-entry, filled from XML attributes by Load(XElement)
 * or copied from another instance by Load(CANSubParam), and turns them into bytes for a binary
 * image. Only DefaultValue can be changed after loading, and changing it raises PropertyChanged.
 * SaveDefaultValue writes the value as exactly DataType.SizeOf bytes, and SaveODAttr writes one
 * flag byte. Both read the same private fields, so whatever was last loaded or set is what gets
 * written.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;

using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    /// <summary>
    /// One dictionary sub-entry, read from a CANopenObject or CANopenSubObject element. Its value
    /// and attribute byte are written into the image by OD_ram_t and OD_obj_t.
    /// </summary>
    public class CANSubParam : ICANSubParam
    {
        private string name = string.Empty;
        private string description = string.Empty;
        private int subindex;
        /// <summary>
        /// These defaults stay in place for any attribute the XML omits: a NULL object type,
        /// UNSIGNED32 data, no PDO or SRDO mapping and read-only SDO access.
        /// </summary>
        private CANObjectType objecttype = new CANObjectType(Enum_CANObjectType.NULL);
        private CANDataType datatype = new CANDataType(Enum_CANDataType.UNSIGNED32);
        private CANAccessPDO accesspdo = new CANAccessPDO(Enum_CANAccessPDO.no);
        private CANAccessSDO accesssdo = new CANAccessSDO(Enum_CANAccessSDO.ro);
        private CANAccessSRDO accesssrdo = new CANAccessSRDO(Enum_CANAccessSRDO.no);
        private string defaultvalue = string.Empty;
        private string lowvalue = string.Empty;
        private string highvalue = string.Empty;
        private bool tpdodetectcos;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get { return name; } }
        public string Description { get { return description; } }
        public int SubIndex { get { return subindex; } }
        public CANObjectType ObjectType { get { return objecttype; } }
        ICANObjectType ICANSubParam.ObjectType { get { return objecttype; } }
        public CANDataType DataType { get { return datatype; } }
        ICANDataType ICANSubParam.DataType { get { return datatype; } }
        public CANAccessPDO AccessPDO { get { return accesspdo; } }
        ICANAccessPDO ICANSubParam.AccessPDO { get { return accesspdo; } }
        public CANAccessSDO AccessSDO { get { return accesssdo; } }
        ICANAccessSDO ICANSubParam.AccessSDO { get { return accesssdo; } }
        public CANAccessSRDO AccessSRDO { get { return accesssrdo; } }
        ICANAccessSRDO ICANSubParam.AccessSRDO { get { return accesssrdo; } }
        public string DefaultValue
        {
            get { return defaultvalue; }
            set
            {
                // Null is stored as an empty string, so readers and SaveDefaultValue never see
                // null; the event is raised on every set, even when the value does not change.
                defaultvalue = value ?? string.Empty;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DefaultValue)));
            }
        }
        public string LowValue { get { return lowvalue; } }
        public string HighValue { get { return highvalue; } }
        public bool TPDOdetectCOS { get { return tpdodetectcos; } }

        /// <summary>
        /// Attribute names are matched case-insensitively, the sub-index as bare hex the way
        /// CANParam reads its index. Unknown attributes are ignored.
        /// </summary>
        public void Load(XElement xe)
        {
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName.ToUpper())
                {
                    case "SUBINDEX":
                        // The value must be bare hex, so "1A" gives 26; "0x1A" or any other text
                        // that fails to parse sets the sub-index to 0, overwriting an earlier
                        // value.
                        int.TryParse(xa.Value, NumberStyles.HexNumber, null, out subindex);
                        break;
                    case "NAME": name = xa.Value; break;
                    case "OBJECTTYPE": objecttype = CANObjectType.Parse(xa.Value); break;
                    case "DATATYPE": datatype = CANDataType.Parse(xa.Value); break;
                    case "ACCESSTYPE": accesssdo = CANAccessSDO.Parse(xa.Value); break;
                    case "PDOMAPPING": accesspdo = CANAccessPDO.Parse(xa.Value); break;
                    case "SRDOMAPPING":
                        Enum_CANAccessSRDO srdo;
                        // Enum.TryParse is case-sensitive here, so lowering the text lets "TX"
                        // match tx; text that does not match yields the enum's zero value.
                        Enum.TryParse(xa.Value.ToLower(), out srdo);
                        accesssrdo = new CANAccessSRDO(srdo);
                        break;
                    case "DEFAULTVALUE": defaultvalue = xa.Value; break;
                    case "LOWLIMIT": lowvalue = xa.Value; break;
                    case "HIGHLIMIT": highvalue = xa.Value; break;
                    // Only "true" or "false" in any letter case parse; "1" or other text leaves
                    // the flag false.
                    case "TPDODETECTCOS": bool.TryParse(xa.Value, out tpdodetectcos); break;
                }
            }
            // Only these two spellings of the element name are looked for, and the lower-case one
            // wins when both exist.
            var xdesc = xe.Element("description") ?? xe.Element("Description");
            if (xdesc != null)
                description = xdesc.Value;
        }

        /// <summary>
        /// Copies every field of that. Null leaves this entry unchanged.
        /// </summary>
        public void Load(CANSubParam that)
        {
            if (that == null) return;
            name = that.name;
            description = that.description;
            subindex = that.subindex;
            objecttype = that.objecttype;
            datatype = that.datatype;
            accesspdo = that.accesspdo;
            accesssdo = that.accesssdo;
            accesssrdo = that.accesssrdo;
            defaultvalue = that.defaultvalue;
            lowvalue = that.lowvalue;
            highvalue = that.highvalue;
            tpdodetectcos = that.tpdodetectcos;
        }

        /// <summary>
        /// Writes the default value in DataType.SizeOf bytes, little-endian. Text is taken as hex
        /// after "0x", else as a decimal or real number; strings are written as ASCII, cut or
        /// padded with zeros. A value that does not parse is written as zeros.
        /// </summary>
        public void SaveDefaultValue(BinaryWriter bw)
        {
            int size = (int)datatype.SizeOf;
            byte[] data = new byte[size];
            string text = (defaultvalue ?? string.Empty).Trim();
            switch (datatype.E)
            {
                case Enum_CANDataType.VISIBLE_STRING:
                case Enum_CANDataType.OCTET_STRING:
                case Enum_CANDataType.UNICODE_STRING:
                    // Encoding.ASCII replaces characters outside ASCII with '?', so each character
                    // yields one byte.
                    var chars = Encoding.ASCII.GetBytes(text);
                    Array.Copy(chars, data, Math.Min(chars.Length, size));
                    break;
                case Enum_CANDataType.REAL32:
                    float f;
                    if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                        data = BitConverter.GetBytes(f);
                    break;
                case Enum_CANDataType.REAL64:
                    double d;
                    if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        data = BitConverter.GetBytes(d);
                    break;
                default:
                    long v;
                    bool ok;
                    // "0x1F" is parsed from "1F" as hex and gives 31. Decimal text may be
                    // negative, so "-1" gives all FF bytes.
                    if (text.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                        ok = long.TryParse(text.Substring(2), NumberStyles.HexNumber, null, out v);
                    else
                        ok = long.TryParse(text, out v);
                    // Decimal or hex parsing failed on non-empty text, so "true" and "false" are
                    // tried as 1 and 0. Empty text skips this step and stays as zeros.
                    if (!ok && text.Length > 0)
                    {
                        bool b;
                        ok = bool.TryParse(text, out b);
                        v = b ? 1 : 0;
                    }
                    if (ok)
                        Array.Copy(BitConverter.GetBytes(v), data, Math.Min(8, size));
                    break;
            }
            // Exactly size bytes are written whatever the parse outcome, so the layout of later
            // values does not depend on the text.
            bw.Write(data, 0, size);
        }

        /// <summary>
        /// Writes the one-byte attribute: SDO read 0x01 and write 0x02 (a constant reads only),
        /// TPDO 0x04, RPDO 0x08, TSRDO 0x10, RSRDO 0x20, more than one byte 0x40, string 0x80.
        /// </summary>
        public void SaveODAttr(BinaryWriter bw)
        {
            byte attr = 0;
            switch (accesssdo.E)
            {
                case Enum_CANAccessSDO.ro:
                // A constant shares the read bit with ro, and rw sets both bits, so a constant is
                // never marked writable.
                case Enum_CANAccessSDO.Constant: attr |= 0x01; break;
                case Enum_CANAccessSDO.wo: attr |= 0x02; break;
                case Enum_CANAccessSDO.rw: attr |= 0x03; break;
            }
            // The three switches set separate bit ranges, so their results combine without
            // overlap. For example, rw, tr and rx give 0x03 | 0x0C | 0x20 = 0x2F before the size
            // bits.
            switch (accesspdo.E)
            {
                case Enum_CANAccessPDO.t: attr |= 0x04; break;
                case Enum_CANAccessPDO.r: attr |= 0x08; break;
                case Enum_CANAccessPDO.tr: attr |= 0x0C; break;
            }
            switch (accesssrdo.E)
            {
                case Enum_CANAccessSRDO.tx: attr |= 0x10; break;
                case Enum_CANAccessSRDO.rx: attr |= 0x20; break;
                case Enum_CANAccessSRDO.trx: attr |= 0x30; break;
            }
            // Strings get 0x80 and never 0x40, whatever their length. Other types get 0x40 only
            // when SizeOf exceeds one, so a four-byte rw, tr value with no SRDO mapping ends as
            // 0x4F.
            switch (datatype.E)
            {
                case Enum_CANDataType.VISIBLE_STRING:
                case Enum_CANDataType.OCTET_STRING:
                case Enum_CANDataType.UNICODE_STRING:
                    attr |= 0x80;
                    break;
                default:
                    if (datatype.SizeOf > 1) attr |= 0x40;
                    break;
            }
            bw.Write(attr);
        }
    }
}
