/*
 * Describes a LadderUnit header. After the base fields it exchanges wType, bX, wY and then the
 * lpArgs int array, and SetStrPtr writes string pointers into that array by index.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The LadderUnit section header.
    /// </summary>
    public class LadderUnitHeader : FileHeaderBase
    {
        public int[] lpArgs;
        public ushort wType;
        public byte bX;
        public ushort wY;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.LadderUnit;
        public override IFileHeader Create() { return new LadderUnitHeader(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        public override void SetStrPtr(int id, int sp)
        {
            // Needs lpArgs to be filled already, for example by Exchange. With three entries, id 2
            // sets lpArgs[2], while id 3 or -1 goes to FileHeaderBase.
            if (id >= 0 && id < lpArgs.Length) lpArgs[id] = sp;
            else base.SetStrPtr(id, sp);
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.UShort(ref wType);
            fields.Byte(ref bX);
            fields.UShort(ref wY);
            fields.Ints(ref lpArgs);
        }
    }
}
