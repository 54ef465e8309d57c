/*
 * Describes a DVITTable header made of five ushort fields followed by two uint fields, all
 * exchanged in declaration order after the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The DVITTable section header.
    /// </summary>
    public class DVITTableHeader : FileHeaderBase
    {
        public ushort wNetworkID;
        public ushort wX;
        public ushort wY;
        public ushort wITType;
        public ushort wENType;
        public uint dwITAddr;
        public uint dwENAddr;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.DVITTable;
        public override IFileHeader Create() { return new DVITTableHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The order is wNetworkID, wX, wY, wITType, wENType, then dwITAddr and dwENAddr. The
            // two address fields are uint, while the five before them are ushort.
            base.Exchange(fields);
            fields.UShort(ref wNetworkID);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
            fields.UShort(ref wITType);
            fields.UShort(ref wENType);
            fields.UInt(ref dwITAddr);
            fields.UInt(ref dwENAddr);
        }
    }
}
