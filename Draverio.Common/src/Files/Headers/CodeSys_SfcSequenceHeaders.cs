/*
 * Describes an SFC sequence header that adds an item count and an item field, both exchanged as
 * ints after the inherited bEnum.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_SfcSequence section header.
    /// </summary>
    public class FileHeader_CodeSys_SfcSequence : FileHeader_CodeSys_SfcObject
    {
        public int dwItemsCount;
        public int lpItems;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_SfcSequence;
        public override IFileHeader Create() { return new FileHeader_CodeSys_SfcSequence(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // After the base call the order is bEnum, then dwItemsCount, then lpItems. Both new
            // fields are plain ints that start at 0, unlike the -1 defaults of the sp fields.
            base.Exchange(fields);
            fields.Int(ref dwItemsCount);
            fields.Int(ref lpItems);
        }
    }
}
