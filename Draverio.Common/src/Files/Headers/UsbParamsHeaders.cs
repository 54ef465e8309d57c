/*
 * Header for UsbParams sections that adds two single-byte fields to what FileHeaderBase exchanges.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The UsbParams section header.
    /// </summary>
    public class USBParamsHeader : FileHeaderBase
    {
        public byte bTimeout;
        public byte bIsAutoRelink;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.UsbParams;
        public override IFileHeader Create() { return new USBParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// The base exchanges its part first, then bTimeout and then bIsAutoRelink, one byte each.
        /// This order fixes where each value sits after the base fields.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bTimeout);
            fields.Byte(ref bIsAutoRelink);
        }
    }
}
