/*
 * MCSetSN writes a serial number string to the controller, and MCGetSN reads one back from a reply
 * body. Both pass the text through SB_UTF8 conversion.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using System;
    using System.Linq;
    using Common.Converters.Objects;
    using Draverio.Common.Comm.MotionControls;

    public class MCSetSN : MCPackage
    {
        protected string snnumber;
        public MCSetSN(string _snnumber) { this.snnumber = _snnumber; }

        public string SNNumber { get { return this.snnumber; } }

        protected override byte[] WriteHeader { get { return MCCommDefines.USB_CMD_SET_SN; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.USB_CMD_SET_SN_OK; } }

        protected override void _Write(byte[] data, int start, int count, out int nwrite)
        {
            // The serial is written at start with no length prefix or terminator, so nwrite equals
            // its converted byte count.
            var bs = QConverters.SB_UTF8.ToTarget(this.snnumber);
            Array.Copy(bs, 0, data, start, bs.Length);
            nwrite = bs.Length;
        }
    }

    /// <summary>
    /// 获取SN码
    /// </summary>
    public class MCGetSN : MCPackage
    {
        /// <summary>
        /// Stays null until a reply has been read.
        /// </summary>
        protected string snnumber;
        public MCGetSN() { }

        public string SNNumber { get { return this.snnumber; } }

        protected override byte[] WriteHeader { get { return MCCommDefines.USB_CMD_SET_SN; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.USB_CMD_SET_SN_OK; } }

        protected override void _Read(byte[] data, int start, int count)
        {
            // The whole body, count bytes taken from start, becomes the serial.
            var bs = data.Skip(start).Take(count).ToArray();
            this.snnumber = QConverters.SB_UTF8.ToSource(bs);
        }
    }
}
