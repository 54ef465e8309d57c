/*
 * Defines command 0x18, whose payload is the device's identify code written as a 16-bit value at
 * _start. Dev must be set before the package is written, because _Write reads its IdentifyCode.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Programs.Devices;
using System;

namespace Draverio.Comm.Commands
{
    /// <summary>
    /// 复位
    /// </summary>
    public class ResetPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get
            {
                return 0x18;
            }
        }
        public override int SizeOfWrite
        {
            get
            {
                // Declared write size of 10; _Write itself fills two bytes at _start.
                return 10;
            }
        }

        private IDevice dev;

        /// <summary>
        /// 设备
        /// </summary>
        public IDevice Dev
        {
            get
            {
                return dev;
            }
            set
            {
                this.dev = value;
            }
        }

        protected override void _Write(byte[] _data, int _start, int _count)
        {
            // IdentifyCode is narrowed to Int16, so only its low 16 bits are sent.
            CommByteWriter.WriteShort(_data, _start, (Int16)dev.IdentifyCode);
        }
    }
}
