/*
 * Describes a DispersedIndices header, from version 3.0.11 only, that holds four int fields and
 * one int array.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The DispersedIndices section header of files from version 3.0.11 on.
    /// </summary>
    public class DispersedIndicesHeader_V3_0_11 : FileHeaderBase
    {
        public int dwGmIds;
        /// <summary>
        /// Declared second but exchanged last, through Ints, after the four single ints.
        /// Declaration order here therefore does not give the exchange order.
        /// </summary>
        public int[] dwData;
        public int dwPulseIds;
        public int dwModbusIds;
        public int dwAtchIds;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.DispersedIndices;
        public override IFileHeader Create() { return new DispersedIndicesHeader_V3_0_11(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 11); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // The order handed to fields is dwGmIds, dwPulseIds, dwModbusIds, dwAtchIds, then
            // dwData.
            fields.Int(ref dwGmIds);
            fields.Int(ref dwPulseIds);
            fields.Int(ref dwModbusIds);
            fields.Int(ref dwAtchIds);
            fields.Ints(ref dwData);
        }
    }
}
