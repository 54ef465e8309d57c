/*
 * A raw payload package that is written without expecting a reply, because the constructor clears
 * isneedtoread.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using System;
    using Draverio.Common.Comm;
    public class MCDownloadData : MCRawDataPackage
    {
        public MCDownloadData()
        {
            this.isneedtoread = false;
        }

        private byte[] rawdata;

        public byte[] RawData { get { return this.rawdata; } }

        /// <summary>
        /// Copies the whole payload at start and reports its full length, whatever count is; no
        /// error object is returned.
        /// </summary>
        public override ICommError Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = this.rawdata.Length;
            Array.Copy(this.rawdata, 0, data, start, this.rawdata.Length);
            return null;
        }

        public override ICommError Read(byte[] data, int start, int count)
        {
            return null;
        }
    }
}
