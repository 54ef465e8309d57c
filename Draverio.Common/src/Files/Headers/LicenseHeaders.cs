/*
 * Defines a License header whose minimum supported version is 3.0.8. After the base fields it
 * exchanges one byte array, dwData, through FileHeaderFields.Bytes.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The License section header of files from version 3.0.8 on.
    /// </summary>
    public class LicenceHeader_V3_0_8 : FileHeaderBase
    {
        public byte[] dwData;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.License;
        public override IFileHeader Create() { return new LicenceHeader_V3_0_8(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 8); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Bytes(ref dwData);
        }
    }
}
