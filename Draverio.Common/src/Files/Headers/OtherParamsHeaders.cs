/*
 * Describes an OtherParams header of seven fields of mixed width exchanged after the base fields.
 * The bytes go through Byte, and the two ushort values, wWatchDogTime and wHoldingDetectTime, go
 * through UShort. It has no string pointers.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The OtherParams section header.
    /// </summary>
    public class OtherParamsHeader : FileHeaderBase
    {
        public byte bIsWatchDog;
        public ushort wWatchDogTime;
        public byte bIsRTCErrorReport;
        public byte bRTCFormat;
        public ushort wHoldingDetectTime;
        public byte bIsHardwareRestore;
        public byte bProgramZipped;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.OtherParams;
        public override IFileHeader Create() { return new OtherParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // Bytes and ushorts alternate here, so the order of these calls, and not only the
            // declared types, fixes where each value sits. Swapping two lines misplaces both
            // values.
            fields.Byte(ref bIsWatchDog);
            fields.UShort(ref wWatchDogTime);
            fields.Byte(ref bIsRTCErrorReport);
            fields.Byte(ref bRTCFormat);
            fields.UShort(ref wHoldingDetectTime);
            fields.Byte(ref bIsHardwareRestore);
            fields.Byte(ref bProgramZipped);
        }
    }
}
