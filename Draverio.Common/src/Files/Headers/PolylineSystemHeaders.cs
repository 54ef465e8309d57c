/*
 * Holds the PolylineSystem section header: five bytes, two ints and one string slot after the base
 * header fields, exchanged in that order. SetStrPtr routes slot id 0 to spHMIAddress, and the
 * lowest supported version is 0.0.0.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The PolylineSystem section header.
    /// </summary>
    public class PolylineSystemHeader : FileHeaderBase
    {
        public byte bID;
        public byte bIsEnable;
        public byte bUnit;
        public byte bOverflow;
        public byte bIsHMIEnabled;
        public int lpAxisX;
        public int lpAxisY;
        /// <summary>
        /// Holds -1 until SetStrPtr or Exchange sets it.
        /// </summary>
        public int spHMIAddress = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.PolylineSystem;
        public override IFileHeader Create() { return new PolylineSystemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spHMIAddress = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The five bytes come before the three ints, which makes spHMIAddress the last value
            // exchanged.
            base.Exchange(fields);
            fields.Byte(ref bID);
            fields.Byte(ref bIsEnable);
            fields.Byte(ref bUnit);
            fields.Byte(ref bOverflow);
            fields.Byte(ref bIsHMIEnabled);
            fields.Int(ref lpAxisX);
            fields.Int(ref lpAxisY);
            fields.Int(ref spHMIAddress);
        }
    }
}
