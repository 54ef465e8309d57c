/*
 * Defines the expansion-unit header and three later version steps, each appending its own fields
 * after its parent's through an Exchange override that calls the parent first. The 0.0.0 layout
 * holds a type byte, an enabled byte, a filter-time index, and two count-and-field pairs for
 * analog inputs and outputs. Later versions add a node index and a baud-rate index, then CAN
 * timeout and retry values, and finally a second enabled byte.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The ExpansionUnitParams section header.
    /// </summary>
    public class ExpansionUnitHeader : FileHeaderBase
    {
        public byte bType;
        public byte bIsEnabled;
        public int dwFilterTimeIndex;
        /// <summary>
        /// dwAICount and lpAIs are exchanged as a pair, as are dwAOCount and lpAOs, with each count
        /// just before its field.
        /// </summary>
        public int dwAICount;
        public int lpAIs;
        public int dwAOCount;
        public int lpAOs;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.ExpansionUnitParams;
        public override IFileHeader Create() { return new ExpansionUnitHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The two bytes go first, then dwFilterTimeIndex, then the input pair, then the output
            // pair.
            base.Exchange(fields);
            fields.Byte(ref bType);
            fields.Byte(ref bIsEnabled);
            fields.Int(ref dwFilterTimeIndex);
            fields.Int(ref dwAICount);
            fields.Int(ref lpAIs);
            fields.Int(ref dwAOCount);
            fields.Int(ref lpAOs);
        }
    }

    /// <summary>
    /// The ExpansionUnitParams section header of files from version 3.0.10 on.
    /// </summary>
    public class ExpansionUnitHeader_V3_0_10 : ExpansionUnitHeader
    {
        public int dwNodeId;
        public int dwBaudrateIndex;

        public override IFileHeader Create() { return new ExpansionUnitHeader_V3_0_10(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 10); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // The parent goes first, so dwNodeId and dwBaudrateIndex follow lpAOs.
            base.Exchange(fields);
            fields.Int(ref dwNodeId);
            fields.Int(ref dwBaudrateIndex);
        }
    }

    /// <summary>
    /// The ExpansionUnitParams section header of files from version 3.0.60 on.
    /// </summary>
    public class ExpansionUnitHeader_V3_0_60 : ExpansionUnitHeader_V3_0_10
    {
        public int dwCANTimeout;
        public int dwCANRetryTime;

        public override IFileHeader Create() { return new ExpansionUnitHeader_V3_0_60(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 0, 60); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // Appended after dwBaudrateIndex, so a 3.0.60 header ends with dwCANTimeout and
            // dwCANRetryTime.
            base.Exchange(fields);
            fields.Int(ref dwCANTimeout);
            fields.Int(ref dwCANRetryTime);
        }
    }

    /// <summary>
    /// The ExpansionUnitParams section header of files from version 3.14.1 on.
    /// </summary>
    public class ExpansionUnitHeader_V3_14_1 : ExpansionUnitHeader_V3_0_60
    {
        /// <summary>
        /// A separate byte from bIsEnabled. It is exchanged at the very end, after dwCANRetryTime,
        /// while bIsEnabled stays second in the base layout.
        /// </summary>
        public byte bIsEnabled_Last;

        public override IFileHeader Create() { return new ExpansionUnitHeader_V3_14_1(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(3, 14, 1); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bIsEnabled_Last);
        }
    }
}
