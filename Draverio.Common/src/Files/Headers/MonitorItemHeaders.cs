/*
 * Describes a MonitorItem header: four bytes, then the spName string pointer, exchanged after the
 * base fields. SetStrPtr handles id 0 by setting spName and forwards other ids to FileHeaderBase.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The MonitorItem section header.
    /// </summary>
    public class MonitorItemHeader : FileHeaderBase
    {
        public byte bDataType;
        public byte bIntraType;
        public byte bIntraAddr;
        public byte bFlag;
        public int spName = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.MonitorItem;
        public override IFileHeader Create() { return new MonitorItemHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            // All four bytes go before spName, and the int stays last so the exchange follows the
            // order in which the fields are declared.
            fields.Byte(ref bDataType);
            fields.Byte(ref bIntraType);
            fields.Byte(ref bIntraAddr);
            fields.Byte(ref bFlag);
            fields.Int(ref spName);
        }
    }
}
