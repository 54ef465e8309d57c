/*
 * Queries the controller model: the reply body after the USB_CMD_GET_MODEL_OK header is turned
 * into the Message string.
 */
namespace Draverio.Comm.Commands.Downloads.MotionControls
{
    using Common.Converters.Objects;
    using Draverio.Common.Comm.MotionControls;
    using System.Linq;
    public class MCGetModel : MCPackage
    {
        private string message;
        public string Message { get { return this.message; } }

        protected override byte[] WriteHeader { get { return MCCommDefines.USB_CMD_GET_MODEL; } }

        protected override byte[] ReadHeader { get { return MCCommDefines.USB_CMD_GET_MODEL_OK; } }

        protected override void _Read(byte[] data, int start, int count)
        {
            base._Read(data, start, count);
            // Exactly count bytes from start are converted, so a 5-byte body yields a string built
            // from those 5 bytes. Bytes before start are ignored.
            var bs = data.Skip(start).Take(count).ToArray();
            this.message = QConverters.SB_UTF8.ToSource(bs);
        }
    }
}
