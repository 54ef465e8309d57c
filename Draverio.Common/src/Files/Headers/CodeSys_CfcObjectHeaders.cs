/*
 * Defines the base of the CFC object headers. FileHeader_CodeSys_CfcObject adds one byte, bEnum,
 * and FileHeader_CodeSys_CfcLocate adds X, Y, width and height ushorts after it. The argument,
 * route and route-target headers derive from the object class, while the combiner, rectangle,
 * selector and single headers derive from the locate class. Each Exchange calls its base first, so
 * bEnum always leads the derived fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_CfcObject section header.
    /// </summary>
    public class FileHeader_CodeSys_CfcObject : FileHeaderBase
    {
        public byte bEnum;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_CfcObject;
        public override IFileHeader Create() { return new FileHeader_CodeSys_CfcObject(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Byte(ref bEnum);
        }
    }

    /// <summary>
    /// A CFC object header that also holds the position and size of the object.
    /// </summary>
    public class FileHeader_CodeSys_CfcLocate : FileHeader_CodeSys_CfcObject
    {
        public ushort wX;
        public ushort wY;
        public ushort wWidth;
        public ushort wHeight;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_CfcObject;
        public override IFileHeader Create() { return new FileHeader_CodeSys_CfcLocate(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        protected override void Exchange(FileHeaderFields fields)
        {
            // bEnum is exchanged before the four position and size values.
            base.Exchange(fields);
            fields.UShort(ref wX);
            fields.UShort(ref wY);
            fields.UShort(ref wWidth);
            fields.UShort(ref wHeight);
        }
    }
}
