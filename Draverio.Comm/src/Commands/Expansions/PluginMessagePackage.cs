/*
 * Asks for information on one expansion plugin. The written payload is a single index byte, and
 * the reply is decoded into the expansion index, a module type and a version. Fields are filled
 * only as far as the reply reaches, so a short reply leaves the rest at their previous values.
 */
using Draverio.Common.Comm;
using Draverio.Common.Params;
using System;

namespace Draverio.Comm.Commands.Expansions
{
    public class PluginMessagePackage : F0F1F2Package
    {
        private string barcode = string.Empty;

        public PluginMessagePackage() { }

        public override byte HandleCode
        {
            get { return 0x91; }
        }

        public override int SizeOfWrite
        {
            // This is eight over the one-byte payload set in _Write.
            get { return 9; }
        }

        public override int SizeOfRead
        {
            get { return 13; }
        }

        #region 属性

        private int packageindex;
        public int PackageIndex
        {
            get { return packageindex; }
            set { packageindex = value; }
        }

        private int expansionindex;
        public int ExpansionIndex
        {
            get { return expansionindex; }
            set { expansionindex = value; }
        }

        private Enum_IExModUnitType enumtype;
        public Enum_IExModUnitType EnumType
        {
            get { return enumtype; }
        }

        private int version;
        public int Version
        {
            get { return version; }
        }

        public string BarCode
        {
            get { return barcode; }
        }

        #endregion

        protected override void _Write(byte[] data, int start, int count)
        {
            base._Write(data, start, count);
            // The base writes first, so this index byte is placed last at payload byte 0. Only the
            // low 8 bits of PackageIndex are sent.
            data[start] = (byte)PackageIndex;
        }

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // Each field is read only when count covers it: one byte gives the index, two add the
            // type, and four add the 16-bit version at offsets 2–3.
            if (count > 0) expansionindex = data[start];
            if (count > 1) enumtype = GetExPluginTypeEnum(data[start + 1]);
            if (count > 3) version = CommByteReader.ReadShort(data, start + 2);
        }

        /// <summary>
        /// 获取扩展功能模块类型
        /// </summary>
        /// <param name="code">模块类型码</param>
        /// <returns>扩展功能模块类型</returns>
        protected Enum_IExModUnitType GetExPluginTypeEnum(byte code)
        {
            // The code from reply byte 1 is matched against fixed values, each of which names one
            // module type.
            switch (code)
            {
                case 0x00: return Enum_IExModUnitType.None;
                case 0xA1: return Enum_IExModUnitType.Camera;
                case 0xA2: return Enum_IExModUnitType.Reagent;
                case 0xA3: return Enum_IExModUnitType.Temperature;
                case 0xA4: return Enum_IExModUnitType.AD;
                case 0xA5: return Enum_IExModUnitType.IOModule;
                case 0xA6: return Enum_IExModUnitType.DA;
                case 0xA7: return Enum_IExModUnitType.ModBus;
                case 0xA8: return Enum_IExModUnitType.TemperatueCamera;
                case 0xA9: return Enum_IExModUnitType.RHTConducting;
                case 0xAA: return Enum_IExModUnitType.RHTTemperature;
                default: return Enum_IExModUnitType.Camera;
            }
        }
    }
}
