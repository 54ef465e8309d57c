namespace Draverio.Common.Files
{
    /// <summary>
    /// The CALLTable section header: where a CALL or CSET unit stands, and the texts of its
    /// arguments, which take the rest of the header.
    /// </summary>
    public class CALLTableHeader : FileHeaderBase
    {
        public ushort wNetworkID;
        public ushort wX;
        public ushort wY;
        public int[] spArgs;

        public int ArgsCount => spArgs?.Length ?? 0;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CALLTable;
        public override IFileHeader Create() { return new CALLTableHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            if (id >= 0 && id < ArgsCount) spArgs[id] = sp;
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.UShort(ref wNetworkID);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
            ushort argscount = (ushort)ArgsCount;
            fields.UShort(ref argscount);
            fields.Ints(ref spArgs);
        }
    }
}
