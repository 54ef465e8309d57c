/*
 * Base for HMI frames. Write lays down a fixed 8-byte prefix and zero-fills the rest of the
 * buffer. WriteIn then copies the subclass's command bytes after the prefix, and two fixed bytes
 * are stamped at offsets 136 and 137. Read requires at least 128 bytes, and ReadIn compares the
 * reply's leading bytes with the subclass's success data. A null command or success array yields
 * HMI_CTRL_NOT_IMPLEMENT.
 */
using System;
using Draverio.Common.Comm;

namespace Draverio.Comm.Commands.Tools
{
    public abstract class HMIPackage : CommPackage
    {
        protected abstract byte[] GetWriteInData();
        protected abstract byte[] GetReadInSuccessData();
        protected abstract byte[] GetReadInFailedData();

        protected virtual ICommError WriteIn(byte[] data, int start, int count)
        {
            byte[] indata = this.GetWriteInData();
            if(indata == null)
            {
                return new CommError(Enum_CommError.HMI_CTRL_NOT_IMPLEMENT);
            }
            // Command data longer than the space after the prefix is rejected with
            // PackHeader_Error, and nothing is copied.
            if(indata.Length > count)
            {
                return new CommError(Enum_CommError.PackHeader_Error);
            }
            Array.Copy(indata, 0, data, start, indata.Length);
            return null;
        }

        protected virtual ICommError ReadIn(byte[] data, int start, int count)
        {
            byte[] succdata = this.GetReadInSuccessData();
            byte[] faildata = this.GetReadInFailedData();
            if(succdata == null)
            {
                return new CommError(Enum_CommError.HMI_CTRL_NOT_IMPLEMENT);
            }
            if(count < succdata.Length)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            // A reply matches only if its first succdata.Length bytes equal the success data byte
            // for byte; any difference returns Pack_Data_Error.
            for(int len = 0;len < succdata.Length; len++)
            {
                if(succdata[len] != data[start + len])
                {
                    return new CommError(Enum_CommError.Pack_Data_Error);
                }
            }
            return null;
        }

        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            // 32 * 4 + 10 = 138 bytes: the 8-byte prefix, a 128-byte payload area, and the two
            // trailing bytes at offsets 136 and 137.
            nwrite = 32 * 4 + 10;
            data[start] = 0xAA;
            data[start + 1] = 0xAA;
            data[start + 2] = 0xAA;
            data[start + 3] = 0xAA;
            data[start + 4] = 0x80;
            data[start + 5] = 0x00;
            data[start + 6] = 0x00;
            data[start + 7] = 0x00;
            // Zeroes everything from offset 8 up to count, so bytes past the command data are
            // zero. The trailer bytes below are written regardless of count.
            Array.Clear(data, start + 8, count - 8);
            ICommError err = this.WriteIn(data, start + 8, count - 8);
            if(err != null)
            {
                return err;
            }
            data[start + 128 + 8] = 0xC4;
            data[start + 128 + 9] = 0x61;
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            // Only the 128-byte minimum is checked here; content matching is done in ReadIn.
            if(count < 128)
            {
                return new CommError(Enum_CommError.Pack_Length_Error);
            }
            ICommError err = this.ReadIn(data, start, count);
            if(err != null)
            {
                return err;
            }
            return null;
        }
    }
}
