/*
 * Represents one PDO entry as a source that can be mapped to a controller resource such as a
 * relay, a word, sync I/O or an axis. Name, index, subindex, bit size and type come from the
 * description. The placement in the process image, the live Data and the mapping can change and
 * raise PropertyChanged. Whether the entry is an input is read from the owning PdoWrapper. That,
 * together with the index and the bit size, decides which categories the entry accepts, so the
 * list is built at construction and again after deserialization.
 */
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using Draverio.Core.MotionControls.Hardwares;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{
    /// <summary>
    /// One entry of a PDO, placed in the process image at ByteOffset plus BitOffset. Entries of a
    /// TxPDO are inputs. Entries of the drive profile (0x6000-0x67FF) can be linked to an axis;
    /// the control and status words (0x6040, 0x6041) only to an axis.
    /// </summary>
    [Serializable]
    public class PdoEntryWrapper : MappedSource, IPdoEntryWrapper
    {
        private PdoWrapper pdo;
        private string name;
        private HexDecValue index;
        private HexDecValue? subindex;
        private int bitsize;
        private string datatype;
        private ushort byteoffset;
        private ushort bitoffset;
        private bool isready;
        private byte[] data;

        public PdoEntryWrapper(PdoWrapper _pdo, IEntryType entry)
        {
            // pdo is stored first, since building the categories reads IsInput through it.
            pdo = _pdo;
            name = entry.Name.Content;
            index = entry.Index;
            subindex = entry.SubIndex;
            bitsize = entry.BitSize;
            datatype = entry.DataType;
            // Starts unmapped, and MappedMessage is empty for this value.
            mapped = IOMapped.NULL;
            // MappedSource builds the list before these fields are set, so it is built again here.
            InitializeSupportedCategories();
        }

        public PdoWrapper Pdo
        {
            get { return pdo; }
            // Setting Pdo neither rebuilds the category list nor raises notifications;
            // OnDeserialized relies on it being set beforehand.
            set { pdo = value; }
        }
        IPdoWrapper IPdoEntryWrapper.Pdo { get { return Pdo; } }

        public string Name { get { return name; } }
        public HexDecValue Index { get { return index; } }
        public HexDecValue? SubIndex { get { return subindex; } }
        public int BitSize { get { return bitsize; } }
        /// <summary>
        /// Rounds up to whole bytes: 1 bit gives 1, 12 bits give 2, 16 bits give 2.
        /// </summary>
        public int ByteSize { get { return (bitsize + 7) / 8; } }
        public string DataType { get { return datatype; } }

        public ushort ByteOffset
        {
            get { return byteoffset; }
            set { byteoffset = value; IvProp(nameof(ByteOffset)); }
        }

        public ushort BitOffset
        {
            get { return bitoffset; }
            set { bitoffset = value; IvProp(nameof(BitOffset)); }
        }

        public bool IsReady
        {
            get { return isready; }
            set { isready = value; IvProp(nameof(IsReady)); }
        }

        public byte[] Data
        {
            get { return data; }
            // Announces the two values computed from the array as well; edits inside the same
            // array raise nothing.
            set { data = value; IvProp(nameof(Data)); IvProp(nameof(ByteCount)); IvProp(nameof(ShowValue)); }
        }

        public int ByteCount { get { return data?.Length ?? 0; } }

        /// <summary>A bool shows TRUE/FALSE; 1, 2 and 4 bytes hex and decimal; others the hex bytes.</summary>
        public string ShowValue
        {
            get
            {
                if (data == null || data.Length == 0) return string.Empty;
                // Checked before the length cases, so a 1-bit entry shows only bit 0 of its first
                // byte, whatever the array length.
                if (IsBool) return (data[0] & 1) != 0 ? "TRUE" : "FALSE";
                if (data.Length == 1) return string.Format("0x{0:X2} ({1})", data[0], data[0]);
                // BitConverter reads in the machine's byte order; on a little-endian machine
                // {0x00, 0x10} shows 0x1000 (4096).
                if (data.Length == 2) return string.Format("0x{0:X4} ({1})", BitConverter.ToUInt16(data, 0), BitConverter.ToUInt16(data, 0));
                if (data.Length == 4) return string.Format("0x{0:X8} ({1})", BitConverter.ToUInt32(data, 0), BitConverter.ToUInt32(data, 0));
                return new Common.Converters.Objects.QConverter_SHex_Bytes(false, true).ToSource(data);
            }
        }

        public bool IsBool { get { return bitsize == 1; } }

        /// <summary>
        /// False without an owning PDO, and also when the PDO's index lies in neither range, for
        /// example 0x1800.
        /// </summary>
        public override bool IsInput { get { return pdo != null && pdo.IsTxPdo; } }

        public override MappedSourceType Type { get { return MappedSourceType.Pdo_Eq; } }

        /// <summary>
        /// Requires a category whose E is Mapped, which InitializeSupportedCategories offers only
        /// for drive-profile entries.
        /// </summary>
        public bool IsLinkToAxis { get { return mapped != null && mapped.Category.E == Enum_SupportedCategory.Mapped; } }

        /// <summary>
        /// Both indices lie inside the CanLinkToAxis range, so such entries end up with exactly
        /// NULL and Mapped.
        /// </summary>
        public bool CanOnlyLinkToAxis { get { return index.Value == 0x6040 || index.Value == 0x6041; } }

        public bool CanLinkToAxis { get { return index.Value >= 0x6000 && index.Value <= 0x67FF; } }

        /// <summary>The mapping as text, empty when the entry is not mapped.</summary>
        public string MappedMessage
        {
            get
            {
                if (mapped == null || mapped == IOMapped.NULL) return string.Empty;
                // The text grows with the indices present: the category alone, then the category
                // and Index1, then the category and Index1.Index2.
                if (mapped.Index1 == null) return mapped.Category.ToString();
                if (mapped.Index2 == null) return string.Format("{0} {1}", mapped.Category, mapped.Index1);
                return string.Format("{0} {1}.{2}", mapped.Category, mapped.Index1, mapped.Index2);
            }
        }

        IIOMapped IPdoEntryWrapper.Mapped
        {
            get { return Mapped; }
            // An IIOMapped that is not an IOMapped becomes null through the as cast.
            set { Mapped = value as IOMapped; }
        }

        IEnumerable<ISupportedCategory> IPdoEntryWrapper.SupportedCategories
        {
            get { return ((IMappedSource)this).SupportedCategories; }
        }

        protected override void _SetMapped(IOMapped value)
        {
            // MappedMessage and IsLinkToAxis are both read from mapped, so they are announced
            // after the base call.
            base._SetMapped(value);
            IvProp(nameof(MappedMessage));
            IvProp(nameof(IsLinkToAxis));
        }

        /// <summary>
        /// Bits take relays and the digital sync I/O, wider entries also words and the analog sync
        /// I/O; drive-profile entries may also be linked to an axis, control and status words only.
        /// </summary>
        protected override void InitializeSupportedCategories()
        {
            // NULL is added unconditionally and first. Examples: 0x6040 gives NULL, Mapped; a
            // 1-bit output at 0x7000 gives NULL, L, Y_SYNC; a 16-bit input at 0x6064 gives NULL,
            // L, MW, In_SYNC, Mapped.
            supportedcategories = new List<SupportedCategory>();
            supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.NULL));
            if (!CanOnlyLinkToAxis)
            {
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.L));
                if (IsBool)
                {
                    supportedcategories.Add(SupportedCategory.Get(IsInput ? Enum_SupportedCategory.X_SYNC : Enum_SupportedCategory.Y_SYNC));
                }
                else
                {
                    supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.MW));
                    supportedcategories.Add(SupportedCategory.Get(IsInput ? Enum_SupportedCategory.In_SYNC : Enum_SupportedCategory.Out_SYNC));
                }
            }
            if (CanLinkToAxis)
                supportedcategories.Add(SupportedCategory.Get(Enum_SupportedCategory.Mapped));
            IvProp("SupportedCategories");
        }

        #region ISerializable

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected PdoEntryWrapper(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", name);
            info.AddValue("Index", index.Value);
            // The subindex is stored as a nullable uint rather than as a HexDecValue, and null
            // marks a missing subindex.
            info.AddValue("SubIndex", subindex.HasValue ? (uint?)subindex.Value.Value : null, typeof(uint?));
            info.AddValue("BitSize", bitsize);
            info.AddValue("DataType", datatype);
            info.AddValue("ByteOffset", byteoffset);
            info.AddValue("BitOffset", bitoffset);
            // Data, IsReady and Pdo are not written, so after deserialization Data is null,
            // IsReady is false and Pdo must be set by the owner.
            info.AddValue("Mapped", mapped, typeof(IOMapped));
            base.GetObjectData(info, context);
        }

        /// <summary>Runs after Pdo is set, so the categories see whether the entry is an input.</summary>
        public override void OnDeserialized()
        {
            if (_serialinfo == null) return;
            var info = _serialinfo;
            // Cleared before reading, so a second call returns at once even if this one throws
            // part way.
            _serialinfo = null;
            name = info.GetString("Name");
            index = info.GetUInt32("Index");
            var sub = (uint?)info.GetValue("SubIndex", typeof(uint?));
            subindex = sub.HasValue ? (HexDecValue)sub.Value : null;
            bitsize = info.GetInt32("BitSize");
            datatype = info.GetString("DataType");
            byteoffset = info.GetUInt16("ByteOffset");
            bitoffset = info.GetUInt16("BitOffset");
            mapped = (IOMapped)info.GetValue("Mapped", typeof(IOMapped));
            // Rebuilt from the loaded index and bit size; IsInput needs Pdo, which is why the
            // owner sets it before this call.
            InitializeSupportedCategories();
        }

        #endregion
    }
}
