/*
 * Holds the PlaneContact section header: six int fields after the base header fields, passed to
 * FileHeaderFields in a fixed order, with 0.0.0 as the lowest supported version.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PlaneContact section header.
    /// </summary>
    public class PlaneContactHeader : FileHeaderBase
    {
        public int dwIsUsed;
        public int dwPulseInput;
        public int dwPulseOutput;
        public int dwDirectInput;
        public int dwDirectOutput;
        public int dwOverflowInvoke;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PlaneContact;
        public override IFileHeader Create() { return new PlaneContactHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The base fields come first, then the six ints; the order of these calls, not the
            // order of the declarations, sets the layout.
            base.Exchange(fields);
            fields.Int(ref dwIsUsed);
            fields.Int(ref dwPulseInput);
            fields.Int(ref dwPulseOutput);
            fields.Int(ref dwDirectInput);
            fields.Int(ref dwDirectOutput);
            fields.Int(ref dwOverflowInvoke);
        }
    }
}
