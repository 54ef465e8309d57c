/*
 * Holds the POU section header: dwEnum and dwProgStyle, the name and folders string slots, counts
 * of networks and actions, four lp ints, and the variable-code and code string slots. All of these
 * are exchanged as ints in declaration order after FileHeaderBase's fields.
 */
namespace Draverio.Common.Files
{
    /// <summary>
    /// The CodeSys_Pou section header.
    /// </summary>
    public class FileHeader_CodeSys_Pou : FileHeaderBase
    {
        public int dwEnum;
        public int dwProgStyle;
        public int spName = -1;
        public int spFolders = -1;
        public int dwNetworksCount;
        public int dwActionsCount;
        public int lpNetworks;
        public int lpActions;
        public int lpSfc;
        public int lpCfc;
        /// <summary>
        /// The four string slots start at -1 until Exchange or SetStrPtr sets them.
        /// </summary>
        public int spVariableCode = -1;
        public int spCode = -1;

        public override FileHeaderTypes HeaderType => FileHeaderTypes.CodeSys_Pou;
        public override IFileHeader Create() { return new FileHeader_CodeSys_Pou(); }
        public override FileVersion MinorSupportedVersion() { return new FileVersion(0, 0, 0); }

        /// <summary>
        /// The slot ids are 0 for spName, 2 for spFolders, 3 for spVariableCode and 4 for spCode;
        /// id 1 and any id above 4 have no case here and go to FileHeaderBase.
        /// </summary>
        public override void SetStrPtr(int id, int sp)
        {
            switch (id)
            {
                case 0: spName = sp; break;
                case 2: spFolders = sp; break;
                case 3: spVariableCode = sp; break;
                case 4: spCode = sp; break;
                default: base.SetStrPtr(id, sp); break;
            }
        }

        protected override void Exchange(FileHeaderFields fields)
        {
            base.Exchange(fields);
            fields.Int(ref dwEnum);
            fields.Int(ref dwProgStyle);
            fields.Int(ref spName);
            fields.Int(ref spFolders);
            fields.Int(ref dwNetworksCount);
            fields.Int(ref dwActionsCount);
            fields.Int(ref lpNetworks);
            fields.Int(ref lpActions);
            fields.Int(ref lpSfc);
            fields.Int(ref lpCfc);
            fields.Int(ref spVariableCode);
            fields.Int(ref spCode);
        }
    }
}
