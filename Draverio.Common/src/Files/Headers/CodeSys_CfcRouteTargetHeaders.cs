/*
 * Holds a CFC route target header whose only addition to the object header is a string slot,
 * spMovePath, exchanged after bEnum.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_CfcRouteTarget section header.
    /// </summary>
    public class FileHeader_CodeSys_CfcRouteTarget : FileHeader_CodeSys_CfcObject
    {
        public int spMovePath = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_CfcRouteTarget;
        public override IFileHeader Create() { return new FileHeader_CodeSys_CfcRouteTarget(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// Id 0 sets spMovePath; any other id is handed to FileHeaderBase, because the object
        /// header has no override.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spMovePath = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref spMovePath);
        }
    }
}
