/*
 * Wraps one object-dictionary item of a slave. Index, name, data type and the access, category and
 * PDO-mapping flags are fixed at construction. SubIndex and Data can change, and each raises
 * PropertyChanged for itself and for the display strings derived from it. ShowIndex, ShowValue and
 * ShowFlag turn the fields into text. The serialization constructor only keeps the
 * SerializationInfo, and OnDeserialized must be called later to fill the fields.
 */
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{
    /// <summary>
    /// 從屬元件的物件字典項目：索引、子索引、名稱、資料類型、資料與旗標。
    /// </summary>
    [Serializable]
    public class ObjectItemWrapper : IObjectItemWrapper, ISerializable
    {
        private HexDecValue index;
        private HexDecValue? subindex;
        private string name;
        private string datatype;
        private byte[] data;
        private Access_Flag? access;
        private Category_Flag? category;
        private PdoMapping_Flag? pdomapping;

        /// <summary>
        /// SubIndex and Data are not taken here: SubIndex starts null, so ShowIndex shows only the
        /// index, and Data starts null, so ByteCount is 0 and ShowValue is empty until they are
        /// set.
        /// </summary>
        public ObjectItemWrapper(HexDecValue _index, string _name, string _datatype,
            Access_Flag? _access, Category_Flag? _category, PdoMapping_Flag? _pdomapping)
        {
            index = _index;
            name = _name;
            datatype = _datatype;
            access = _access;
            category = _category;
            pdomapping = _pdomapping;
        }

        public void Dispose()
        {
            data = null;
        }

        public HexDecValue Index { get { return index; } }

        public HexDecValue? SubIndex
        {
            get { return subindex; }
            set { subindex = value; IvProp("SubIndex"); IvProp("ShowIndex"); }
        }

        /// <summary>例：0x6060:00（子索引がなければ0x6060）。</summary>
        public string ShowIndex
        {
            get
            {
                if (subindex.HasValue)
                    return string.Format("0x{0:X4}:{1:X2}", index.Value, subindex.Value.Value);
                return string.Format("0x{0:X4}", index.Value);
            }
        }

        public string Name { get { return name; } }

        public string DataType { get { return datatype; } }

        public byte[] Data
        {
            get { return data; }
            // ByteCount and ShowValue are derived from the array, so both are announced with it;
            // changing bytes inside the same array raises nothing.
            set { data = value; IvProp("Data"); IvProp("ByteCount"); IvProp("ShowValue"); }
        }

        public int ByteCount { get { return data?.Length ?? 0; } }

        /// <summary>1、2、4バイトは16進と10進、それ以外は16進の並び。</summary>
        public string ShowValue
        {
            get
            {
                if (data == null || data.Length == 0) return string.Empty;
                // Example: {0x2A} gives 0x2A (42).
                if (data.Length == 1) return string.Format("0x{0:X2} ({1})", data[0], data[0]);
                // Multi-byte values are read with BitConverter in the machine's byte order; on a
                // little-endian machine {0x34, 0x12} gives 0x1234 (4660). Lengths 3, 5 and longer
                // skip these cases and go to the converter.
                if (data.Length == 2) return string.Format("0x{0:X4} ({1})", BitConverter.ToUInt16(data, 0), BitConverter.ToUInt16(data, 0));
                if (data.Length == 4) return string.Format("0x{0:X8} ({1})", BitConverter.ToUInt32(data, 0), BitConverter.ToUInt32(data, 0));
                return new Common.Converters.Objects.QConverter_SHex_Bytes(false, true).ToSource(data);
            }
        }

        public Access_Flag? Access { get { return access; } }

        public Category_Flag? Category { get { return category; } }

        public PdoMapping_Flag? PdoMapping { get { return pdomapping; } }

        /// <summary>設定されている旗標を「, 」で並べます。</summary>
        public string ShowFlag
        {
            get
            {
                // Null flags are left out rather than shown empty, so with no flags set the result
                // is an empty string, and with only access set it is that flag's enum name alone.
                var list = new List<string>();
                if (access.HasValue) list.Add(access.Value.ToString());
                if (category.HasValue) list.Add(category.Value.ToString());
                if (pdomapping.HasValue) list.Add(pdomapping.Value.ToString());
                return string.Join(", ", list);
            }
        }

        #region Serializable
        private SerializationInfo _info;

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected ObjectItemWrapper(SerializationInfo info, StreamingContext context)
        {
            this._info = info;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Index", index);
            // Nullable fields are written with their nullable type, so a missing value travels as
            // null and comes back as null in OnDeserialized.
            info.AddValue("SubIndex", subindex, typeof(HexDecValue?));
            info.AddValue("Name", name);
            info.AddValue("DataType", datatype);
            info.AddValue("Data", data, typeof(byte[]));
            info.AddValue("Access", access, typeof(Access_Flag?));
            info.AddValue("Category", category, typeof(Category_Flag?));
            info.AddValue("PdoMapping", pdomapping, typeof(PdoMapping_Flag?));
        }

        public void OnDeserialized()
        {
            // Returns at once when no SerializationInfo is waiting, so calls on an object built by
            // the public constructor, or repeated calls, change nothing.
            if (this._info == null) return;
            var info = this._info;
            index = (HexDecValue)info.GetValue("Index", typeof(HexDecValue));
            subindex = (HexDecValue?)info.GetValue("SubIndex", typeof(HexDecValue?));
            name = info.GetString("Name");
            datatype = info.GetString("DataType");
            data = (byte[])info.GetValue("Data", typeof(byte[]));
            access = (Access_Flag?)info.GetValue("Access", typeof(Access_Flag?));
            category = (Category_Flag?)info.GetValue("Category", typeof(Category_Flag?));
            pdomapping = (PdoMapping_Flag?)info.GetValue("PdoMapping", typeof(PdoMapping_Flag?));
            this._info = null;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
