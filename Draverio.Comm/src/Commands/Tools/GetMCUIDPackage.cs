/*
 * Sends command 0x19 and keeps the reply payload as MCU_ID. _Read runs the base handling first and
 * then copies every byte it is given into a new array.
 */
using System;

namespace Draverio.Comm.Commands.Tools
{
    /// <summary>
    /// 通过USB返回锁定MCU的芯片ID
    /// </summary>
    public class GetMCUIDPackage : F0F1F2Package
    {
        private byte[] mcu_id;

        public override byte HandleCode
        {
            get
            {
                return 0x19;
            }
        }

        public override int SizeOfRead
        {
            get
            {
                // Reports -1 instead of a fixed length; _Read then sizes MCU_ID from the count it
                // actually receives.
                return -1;
            }
        }

        public byte[] MCU_ID
        {
            get
            {
                return mcu_id;
            }
        }

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // A fresh array on each read, so an earlier MCU_ID reference keeps its old bytes.
            mcu_id = new byte[count];
            Array.Copy(data, start, mcu_id, 0, count);
        }
    }
}
