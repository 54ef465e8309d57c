namespace Draverio.Core.CodeSys.Values
{
    using Draverio.Common.Files;
    using Draverio.Common.Programs.CodeSys.Values;
    using Draverio.Common.Programs.FuncBlocks.Trees;
    using static Draverio.Common.App;

    /// <summary>
    /// A user structure: its name and its declaration text, with the code tree of that text.
    /// </summary>
    public class CsStruct : ICsStruct
    {
        private string name;
        private string code;
        private ICodeTree codetree;

        public string Name { get { return this.name; } set { this.name = value; } }

        /// <summary>
        /// Setting the text builds its code tree again.
        /// </summary>
        public string Code
        {
            get { return this.code; }
            set
            {
                this.code = value;
                this.codetree = MC.Pro?.CreateCodeTree(Enum_CodeTreeCultureInfo.ST, value);
            }
        }

        public ICodeTree CodeTree { get { return this.codetree; } }

        /// <summary>
        /// The structure header holds no field, so a structure writes nothing into it.
        /// </summary>
        public void Save(FileHeader_CodeSys_Struct hd) { }
    }
}
