/*
 * Defines the SfcUnit_V3 section header for files from 3.0.0 on: ten fields of mixed width,
 * exchanged after the base fields in the order they are declared.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The SfcUnit_V3 section header of files from version 3.0.0 on.
    /// </summary>
    public class SfcUnitHeader_V3 : FileHeaderBase
    {
        public byte bType;
        public byte bForceLink;
        public ushort wX;
        public ushort wY;
        public byte bW;
        public byte bH;
        public short wArg0;
        public short wArg1;
        public ushort wNetStart;
        public ushort wNetCount;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.SfcUnit_V3;
        public override IFileHeader Create() { return new SfcUnitHeader_V3(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 0); }

        /// <summary>
        /// Each field uses the call that matches its type: Byte, UShort or Short. wArg0 and wArg1
        /// are the only signed ones, so any type change here needs the matching call change.
        /// </summary>
        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bType);
            fields.Byte(ref bForceLink);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
            fields.Byte(ref bW);
            fields.Byte(ref bH);
            fields.Short(ref wArg0);
            fields.Short(ref wArg1);
            fields.UShort(ref wNetStart);
            fields.UShort(ref wNetCount);
        }
    }
}
