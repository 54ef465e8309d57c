/*
 * Describes the IORelinkParams section header: three int arrays exchanged one after another after
 * the base fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The IORelinkParams section header.
    /// </summary>
    public class IORelinkParamsHeader : FileHeaderBase
    {
        public int[] dwXRelinks;
        public int[] dwYRelinks;
        public int[] dwXLogics;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.IORelinkParams;
        public override IFileHeader Create() { return new IORelinkParamsHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // Each of the three array calls passes 48, so all three arrays are exchanged with that
            // same count.
            fields.Ints(ref dwXRelinks, 48);
            fields.Ints(ref dwYRelinks, 48);
            fields.Ints(ref dwXLogics, 48);
        }
    }
}
