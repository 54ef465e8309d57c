/*
 * Wraps one ESC register from the device description. Its offset, width and access are fixed,
 * while IsEnable and Data stay editable and announce changes through PropertyChanged.
 * Serialization happens in two steps. The serialization constructor only keeps the
 * SerializationInfo, and OnDeserialized must be called afterwards to load the fields, so until
 * then every field holds its default.
 */
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using Draverio.Common.MotionControls.Parser.ESI.ESC;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.Bus.Wrappers
{
    /// <summary>
    /// 從屬元件的 ESC 暫存器：位址、位元組數、存取方式、是否啟用與資料。
    /// </summary>
    [Serializable]
    public class ESCRegisterWrapper : IESCRegisterWrapper, ISerializable
    {
        private UInt16 offset;
        private byte bytecount;
        private Access_Flag access;
        private bool isenable;
        private byte[] data;

        public ESCRegisterWrapper(ESCRegister register)
        {
            offset = register.Offset;
            bytecount = register.ByteCount;
            access = register.Access;
            // The buffer starts zero-filled at the register's width, so a 2-byte register holds
            // {0, 0}; a width of 0 gives an empty array, for which ShowData is empty.
            data = new byte[bytecount];
        }

        public void Dispose()
        {
            // After Dispose, Data is null and ShowData returns an empty string.
            data = null;
        }

        public bool IsEnable
        {
            get { return isenable; }
            set { isenable = value; IvProp("IsEnable"); }
        }

        public UInt16 Offset { get { return offset; } }

        public byte ByteCount { get { return bytecount; } }

        public byte[] Data
        {
            get { return data; }
            // Only replacing the array raises Data and ShowData; writing into the existing array
            // raises nothing.
            set { data = value; IvProp("Data"); IvProp("ShowData"); }
        }

        /// <summary>資料以 16 進位顯示，例：0x1234。</summary>
        public string ShowData
        {
            get
            {
                if (data == null || data.Length == 0) return string.Empty;
                return new Common.Converters.Objects.QConverter_SHex_Bytes(false, true).ToSource(data);
            }
        }

        /// <summary>例：0x0120。</summary>
        public string Address { get { return string.Format("0x{0:X4}", offset); } }

        /// <summary>位址、位元組數與存取方式，例：0x0120 (2 Byte, ReadWrite)。</summary>
        public string ShowName { get { return string.Format("{0} ({1} Byte, {2})", Address, bytecount, access); } }

        #region Serializable
        /// <summary>
        /// Held only between the serialization constructor and OnDeserialized, and cleared at the
        /// end of OnDeserialized, so a second call returns at once.
        /// </summary>
        private SerializationInfo _info;

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        protected ESCRegisterWrapper(SerializationInfo info, StreamingContext context)
        {
            this._info = info;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Offset", offset);
            info.AddValue("ByteCount", bytecount);
            // Access is written as the enum object and read back with GetValue as Access_Flag, so
            // both sides must keep the same type.
            info.AddValue("Access", access);
            info.AddValue("IsEnable", isenable);
            info.AddValue("Data", data, typeof(byte[]));
        }

        public void OnDeserialized()
        {
            if (this._info == null) return;
            var info = this._info;
            offset = info.GetUInt16("Offset");
            bytecount = info.GetByte("ByteCount");
            access = (Access_Flag)info.GetValue("Access", typeof(Access_Flag));
            isenable = info.GetBoolean("IsEnable");
            data = (byte[])info.GetValue("Data", typeof(byte[]));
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
