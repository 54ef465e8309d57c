/*
 * Holds the PlaneContactParams section header: dwItemsCount and then lpItems come after the base
 * header fields and are exchanged in that order, from version 0.0.0 on.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PlaneContactParams section header.
    /// </summary>
    public class PlaneContactParamsHeader : FileHeaderBase
    {
        public int dwItemsCount;
        public int lpItems;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PlaneContactParams;
        public override IFileHeader Create() { return new PlaneContactParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // dwItemsCount comes before lpItems, and both follow the base fields.
            base.Exchange(fields);
            fields.Int(ref dwItemsCount);
            fields.Int(ref lpItems);
        }
    }
}
